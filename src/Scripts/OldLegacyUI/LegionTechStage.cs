/*
 * Drives the guild tech screen. On Init it sets labels and notice icons, then sends two requests:
 * one for the player's guild info and one for the tech list. OnReceive turns the guild reply into
 * a MyLegionInfo, of which only the player's prestige and contribution reach the screen. It turns
 * the tech table into LegionTechVO rows built into Grid_TechList. Rows report check changes
 * through SelectedItem, which keeps TechVOList in step; after a successful contribution, the list
 * is cleared and both sets of data are requested again.
 */
#region

using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;

#endregion

public class LegionTechStage : StageBase
{
    public GameObject Anchor_Obj;

    public UISprite Sprite_Tech;

    public UILabel Label_MyLegion;

    public UILabel Label_LegionMember;

    public UILabel Label_Tech;

    public UILabel Label_BlackMarket;

    public UILabel Label_MyPrestige;

    public UILabel Label_MyContribution;

    public UILabel Label_ContributionDes;

    public UIGrid Grid_TechList;

    public UIDraggablePanel Panel_List;

    public UITexture NoticeIcon;

    public UITexture ApplyNotice;

    /// <summary>
    /// Last row reported through SelectedItem.
    /// </summary>
    private LegionTechVO selectedLgionVO;

    /// <summary>
    /// Techs currently checked by the player, in the order they were checked. The list is passed to
    /// the contribution window and emptied after a successful contribution.
    /// </summary>
    private List<LegionTechVO> TechVOList;

    /// <summary>
    /// Guild level taken from the last Guild_Group_My reply.
    /// </summary>
    private int myLegionLev;

    /// <summary>
    /// Set once a tech list has been built. From then on, Update asks the grid to reposition on
    /// every frame in which it is not already doing so.
    /// </summary>
    private bool repositionNow = false;

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        if (repositionNow && !Grid_TechList.repositionNow)
        {
            Grid_TechList.repositionNow = true;
        }
    }

    public override void Init()
    {
        ApplyNotice.gameObject.SetActive(GameSystem.MainCityRefreshData.ApplyNotice);
        // The notice icon is only switched on here, never off.
        if (GameSystem.MainCityRefreshData.LegionMemberNotice || GameSystem.MainCityRefreshData.DropInNotice)
        {
            NoticeIcon.gameObject.SetActive(true);
        }

        // A new list on each Init drops any earlier selection.
        TechVOList = new List<LegionTechVO>();

        Label_MyLegion.text = LanguageManager.GetLanguage("200,126");
        Label_LegionMember.text = LanguageManager.GetLanguage("200,127");
        Label_Tech.text = LanguageManager.GetLanguage("200,128");
        Label_BlackMarket.text = LanguageManager.GetLanguage("300,280");
        Label_ContributionDes.text = LanguageManager.GetLanguage("200,136");

        // Both requests are in flight at once and their replies may arrive in either order.
        // OnReceive handles each one on its own.
        GetMyLegionInfo();
        GetTechList();
    }

    private void GetMyLegionInfo()
    {
        WCFManager.SendToServer(this, "Guild_Group_My", "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// Builds a fixed sample guild record and shows it through InitMyLegionInfoUI, the same path a
    /// server reply takes.
    /// </summary>
    private void CreateMyLegionTestData()
    {
        var _myLegionInfo = new MyLegionInfo();
        _myLegionInfo.Code = "001";
        _myLegionInfo.IconCode = "43012035";
        _myLegionInfo.Name = "龙门镖局";
        _myLegionInfo.CurrentMembers = "10";
        _myLegionInfo.MembersLimit = "100";
        _myLegionInfo.LegionHead = "神灵武士";
        _myLegionInfo.LegionPrestige = "5000";
        _myLegionInfo.LegionLev = 7;
        _myLegionInfo.LegionRank = "12";
        _myLegionInfo.LegionProprerty = "8888";
        _myLegionInfo.CareteTime = "20130405";
        _myLegionInfo.LegionSlogan = "全公会第一";
        _myLegionInfo.MyPrestige = "33";
        _myLegionInfo.MyContribution = "44";

        InitMyLegionInfoUI(_myLegionInfo);
    }

    private void GetTechList()
    {
        WCFManager.SendToServer(this, "Guild_Group_Tech", "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// Builds ten sample techs and shows them through InitTechListUI. LeftTimes is 0 for the first
    /// and 1 for the rest, and CurrentProcess runs from 95 to 104 against a TotalProcess of 100.
    /// </summary>
    private void CreateTechListTestData()
    {
        LegionTechVO _legionTechVO = null;

        var _legionTechVOs = new LegionTechVOs(1);
        for (var i = 0; i < 10; i++)
        {
            _legionTechVO = new LegionTechVO();
            _legionTechVO.IconCode = (43013000 + i).ToString();
            _legionTechVO.Name = "名称" + i;
            _legionTechVO.Lev = (10 + i).ToString();
            _legionTechVO.CurrentProcess = 95 + i;
            _legionTechVO.TotalProcess = 100;
            _legionTechVO.Des = "军团共有的仓库，可供核心成员参与军团战使用。";
            _legionTechVO.LeftTimes = i == 0 ? 0 : 1;
            _legionTechVOs.Add(_legionTechVO);
        }

        InitTechListUI(_legionTechVOs);
    }

    /// <summary>
    ///     初始化
    /// </summary>
    private void InitMyLegionInfoUI(MyLegionInfo _myLegionInfo)
    {
        Label_MyPrestige.text = _myLegionInfo.MyPrestige;
        Label_MyContribution.text = _myLegionInfo.MyContribution;
    }

    private void InitTechListUI(LegionTechVOs _techVos)
    {
        // The scroll is reset and old rows removed before building, so each call replaces the
        // whole list.
        Panel_List.ResetPosition();
        UIManager.ClearChildren(Grid_TechList);
        var _count = _techVos.Count;

        var index = 0;
        foreach (var _vo in _techVos)
        {
            // Names come from a 1-based position and the total count; for example, the first of 10
            // rows uses position 1 and count 10.
            var _listItem =
                UIManager.InistateGameObject<ListItem_LegionTech>("Component/ListItem_LegionTech",
                    CommonUntils.GetListItemNameByListCount("ListItem_LegionTech", index + 1, _count), Grid_TechList.transform.gameObject,
                    Vector3.zero, Vector3.one);
            _listItem.ButtonSureClick += SelectedItem;
            _listItem.InitUI(_vo);
            index++;
        }

        // The grid is repositioned from Update rather than here.
        repositionNow = true;

        GameMask.DestoryMask();
    }

    /// <summary>
    /// Reads the row's IsChecked at the moment the row reports it. Add makes no duplicate check.
    /// Remove drops the first matching entry and does nothing if there is none.
    /// </summary>
    private void SelectedItem(LegionTechVO _vo)
    {
        selectedLgionVO = _vo;

        if (selectedLgionVO.IsChecked)
        {
            TechVOList.Add(selectedLgionVO);
        }
        else
        {
            TechVOList.Remove(selectedLgionVO);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_MyLegion":
                UIManager.Change("NewMyLegionStage", gameObject, false);
                break;

            case "Button_LegionMember":
                UIManager.Change("NewLegionMemberStage", gameObject, false);
                break;

            case "Button_BlackMarket":
                UIManager.Change("LegionBlaketMarketStage", gameObject, false);
                break;

            case "Btn_Contribution":
                // Opening the contribution window needs at least one checked tech. Otherwise a
                // prompt is shown and nothing opens.
                if (TechVOList.Count <= 0)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,137"));
                    return;
                }
                var _winContrubution = UIManager.ShowWindow<Window_LegionContrubution>("Window_LegionContribution");
                _winContrubution.ButtonSureClick += ContributeSucess;
                _winContrubution.InitUI(TechVOList);
                break;

            case "Btn_Worship":
                var _win = UIManager.ShowWindow<Window_LegionWorship>("Window_LegionWorship");
                // The worship window can ask for the guild info to be fetched again, which updates
                // the shown prestige and contribution.
                _win.RefreshContribution += GetMyLegionInfo;
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
        }
    }

    /// <summary>
    /// Expects at least two values: the new prestige at index 0 and the new contribution at index
    /// 1. Both are shown at once. Then the selection is cleared and both lists are fetched again to
    /// match the server.
    /// </summary>
    private void ContributeSucess(params string[] _param)
    {
        Label_MyPrestige.text = _param[0];
        Label_MyContribution.text = _param[1];

        TechVOList.Clear();
        GetMyLegionInfo();
        GetTechList();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Guild_Group_My":
                var _myLegionInfo = new MyLegionInfo();
                _myLegionInfo.IconCode = _result.GetValue(0);
                _myLegionInfo.Name = _result.GetValue(1);
                _myLegionInfo.LegionHead = _result.GetValue(2);
                _myLegionInfo.CurrentMembers = _result.GetValue(3);
                _myLegionInfo.MembersLimit = _result.GetValue(4);
                // Values are read by position, 0 to 12. The level at index 5 is parsed as an
                // integer, so a non-numeric value throws FormatException. Code is not filled from
                // this reply.
                _myLegionInfo.LegionLev = System.Convert.ToInt32(_result.GetValue(5));
                _myLegionInfo.LegionPrestige = _result.GetValue(6);
                _myLegionInfo.LegionRank = _result.GetValue(7);
                _myLegionInfo.LegionProprerty = _result.GetValue(8);
                _myLegionInfo.CareteTime = _result.GetValue(9);
                _myLegionInfo.LegionSlogan = _result.GetValue(10);
                _myLegionInfo.MyPrestige = _result.GetValue(11);
                _myLegionInfo.MyContribution = _result.GetValue(12);

                myLegionLev = _myLegionInfo.LegionLev;

                InitMyLegionInfoUI(_myLegionInfo);
                break;
            case "Guild_Group_Tech":
                LegionTechVO _legionTechVO = null;

                var _legionTechVOs = new LegionTechVOs(1);
                var _list = _result.GetTable(0);
                // Each child node is one tech with attributes a to k. Attributes d, e, g, j and k
                // are parsed as integers, so a non-numeric value throws.
                foreach (XmlNode node in _list)
                {
                    _legionTechVO = new LegionTechVO();
                    _legionTechVO.Code = node.Attributes["a"].Value;
                    _legionTechVO.IconCode = node.Attributes["b"].Value;
                    _legionTechVO.Lev = node.Attributes["c"].Value;
                    _legionTechVO.CurrentProcess = System.Convert.ToInt32(node.Attributes["d"].Value);
                    _legionTechVO.TotalProcess = System.Convert.ToInt32(node.Attributes["e"].Value);
                    _legionTechVO.Des = node.Attributes["f"].Value;
                    _legionTechVO.LeftTimes = System.Convert.ToInt32(node.Attributes["g"].Value);
                    _legionTechVO.Name = node.Attributes["h"].Value;
                    _legionTechVO.HasReachMaxLevel = node.Attributes["i"].Value;
                    _legionTechVO.TechLegionCurrent = System.Convert.ToInt32(node.Attributes["j"].Value);
                    _legionTechVO.TechLegionMax = System.Convert.ToInt32(node.Attributes["k"].Value);
                    _legionTechVOs.Add(_legionTechVO);
                }

                InitTechListUI(_legionTechVOs);
                break;
        }
    }
}

/// <summary>
/// Plain holder for one guild record; every string field starts empty rather than null.
/// </summary>
public class MyLegionInfo
{
    public int LegionLev;
    public string Code = string.Empty;

    public string IconCode = string.Empty;

    public string Name = string.Empty;

    public string CurrentMembers = string.Empty;

    public string MembersLimit = string.Empty;

    public string LegionHead = string.Empty;

    public string LegionPrestige = string.Empty;

    public string LegionRank = string.Empty;

    public string LegionProprerty = string.Empty;

    public string CareteTime = string.Empty;

    public string LegionSlogan = string.Empty;

    public string MyPrestige = string.Empty;

    public string MyContribution = string.Empty;
}

/// <summary>
/// One tech row; IsChecked is the selection state that SelectedItem reads.
/// </summary>
public class LegionTechVO : GameItem
{
    public string IconCode = string.Empty;

    public string Lev = string.Empty;

    public string Des = string.Empty;

    public int CurrentProcess;

    public int TotalProcess;

    public int LeftTimes;

    public bool IsChecked;

    public string HasReachMaxLevel = string.Empty;

    public int TechLegionCurrent;
    public int TechLegionMax;
}

public class LegionTechVOs : Collection<LegionTechVO>
{
    public LegionTechVOs(int _limit) : base(_limit)
    {
    }
}
