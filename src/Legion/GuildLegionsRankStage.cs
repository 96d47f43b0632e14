/*
 * Shows a paged ranking of legions taken from Guild_GroupRank. Init sets specalType on DragPanel
 * and fills the tab labels, then asks for page 0 with _self 0. Page-downs raise the mask and ask
 * for the page number they are given. OnReceive parses each reply into GuildLegionVO items,
 * including BJName, and CreateRankList appends them to Grid_Rank. Unlike the sibling stages, it
 * names rows itself from a zero-based two-digit counter.
 */
using System;
using UnityEngine;

public class GuildLegionsRankStage : StageBase {
    public UISprite Sprite_LegionRank;
    public UISprite Sprite_FansRank;
    public UISprite Sprite_LegionBattle;
    public UILabel Label_LegionRank;
    public UILabel Label_FansRank;
    public UILabel Label_LegionBattle;
	public UIGrid Grid_Rank;
    public UIDraggablePanel DragPanel;
	/// <summary>
	/// Zero-based counter of rows created across all pages; it only goes up.
	/// </summary>
	int _index;
	string[] codes={"80010029","80010035","80010036","80010039","80010040","80010041","80010042","80010043","80010044","80010045","80010046","80010047"};

    private void Start()
    {
        Init();
    }
	
	public override void Init ()
	{
		base.Init ();
        DragPanel.specalType = 2;
        Label_LegionRank.text = LanguageManager.GetLanguage("200,163");
        Label_LegionBattle.text = LanguageManager.GetLanguage("200,162");
        Label_FansRank.text = LanguageManager.GetLanguage("200,164");
        GetGuildLegionList();
	}

    /// <summary>
    /// 获取军团排行信息
    /// </summary>
	private void GetGuildLegionList()
	{
        // The handler is set with assignment, so only the latest handler stays on the extension.
        DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "Guild_GroupRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 0, "_page", pageIndex.ToString() });
		};

		WCFManager.SendToServer(this, "Guild_GroupRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 0 ,"_page",0});
	}
	
	/// <summary>
	/// Makes ten fake rows (i = 1 to 10) that share one icon and id and differ in name, prestige,
	/// leader, level and BJName.
	/// </summary>
	void CreateTestData()
	{
		GuildLegionVO vo =null;
		GuildLegionVOs vos=new GuildLegionVOs(1);
		for(int i=1;i<11;++i)
		{
			vo=new GuildLegionVO();
			vo.RankNumber=i;
            vo.IconCode = "43012011";
			vo.Name="名称"+i;
			vo.Prestige=(100*i).ToString();
			vo.LegionHead="团长"+i;
			vo.Lev=i.ToString();
            vo.Id = "001";
            vo.BJName = "bj名称" + i;
			vos.Add(vo);
		}
		CreateRankList(vos);
		
	}
	
    /// <summary>
    /// 创建排行榜
    /// </summary>
    /// <param name="_vos"></param>
	private void CreateRankList(GuildLegionVOs _vos)
	{
		int count=_vos.Count;
        foreach (GuildLegionVO vo in _vos)
        {
            // Names rows by padding _index below 10 with a leading zero: 0 gives
            // ListItem_GuildLegionRank00, 9 gives 09, and 12 gives 12. From 100 on the name has
            // three digits.
            ListItem_GuildLegionRank lobr = UIManager.InistateGameObject<ListItem_GuildLegionRank>("Component/ListItem_GuildLegionRank", "ListItem_GuildLegionRank" + (_index<=9?"0" + _index.ToString():_index.ToString()), Grid_Rank.transform.gameObject, Vector3.zero, Vector3.one);
            lobr.InitUI(vo, false);
            ++_index;
        }
        Grid_Rank.repositionNow = true;
        // Rebuilds the grid layout for every row so far, then removes the mask from the page
        // request.
        GameMask.DestoryMask();
	}
	
	void OnClickFunction(GameObject _sender)
	{
		switch(_sender.name)
		{
        case "Button_Back"://返回
                UIManager.Back();
                break;
            case "Button_MyLegion":

                // A player with no legion id gets a prompt, and the method returns without
                // changing stage.
                if(GameSystem.MainCityRefreshData.LegionId== string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,178"));
                    return;
                }
                // The generic Change returns the new stage typed as GuildMyLegionRankStage and
                // passes true, unlike the tab switches below.
                GuildMyLegionRankStage _stage=UIManager.Change<GuildMyLegionRankStage>("GuildMyLegionRankStage", gameObject, true);
                break;
			case "Sprite_Fan":
                 Sprite_LegionBattle.spriteName = "B_0001";
                 Sprite_LegionRank.spriteName = "B_0001";
                 Sprite_FansRank.spriteName = "B_0002";
                UIManager.Change("GuildFansRankStage", gameObject,false);
				break;
            case "Sprite_LegionBattle":
                // Highlights the battle tab with B_0002, resets the other two to B_0001 and moves
                // to GuildBattleLegionStage.
                Sprite_LegionBattle.spriteName = "B_0002";
                Sprite_LegionRank.spriteName = "B_0001";
                 Sprite_FansRank.spriteName = "B_0001";
                 UIManager.Change("GuildBattleLegionStage", gameObject, false);
                break;
		}

	}
	public override void OnReceive (string _method, WCFValue _result)
	{
		switch(_method)
		{
           
			case "Guild_GroupRank":
                CommonTool.Xml.XmlNode _node = _result.GetTable(0);
			// An empty reply flags the panel as empty and then still runs CreateRankList, so the
			// mask is cleared even with no rows.
			if(_node.ChildNodes.Count==0)
            {
                UIDraggablePanelExtension problem = DragPanel.GetComponent<UIDraggablePanelExtension>();
                problem.IsEmpty = true;
            }
            GuildLegionVO _vo = null;
            GuildLegionVOs _vos = new GuildLegionVOs(1);
            foreach (CommonTool.Xml.XmlNode chidNode in _node)
            {
                    _vo = new GuildLegionVO();
					// Attributes a to h fill rank, icon, name, prestige, leader, level, id and
					// BJName in that order. A non-numeric a makes Convert.ToInt32 throw.
					_vo.RankNumber=Convert.ToInt32(chidNode.Attributes["a"].Value);
                    _vo.IconCode = chidNode.Attributes["b"].Value;
					_vo.Name=chidNode.Attributes["c"].Value;
					_vo.Prestige=chidNode.Attributes["d"].Value;
					_vo.LegionHead=chidNode.Attributes["e"].Value;
					_vo.Lev=chidNode.Attributes["f"].Value;
                _vo.Id = chidNode.Attributes["g"].Value;
                _vo.BJName = chidNode.Attributes["h"].Value;
                    _vos.Add(_vo);
                }
                CreateRankList(_vos);
                break;
		}
	}
}
