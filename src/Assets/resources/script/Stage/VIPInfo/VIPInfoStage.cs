/*
 * Shows the VIP privileges screen. Init sends VIP_Player_Info. Its reply fills the player's own
 * VIP summary, stores the current level and then requests VIP_Level_Info. That reply fills
 * vipLevList with one entry per row and draws the page at the stored level. After that, the left
 * and right arrows step currentVipInfoLev down or up and redraw through InitVipLevUI, which needs
 * vipLevList filled to show a description.
 */
using System.Collections.Generic;
using CommonTool.LangShared;
using CommonTool.Xml;
using UnityEngine;
public class VIPInfoStage : StageBase
{
    public UILabel Label_BtnRecharge;
    public UILabel Label_LeftClick;
    public UILabel Label_RightClick;

    public GameObject Obj_LeftClick;
    public GameObject Obj_RightClick;
    public GameObject Obj_LeftMiddle;
    public GameObject Obj_LeftTop;    
    public GameObject Item_LeftClick;
    public GameObject Item_RightClick;
    public GameObject Item_VipLevel;
    public GameObject Obj_Anchor;

    public UITexture Texture_VipTitle;

    /// <summary>
    /// Level shown on the page right now. It starts at the player's own level and changes with each
    /// arrow click.
    /// </summary>
    private int currentVipInfoLev;
    private VipLevList vipLevList = new VipLevList();

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        this.Label_BtnRecharge.text = LanguageManager.GetLanguage("200,266");
        WCFManager.SendToServer(this, "VIP_Player_Info", "_loginKey" , GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// 在本界面显示VIP等级详细信息
    /// </summary>
    /// <param name="_level"></param>
    private void InitVipLevUI(int _level)
    {
        if (Item_VipLevel == null)
        {
            // The logo is created only on the first draw and reused afterwards; at level 0 it is
            // hidden rather than destroyed.
            Item_VipLogo vl = UIManager.InistateGameObject<Item_VipLogo>("Component/Item_VipLogo", "Item_VipLogo", Obj_Anchor, new Vector3(172.7f, -61.1f, -5f), Vector3.one);
            Item_VipLevel = vl.gameObject;
        }
        Texture_VipTitle.mainTexture = _level == 0 ? Resources.Load("Texture/Title/Title_VipDes", typeof(Texture)) as Texture : Resources.Load("Texture/Title/Title_VipLevel", typeof(Texture)) as Texture;
        Item_VipLevel.gameObject.SetActive(_level > 0);
        Item_VipLevel.GetComponent<Item_VipLogo>().InitUI(_level, false, Vector3.zero, Vector3.one);
        this.Obj_LeftClick.SetActive(_level >= 1);
        // The right arrow shows for levels up to 14, so it is hidden at 15 and above; the left
        // arrow is hidden only at 0 or below.
        this.Obj_RightClick.SetActive(_level <= 14);
        // The labels name the neighbouring levels, e.g. level 3 gives "VIP 2" and "VIP 4"; at
        // level 0 the left label reads "VIP -1" but its arrow is hidden.
        this.Label_LeftClick.text = "VIP " + (_level - 1).ToString();
        this.Label_RightClick.text = "VIP " + (_level + 1).ToString();
        // The previous description panel is found by its object name and destroyed; its
        // replacement gets the same name, so the next redraw finds it in turn.
        GameObject temp = GameObject.Find("Item_VipShow");
        if (temp != null)
        {
            Destroy(temp);
        }
        // When this level has no entry, no new panel is drawn, but the old one has already been
        // removed.
        VipLevVO vlv = this.vipLevList.GetByLev(_level);
        if (vlv != null)
        {
            Item_VipShow show = UIManager.InistateGameObject<Item_VipShow>("Component/Item_VipShow", "Item_VipShow", Obj_LeftMiddle, new Vector3(-70.69f, -98, 0), Vector3.one);
            show.InitUI(vlv, EnterStageTypeOfItemVipShow.VIP);
        }
    }

    public void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Texture_Left":
                // Stops at level 0 so the shown level never goes negative.
                if (this.currentVipInfoLev == 0)
                {
                    return;
                }
                this.currentVipInfoLev--;
                this.InitVipLevUI(this.currentVipInfoLev);
                break;
            case "Texture_Right":
                this.currentVipInfoLev++;
                this.InitVipLevUI(this.currentVipInfoLev);
                break;
            case "Button_Recharge":
                UIManager.Change("GameRechargeStage", gameObject , false);
                break;
            case "Button_Back":
                UIManager.Back();
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "VIP_Player_Info":
                VipSelfInfo vsi = new VipSelfInfo();
                // Reply values are read by position 0 to 5; int.Parse throws if any of the first
                // five is not a whole number.
                vsi.CurrentLev = int.Parse(_result.GetValue(0));
                vsi.CurrentBuyGoldNums = int.Parse(_result.GetValue(1));
                vsi.NextLevArrivedGoldNums = int.Parse(_result.GetValue(2));
                vsi.NextLevNeedGoldNums = int.Parse(_result.GetValue(3));
                vsi.NextLev = int.Parse(_result.GetValue(4));
                // Only the exact string "1" marks the maximum level.
                vsi.IsMax = _result.GetValue(5) == "1" ? true : false;
                this.currentVipInfoLev = vsi.CurrentLev;
                Item_SelfVipInfo item = UIManager.InistateGameObject<Item_SelfVipInfo>("Component/Item_SelfVipInfo", "Item_SelfVipInfo", Obj_LeftTop, new Vector3(7.58f, 49, 0), Vector3.one);
                item.InitUI(vsi , false );
                // The level table is requested only after the current level is known, because its
                // reply draws the page at that level.
                WCFManager.SendToServer(this, "VIP_Level_Info", "_loginKey", GameSystem.Self.LoginKey);
                break;
            case "VIP_Level_Info":
                XmlNode node = _result.GetTable(0);
                VipLevVO vlv = null;
                foreach (XmlNode child in node)
                {
                    vlv = new VipLevVO();
                    vlv.VipLv = int.Parse(child.Attributes["a"].Value);
                    vlv.VipDes = child.Attributes["b"].Value;
                    // Rows are appended to what the list already holds, so a repeated reply adds
                    // duplicates, and GetByLev returns the earliest one.
                    this.vipLevList.Add(vlv);
                }
                this.InitVipLevUI(this.currentVipInfoLev);
                break;
        }
    }
}
public class VipSelfInfo
{
    public int CurrentLev;
    public int CurrentBuyGoldNums;
    public int NextLevArrivedGoldNums;
    public int NextLevNeedGoldNums;
    public int NextLev;
    public bool IsMax;
}
/// <summary>
/// 每级详细对应职位信息
/// </summary>
public class VipLevVO
{
    public int VipLv;   //VIP等级，从0到15
    public string VipDes = string.Empty;    //vip等级详细描述，包含至尊VIP等级

    public VipLevVO(int _vipLevel, string _vipDes)
    {
        VipLv = _vipLevel;
        VipDes = _vipDes;
    }

    public VipLevVO()
    {
    }
}
public class VipLevList : List<VipLevVO>
{
    public VipLevList()
    {
    }

    /// <summary>
    /// Linear scan that returns the first entry whose VipLv matches, or null when none does, as
    /// with an empty list.
    /// </summary>
    public VipLevVO GetByLev(int _level)
    {
        VipLevVO ret = null;
        foreach (VipLevVO vlv in this)
        {
            if (_level == vlv.VipLv)
            {
                return vlv;
            }
        }
        return ret;
    }
}
