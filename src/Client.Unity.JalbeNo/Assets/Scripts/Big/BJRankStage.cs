/*
 * Shows a guild ranking screen whose two tabs are driven by the RankType property. Setting
 * TotalFight highlights that tab and requests the first page of a power ranking, while setting
 * Fans switches to another stage. Power pages arrive as JSON in GetTopRanking or as XML under
 * BJ_FightPower_Rank. CreateFightPowerRankList appends each page to the grid, and its _index
 * counter numbers rows across pages. Update repositions the grid once its child count matches the
 * last batch size.
 */
using Assets.Scripts.Common.UI;
using Assets.Scripts.Common.VO;
using CommonTool.Xml;
using LitJson;
using UnityEngine;

/// <summary>
/// 灵军团排行
/// </summary>
public class BJRankStage : StageBase 
{
	public UISprite Sprite_FansTitle;
	public UISprite Sprite_TotalFightTitle;
	public UILabel Label_Fans;
    public UILabel Label_TotalFight;
	
	public UIDraggablePanel DragPanel;
	public UIGrid Grid_Rank;
	
	private BJRankType rankType;
	/// <summary>
	/// The setter has side effects, so every assignment, including the one in Init, updates the tab
	/// sprites and either changes stage or starts a fresh first-page request.
	/// </summary>
	public BJRankType RankType
	{
		get 
		{
			return rankType;
		}
		set
		{
			rankType = value;
			if (rankType == BJRankType.Fans)
			{
				Sprite_FansTitle.spriteName = "B_0002";
				Sprite_TotalFightTitle.spriteName = "B_0001";
                UIManager.Change("BJGuildNewStage", this.gameObject, false);
			}
			else if (rankType == BJRankType.TotalFight)
			{
				Sprite_TotalFightTitle.spriteName = "B_0002";
				Sprite_FansTitle.spriteName = "B_0001";
				GetBJTotalPowerRankList();
			}
		}
	}
	
	/// <summary>
	/// Size of the last batch built. Update waits until the grid has that many children, then
	/// requests one reposition and resets this to 0.
	/// </summary>
	private int count = 0;
	
	/// <summary>
	/// Running number of power rows added. It is used for row names and, in GetTopRanking, for
	/// ranks across pages.
	/// </summary>
	private int _index = 0;
	private string[] names = new string[12]{"채례", "마가묵", "옹바", "전길곽", "추반재", "피조", "황보능혼", "명민소", "제갈길힘", "황무", "현봉네", "변어"};
	private string[] codes = new string[12]{"80010029", "80010035", "80010036", "80010039", "80010040", "80010041", "80010042", "80010043", "80010044", "80010045", "80010046", "80010047"};
	
	void Start ()
	{
		Init();
	}
	
	void Update()
	{
		if (count > 0 && count == Grid_Rank.transform.childCount)
		{
			Grid_Rank.repositionNow = true;
			count = 0;
		}
	}
	
	public override void Init ()
	{
		base.Init ();
		SetTitleWorld();
		// Assigned through the property so the default tab's sprites and first request happen on
		// start.
		RankType = BJRankType.TotalFight;
	}
	
	/// <summary>
	/// 设置标题world
	/// </summary>
	private void SetTitleWorld()
	{
		Label_Fans.text = LanguageManager.GetLanguage("300,204");
        Label_TotalFight.text = LanguageManager.GetLanguage("200,188");
	}

	// 灵主
	private void GetBJFanRankList()
	{
	}
	
	/// <summary>
	/// Sets the panel to page 1 and installs a page callback that requests the given page with a
	/// size of 10, then requests page 1 itself. The first argument of each request is this stage's
	/// name.
	/// </summary>
	private void GetBJTotalPowerRankList()
	{
	    var tempDragPanel = DragPanel.GetComponent<UIDraggablePanelExtension>();
        tempDragPanel.CurrentPageIndex = 1;
        tempDragPanel.OnPageDown = delegate(int pageIndex) {
            GameMask.CreateMask();
			Debug.Log(pageIndex);
            FenrolinScript.GetTopRanking("BJRankStage", pageIndex.ToString(), "10"); 
        };
        GameMask.CreateMask();
	    FenrolinScript.GetTopRanking("BJRankStage", "1", "10");              
	}
	
	/// <summary>
	/// 生成灵军团排行
	/// </summary>
	private void CreateBjRankList(BjRankCollection _rankCollection)
	{
		// Replaces the grid contents with the new batch, unlike the power list, which appends to
		// them. Names come from CommonUntils, based on position and batch size.
		DragPanel.ResetPosition();
		UIManager.ClearChildren(Grid_Rank);
		
		count = _rankCollection.Count;
		int index = 0;
		foreach (BjRankVO _BjRank in _rankCollection)
		{
			BjRankItem tempBJRankItem = UIManager.InistateGameObject<BjRankItem>("Component/BjRankItem", CommonUntils.GetListItemNameByListCount("BjRankItem", index + 1, count), Grid_Rank.transform.gameObject, Vector3.zero, Vector3.one);
			tempBJRankItem.InitUI(_BjRank);
			index++;
		}
        GameMask.DestoryMask();
	}
	
	private void CreateFightPowerRankList(BjFirstOneVOCollection _rankCollection)
	{
		// count takes this batch's size while _index keeps growing, so names continue from the
		// previous page.
		count = _rankCollection.Count;
		foreach (BjFirstOneVO _bjOne in _rankCollection)
		{
			ListItem_GuildPower _guildPowerItem = UIManager.InistateGameObject<ListItem_GuildPower>("Component/ListItem_GuildPower", CommonUntils.GetListItemNameByListCount("ListItem_GuildPower", _index + 1, count), Grid_Rank.transform.gameObject, Vector3.zero, Vector3.one);
			_guildPowerItem.InitUI(_bjOne);
			_index++;
		}
		Grid_Rank.Reposition();
		GameMask.DestoryMask();
	}
	
	/// <summary>
	/// 所有按钮的触发函数
	/// </summary>
	private void OnClickFunction(GameObject _sender)
	{
		switch(_sender.name)
		{
		case "Button_Back":
			UIManager.Back();
			break;
		case "Button_PlayerBank":
			UIManager.Change("BjPlayerStage", this.gameObject, true);
			break;
		case "Sprite_Fans":
			if (RankType == BJRankType.Fans)
			{
				return;
			}
			RankType = BJRankType.Fans;
			break;
		case "Sprite_TotalFight":
			if (RankType == BJRankType.TotalFight)
			{
				return;
			}
			RankType = BJRankType.TotalFight;
			break;
		}
	}
	
	public override void OnReceive(string _method, WCFValue _result)
    {
		switch (_method)
		{
		case "BJ_Rank":
			// 解析xml
			BjRankCollection bjRankCollection = new BjRankCollection(1);
			BjRankVO bjVO = null;
			XmlNode bjFanRankTable = _result.GetTable(0);
			foreach (XmlNode _bjRankNode in bjFanRankTable)
			{
				bjVO = new BjRankVO();
				bjVO.RankNumber = int.Parse(_bjRankNode.Attributes["a"].Value);
				bjVO.CardCode = _bjRankNode.Attributes["b"].Value;
				bjVO.BjName = _bjRankNode.Attributes["c"].Value;
				bjVO.FansNum = _bjRankNode.Attributes["d"].Value;
				bjVO.FansTotalNum = _bjRankNode.Attributes["e"].Value;
				bjRankCollection.Add(bjVO);
			}
			CreateBjRankList(bjRankCollection);
			break;
		case "BJ_FightPower_Rank":
			// 解析xml
			XmlNode fightPowerRankTable = _result.GetTable(0);
            // An empty table tells the panel there are no further pages.
            if(fightPowerRankTable.ChildNodes.Count==0)
            {             
                UIDraggablePanelExtension tempDragPanel = DragPanel.GetComponent<UIDraggablePanelExtension>();
                tempDragPanel.IsEmpty = true;
            }
            
			BjFirstOneVOCollection bjFirstOneVOCollection = new BjFirstOneVOCollection(1);
			BjFirstOneVO bjFirstOneVO = null;
			foreach (XmlNode _bjRankNode in fightPowerRankTable)
			{
				bjFirstOneVO = new BjFirstOneVO();
				// int.Parse throws if the rank attribute is not an integer.
				bjFirstOneVO.RankNumber = int.Parse(_bjRankNode.Attributes["a"].Value);
				bjFirstOneVO.PlayerCode = _bjRankNode.Attributes["b"].Value;
				bjFirstOneVO.PlayerId = _bjRankNode.Attributes["c"].Value;
				bjFirstOneVO.PlayerNickname = _bjRankNode.Attributes["d"].Value;
				bjFirstOneVO.GuildName = _bjRankNode.Attributes["e"].Value;
				bjFirstOneVO.Power = _bjRankNode.Attributes["g"].Value;
				bjFirstOneVO.BjCode = _bjRankNode.Attributes["h"].Value;
				bjFirstOneVOCollection.Add(bjFirstOneVO);
			}
			CreateFightPowerRankList(bjFirstOneVOCollection);
			break;
		}
    }

    private void GetTopRanking(string jsonData)
    {
        if (!string.IsNullOrEmpty(jsonData))
        {
            JsonData temp = JsonMapper.ToObject(jsonData);
            if (temp == null)
                return;
			
			// A MORE_YN value of N, in any case, ends paging.
			if (temp["MORE_YN"].ToString().ToUpper() == "N")
			{
				var tempDraggablePanelExtension = DragPanel.GetComponent<UIDraggablePanelExtension>();
				tempDraggablePanelExtension.IsEmpty = true;
			}
			// 解析json
			BjFirstOneVOCollection bjFirstOneVOCollection = new BjFirstOneVOCollection(1);
			BjFirstOneVO bjFirstOneVO = null;
			for (int i = 0; i < temp["USER_LIST"].Count; i++)
			{
				bjFirstOneVO = new BjFirstOneVO();
				// Ranks are computed locally: with 10 rows already shown, _index is 10 and the
				// first entry here becomes rank 11.
				bjFirstOneVO.RankNumber = _index + i + 1;
				bjFirstOneVO.PlayerCode = temp["USER_LIST"][i]["PROFILE_URL"].ToString();
				bjFirstOneVO.PlayerId = temp["USER_LIST"][i]["USER_ID"].ToString();
				bjFirstOneVO.PlayerNickname = temp["USER_LIST"][i]["NICKNAME"].ToString();
				bjFirstOneVO.GuildName = temp["USER_LIST"][i]["CLAN_NAME"].ToString();
				bjFirstOneVO.Power = temp["USER_LIST"][i]["SCORE"].ToString();
				bjFirstOneVO.BjCode = temp["USER_LIST"][i]["CLAN_PROFILE_URL"].ToString();
				bjFirstOneVOCollection.Add(bjFirstOneVO);
			}
			CreateFightPowerRankList(bjFirstOneVOCollection);
			GameMask.DestoryMask();
        }
    }
	
    /// <summary>
    /// A failed request only removes the mask and leaves the paging state as it was.
    /// </summary>
    private void GetTopRankingOnError(string errorMessage)
    {
        GameMask.DestoryMask();
		
    }
}

/// <summary>
/// One row of a member-style ranking as shown by BjRankItem; every field except the rank holds text
/// as received.
/// </summary>
public sealed class BjRankVO : GameItem
{
	public int RankNumber; // 排名
	public string CardCode = string.Empty;// 灵军团卡片
	public string BjName = string.Empty;// 灵军团名
	public string FansNum = string.Empty; // 粉丝本周增长量
	public string FansTotalNum = string.Empty; // 粉丝总数量
}

/// <summary>
/// Typed collection of rank rows; the constructor argument is passed straight to the base
/// Collection.
/// </summary>
public class BjRankCollection : Collection<BjRankVO>
{
	public BjRankCollection(int _limit) : base(_limit){}
}

/// <summary>
/// One row of the power ranking, filled from either the XML or the JSON reply. Power stays null
/// until it is set, while the other text fields start empty.
/// </summary>
public sealed class BjFirstOneVO : GameItem
{
	public int RankNumber; // 排名
	public string Power;// 战力值
	public string PlayerCode = string.Empty;// 灵物卡片
	public string PlayerId = string.Empty;// 灵物id
	public string PlayerNickname = string.Empty;// 灵物名
	public string GuildName = string.Empty;// 灵军团名
	public string BjCode = string.Empty;// 灵军团卡片
}

/// <summary>
/// Typed collection of power rows, built the same way as BjRankCollection.
/// </summary>
public class BjFirstOneVOCollection : Collection<BjFirstOneVO>
{
	public BjFirstOneVOCollection(int _limit) : base(_limit){}
}
