/*
 * Drives the main city screen: it starts server requests, fills the player, currency and
 * function-button UI from the replies, and scrolls system chat messages across a ticker. Init
 * starts coroutines that each send one request. Replies come back through OnReceive, and each
 * reply path sets one of four completion flags. Update waits until all four flags are set, then
 * calls CompleteLoading after 0.3 seconds to destroy the loading mask. Button clicks reach
 * OnClickFunction and are routed by GameObject name to stages or windows, and the group-battle
 * status from the server decides which stage that button opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainCitySatge : StageBase
{
	/// <summary>
	/// Each of the four Complete flags is set by a different reply path. Update clears all of them
	/// once every one is true, so CompleteLoading is scheduled only once per full set.
	/// </summary>
	private bool CompletePlayerInfo;

	private bool CompleteRefreshInfo;

	private bool CompleteCardInfo;

	private bool CompleteChatInfo;

	public UIImageButton Button_JunTuan;

	public GameObject Image_Button_ExchangeCode;

	public UIGrid Grid_Top;

	public GameObject Anchor;

	public GameObject Image_Button_Salary;

	public GameObject Image_Button_Bj;

	public UITexture Texture_Bg;

	public UITexture Sprite_Icon;

	public UILabel Label_Lev;

	public UILabel Label_UserName;

	public UILabel Label_Coin;

	public UILabel Label_Gold;

	public UITexture Activityness_Light;

	public UITexture Salary_Light;

	public GameObject Button_Incident;

	public GameObject Button_Rebelsoldiers;

	public GameObject Image_Button_treasure;

	public GameObject Sprite_Public;

	public UILabel Label_Public;

	public GameObject Button_Trail;

	public GameObject Button_GroupBattle;

	public UILabel Label_GroupBattleStatus;

	public GameObject Sprite_Msg;

	public UILabel Label_Msg;

	public UIGrid Button_Grid;

	/// <summary>
	/// Stays -1 until a BattleGroup_Status reply arrives, so a group-battle click before then
	/// matches no case and does nothing.
	/// </summary>
	private int _groupStatus = -1;

	/// <summary>
	/// True while the ticker tween is running; system messages that arrive meanwhile wait in the
	/// queue until CheckPlayMsg takes them.
	/// </summary>
	private bool _isPlaying;

	private int _buyActionPointsPrice;

	private Queue<ChatInfo> queue = new Queue<ChatInfo>();

	private static Dictionary<string, int> sa;

	private static Dictionary<string, int> sc;

	private void Start()
	{
		// The manager holds this in a static delegate, so OnDestroy clears it to stop callbacks
		// into a destroyed stage.
		ChatInfoManager.OnLoadPublicInfoDelegate = OnLoadPublicInfo;
		Init();
	}

	private void OnLoadPublicInfo(ChatInfo chatInfo)
	{
		if (chatInfo.ChatType == EnumChatType.ChatPrivate)
		{
			GameObject gameObject = GameObject.Find("Win_Chat");
			// Unread private messages are counted only while the chat window is not open.
			if (gameObject == null)
			{
				Label_Msg.gameObject.SetActive(true);
				Sprite_Msg.SetActive(true);
				// Label_Msg.text must hold an integer for Convert.ToInt32; opening the chat resets
				// it to "0".
				Label_Msg.text = (Convert.ToInt32(Label_Msg.text) + 1).ToString();
			}
		}
		else if (chatInfo.ChatType == EnumChatType.ChatSystem)
		{
			// The message is enqueued and then dequeued at once when idle, so the first message
			// plays immediately and keeps arrival order with later ones.
			queue.Enqueue(chatInfo);
			if (!_isPlaying)
			{
				_isPlaying = true;
				chatInfo = queue.Dequeue();
				PlayMsg(chatInfo);
			}
		}
	}

	private void PlayMsg(ChatInfo chatInfo)
	{
		// For contents like "A<code='7'>B</code>", codeStart is 1, before is "A", after is "B",
		// and the label becomes "A[ff7800]B".
		int codeStart = chatInfo.ChatContents.IndexOf("<code='");
		if (codeStart > -1)
		{
			string before = chatInfo.ChatContents.Substring(0, codeStart);
			int codeEnd = chatInfo.ChatContents.IndexOf("'>");
			string code = chatInfo.ChatContents.Substring(codeStart, codeEnd - codeStart).Replace("<code='", string.Empty).Replace("'>", string.Empty);
			string after = chatInfo.ChatContents.Substring(codeEnd + 2).Replace("</code>", string.Empty);
			Label_Public.text = before + "[ff7800]" + after;
		}
		else
		{
			Label_Public.text = chatInfo.ChatContents;
		}
		Sprite_Public.SetActive(true);
		TweenPosition tween = Label_Public.gameObject.GetComponent<TweenPosition>();
		tween.Reset();
		tween.from = new Vector3(242f, 0f, -1f);
		// Width is estimated at 22 units per character of the raw contents, including any markup.
		// For 10 characters the tween ends at x = -462, so the text moves from 242 until it is
		// fully past the left side.
		int textWidth = chatInfo.ChatContents.Length * 22;
		tween.to = new Vector3(-242 - textWidth, 0f, -1f);
		tween.delay = 1f;
		tween.style = UITweener.Style.Once;
		// Duration is fixed at 15 seconds whatever the length, so longer messages scroll faster.
		tween.duration = 15f;
		tween.Play(true);
		// CheckPlayMsg chains the next queued message when this tween finishes.
		tween.onFinished = CheckPlayMsg;
	}

	private void CheckPlayMsg(UITweener tween)
	{
		if (queue.Count > 0)
		{
			ChatInfo chatInfo = queue.Dequeue();
			PlayMsg(chatInfo);
			return;
		}
		// With the queue empty, the ticker is marked idle so the next system message starts
		// playback directly.
		_isPlaying = false;
		tween.enabled = false;
		Sprite_Public.SetActive(false);
	}

	private void OnDestroy()
	{
		ChatInfoManager.OnLoadPublicInfoDelegate = null;
	}

	private void Update()
	{
		UpdateGifFrames();
		if (CompletePlayerInfo && CompleteRefreshInfo && CompleteCardInfo && CompleteChatInfo)
		{
			CompletePlayerInfo = false;
			CompleteRefreshInfo = false;
			CompleteCardInfo = false;
			CompleteChatInfo = false;
			// The flags are cleared before Invoke so the next frame's Update does not schedule
			// CompleteLoading again.
			Invoke("CompleteLoading", 0.3f);
		}
	}

	private void CompleteLoading()
	{
		GameMask.DestoryMask();
	}

	private IEnumerator GetPlayerInfo()
	{
		// When no request is sent, the same setup as the Player_Info reply runs right away.
		if (!WCFManager.SentToServerPlayInfo(this))
		{
			InitNewerInfo();
			SetBaseUI();
			StartCoroutine(GetGroupBattleInfo());
		}
		// These coroutines only yield once; the actual data arrives later through OnReceive.
		yield return true;
	}

	private IEnumerator GetCodeResources()
	{
		WCFManager.SendToCardResources(this);
		yield return true;
	}

	public override void Init()
	{
		base.Init();
		StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("MainCity"), Texture_Bg));
		GameSystem.Self.NewData = false;
		GameSystem.MainCityRefreshData.NewData = false;
		StartCoroutine(GetCodeResources());
		StartCoroutine(GetPlayerInfo());
		StartCoroutine(RefreshPlayerInfo());
		StartCoroutine(GetCardInfo());
		BtmFunctionUI btmFunctionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", Anchor, new Vector3(0f, 2.64f, 0f), Vector3.one);
		btmFunctionUI.Init();
		// After a purchase from the bottom area, the currency labels are refreshed from
		// GameSystem.Self.
		btmFunctionUI.ButtonBuyClick += ChangePlayerTreasure;
	}

	public IEnumerator RefreshPlayerInfo()
	{
		if (!WCFManager.SentToServerPlayerRefresh(this))
		{
			StartCoroutine(GetChatInfo());
			RefreashMainUI();
		}
		yield return true;
	}

	public IEnumerator GetChatInfo()
	{
		// If the socket address is already known, chat counts as done without a request; otherwise
		// the Server_FunctionAddress reply sets the flag.
		if (string.IsNullOrEmpty(GameSystem.SocketServerAddress))
		{
			WCFManager.SendToServer(this, "Server_FunctionAddress");
			yield return true;
		}
		else
		{
			CompleteChatInfo = true;
		}
	}

	public IEnumerator GetGroupBattleInfo()
	{
		WCFManager.SendToServer(this, "BattleGroup_Status", "_loginKey", GameSystem.Self.LoginKey);
		yield return true;
	}

	public IEnumerator GetCardInfo()
	{
		// The && short-circuits: if the Card_My request is sent, the group request waits for the
		// Card_My reply. The flag is set here only when neither request is sent.
		if (!WCFManager.SentToCard_My(this) && !WCFManager.SendToCard_My_Group(this))
		{
			CompleteCardInfo = true;
		}
		yield return true;
	}

	public void SetBaseUI()
	{
		CompletePlayerInfo = true;
		// On other platforms the JunTuan button is hidden and the Trail button is moved to a fixed
		// position.
		if (DataManager.GamePlatForm.Equals("fenrolintv") || DataManager.GamePlatForm.Equals("test"))
		{
			Button_JunTuan.gameObject.SetActive(true);
		}
		else
		{
			Button_JunTuan.gameObject.SetActive(false);
			Button_Trail.transform.localPosition = new Vector3(-380f, 79.1f, -5f);
		}
		SetTopFunctionPanel();
		AssetBundleUntils.LoadHeadTexture(GameSystem.Self.HeadCode, Sprite_Icon);
		Label_UserName.text = GameSystem.Self.NickName;
		Label_Lev.text = GameSystem.Self.Level.ToString();
		ChangePlayerTreasure();
	}

	public void ChangePlayerTreasure()
	{
		// Values below 1000 are shown as they are; otherwise integer division truncates, e.g.
		// 12345 becomes "12K". Label_Coin shows Gold and Label_Gold shows Money.
		Label_Coin.text = ((GameSystem.Self.Gold < 1000) ? GameSystem.Self.Gold.ToString() : $"{GameSystem.Self.Gold / 1000}K");
		Label_Gold.text = ((GameSystem.Self.Money < 1000) ? GameSystem.Self.Money.ToString() : $"{GameSystem.Self.Money / 1000}K");
	}

	private void SetTopFunctionPanel()
	{
		if (GameSystem.Self != null)
		{
			Image_Button_ExchangeCode.SetActive(GameSystem.Self.OpenConversionCode);
			Image_Button_Salary.SetActive(GameSystem.Self.IsFinishNewer(EnumNewerType.Strength));
			// Requests a grid relayout because toggling buttons changes which children are
			// visible.
			Grid_Top.repositionNow = true;
		}
	}

	private void OnClickFunction(GameObject _sender)
	{
		// Cases match GameObject names exactly, including the spaces in "Image Button_" names, so
		// renaming a scene object leaves its click unhandled.
		switch (_sender.name)
		{
		case "Button_LegionList":
			UIManager.Change("GuildLegionRankStage", base.gameObject, true);
			break;
		case "Sprite_Test":
			UIManager.Change("LegionTechStage", base.gameObject, true);
			break;
		case "Image Button_Activity":
			UIManager.Change("GameActivitynessStage", base.gameObject, true);
			break;
		case "Image Button_ExchangeCode":
			UIManager.ShowWindow("Window_ConversionCode");
			break;
		case "Image Button_Recharge":
			UIManager.EnterRechargeUIByPlatform(base.gameObject);
			break;
		case "Image Button_Salary":
			UIManager.Change("GameSalaryStage", base.gameObject, true);
			break;
		case "Image Button_Campaign":
			// These two targets create the loading mask before changing stage.
			GameMask.CreateMask();
			UIManager.Change("ActivityStage", base.gameObject, true);
			break;
		case "Image Button_treasure":
			UIManager.Change("GameAwardListStage", base.gameObject, true);
			break;
		case "Button1_Incident":
			GameMask.CreateMask();
			UIManager.Change("GameWorldBossStage", base.gameObject, true);
			break;
		case "Button2_Rebelsoldiers":
			UIManager.Change("GameRebelsExploreStage", base.gameObject, true);
			break;
		case "Sprite_Icon":
			UIManager.Change("InfoStage", base.gameObject, true);
			break;
		case "Image Button_StarHall":
			UIManager.Change("GameStarHallStage", base.gameObject, true);
			break;
		case "Image Button_Chatting":
		{
			Label_Msg.gameObject.SetActive(false);
			Sprite_Msg.SetActive(false);
			Label_Msg.text = "0";
			GameObject gameObject = UIManager.ShowWindow("Win_Chat");
			gameObject.transform.localPosition = new Vector3(0f, 0f, -0f);
			Win_Chat component = gameObject.GetComponent<Win_Chat>();
			component.Init(EnumChatType.ChatWorld);
			break;
		}
		case "Button_Trail":
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Windows/TrailController"));
			gameObject.name = "TrailController";
			gameObject.transform.localPosition = new Vector3(0f, 0f, -50f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			TrailController component = gameObject.GetComponent<TrailController>();
			component.open(EnterPoint.MainCity, string.Empty, true);
			break;
		}
		case "Image Button_Bj":
			UIManager.Change("BJGuildNewStage", base.gameObject, true);
			break;
		case "Image juntuan":
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,102"));
			break;
		case "GuildButton":
			UIManager.Change("BJGuildStage", base.gameObject, true);
			break;
		case "Button3_GroupBattle":
			// Status 0 opens team signup and 1 to 4 open person signup; -1 or any other value does
			// nothing.
			switch (_groupStatus)
			{
			case 0:
				UIManager.Change("GroupBattleSignupStage", base.gameObject, true);
				break;
			case 1:
				UIManager.Change("GroupBattlePersonSignupStage", base.gameObject, true);
				break;
			case 2:
				UIManager.Change("GroupBattlePersonSignupStage", base.gameObject, true);
				break;
			case 3:
				UIManager.Change("GroupBattlePersonSignupStage", base.gameObject, true);
				break;
			case 4:
				UIManager.Change("GroupBattlePersonSignupStage", base.gameObject, true);
				break;
			}
			break;
		}
	}

	private void SetBottomPopWindowPosition(GameObject btnObj, Window_SelectSystemFromTwo script, int index)
	{
		Debug.Log(btnObj.transform.position.x);
		// Scales world x to the window's offset with a fixed factor, e.g. x = 0.2549211 gives 80.
		script.ResetPosition(btnObj.transform.position.x / 0.2549211f * 80f);
	}

	private void SetBottomPopWindowPosition(GameObject btnObj, Window_SelectSystemFromThree script, int index)
	{
		Debug.Log(btnObj.transform.position.x);
		script.ResetPosition(btnObj.transform.position.x / 0.2549211f * 80f);
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		// The base handler runs before any stage-specific handling.
		base.OnReceive(_method, _result);
		switch (_method)
		{
		case "Player_Info":
			InitNewerInfo();
			SetBaseUI();
			StartCoroutine(GetGroupBattleInfo());
			break;
		case "Card_My":
			if (!WCFManager.SendToCard_My_Group(this))
			{
				CompleteCardInfo = true;
			}
			break;
		case "Card_My_Group":
			CompleteCardInfo = true;
			break;
		case "Server_FunctionAddress":
		{
			CompleteChatInfo = true;
			// Value 0 is the host and value 1 the port. After connecting, command 100 sends the
			// player id, nickname and legion id. Storing the address makes later GetChatInfo calls
			// skip this request.
			string value = _result.GetValue(0);
			int num = Convert.ToInt32(_result.GetValue(1));
			SocketClient.Connect(value, num);
			SocketClient.SendCommand(100, 0, GameSystem.Self.PlayerId, GameSystem.Self.NickName, GameSystem.MainCityRefreshData.LegionId);
			GameSystem.SocketServerAddress = value;
			GameSystem.SocketServerPort = num;
			break;
		}
		case "Player_Refresh":
		{
			// Unlike the local path in RefreshPlayerInfo, the server reply also opens a
			// TrailController with "HERO" and false.
			StartCoroutine(GetChatInfo());
			RefreashMainUI();
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Windows/TrailController"));
			gameObject.name = "TrailController";
			gameObject.transform.localPosition = new Vector3(0f, 0f, -50f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			TrailController component = gameObject.GetComponent<TrailController>();
			component.open(EnterPoint.MainCity, "HERO", false);
			break;
		}
		case "BattleGroup_Status":
			// Statuses 0 and 1 share a text. Status 4 hides the button when the second value is
			// "0". Other values still show the button and label but leave the label text
			// unchanged.
			_groupStatus = Convert.ToInt32(_result.GetValue(0));
			Button_GroupBattle.SetActive(true);
			Label_GroupBattleStatus.gameObject.SetActive(true);
			if (_groupStatus == 0)
			{
				Label_GroupBattleStatus.text = "[b9ff24]" + LanguageManager.GetLanguage("100,142");
			}
			else if (_groupStatus == 1)
			{
				Label_GroupBattleStatus.text = "[b9ff24]" + LanguageManager.GetLanguage("100,142");
			}
			else if (_groupStatus == 2)
			{
				Label_GroupBattleStatus.text = "[b9ff24]" + LanguageManager.GetLanguage("100,143");
			}
			else if (_groupStatus == 3)
			{
				Label_GroupBattleStatus.text = "[b9ff24]" + LanguageManager.GetLanguage("100,144");
			}
			else if (_groupStatus == 4)
			{
				Label_GroupBattleStatus.text = "[b9ff24]" + LanguageManager.GetLanguage("100,147");
				if (_result.GetValue(1) == "0")
				{
					Button_GroupBattle.SetActive(false);
				}
			}
			Button_Grid.repositionNow = true;
			break;
		}
	}

	private void RefreashMainUI()
	{
		// Runs from the Player_Refresh reply or directly when no refresh request is sent.
		CompleteRefreshInfo = true;
		Activityness_Light.gameObject.SetActive(GameSystem.MainCityRefreshData.HaveActivitinessGet);
		Salary_Light.gameObject.SetActive(GameSystem.MainCityRefreshData.HaveSalaryGet);
		// The world boss button needs a non-empty boss name and level 6 or higher.
		bool active = GameSystem.MainCityRefreshData.WorldBossName != string.Empty && GameSystem.Self.Level >= 6;
		Button_Incident.gameObject.SetActive(active);
		Button_Rebelsoldiers.gameObject.SetActive(GameSystem.MainCityRefreshData.HaveAttackRobbers);
		Button_Grid.repositionNow = true;
		// The Trail button is shown only while CluesState is below 2.
		Button_Trail.gameObject.SetActive(GameSystem.MainCityRefreshData.CluesState < 2);
		Image_Button_treasure.gameObject.SetActive(GameSystem.Self.IsFinishNewer(EnumNewerType.ConfigCard) && GameSystem.MainCityRefreshData.HavePrize);
		// The monthly sign-in prize window opens on first login only when UI.CurrentGroupID is 0.
		if (UI.CurrentGroupID == 0 && GameSystem.Self.FirstLogin)
		{
			UIManager.ShowWindow("Window_SignMonthPrize");
		}
	}

	private void script_DelegateButtonSureClickTimesEvent()
	{
		// Sends Player_Attr_Buy with _type 3; OnReceive has no case for this method, so only the
		// base handler sees the reply.
		WCFManager.SendToServer(this, "Player_Attr_Buy", "_loginKey", GameSystem.Self.LoginKey, "_type", 3.ToString());
	}
}
