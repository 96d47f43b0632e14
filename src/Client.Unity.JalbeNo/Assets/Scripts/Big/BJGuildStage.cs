/*
 * Shows a guild screen with two paged rank lists that share one grid: a server-wide legion ranking
 * loaded through Guild_GroupTop XML replies and a member ranking loaded through BJ_Rank. Two tab
 * buttons switch between the lists, and the disabled button marks the active tab. Paging runs
 * through the draggable panel extension's OnPageDown callback, and each tab installs its own
 * request as that callback. The index field counts the rows added so far and drives both row names
 * and the first-page scroll reset. Sending an invitation or a present is a two-step server
 * exchange that may first fetch its text through Server_Lang. CodeType and HasCalledSDK carry
 * state between those replies, and the mask raised before most requests is removed when their data
 * arrives.
 */
using Assets.Scripts.Common.UI;
using Assets.Scripts.Common.Utils;
using Assets.Scripts.Common.VO;
using CommonTool.Xml;
using LitJson;
using UnityEngine;

public class BJGuildStage : StageBase 
{
	public UIDraggablePanel DraggablePanel;
	public UIGrid PlayerGrid;
	public GameObject BJSendPresent;
	public GameObject SendInvitationButton;
	public UIImageButton ServerLegionRankButton, BJMemberRankButton;
	public UILabel ServerLegionRankLabel, BJMemberRankLabel;
	public UILabel DummyLabel;
	public UILabel DummyLabel2;
	public UILabel TitleLabel;
	public UITexture BJPortrait;
	
	/// <summary>
	/// Tells the first reply of a send exchange from the second. It is false before the reply to
	/// the _sendCompleted "0" request, true while the "1" request is pending, and reset to false
	/// after that second reply.
	/// </summary>
	private bool HasCalledSDK = false;
	/// <summary>
	/// Remembers which text a pending Server_Lang request was for, so OnReceive knows whether to
	/// follow it with BJ_SendInvite or BJ_SendReward.
	/// </summary>
	private string CodeType;
	
	/// <summary>
	/// Running count of rows added to PlayerGrid since the last tab switch. It starts at 0 and
	/// grows by one per row; a value of 0 means the next reply is the first page.
	/// </summary>
	private int index;
	
	void Start ()
	{
		TitleLabel.text = GuildData.GetInstance().BJGuildName;
		DummyLabel.text = LanguageManager.GetLanguage("300,153");
		DummyLabel2.text = LanguageManager.GetLanguage("300,207");
		
		// The legion ranking loads first, so its tab starts disabled to show it as the selected
		// one.
		ServerLegionRankButton.isEnabled = false;
		ServerLegionRankButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,205");
		BJMemberRankButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("200,187");
		AssetBundleUntils.LoadHeadTexture("01010003", BJPortrait);
		if (!LanguageManager.IsCn)
		{
			GameObject.Find ("FontEnterLegion").GetComponent<UITexture> ().MakePixelPerfect ();
			GameObject.Find ("FontSendInvitation").GetComponent<UITexture> ().MakePixelPerfect ();
		}
		
		// Both send controls are shown only when IsBJ is nonzero.
		if (GuildData.GetInstance().IsBJ == 0)
		{
			SendInvitationButton.SetActive(false);
			BJSendPresent.SetActive(false);
		}
		else
		{
			SendInvitationButton.SetActive(true);
			BJSendPresent.SetActive(true);
		}
		DraggablePanel.specalType = 2;
		// Whenever the panel asks for another page, the legion ranking is requested for that page
		// index. The tab handlers below replace this callback.
		DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex) {
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "Guild_GroupTop", "_loginKey", GameSystem.Self.LoginKey, "_page", pageIndex.ToString());
		};
		// Loads page 0 of the legion ranking; the reply is handled in OnReceive under
		// Guild_GroupTop.
		WCFManager.SendToServer(this, "Guild_GroupTop", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
		#region 由于剧本场景不能触发Player_Refresh接口,因此在进入此界面的时候调用该接口,如果已经有数据，那么就会直接返回，用于容错处理
		if(GameSystem.MainCityRefreshData.LegionId == string.Empty)
		{
			WCFManager.SendToServer(this, "Player_Refresh", "_loginKey", GameSystem.Self.LoginKey);
		}
		#endregion
	}
	
	void Update()
    {
        UpdateGifFrames();
    }
	
	/// <summary>
	/// Dispatches clicks by the sender GameObject's name; a name that matches no case does nothing.
	/// </summary>
	private void OnClickFunction(GameObject obj)
	{
		switch (obj.name)
		{
		case "CreateGuildButton":
			UIManager.ShowWindow<Window_CreateLegion>("Window_CreateLegion");
			break;
		case "EnterLegionButton":
			UIManager.Change("LegionListStage", this.gameObject, true);
			break;
		case "ApplicationButton":
			UIManager.Change("BJLegionApplicationStage", this.gameObject, true);
			break;
		case "SendInvitationButton":
			GameMask.CreateMask();
			#region 获取灵略接口发送灵略内容
			// Without cached invitation text, the text is fetched first and the Server_Lang reply
			// then sends the invite; otherwise the first invite step goes out directly.
			if(GuildData.GetInstance().BJInvitationLanguage == string.Empty)
			{
				CodeType = GuildData.BJ_INVITATION_CODE;
				WCFManager.SendToServer(this, "Server_Lang", "_code", GuildData.BJ_INVITATION_CODE);
			}
			else
			{
				WCFManager.SendToServer(this, "BJ_SendInvite", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "0");
			}
			#endregion
			break;
		case "SendPresent":
			GameMask.CreateMask();
			#region 获取灵略接口发送灵物语言
			// Same pattern as the invitation: fetch and cache the present text if it is missing,
			// then send the first reward step.
			if(GuildData.GetInstance().BJPresentLanguage == string.Empty)
			{
				CodeType = GuildData.BJ_PRESENT_CODE;
				WCFManager.SendToServer(this, "Server_Lang", "_code", GuildData.BJ_PRESENT_CODE);
			}
			else
			{
				WCFManager.SendToServer(this, "BJ_SendReward", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "0");
			}
			#endregion
			break;
		case "ServerLegionRankButton":
			// Switching tabs resets the row counter and empties the grid, so the new list starts
			// at rank one and its first page resets the scroll position.
			index = 0;
			ClearList();
			var tempDraggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
			tempDraggablePanelExtension.Init();
			GameMask.CreateMask();
			ServerLegionRankButton.isEnabled = false;
			BJMemberRankButton.isEnabled = true;
			tempDraggablePanelExtension.OnPageDown = delegate(int pageIndex) {
				GameMask.CreateMask();
				WCFManager.SendToServer(this, "Guild_GroupTop", "_loginKey", GameSystem.Self.LoginKey, "_page", pageIndex.ToString());
			};
			WCFManager.SendToServer(this, "Guild_GroupTop", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
			break;
		case "BJMemberRankButton":
			index = 0;
			ClearList();
			var tempBJMemberDraggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
			tempBJMemberDraggablePanelExtension.Init();
			BJMemberRankButton.isEnabled = false;
			ServerLegionRankButton.isEnabled = true;
			tempBJMemberDraggablePanelExtension.OnPageDown = delegate(int pageIndex) {
				GameMask.CreateMask();
				WCFManager.SendToServer(this, "BJ_Rank", "_loginKey", GameSystem.Self.LoginKey, "_type", "1", "_page", pageIndex.ToString());
			};
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "BJ_Rank", "_loginKey", GameSystem.Self.LoginKey, "_type", "1", "_page", "0");
			break;
		case "ReturnButton":
			UIManager.Back();
			break;
		}
	}
	
	/// <summary>
	/// Builds member-style rows from a JSON page. A MORE_YN value of N, in any case, marks the
	/// panel as having no further pages. Each USER_LIST entry gets a rank from the row counter:
	/// with index 10, the first entry becomes rank 11. Fan growth is fixed at "0" and the score
	/// fills the total column. Null or empty input does nothing.
	/// </summary>
	private void GetClanRanking(string jsonData)
	{
		if (!string.IsNullOrEmpty(jsonData))
		{
			var temp = JsonMapper.ToObject(jsonData);
			if (temp == null)
				return;
			if (temp["MORE_YN"].ToString().ToUpper() == "N")
			{
				var tempDraggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
				tempDraggablePanelExtension.IsEmpty = true;
			}
			
			PlayerGrid.cellHeight = 135;
			// Captured before any rows are added, because CreateBjRankList advances index.
			bool isFirst = (index == 0);
			BjRankCollection bjRankCollection = new BjRankCollection(10);
			BjRankVO BjRankVO = null;
			for (int i = 0; i < temp["USER_LIST"].Count; i++)
			{
				BjRankVO = new BjRankVO();
				BjRankVO.RankNumber = index + i + 1;
				BjRankVO.CardCode = temp["USER_LIST"][i]["CLAN_PROFILE_URL"].ToString();
				BjRankVO.BjName = temp["USER_LIST"][i]["CLAN_NAME"].ToString();
				BjRankVO.FansNum = "0";
				BjRankVO.FansTotalNum = temp["USER_LIST"][i]["SCORE"].ToString();
				bjRankCollection.Add(BjRankVO);
			}
			CreateBjRankList(bjRankCollection);
			if (isFirst)
			{
				DraggablePanel.ResetPosition();
			}
			GameMask.DestoryMask();
		}
	}
	
	private void GetClanRankingOnError(string errorMessage)
	{
	}
	
	/// <summary>
	/// A failed request puts the tab buttons back to the other list. A failed BJ_Rank shows the
	/// legion tab as selected again, and a failed Guild_GroupTop shows the member tab as selected.
	/// The base class then handles the error.
	/// </summary>
	protected override void HandleErrorFromServer(string _method, string _errorDetail)
	{
		if (_method == "BJ_Rank")
		{
			ServerLegionRankButton.isEnabled = false;
			BJMemberRankButton.isEnabled = true;
		}
		else if (_method == "Guild_GroupTop")
		{
			ServerLegionRankButton.isEnabled = true;
			BJMemberRankButton.isEnabled = false;
		}
		base.HandleErrorFromServer(_method, _errorDetail);
	}
	
	public override void OnReceive (string _method, WCFValue _result)
    {
		if (_method == "Guild_GroupTop")
		{
			PlayerGrid.cellHeight = 150;
			// An empty table marks the panel as having no more pages, but the layout and mask
			// steps below still run.
			if (_result.GetTable(0).ChildNodes.Count == 0)
			{
				UIDraggablePanelExtension tempDraggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
				tempDraggablePanelExtension.IsEmpty = true;
			}
			bool isFirst = (index == 0);
			int itemIndex = 0;
			foreach (XmlNode bjRankNode in _result.GetTable(0))
			{
				GameObject player = (GameObject)Instantiate(Resources.Load("Component/GuildGroupTopItem"));
				// Names are zero-padded to two digits from the running counter: index 3 gives
				// player03 and 12 gives player12.
				player.name = "player" + (index <= 9 ? "0" + index.ToString() : index.ToString());
				player.transform.parent = PlayerGrid.transform;
				player.transform.localScale = Vector3.one;
				player.transform.localPosition = Vector3.zero;
				GuildGroupTopItem guildGroupTopItem = player.GetComponent<GuildGroupTopItem>();
				// The attribute letters are reordered into the fixed array order that SetData
				// reads, as the inline notes label.
				guildGroupTopItem.SetData(new string [] {
												  bjRankNode.Attributes["d"].Value,  // name
												  bjRankNode.Attributes["e"].Value,  // score
												  bjRankNode.Attributes["f"].Value,  // member
												  bjRankNode.Attributes["g"].Value,  // intro
												  bjRankNode.Attributes["a"].Value,  // rank
												  bjRankNode.Attributes["h"].Value,  // BJName
												  bjRankNode.Attributes["b"].Value,  // legionCode
												  bjRankNode.Attributes["c"].Value,  // legionId
												});
				index++;
				
				itemIndex++;
				// itemIndex is incremented before this check, so in one reply the 11th and later
				// rows have their first child object hidden.
				if (itemIndex > 10)
				{
					player.transform.GetChild(0).gameObject.SetActive(false);
				}
			}
			PlayerGrid.Reposition();
			if (isFirst)
			{
				DraggablePanel.ResetPosition();
			}
			GameMask.DestoryMask();
		}
		else if (_method == "BJ_Rank")
		{
			PlayerGrid.cellHeight = 135;
			XmlNode bjRankTable = _result.GetTable(0);
			if (bjRankTable.ChildNodes.Count == 0)
			{
				UIDraggablePanelExtension tempDraggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
				tempDraggablePanelExtension.IsEmpty = true;
			}
			bool isFirst = (index == 0);
			BjRankCollection bjRankCollection = new BjRankCollection(20);
			BjRankVO BjRankVO = null;
			foreach (XmlNode bjRankNode in bjRankTable)
			{
				BjRankVO = new BjRankVO();
				// Here the rank comes from the server rather than the row counter; int.Parse
				// throws if attribute a is not an integer.
				BjRankVO.RankNumber = int.Parse(bjRankNode.Attributes["a"].Value);
				BjRankVO.CardCode = bjRankNode.Attributes["b"].Value;
				BjRankVO.BjName = bjRankNode.Attributes["c"].Value;
				BjRankVO.FansNum = bjRankNode.Attributes["d"].Value;
				BjRankVO.FansTotalNum = bjRankNode.Attributes["e"].Value;
				bjRankCollection.Add(BjRankVO);
			}
			CreateBjRankList(bjRankCollection);
			if (isFirst)
			{
				DraggablePanel.ResetPosition();
			}
			GameMask.DestoryMask();
		}
		else if (_method == "BJ_SendInvite")
		{
			// The first reply, with the flag false, sets the flag and repeats the request with
			// _sendCompleted set to 1. The second reply clears the flag, removes the mask and
			// shows a fixed prompt.
			if (HasCalledSDK)
			{
				HasCalledSDK = false;
				GameMask.DestoryMask();
				UIManager.ShowSystemPromptWindow("발송 성공");
			}
			else
			{
				HasCalledSDK = true;
				WCFManager.SendToServer(this, "BJ_SendInvite", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "1");
			}
		}
		else if (_method == "BJ_SendReward")
		{
			if (HasCalledSDK)
			{
				HasCalledSDK = false;
				GameMask.DestoryMask();
				UIManager.ShowSystemPromptWindow("발송 성공");
			}
			else
			{
				HasCalledSDK = true;
				WCFManager.SendToServer(this, "BJ_SendReward", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "1");
			}
		}
		else if (_method == "Player_Refresh")
		{
			// The reply is passed to the base class handling first, then the mask is removed.
			base.OnReceive(_method, _result);
			GameMask.DestoryMask();
		}
		else if(_method == "Server_Lang")
		{
			// CodeType, set in OnClickFunction, decides which text this reply carries and which
			// send request follows.
			switch(CodeType)
			{
			case GuildData.BJ_INVITATION_CODE:
				// The text is cached as returned, so later clicks skip the fetch.
				GuildData.GetInstance().BJInvitationLanguage = _result.GetValue(0);
				WCFManager.SendToServer(this, "BJ_SendInvite", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "0");
				break;
			case GuildData.BJ_PRESENT_CODE:
				string _bjPresentLanguage = _result.GetValue(0);
				// The %playername% token becomes the {0} slot of a composite format string before
				// the text is cached.
				_bjPresentLanguage = _bjPresentLanguage.Replace("%playername%", "{0}");
				GuildData.GetInstance().BJPresentLanguage = _bjPresentLanguage;
				WCFManager.SendToServer(this, "BJ_SendReward", "_loginKey", GameSystem.Self.LoginKey, "_sendCompleted", "0");
				break;
			}
		}
    }
	
	/// <summary>
	/// 初始化BJ成员排行
	/// </summary>
	private void CreateBjRankList(BjRankCollection _rankCollection)
	{
		// Rows take their names from the shared index counter. Unlike the legion rows, this check
		// runs before the increment, so the 12th and later rows of one batch (itemIndex 11 and up)
		// have their first child hidden.
		int itemIndex = 0;
		foreach (BjRankVO _BjRank in _rankCollection)
		{
			GameObject player = (GameObject)Instantiate(Resources.Load("Component/BjRankItem"));
			player.name = "player" + (index <= 9 ? "0" + index.ToString() : index.ToString());
			player.transform.parent = PlayerGrid.transform;
			player.transform.localScale = Vector3.one;
			player.transform.localPosition = Vector3.zero;
			BjRankItem tempBJRankItem = player.GetComponent<BjRankItem>();
			tempBJRankItem.InitUI(_BjRank);
			
			if (itemIndex > 10)
			{
				player.transform.GetChild(0).gameObject.SetActive(false);
			}
			
			itemIndex++;
			index++;
		}
		PlayerGrid.Reposition();
		DraggablePanel.onDragFinished += OnFinished;
		GameMask.DestoryMask();
	}
	
	private void OnFinished()
	{
		
	}
	
	/// <summary>
	/// 清空成员
	/// </summary>
	private void ClearList()
	{
		// Destroy only takes effect at the end of the frame, so each child is also detached from
		// the grid; that makes childCount drop and lets the loop end.
		while (PlayerGrid.transform.childCount > 0)
		{
			Destroy(PlayerGrid.transform.GetChild(0).gameObject);
			PlayerGrid.transform.GetChild(0).parent = null;
		}
	}
}
