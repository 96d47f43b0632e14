/*
 * Shows the player's own legion ranking. It sends Guild_GroupRank with _self 1 instead of the 0
 * used by GuildLegionsRankStage. Init requests page 0, and OnPageDown requests later pages after
 * raising the mask. OnReceive parses each reply into GuildLegionVO items with BJName, and
 * CreateLegionRankList adds them to Grid_My with InitUI set to true. Row names come from
 * CommonUntils, unlike the padded names in the full ranking.
 */
using System;
using UnityEngine;

public class GuildMyLegionRankStage : StageBase {

	public UIGrid Grid_My;
    public UIDraggablePanel DragPanel;
	int _index;
	string[] codes={"80010029","80010035","80010036","80010039","80010040","80010041","80010042","80010043","80010044","80010045","80010046","80010047"};

    private void Start()
    {
        Init();
    }
	
	public override void Init ()
	{
		base.Init ();
		GetGuildLegionList();
	}
    /// <summary>
    /// 获取军团排行信息
    /// </summary>
	private void GetGuildLegionList()
	{
		// Only this assignment decides what a page-down does, since it replaces the previous
		// handler.
		DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            GameMask.CreateMask();
			WCFManager.SendToServer(this, "Guild_GroupRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 1,"_page", pageIndex.ToString() });
		};
		WCFManager.SendToServer(this, "Guild_GroupRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 1,"_page",0 });
	}

	void CreateTestData()
	{
		GuildLegionVO vo =null;
		GuildLegionVOs vos=new GuildLegionVOs(1);
		// Six fake rows (i = 1 to 6), each with its own id and BJName.
		for(int i=1;i<7;++i)
		{
			vo=new GuildLegionVO();
			vo.RankNumber=i;
            vo.IconCode = "43012012";
			vo.Name="名称"+i;
			vo.Prestige=(100*i).ToString();
			vo.LegionHead="团长"+i;
			vo.Lev=i.ToString();
            vo.Id = i.ToString();
            vo.BJName = "bj名称" + i;
			vos.Add(vo);
		}
		CreateLegionRankList(vos);
		
	}
	private void CreateLegionRankList(GuildLegionVOs _rankCollection)
	{
		int count=_rankCollection.Count;
		foreach(GuildLegionVO vo in _rankCollection)
		{			
			// Names rows with GetListItemNameByListCount from the overall position _index+1 and
			// this page's count.
			ListItem_GuildLegionRank lobr=UIManager.InistateGameObject<ListItem_GuildLegionRank>("Component/ListItem_GuildLegionRank", CommonUntils.GetListItemNameByListCount("ListItem_GuildLegionRank", _index+1, count), Grid_My.transform.gameObject, Vector3.zero, Vector3.one);
			lobr.InitUI(vo,true);
			++_index;
		}
        Grid_My.repositionNow = true;
        // Lays out all rows again and then lifts the mask raised for the page.
        GameMask.DestoryMask();
	}
	
	void OnClickFunction(GameObject _sender)
	{
		switch(_sender.name)
		{
            case "Button_Back"://返回
                UIManager.Back();
                break;
		}
	}
	public override void OnReceive (string _method, WCFValue _result)
	{
		switch(_method)
		{
            case "Guild_GroupRank":
			    CommonTool.Xml.XmlNode _node = _result.GetTable(0);
			    // A reply with no children flags the panel empty and still runs
			    // CreateLegionRankList, which clears the mask.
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
					// BJName. A non-numeric a makes Convert.ToInt32 throw.
					_vo.RankNumber=Convert.ToInt32(chidNode.Attributes["a"].Value);
                    _vo.IconCode = chidNode.Attributes["b"].Value;
					_vo.Name=chidNode.Attributes["c"].Value;
					_vo.Prestige=chidNode.Attributes["d"].Value;
					_vo.LegionHead=chidNode.Attributes["e"].Value;
					_vo.Lev=chidNode.Attributes["f"].Value;
                    _vo.Id=chidNode.Attributes["g"].Value;
                    _vo.BJName = chidNode.Attributes["h"].Value;
                    _vos.Add(_vo);
                }
                CreateLegionRankList(_vos);
                break;
		}
	}
}
