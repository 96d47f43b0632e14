/*
 * Shows the player's legion members and runs member actions against the server. Start requests the
 * list, and OnReceive handles each server reply by its method name, building members and one row
 * per member under LegionMemberGrid. OnClickFunction either sends a request for the row recorded
 * by ListItemClicked or opens a sort, filter or nominate window. While that window is open this
 * stage is hidden, and the window's callback shows it again. The callbacks update the sort and
 * filter settings and call StartSequence, which clears the rows, filters members into
 * filteredMembers, sorts them with one of the comparer classes and rebuilds the rows.
 */
using System.Collections.Generic;
using System;
using CommonTool.Xml;
using UnityEngine;

public class LegionMemberStage : StageBase
{
	public UILabel LegionListLabel;
	public UILabel MyLegionLabel;
	public UILabel LegionMemberLabel;
	public UILabel LegionTecLabel;
	
	public UILabel SortLabel;
	public UILabel LvFilterLabel;
	public UILabel PostFilterLabel;
	
	public UILabel PresentIntroLabel;
	public UILabel PresentCountLabel;
	
	public UIDraggablePanel LegionMemberList;
	public UIGrid LegionMemberGrid;
	
	/// <summary>
	/// Suffix of the selected row's GameObject name, as passed by the row's click event. Replies
	/// find the row as "player"+selectedIndex, so it must match the names built in InitItemList and
	/// InsertList.
	/// </summary>
	public string selectedIndex = string.Empty;
	/// <summary>
	/// Passport id sent with the present, dismissal, fire and appoint requests. Empty means no row
	/// is picked yet, and each action button checks for that first.
	/// </summary>
	private string selectedPlayerId = string.Empty;
	/// <summary>
	/// Holds the chosen post code between the appoint request and its reply, then is cleared.
	/// </summary>
	private string selectedPost = string.Empty;//for nomination
	
	/// <summary>
	/// Only the sign is read in SortIt: any positive value picks the descending comparer, anything
	/// else the ascending one. It is set from the sort window's second parameter.
	/// </summary>
	private int IsDescending = 1;//1 for Descending, -1 for Ascending
	
	/// <summary>
	/// members holds every member from the last list reply and is kept in step with the present,
	/// dismissal, fire and appoint replies. filteredMembers is rebuilt from it on each
	/// StartSequence.
	/// </summary>
	public List<LegionMember> members;
	public List<LegionMember> filteredMembers;
	
	/// <summary>
	/// delegateSortFunc casts the window's integer to this enum, so the order matters: 0 is Lv and
	/// 4 is LoginTime.
	/// </summary>
	private enum SortType
	{
		Lv,
		Post,
		Prestige,
		JoinTime,
		LoginTime
	}
	private SortType currentSortType = SortType.Prestige;
	private string selectedPlayerName = string.Empty;
	
	/// <summary>
	/// Cast from the level window's integer. Each value except All is one band in LevelFilter, e.g.
	/// 2 is _30to39, levels 30 to 39.
	/// </summary>
	private enum LevelType
	{
		All,
		_15to29,
		_30to39,
		_40to49,
		_50to59,
		above59
	}
	
	private bool HasCalledSDK;
	
	private LevelType currentLevelType = LevelType.All;
	
	/// <summary>
	/// Values 0 to 4 equal the server's Post codes and the cases in IntToPost, so PostFilter
	/// compares them directly. All is -1, so it never matches a code.
	/// </summary>
	private enum PostType
	{
		All = -1,
		Chief,
		ViceChief,
		Adviser,
		General,
		Pawn
	}
	private PostType currentPostType = PostType.All;
	
	/// <summary>
	/// Sets the label texts, then asks the server for the member list; the reply arrives in
	/// OnReceive as "Guild_Group_Member".
	/// </summary>
	void Start()
	{
				
		LegionListLabel.text = LanguageManager.GetLanguage("300,134");
		MyLegionLabel.text = LanguageManager.GetLanguage("300,135");
		LegionMemberLabel.text = LanguageManager.GetLanguage("300,136");
		LegionTecLabel.text = LanguageManager.GetLanguage("300,137");
		
		SortLabel.text = LanguageManager.GetLanguage("200,039");
		LvFilterLabel.text = LanguageManager.GetLanguage("300,018");
		PostFilterLabel.text = LanguageManager.GetLanguage("300,147");
		
		PresentIntroLabel.text = LanguageManager.GetLanguage("300,151");
		
		// Outside the Cn language setting, the four textured button captions are resized to their
		// textures' pixel size.
		if(LanguageManager.IsCn ==false)
		{
			GameObject.Find("FontPresent").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontRemovePosition").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontNominate").GetComponent<UITexture>().MakePixelPerfect();
			GameObject.Find("FontDelMember").GetComponent<UITexture>().MakePixelPerfect();
		}
		
		LegionMemberList.specalType = 2;
		
		WCFManager.SendToServer(this,"Guild_Group_Member",new object[]
		{
			"_loginKey",GameSystem.Self.LoginKey,
		});		
	}
	
    /// <summary>
    /// Dispatches each button by its GameObject name; names not listed do nothing.
    /// </summary>
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
			case "LegionListButton":
			{
				UIManager.Change("LegionListStage",gameObject,false);
			}
			break;
			
			case "MyLegionButton":
			{
				UIManager.Change("MyLegionStage",gameObject,false);
			}
			break;
			
			case "LegionTecButton":
			{
				UIManager.Change("LegionTechStage",gameObject,false);
			}
			break;
			
			// Presenting needs a selected member other than the player. A mask is shown until the
			// SendReward reply removes it.
			case "PresentButton"://赠送
			{
				if(selectedPlayerId==string.Empty)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));//please select one member first
				}
				
				if(selectedPlayerId!=string.Empty)
				{
					if(selectedPlayerId == GameSystem.Self.PlayerId)
					{
						UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,187"));//can't present to oneself
						return;
					}
					
					GameMask.CreateMask();
                    // The present text is fetched once and cached in GuildData. While the cache is
                    // empty, Server_Lang goes first and its reply sends the reward request;
                    // otherwise the reward request goes out directly.
                    if (GuildData.GetInstance().PlayerPresentLanguage == string.Empty)
                    {
                        WCFManager.SendToServer(this, "Server_Lang",
                           new object[]
			                {
				                "_code",GuildData.PLAYER_PRESENT_CODE,
			                }
                       );
                    }
                    else
                    {
                        WCFManager.SendToServer(this, "Guild_Group_Member_SendReward",
                            new object[]
			                {
				                "_loginKey",GameSystem.Self.LoginKey,
				                "_passport",selectedPlayerId,
			                }
                        );
                    }
				}
			}
			break;
			
			case "RemovePositionButton"://撤职
			{
				if(selectedPlayerId == string.Empty)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));//please select one member first
				}
				else if(selectedPlayerId==string.Empty)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,181"));//无法撤销无职位的成员职位
				}
				else
				{
					WCFManager.SendToServer(this,"Guild_Group_Member_Dismissal",new object[]
					{
						"_loginKey",GameSystem.Self.LoginKey,
						"_passport",selectedPlayerId,
					});
				}
			}
			break;
			
			case "NominateButton"://任命
			{
				// Checks run in order: selection, then the appoint permission from
				// MainCityRefreshData, then self. The window opens only when all of them pass.
				if(selectedPlayerId == string.Empty)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));//please select one member first
				}
				else if(!GameSystem.MainCityRefreshData.CanAppointMembers)//副官以下不能任命
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));//只有盟长副盟长副官可以任命
					return;
				}
				else if(selectedPlayerId == GameSystem.Self.PlayerId)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,201"));//不能直接任命自己
					return;
				}
				else if(selectedPlayerId!=string.Empty)
				{
					Window_NominateMember nominateWin=UIManager.ShowWindow<Window_NominateMember>("Window_NominateMember");
				    nominateWin.OnClickEvent+=new ListItemClick(delegateNominateFunc);
					
					// The stage stays hidden while the window is open; delegateNominateFunc shows
					// it again.
					gameObject.SetActive(false);
				}
			}
			break;
			
			case "DelMemberButton"://开除成员
			{
				if(selectedPlayerId == string.Empty)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));//please select one member first
				}
				else if(!GameSystem.MainCityRefreshData.CanFireMembers)//副官以下不能开除
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));//only chiefs/vice chiefs/advisers can fire members
					return;
				}
				else if(selectedPlayerId!=string.Empty)
				{
					// Asks for confirmation with two buttons and hands over DeleteMember as the
					// callback that sends the fire request.
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,146"), ButtonNum.TwoButton,
				        DeleteMember, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"), false);
				}
			}
			break;
			
			case "ReturnButton":
			{
				UIManager.Back();
			}
			break;
			
            case "SortButton":
            {
                // The sort and filter buttons each open their window, subscribe the matching
                // delegate and hide this stage.
                Window_LegionMemberSort sortWindow = UIManager.ShowWindow<Window_LegionMemberSort>("Window_LegionMemberSort");
                sortWindow.OnClickEvent += new ListItemClick(delegateSortFunc);
				
				gameObject.SetActive(false);
            }
            break;

            case "LvFilterButton":
            {
                Window_LegionMemberLvFilter LvFilterWindow = UIManager.ShowWindow<Window_LegionMemberLvFilter>("Window_LegionMemberLvFilter");
                LvFilterWindow.OnClickEvent += new ListItemClick(delegateLvFilterFunc);
				
				gameObject.SetActive(false);
            }
            break;

            case "PostFilterButton":
            {
                Window_LegionMemberPostFilter PostFilterWindow = UIManager.ShowWindow<Window_LegionMemberPostFilter>("Window_LegionMemberPostFilter");
                PostFilterWindow.OnClickEvent += new ListItemClick(delegatePostFilterFunc);
				
				gameObject.SetActive(false);
            }
            break;
        }
    }
	
	/// <summary>
	/// param[0] is the SortType index and param[1] the direction sign, e.g. {"0","-1"} sorts by
	/// level ascending. An empty param[0] only shows the stage again and keeps the current list.
	/// </summary>
	void delegateSortFunc(params string[] param)
	{
		gameObject.SetActive(true);
		
		if(param[0]==string.Empty)
		{
			return;
		}
		
		currentSortType = (SortType)(int.Parse(param[0]));
		IsDescending = int.Parse(param[1]);
		
		StartSequence();
	}
	
	/// <summary>
	/// param[0] is a LevelType index. The level filter combines with the current post filter in
	/// MemberFilter.
	/// </summary>
	void delegateLvFilterFunc(params string[] param)
	{
		gameObject.SetActive(true);
		
		if(param[0]==string.Empty)
		{
			return;
		}
		
		currentLevelType = (LevelType)(int.Parse(param[0]));
		
		StartSequence();
	}
	
	/// <summary>
	/// param[0] is a PostType value, so "-1" clears the post filter.
	/// </summary>
	void delegatePostFilterFunc(params string[] param)
	{
		gameObject.SetActive(true);
		
		if(param[0]==string.Empty)
		{
			return;
		}
		
		currentPostType = (PostType)(int.Parse(param[0]));
		StartSequence();
	}
	
	/// <summary>
	/// A negative code sends nothing. A code of 0 or more is kept in selectedPost for the reply and
	/// sent as "_type". int.Parse throws on empty or non-numeric input.
	/// </summary>
	void delegateNominateFunc(params string[] param)
	{
		gameObject.SetActive(true);
		
		if(int.Parse(param[0])>=0)
		{
			selectedPost = param[0];
			WCFManager.SendToServer(this,"Guild_Group_Member_Appoint",new object[]
			{
				"_loginKey",GameSystem.Self.LoginKey,
				"_passport",selectedPlayerId,
				"_type", param[0],
			});
		}
	}
	
	/// <summary>
	/// Runs after confirmation and uses whatever selectedPlayerId holds at that moment.
	/// </summary>
	void DeleteMember()
	{
		WCFManager.SendToServer(this, "Guild_Group_Member_Fire", new object[]
		{
			"_loginKey",GameSystem.Self.LoginKey,
			"_passport",selectedPlayerId,
		});
	}
	
	/// <summary>
	/// After an action, each branch updates both the visible row, found by name, and the matching
	/// entry in members, so a later StartSequence shows the same state.
	/// </summary>
	public override void OnReceive(string _method, WCFValue _result)
    { 
		if(_method == "Guild_Group_Member")
		{
			XmlNode xn = _result.GetTable(0);
			InitItemList(xn);
			
			// The second reply value goes before "/10"; a value of 3 shows the prefix text
			// followed by "3/10".
			PresentCountLabel.text = LanguageManager.GetLanguage("300,167") + _result.GetValue(1)+"/10";
		}
		else if(_method == "Guild_Group_Member_SendReward")
		{
			GameMask.DestoryMask();
			
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,120"));
			
			// The row lookup needs selectedIndex to match a current row name. Setting hasPresented
			// to "1" keeps the sent state when the rows are rebuilt.
			LegionMemberItem tempItem = GameObject.Find("player"+this.selectedIndex).GetComponentInChildren<LegionMemberItem>();
			tempItem.PresentIcon.mainTexture = Resources.Load("Texture/Icon/yizengsong") as Texture;
			
			LegionMember tempMember = members.Find((LegionMember lm)=> { return lm.PlayerId == selectedPlayerId; });
			tempMember.hasPresented = "1";
			
		}
		else if(_method == "Guild_Group_Member_Dismissal")
		{
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,197"));
			
			LegionMemberItem tempItem = GameObject.Find("player"+this.selectedIndex).GetComponentInChildren<LegionMemberItem>();
			tempItem.PostLabel.text = LanguageManager.GetLanguage("300,147")+"："+LanguageManager.GetLanguage("300,166");
			LegionMember tempMember = members.Find((LegionMember lm)=> { return lm.PlayerId == this.selectedPlayerId; });
			// Post 4 is the code IntToPost turns into the same 300,166 text used for the label
			// above.
			tempMember.Post = 4;
			
		}
		else if(_method == "Guild_Group_Member_Fire")
		{
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,198"));
			
			// Destroy takes effect at the end of the frame, so the row is also detached at once
			// and Reposition lays out only the remaining rows. filteredMembers keeps the entry
			// until the next StartSequence rebuilds it from members.
			GameObject tempItem = GameObject.Find("player"+this.selectedIndex);
			GameObject.Destroy(tempItem);
			tempItem.transform.parent = null;
			
			LegionMemberGrid.Reposition();
			
			members.Remove( members.Find((LegionMember lm)=> { return lm.PlayerId == this.selectedPlayerId; }));
		}
		else if(_method == "Guild_Group_Member_Appoint")
		{
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,199"));
			
			LegionMemberItem tempItem = GameObject.Find("player"+this.selectedIndex).GetComponentInChildren<LegionMemberItem>();
			// selectedPost was saved in delegateNominateFunc. It is parsed for both the label and
			// the stored Post, then cleared.
			tempItem.PostLabel.text = LanguageManager.GetLanguage("300,147")+"："+ IntToPost(int.Parse(this.selectedPost));
			LegionMember tempMember = members.Find((LegionMember lm)=> { return lm.PlayerId == this.selectedPlayerId; });
			tempMember.Post = int.Parse(selectedPost);
			
			selectedPost = string.Empty;
		}
		else if(_method == "Server_Lang")
		{
			// The server text's %playername% placeholder becomes a {0} slot before caching. Then
			// the deferred reward request goes out for the member that is still selected.
			string lang = _result.GetValue(0);
			lang = lang.Replace("%playername%", "{0}");
			GuildData.GetInstance().PlayerPresentLanguage = lang;
			
			WCFManager.SendToServer(this, "Guild_Group_Member_SendReward", new object[]
			    {
				    "_loginKey",GameSystem.Self.LoginKey,
				    "_passport",selectedPlayerId,
			    }
            );
		}
	}
	
	/// <summary>
	/// The old rows are destroyed first. The filter must run before the sort because MemberFilter
	/// replaces filteredMembers, and InsertList then builds rows from the sorted list.
	/// </summary>
	public void StartSequence()
	{
		ClearList();
		MemberFilter();
		SortIt();
		InsertList();
	}
	
	/// <summary>
	/// Builds members and rows straight from the XML in server order, with no filtering or sorting.
	/// Each child node yields one member from attributes a to j, and a missing attribute throws on
	/// .Value.
	/// </summary>
	void InitItemList(XmlNode xn)
	{
		this.members = new List<LegionMember>();
		
		int i = 0;
		foreach (XmlNode chapterNode in xn)
		{
			GameObject itemPrefab = Instantiate(Resources.Load("Component/LegionMemberItem")) as GameObject;
            // Single digits are padded: index 3 gives "player03" and index 12 gives "player12".
            // The row lookups in OnReceive rely on this scheme.
            itemPrefab.name = "player" + (i <= 9 ? "0" + i.ToString() : i.ToString());
			itemPrefab.transform.parent = LegionMemberGrid.transform;
			itemPrefab.transform.localScale = Vector3.one;
			itemPrefab.transform.localPosition = Vector3.zero;
			
            LegionMemberItem item = itemPrefab.GetComponent<LegionMemberItem>();
			
			LegionMember tempMember = new LegionMember();
			tempMember.PlayerName = chapterNode.Attributes["c"].Value;
			tempMember.Lv = int.Parse(chapterNode.Attributes["d"].Value);
			tempMember.Post = int.Parse(chapterNode.Attributes["e"].Value);
			// JoinTime and LastLogin are stored as TimeToInt numbers, while the row gets the raw
			// attribute strings.
			tempMember.JoinTime = TimeToInt(chapterNode.Attributes["f"].Value);
			tempMember.Contribution = int.Parse(chapterNode.Attributes["g"].Value);
			tempMember.LastLogin = TimeToInt(chapterNode.Attributes["h"].Value);
			tempMember.PlayerId = chapterNode.Attributes["a"].Value;
			tempMember.Portrait = chapterNode.Attributes["b"].Value;
			tempMember.hasPresented = chapterNode.Attributes["i"].Value;
			tempMember.Prestige = int.Parse(chapterNode.Attributes["j"].Value);
			this.members.Add(tempMember);
			
			// Only rows 0 to 4 stay active; from the sixth row on, SetItemActive(false) is called.
			if(i>4)
			{
				item.SetItemActive(false);
			}
			
			item.SetData(new string[]
             {
				chapterNode.Attributes["c"].Value,
				chapterNode.Attributes["d"].Value,
				IntToPost(int.Parse(chapterNode.Attributes["e"].Value)),
				chapterNode.Attributes["f"].Value,
				chapterNode.Attributes["g"].Value,
				chapterNode.Attributes["h"].Value,
				chapterNode.Attributes["a"].Value,
				chapterNode.Attributes["b"].Value,
				chapterNode.Attributes["i"].Value,
				chapterNode.Attributes["j"].Value,
			}
			);
			// Every row reports clicks to ListItemClicked, which records the selection.
			item.OnClickEvent += new ListItemClick(ListItemClicked);
            
			
			i++;
			
		}
		
		LegionMemberGrid.Reposition();
		
		GameMask.DestoryMask();
	}
	
	/// <summary>
	/// Maps codes 0 to 4 to text keys 300,162 through 300,166. Any other code, including -1, gives
	/// an empty string.
	/// </summary>
	string IntToPost(int postInt)
	{
		switch(postInt)
		{
			case 0:
			{
				return LanguageManager.GetLanguage("300,162");//Chief
			}
			
			case 1:
			{
				return LanguageManager.GetLanguage("300,163");//Vice chief
			}
			
			case 2:
			{
				return LanguageManager.GetLanguage("300,164");//Adviser
			}
			
			case 3:
			{
				return LanguageManager.GetLanguage("300,165");//General
			}
			
			case 4:
			{
				return LanguageManager.GetLanguage("300,166");//Pawn
			}
			
			default:
			{
				return string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Drops the first four characters, strips spaces, colons and hyphens, and parses the rest. For
	/// example "abcd-12-34 56:78" becomes 12345678. Input under four characters, other non-digits
	/// or a value above int.MaxValue makes it throw.
	/// </summary>
	int TimeToInt(string time)
	{
		time = time.Substring(4);//去除年份
		time = time.Replace(" ", string.Empty);
		time = time.Replace(":", string.Empty);
		time = time.Replace("-", string.Empty);
		return int.Parse(time);
	}
	
	/// <summary>
	/// param[0] is the player id, param[1] the row suffix and param[2] the name. A later click
	/// replaces the earlier selection.
	/// </summary>
	void ListItemClicked(params string[] param)
    {
		this.selectedPlayerId = param[0];
		this.selectedIndex = param[1];
		this.selectedPlayerName = param[2];
    }
	
	/// <summary>
	/// Rows are named by their position in filteredMembers, so after filtering "player00" is the
	/// first shown member. The values go to SetData in the same order InitItemList uses, with
	/// JoinTime and LastLogin as their TimeToInt numbers.
	/// </summary>
	void InsertList()
	{
		int length = filteredMembers.Count;
		for(int i=0;i<length;i++)
		{
			GameObject storyItemPrefab = Instantiate(Resources.Load("Component/LegionMemberItem")) as GameObject;
            storyItemPrefab.name = "player" + (i <= 9 ? "0" + i.ToString() : i.ToString());
			storyItemPrefab.transform.parent = LegionMemberGrid.transform;
			storyItemPrefab.transform.localScale = Vector3.one;
			storyItemPrefab.transform.localPosition = Vector3.zero;
			
            LegionMemberItem item = storyItemPrefab.GetComponent<LegionMemberItem>();
			
			if(i>4)
			{
				item.SetItemActive(false);
			}
			
			item.SetData(new string[]
             {
				filteredMembers[i].PlayerName,
				"" + filteredMembers[i].Lv,
				IntToPost(filteredMembers[i].Post),
				"" + filteredMembers[i].JoinTime,
				"" + filteredMembers[i].Contribution,
				"" + filteredMembers[i].LastLogin,
				filteredMembers[i].PlayerId,
				filteredMembers[i].Portrait,
				filteredMembers[i].hasPresented,
				Convert.ToString(filteredMembers[i].Prestige),
			}
			);
			item.OnClickEvent += new ListItemClick(ListItemClicked);
		}
		
		LegionMemberGrid.Reposition();
		LegionMemberList.ResetPosition();
	}
	
	void ClearList()
	{
		// Destroy is deferred to the end of the frame, so each child is also detached at once.
		// That lowers childCount and lets the loop end; otherwise GetChild(0) would keep returning
		// the same child.
		while (LegionMemberGrid.transform.childCount > 0)
		{
			Destroy(LegionMemberGrid.transform.GetChild(0).gameObject);
			LegionMemberGrid.transform.GetChild(0).parent = null;
		}
		
		LegionMemberList.ResetPosition();
	}
	
	void SortIt()
	{
		// Each sort key has a descending and an ascending comparer, chosen by the sign of
		// IsDescending. The default branch is reached only when currentSortType holds a value
		// outside the enum.
		IComparer<LegionMember> comparer;
		switch(currentSortType)
		{
			case SortType.Lv:
			{
				if(IsDescending>0)
				{
					comparer = new LvDescendingComparer();
				}
				else
				{
					comparer = new LvAscendingComparer();
				}
			}
			break;
			
			case SortType.Post:
			{
				if(IsDescending>0)
				{
					comparer = new PostDescendingComparer();
				}
				else
				{
					comparer = new PostAscendingComparer();
				}
			}
			break;
			
			case SortType.Prestige:
			{
				if(IsDescending>0)
				{
					comparer = new PrestigeDescendingComparer();
				}
				else
				{
					comparer = new PrestigeAscendingComparer();
				}
			}
			break;
			
			case SortType.JoinTime:
			{
				if(IsDescending>0)
				{
					comparer = new JoinTimeDescendingComparer();
				}
				else
				{
					comparer = new JoinTimeAscendingComparer();
				}
			}
			break;
			
			case SortType.LoginTime:
			{
				if(IsDescending>0)
				{
					comparer = new LoginDescendingComparer();
				}
				else
				{
					comparer = new LoginAscendingComparer();
				}
			}
			break;
			
			default:
			{
				comparer = new PostDescendingComparer();
			}
			break;
		}
		
		// List.Sort is not stable, so members with equal keys may come out in any order.
		filteredMembers.Sort(comparer);
	}
	
	/// <summary>
	/// The four branches cover each mix of level and post filter. When both are All, everything is
	/// copied. Each call makes a new list holding the same member objects as members.
	/// </summary>
	void MemberFilter()
	{
		filteredMembers = new List<LegionMember>();
		
		int memberCount = members.Count;
		
		if(currentLevelType==LevelType.All&&currentPostType ==PostType.All)
		{
			for(int i=0;i<memberCount;i++)
			{
				filteredMembers.Add(members[i]);
			}
		}
		else if(currentLevelType!=LevelType.All&&currentPostType ==PostType.All)
		{
			for(int i=0;i<memberCount;i++)
			{
				if(LevelFilter(members[i]))
				{
					filteredMembers.Add(members[i]);
				}
			}
		}
		else if(currentLevelType==LevelType.All&&currentPostType !=PostType.All)
		{
			for(int i=0;i<memberCount;i++)
			{
				if(PostFilter(members[i]))
				{
					filteredMembers.Add(members[i]);
				}
			}
		}
		else
		{
			
			for(int i=0;i<memberCount;i++)
			{
				if(LevelFilter(members[i])&&PostFilter(members[i]))
				{
					filteredMembers.Add(members[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Bands include their lower bound and exclude the upper one: Lv 40 passes _40to49 and fails
	/// _30to39. Levels below 15 pass no band, and All returns false, so MemberFilter calls this
	/// only when a band is set.
	/// </summary>
	bool LevelFilter(LegionMember member)
	{
		switch(currentLevelType)
		{
			case LevelType._15to29:
			{
				if(member.Lv>=15 && member.Lv<30)
				{
					return true;
				}
			}
			break;
			
			case LevelType._30to39:
			{
				if(member.Lv>=30 && member.Lv<40)
				{
					return true;
				}
			}
			break;
			
			case LevelType._40to49:
			{
				if(member.Lv>=40 && member.Lv<50)
				{
					return true;
				}
			}
			break;
			
			case LevelType._50to59:
			{
				if(member.Lv>=50 && member.Lv<60)
				{
					return true;
				}
			}
			break;
			
			case LevelType.above59:
			{
				if(member.Lv>=60)
				{
					return true;
				}
			}
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares the enum value with the member's Post code; General (3) keeps only members with
	/// Post 3.
	/// </summary>
	bool PostFilter(LegionMember member)
	{
		if((int)currentPostType == member.Post)
		{
			return true;
		}
		
		return false;
	}
	
	void NominateMember()
	{

	}
}

/// <summary>
/// Plain record filled in InitItemList. Post uses codes 0 to 4 as in IntToPost, and JoinTime and
/// LastLogin hold TimeToInt values. hasPresented keeps the raw attribute string and is set to "1"
/// after a present.
/// </summary>
public class LegionMember
{
	public string Portrait;
	public string PlayerName;
	public int Lv;
	public int Post;
	public int Prestige;
	public int Contribution;
	public int JoinTime;
	public int LastLogin;
	public string PlayerId;
	public string hasPresented;
}

/// <summary>
/// Returns -1 when the first member has more prestige, so higher prestige comes first; equal values
/// give 0.
/// </summary>
class PrestigeDescendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int priFirst = firstOne.Prestige;
		int priSec = secondOne.Prestige;
		
		if(priFirst > priSec)
		{
            return -1;
        }
        else if(priFirst < priSec)
		{
            return 1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// Returns -1 when the first member has less prestige, so lower prestige comes first.
/// </summary>
class PrestigeAscendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int priFirst = firstOne.Prestige;
		int priSec = secondOne.Prestige;
		
		if(priFirst > priSec)
		{
            return 1;
        }
        else if(priFirst < priSec)
		{
            return -1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// Higher levels come first, e.g. Lv 50 sorts before Lv 30.
/// </summary>
class LvDescendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.Lv;
		int lvSec = secondOne.Lv;
		
		if(lvFirst > lvSec)
		{
            return -1;
        }
        else if(lvFirst < lvSec)
		{
            return 1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// Lower levels come first, e.g. Lv 30 sorts before Lv 50.
/// </summary>
class LvAscendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.Lv;
		int lvSec = secondOne.Lv;
		
		if(lvFirst > lvSec)
		{
            return 1;
        }
        else if(lvFirst < lvSec)
		{
            return -1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// Returns 1 when the first Post is larger, so lower codes come first: Chief (0) before Pawn (4).
/// Adding 0 leaves the value unchanged.
/// </summary>
class PostDescendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.Post+0;
		int lvSec = secondOne.Post+0;
		
		if(lvFirst > lvSec)
		{
            return 1;
        }
        else if(lvFirst < lvSec)
		{
            return -1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// Returns -1 when the first Post is larger, so higher codes come first: Pawn (4) before Chief (0).
/// </summary>
class PostAscendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.Post+0;
		int lvSec = secondOne.Post+0;
		
		if(lvFirst > lvSec)
		{
            return -1;
        }
        else if(lvFirst < lvSec)
		{
            return 1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// The larger TimeToInt value of JoinTime comes first.
/// </summary>
class JoinTimeDescendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.JoinTime;
		int lvSec = secondOne.JoinTime;
		
		if(lvFirst > lvSec)
		{
            return -1;
        }
        else if(lvFirst < lvSec)
		{
            return 1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// The smaller TimeToInt value of JoinTime comes first.
/// </summary>
class JoinTimeAscendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.JoinTime;
		int lvSec = secondOne.JoinTime;
		
		if(lvFirst > lvSec)
		{
            return 1;
        }
        else if(lvFirst < lvSec)
		{
            return -1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// The larger TimeToInt value of LastLogin comes first.
/// </summary>
class LoginDescendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.LastLogin;
		int lvSec = secondOne.LastLogin;
		
		if(lvFirst > lvSec)
		{
            return -1;
        }
        else if(lvFirst < lvSec)
		{
            return 1;
        }
        else
		{
            return 0;
        }        
    }
}

/// <summary>
/// The smaller TimeToInt value of LastLogin comes first.
/// </summary>
class LoginAscendingComparer : IComparer<LegionMember>
{
    public int Compare(LegionMember firstOne, LegionMember secondOne)
    {
		int lvFirst = firstOne.LastLogin;
		int lvSec = secondOne.LastLogin;
		
		if(lvFirst > lvSec)
		{
            return 1;
        }
        else if(lvFirst < lvSec)
		{
            return -1;
        }
        else
		{
            return 0;
        }        
    }
}
