/*
 * Shows the player's own fan ranking. It sends Guild_MemberRank with _self 1, where
 * GuildFansRankStage uses 0. Init requests page 0, and the OnPageDown handler requests later pages
 * under the mask. OnReceive builds GuildFanVO items, and CreateRankList appends them to Grid_Rank
 * with InitUI set to true. LoadComplete then clears the mask through a zero-delay Invoke.
 */
using System;
using UnityEngine;

public class GuildMyFanRankStage : StageBase {
	public UIGrid Grid_Rank;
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
		GetGuildFansList();
	}
    /// <summary>
    /// 获取军团粉丝排行
    /// </summary>
	private void GetGuildFansList()
	{
		// Assigned with =, so this handler replaces any earlier one; each page-down raises the
		// mask before sending.
		DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            GameMask.CreateMask();
			WCFManager.SendToServer(this, "Guild_MemberRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 1,"_page", pageIndex.ToString() });
		};
		WCFManager.SendToServer(this, "Guild_MemberRank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", 1,"_page",0 });
	}
	
	
	void CreateTestData()
	{
		GuildFanVO vo =null;
		GuildFanVOs vos=new GuildFanVOs(1);
		for(int i=1;i<11;++i)
		{
			vo=new GuildFanVO();
			vo.RankNumber=i;
			// i runs from 1 to 10, so the icons come from codes[1] to codes[10]. Here level is
			// 100*i and total power is i.
			vo.IconCode=codes[i];
			vo.Name="玩家"+i;
			vo.Lev=(100*i).ToString();
			vo.TotalPower=i+string.Empty;
			vo.Id=i==3?"4436035":"001";
			vos.Add(vo);
		}
		CreateRankList(vos);
		
	}
	
	/// <summary>
	/// Rows get names from _index+1 and this page's count. _index persists, so a second page
	/// continues where the first stopped.
	/// </summary>
	private void CreateRankList(GuildFanVOs _vos)
	{
		int count=_vos.Count;
		foreach(GuildFanVO vo in _vos)
		{			
			ListItem_GuildFansRank lofr=UIManager.InistateGameObject<ListItem_GuildFansRank>("Component/ListItem_GuildFansRank", CommonUntils.GetListItemNameByListCount("ListItem_GuildFansRank", _index+1, count), Grid_Rank.transform.gameObject, Vector3.zero, Vector3.one);
			lofr.InitUI(vo,true);
			++_index;
		}
        Grid_Rank.repositionNow = true;
        // The mask is removed in a later update through Invoke, not within this call.
        Invoke("LoadComplete",0f);
    }
    private void LoadComplete()
    {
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
            
			case "Guild_MemberRank":
                CommonTool.Xml.XmlNode _node = _result.GetTable(0);
			// An empty reply sets IsEmpty, but the loop and CreateRankList still run, so the mask
			// is always cleared.
			if(_node.ChildNodes.Count==0)
            {
                UIDraggablePanelExtension problem = DragPanel.GetComponent<UIDraggablePanelExtension>();
                problem.IsEmpty = true;
            }
            GuildFanVO _vo = null;
            GuildFanVOs _vos = new GuildFanVOs(1);
            foreach (CommonTool.Xml.XmlNode chidNode in _node)
            {
                    _vo = new GuildFanVO();
					// Attributes a to f map to rank, icon, name, level, total power and Code. Id
					// stays empty, and a non-numeric a throws.
					_vo.RankNumber=Convert.ToInt32(chidNode.Attributes["a"].Value);
                    _vo.IconCode = chidNode.Attributes["b"].Value;
					_vo.Name=chidNode.Attributes["c"].Value;
					_vo.Lev=chidNode.Attributes["d"].Value;
					_vo.TotalPower=chidNode.Attributes["e"].Value;
                    _vo.Code = chidNode.Attributes["f"].Value;
                    _vos.Add(_vo);
                }
                CreateRankList(_vos);
                break;
		}
	}
}
