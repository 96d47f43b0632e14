/*
 * Legion creation window. Start loads four badge textures named by GuildData.LegionLogo, four
 * label textures, the fee and the button texts, and marks badge 1 as chosen. Badge clicks move the
 * choice. Confirm checks level, name and intro, asks for confirmation, then sends
 * Guild_Group_Create behind a mask. The create reply stores the legion id, raises OnCreateLegion
 * and requests Player_Refresh, and that reply removes the mask, shows success and destroys the
 * window.
 */
using System;
using UnityEngine;
public class Window_CreateLegion : StageBase
{
    /// <summary>
    /// 军团名字
    /// </summary>
    public UILabel LegionNameInput;

    /// <summary>
    /// 军团简介
    /// </summary>
    public UILabel LegionIntroInput;

    /// <summary>
    /// 军团图标
    /// </summary>
    public UIImageButton Legion1, Legion2, Legion3, Legion4;

    /// <summary>
    /// Badge images on the four buttons, loaded from LegionLogo entries 0 to 3.
    /// </summary>
    public UITexture LegionIcon1, LegionIcon2, LegionIcon3, LegionIcon4;

    /// <summary>
    /// Fixed caption texture for each badge button, loaded from Texture/icon.
    /// </summary>
    public UITexture LegionLabel1, LegionLabel2, LegionLabel3, LegionLabel4;

    /// <summary>
    /// 消耗
    /// </summary>
    public UILabel GoldLabel;

    public UIImageButton ConfirmButton, CancelButton;

    /// <summary>
    /// 选中图标
    /// </summary>
    private int selectedIndex = 1;

    public delegate void CreateLegionDelegate();
    /// <summary>
    /// Called after Guild_Group_Create succeeds, before the player refresh is requested.
    /// </summary>
    public CreateLegionDelegate OnCreateLegion;

    public static string LegionNamePreorder;
    
    // Use this for initialization
    void Start()
    {
        // LegionLogo must hold at least four entries, since indices 0 to 3 are read.
        LegionIcon1.mainTexture = Resources.Load("Texture/JunhuiLogo/"+GuildData.GetInstance().LegionLogo[0]) as Texture;
        LegionIcon1.MakePixelPerfect();
        LegionIcon2.mainTexture = Resources.Load("Texture/JunhuiLogo/" + GuildData.GetInstance().LegionLogo[1]) as Texture;
        LegionIcon2.MakePixelPerfect();
        LegionIcon3.mainTexture = Resources.Load("Texture/JunhuiLogo/" + GuildData.GetInstance().LegionLogo[2]) as Texture;
        LegionIcon3.MakePixelPerfect();
        LegionIcon4.mainTexture = Resources.Load("Texture/JunhuiLogo/" + GuildData.GetInstance().LegionLogo[3]) as Texture;
        LegionIcon4.MakePixelPerfect();
                

        // The name input starts with this placeholder text, which Confirm treats as no name.
        LegionNameInput.text = LanguageManager.GetLanguage("300,186");
        LegionIntroInput.text = LanguageManager.GetLanguage("300,125");


        // A disabled button marks the chosen badge.
        Legion1.isEnabled = false;

        LegionLabel1.mainTexture = Resources.Load("Texture/icon/tianming") as Texture;
        LegionLabel1.MakePixelPerfect();
        LegionLabel2.mainTexture = Resources.Load("Texture/icon/hanshi") as Texture;
        LegionLabel2.MakePixelPerfect();
        LegionLabel3.mainTexture = Resources.Load("Texture/icon/taofa") as Texture;
        LegionLabel3.MakePixelPerfect();
        LegionLabel4.mainTexture = Resources.Load("Texture/icon/lianhe") as Texture;
        LegionLabel4.MakePixelPerfect();

        // Shows the creation fee as plain digits.
        GoldLabel.text = "" + GuildData.GetInstance().LegionCreateFund;

        ConfirmButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("200,012");
        CancelButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("200,093");

        // Outside Chinese, these caption textures are resized to their own pixel size.
        // GameObject.Find needs the objects to be active.
        if (!LanguageManager.IsCn)
        {
            GameObject.Find("Title").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("LegionIntroIcon").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("LegionNameIcon").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("SelectLogoIcon").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("XiaoHaoSprite").GetComponent<UITexture>().MakePixelPerfect();
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Legion1":
                // Re-enables the previously chosen button by name, so the buttons must be active
                // and named Legion1 to Legion4. Example: with 3 chosen, clicking Legion2
                // re-enables Legion3, disables Legion2 and sets selectedIndex to 2.
                GameObject.Find("Legion" + selectedIndex).GetComponent<UIImageButton>().isEnabled = true;
                Legion1.isEnabled = false;
                selectedIndex = 1;
                break;
            case "Legion2":
                GameObject.Find("Legion" + selectedIndex).GetComponent<UIImageButton>().isEnabled = true;
                Legion2.isEnabled = false;
                selectedIndex = 2;
                break;
            case "Legion3":
                GameObject.Find("Legion" + selectedIndex).GetComponent<UIImageButton>().isEnabled = true;
                Legion3.isEnabled = false;
                selectedIndex = 3;
                break;
            case "Legion4":
                GameObject.Find("Legion" + selectedIndex).GetComponent<UIImageButton>().isEnabled = true;
                Legion4.isEnabled = false;
                selectedIndex = 4;
                break;
            case "ConfirmButton":
                // Checks run in order and only the first failure is shown: level below 15, then a
                // name that is empty or still the placeholder, then an empty intro.
                if (GameSystem.Self.Level < 15)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,123"));
                }
                else if (LegionNameInput.text.Length < 1 || LegionNameInput.text == LanguageManager.GetLanguage("300,186"))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,124"));
                }
                else if (LegionIntroInput.text.Length < 1)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,126"));
                }
                else
                {
                    // The prompt shows the fee and gets CreateLegionApply as its confirm action,
                    // so nothing is sent until the player agrees.
                    UIManager.ShowSystemPromptWindow(String.Format(LanguageManager.GetLanguage("300,127"), GuildData.GetInstance().LegionCreateFund),
                        ButtonNum.TwoButton, CreateLegionApply, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));
                }
                break;
            case "CancelButton":
                DestroyObject(this.gameObject);
                break;
        }
    }

    private void CreateLegionApply()
    {
        // The mask stays up across both the create and refresh replies. The Player_Refresh branch
        // of OnReceive removes it.
        GameMask.CreateMask();
        // selectedIndex is 1-based, so selectedIndex - 1 picks the same LegionLogo entry whose
        // texture that button shows.
        WCFManager.SendToServer(this, "Guild_Group_Create", new object[]
								{
									"_loginKey", GameSystem.Self.LoginKey,
									"_name", LegionNameInput.text,
									"_badgeCode", GuildData.GetInstance().LegionLogo[selectedIndex - 1],
									"_slogan", LegionIntroInput.text
								});
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group_Create")
        {
            // Reply slot 0 is the new legion id.
            GameSystem.MainCityRefreshData.LegionId = _result.GetValue(0);
            if (OnCreateLegion != null)
            {
                OnCreateLegion();
            }
            // Its reply finishes the flow in the branch below.
            WCFManager.SendToServer(this, "Player_Refresh", new object[] { "_loginKey", GameSystem.Self.LoginKey });
        }
        else if (_method == "Player_Refresh")
        {
            // base.OnReceive handles the refresh reply before the mask and window go away.
            base.OnReceive(_method, _result);
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,128"));
            DestroyObject(this.gameObject);
        }
    }


    /// <summary>
    /// 接受服务器返回的信息
    /// </summary>
    /// <param name="_contract"></param>
    /// <param name="_method"></param>
    /// <param name="_result"></param>

    public  override void OnWCF(string _contract, string _method, WCFValue _result)
    {
        // Replies without Xml are ignored.
        if (_result.Xml != null)
        {
            if (!_result.Success)
            {
                // A not-enough-money error gets a recharge offer. Accepting it opens recharge over
                // the sibling NewLegionApplyForStage, which must exist under the same parent, and
                // destroys this window.
                if (_result.ErrorCode.Equals("Player.NotEnoughMoney"))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,279"), ButtonNum.TwoButton,
                        delegate()
                        {
                            UIManager.EnterRechargeUIByPlatform(gameObject.transform.parent.Find("NewLegionApplyForStage").gameObject);
                            DestroyObject(this.gameObject);
                        }, LanguageManager.GetLanguage("200,014"), LanguageManager.GetLanguage("200,012"),true);
                }
                else
                {
                    // Any other error is left to the base handler.
                    base.OnWCF(_contract, _method, _result);
                }
            }
            else
            {
                Debug.Log(_method + "  " + _result.Xml.InnerXml);
                // Successful replies go to OnReceive, which picks the branch by method name.
                OnReceive(_method, _result);
            }
        }
    }
}
