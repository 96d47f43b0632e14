/*
 * Shows details of another player. Setting PlayerID stores the ID and sends Friend_Info at once,
 * so the caller only needs to assign it. The reply fills the labels from value positions 0 to 10.
 * The head image is loaded as a plain texture on one specific platform and through an
 * Item_HeadIconFrame on all others. Back calls ButtonReturnEvent when something is subscribed;
 * otherwise it goes back through UIManager.
 */
using System;
using UnityEngine;

/// <summary>
/// 用户详细信息
/// </summary>
public class UnionInfoStage : StageBase
{
    /// <summary>
    /// 军团名称
    /// </summary>
    public UILabel Label_Name;
    public UILabel Label_HeroForces;
    public UILabel Label_AlwaysFighting;
    public UILabel Label_Code;
    public UILabel Label_Lev;
    public UILabel Label_LiegemanNumber;
    public UILabel Label_Master;
    public UILabel Label_Rank;
    public UILabel Label_WinRate;
    public UITexture Icon_Texture;
    public UILabel Label_LogoLv;
    public UILabel Label_FightTimes;

    public UITexture BgTexture;

    string _playerID;

    public string IconUrl = string.Empty;

    public event DelegateButtonSureClick ButtonReturnEvent;//按回退按钮时触发的事件

    public string PlayerID
    {
        set
        {
            _playerID = value;
            // The request is sent without a login key, and the stored ID is shown in Label_Code
            // when the reply arrives.
            WCFManager.SendToServer(this, "Friend_Info", "_playerId", value);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("unioninfo"), BgTexture));
        // For Korean, the code and level labels are moved to fixed positions.
        if (LanguageManager.IsKorea)
        {
            Label_Code.transform.localPosition = new Vector3(-84.0f, 234.6177f,-10f);
            Label_Lev.transform.localPosition = new Vector3(-84.0f, 173.6972f, -10f);
        }
    }

    public override void Back()
    {
        // A subscriber that sets ButtonReturnEvent replaces the default UIManager.Back navigation.
        if (ButtonReturnEvent != null)
        {
            ButtonReturnEvent();
        }
        else
        {
            UIManager.Back();
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "ReturnButton":
                Back();
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Friend_Info":
                Label_Code.text = _playerID;
                Label_LogoLv.text = _result.GetValue(0);
                Label_Lev.text = _result.GetValue(0);
                // On this platform value 1 is loaded as a texture; on the others value 1 is the
                // head code and value 10 is the frame code.
                if (DataManager.GamePlatForm.Equals("fenrolintv"))
                {
                    StartCoroutine(LoadHeadTexture(Icon_Texture, _result.GetValue(1)));
                }
                else
                {
                    Item_HeadIconFrame item = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", gameObject.transform.GetChild(0).gameObject,
                        new Vector3(-130, 237, -1), Vector3.one);

                    item.SetHeadIcon(_result.GetValue(1), _result.GetValue(10));
                }
                Label_HeroForces.text = _result.GetValue(2);
                Label_AlwaysFighting.text = _result.GetValue(3);
                Label_LiegemanNumber.text = _result.GetValue(4);
                Label_Master.text = _result.GetValue(5);

                // Convert.ToInt32 throws on text that is not numeric. A rank of -1 shows a
                // localized text, and any other value shows as a number.
                int _rank = Convert.ToInt32(_result.GetValue(6));
                Label_Rank.text = _rank == -1 ? LanguageManager.GetLanguage("100,016") : _rank.ToString();
                // Value 7 is shown as a percentage, for example "55" becomes "55%".
                Label_WinRate.text = _result.GetValue(7) + "%";
                Label_FightTimes.text = _result.GetValue(8);
                Label_Name.text = _result.GetValue(9);
                GameMask.DestoryMask();
                break;
        }
    }

    void Update()
    {
        UpdateGifFrames();      // gif animation
    }
}
