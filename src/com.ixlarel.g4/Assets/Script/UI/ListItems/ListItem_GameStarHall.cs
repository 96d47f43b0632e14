/*
 * Fills one Hall of Fame hero row from a HallOfFrame record and opens that hero's card detail when
 * its head icon is clicked. InitUI writes the labels, creates a HeadScript icon under Obj_Main,
 * subscribes HeroItem_Click to its click event and then picks the state badge from the record's
 * IsOpen and IsGet flags. Clicks do nothing until InitUI has run, because InitUI is where the
 * handler is attached.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ListItem_GameStarHall : ListItemBase
{
    public GameObject Obj_Main;

    /// <summary>
    /// 攻击
    /// </summary>
    public UILabel Label_Attack;

    /// <summary>
    /// 部队
    /// </summary>
    public UILabel Label_Forces;

    /// <summary>
    /// 武将来源
    /// </summary>
    public UILabel Label_HeroFrom;

    /// <summary>
    /// 武将名称
    /// </summary>
    public UILabel Label_Name;

    /// <summary>
    /// 技能名称
    /// </summary>
    public UILabel Label_SkillsName;

    /// <summary>
    /// 开放状态
    /// </summary>
    public UITexture Texture_State;

    /// <summary>
    /// 国家代码
    /// </summary>
    [HideInInspector]
    public string CountryCode;

    private void Start()
    {

    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="_data"></param>
    public void InitUI(HallOfFrame _data)
    {
        CountryCode = _data.Country;

        Label_Name.text = "[ffc100]" + _data.Name;
        Label_Forces.text = LanguageManager.GetLanguage("300,047") + _data.SoldierForces;
        Label_Attack.text = LanguageManager.GetLanguage("300,048") + _data.Attack;
        Label_SkillsName.text = LanguageManager.GetLanguage("300,049") + _data.SkillName;
        Label_HeroFrom.text = LanguageManager.GetLanguage("300,050") + _data.HeroFrom;

        var headScript = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", Obj_Main, new Vector3(-376.1f, 161.6f, -1f), Vector3.one);
        headScript.CardCode = _data.Code;
        headScript.SetIconAndBorder(_data.Code, 5, EnumHeadType.Head);
        headScript.gameObject.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -50f);
        headScript.GameObjectClickEvent += HeroItem_Click;

        // IsGet is written back into the record and only ever turns on: a record already marked
        // obtained stays so, otherwise it becomes true when the player's hero collection gives a
        // non-null entry for this code.
        _data.IsGet = _data.IsGet || GameSystem.Self.Heros[_data.Code] != null;
        // Badge rules: open and not obtained shows no badge; obtained and open shows the obtained
        // texture; not open shows the not-open texture even when also obtained, because that
        // assignment runs second.
        if (_data.IsOpen && !_data.IsGet)
        {
            Texture_State.gameObject.SetActive(false);
        }
        else
        {
            Texture_State.gameObject.SetActive(true);
            if (_data.IsGet)
            {
                Texture_State.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "shoufu");  //已经获得
            }
            if (!_data.IsOpen)
            {
                Texture_State.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "weikaifang");  //未开放
            }
        }
    }

    /// <summary>
    /// 展示武将详情
    /// </summary>
    /// <param name="_sender"></param>
    private void HeroItem_Click(GameObject _sender)
    {
        // The card code comes from the clicked object's Item_CardBase, not from the record; a
        // sender without one, or with an empty code, does nothing.
        Item_CardBase detailScript = _sender.GetComponent<Item_CardBase>();
        if (detailScript == null)
            return;

        string cardCode = detailScript.CardCode;

        if (!string.IsNullOrEmpty(cardCode))
        {
            // The detail window is parented to this named stage, and the return button hides it
            // from that same captured stage.
            GameObject stage = GameObject.Find("GameStarHallStage");
            CardStage _stage = UIManager.ShowWindow<CardStage>("CardStage", stage, "Stages/");
            _stage.CardCode = cardCode;
            _stage.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            _stage.ButtonReturnClick += () => { UIManager.HideWindow("CardStage", stage); };
        }
    }

}
