/*
 * Shows the player's group and, once one is matched, the opposing group, with a countdown to the
 * next result check. Start begins two repeating timers. UpdateTimer counts down each second and
 * asks for BattleGroup_Result again at zero. UpdateFinder cycles a 12-frame search animation every
 * 0.2 s until an opponent appears. The record and watch buttons fetch data and open the next stage
 * with it.
 */
using UnityEngine;
using CommonTool.Xml;

public class GroupBattleOpponentStage : StageBase
{
	#region INSPECTOR_FIELD
	public UIGrid Grid1;
	public UILabel Label_GroupName1;
	public UILabel Label_PlayerCount1;
	public UILabel Label_BattleForceNum1;
	public UILabel Label_BattleForce1;
	public UIGrid Grid2;

	public GameObject LeftItem;
	public UILabel Label_GroupName2;
	public UILabel Label_PlayerCount2;
	public UILabel Label_BattleForceNum2;
	public UILabel Label_BattleForce2;
	public GameObject RightItem;

	public UILabel Label_FindOppoNote;
	public UITexture TextureFindPlayer;
	public UILabel Label_TimerNote;
	public UILabel Label_Timer;
	public UITexture Texture_WatchBattle;
	public UITexture Texture_BattleRecord;
	public UITexture Texture_Title1;
	public UITexture Texture_Title2;
	#endregion
	#region PRIVATE_FIELD
	/// <summary>
	/// Seconds from reply field 0, counted down by UpdateTimer.
	/// </summary>
	long _signupTimer = 0L;
	/// <summary>
	/// Animation frame from 1 to 12. A value of 0 stops the animation.
	/// </summary>
	int _findPlayerIndex = 0;
	/// <summary>
	/// Set when the countdown reaches zero, and cleared in the same tick, so each expiry sends
	/// exactly one request.
	/// </summary>
	bool _timeOver = false;
	public  WCFValue WcfValue;
	#endregion
	#region MONOBEHAVIOUR_METHOD
	void Start ()
	{
		Label_FindOppoNote.gameObject.SetActive (true);
		TextureFindPlayer.gameObject.SetActive (true);
		_findPlayerIndex = 1;
		InitLanguage ();
		InvokeRepeating ("UpdateTimer", 0.5f, 1f);
		InvokeRepeating ("UpdateFinder", 0.5f, 0.2f);
		// InitStage removes this mask on either path.
		GameMask.CreateMask ();
		if (WcfValue == null) {
			WCFManager.SendToServer (this, "BattleGroup_Result", "_loginKey", GameSystem.Self.LoginKey);
		} else {
			InitStage (WcfValue);
		}
	}
	#endregion
	#region PRIVATE_METHOD
	void InitLanguage ()
	{
		Texture_WatchBattle.MakePixelPerfect ();
		Texture_BattleRecord.MakePixelPerfect ();
		Texture_Title1.MakePixelPerfect ();
		Texture_Title2.MakePixelPerfect ();
		Label_TimerNote.text = LanguageManager.GetLanguage ("100,137");
		Label_FindOppoNote.text = LanguageManager.GetLanguage ("100,146");
		Label_BattleForce1.text = LanguageManager.GetLanguage ("100,138");
		Label_BattleForce2.text = LanguageManager.GetLanguage ("100,138");
	}

	void UpdateTimer ()
	{
		// The timer counts only while it is positive, so a reply of 0 sends no new request. For
		// example, 2 becomes 1, then 0, and at 0 the request is sent.
		if (_signupTimer > 0) {
			_signupTimer--;
			Label_Timer.text = "[ffc100]" + CommonUntils.GetRemainTimeToStringdhms (_signupTimer);
			if (_signupTimer == 0) {
				_timeOver = true;
			}
		}
		if (_timeOver) {
			_timeOver = false;
			WCFManager.SendToServer (this, "BattleGroup_Result", "_loginKey", GameSystem.Self.LoginKey);
		}
	}

	void UpdateFinder ()
	{
		if (_findPlayerIndex > 0) {
			// Frame 1 loads "xz0001" and frame 12 loads "xz0012": "xz00" plus a two-digit number.
			TextureFindPlayer.mainTexture = Resources.Load<Texture> ("Texture/Public_Icon/findplayer/xz00" + (_findPlayerIndex <= 9 ? "0" + _findPlayerIndex.ToString () : _findPlayerIndex.ToString ()));
			_findPlayerIndex ++;
			if (_findPlayerIndex > 12) {
				_findPlayerIndex = 1;
			}
		}
	}
	#endregion
	#region PUBLIC_METHOD
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_Result":
			InitStage (_result);
			break;
		case "BattleGroup_BattleLog":
			GroupBattleStage stage = UIManager.Change<GroupBattleStage> ("GroupBattleStage", this.gameObject, true);
			stage.WcfValue = _result;
			break;
		case "BattleGroup_Self":
			GroupBattleGroupRecordListStage recordListStage = UIManager.Change<GroupBattleGroupRecordListStage> ("GroupBattleGroupRecordListStage", this.gameObject, true);
			recordListStage.WcfValue = _result;
			break;
		}
	}
	#endregion
	#region EVENT_HANDLER
	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		// The mask is removed before this return, so a null reply still unblocks the screen.
		if (_result == null) {
			return;
		}
		_signupTimer = System.Convert.ToInt64 (_result.GetValue (0));
		// Left side layout: 1 logo value, 2 name, 3 logo level, 4 player count, 5 force, table 6
		// members.
		Label_BattleForceNum1.text = _result.GetValue (5);
		Label_GroupName1.text = _result.GetValue (2);
		Label_PlayerCount1.text = LanguageManager.GetLanguage ("100,139") + ":" + _result.GetValue (4);
		Item_LegionLogo legionLogo = UIManager.InistateGameObject<Item_LegionLogo> ("Component/Item_LegionLogo", "Item_JuntuanLogo", LeftItem,new Vector3 (-408f, 253f, -10f), new Vector3 (1, 1, 1));
		legionLogo.InitUI (_result.GetValue (1), System.Convert.ToInt32 (_result.GetValue (3)));
		// Clearing first stops repeated replies from stacking member rows.
		UIManager.ClearChildren (Grid1);
		XmlNode node1 = _result.GetTable (6);
		int index1 = 0;
		int count1 = node1.ChildNodes.Count;
		foreach (XmlNode itemNode1 in node1) {
			ListItem_GroupPlayer listLabel = UIManager.InistateGameObject<ListItem_GroupPlayer> ("Component/ListItem_GroupPlayer",CommonUntils.GetListItemNameByListCount("ListItem_GroupPlayer",index1 +1,count1), Grid1.gameObject, new Vector3(0,0,-20f),Vector3.one);
			listLabel.SetInfo (itemNode1.Attributes ["a"].Value, itemNode1.Attributes ["b"].Value, itemNode1.Attributes ["c"].Value);
			index1 ++;
			// The index is raised before this check, so rows 11 and later hide their first child.
			if (index1 > 10) {
				listLabel.transform.GetChild (0).gameObject.SetActive (false);
			}
		}
		Grid1.repositionNow = true;

		UIManager.ClearChildren (Grid2);
		// An empty field 8 means no opponent yet. The right side stays hidden and the search
		// animation keeps running.
		if (string.IsNullOrEmpty (_result.GetValue (8))) {
			RightItem.SetActive (false);
		} else {
			RightItem.SetActive (true);
			// Frame 0 stops UpdateFinder from loading textures any further.
			_findPlayerIndex = 0;
			Label_FindOppoNote.gameObject.SetActive (false);
			TextureFindPlayer.gameObject.SetActive (false);
			// Fields 8 to 12 and table 13 mirror fields 1 to 6 for the opponent.
			Label_BattleForceNum2.text = _result.GetValue (12);
			Label_GroupName2.text = _result.GetValue (9);
			Label_PlayerCount2.text = LanguageManager.GetLanguage ("100,139") + ":" + _result.GetValue (11);
			legionLogo = UIManager.InistateGameObject<Item_LegionLogo> ("Component/Item_LegionLogo", "Item_JuntuanLogo", RightItem,new Vector3 (292f, 253f, -10f), new Vector3 (1, 1, 1));
			legionLogo.InitUI (_result.GetValue (8), System.Convert.ToInt32 (_result.GetValue (10)));
			node1 = _result.GetTable (13);
			index1 = 0;
			count1 = node1.ChildNodes.Count;
			foreach (XmlNode itemNode1 in node1) {
				ListItem_GroupPlayer listLabel = UIManager.InistateGameObject<ListItem_GroupPlayer> ("Component/ListItem_GroupPlayer",CommonUntils.GetListItemNameByListCount("ListItem_GroupPlayer",index1 +1,count1), Grid2.gameObject, new Vector3(0,0,-20f),Vector3.one);
				listLabel.SetInfo (itemNode1.Attributes ["a"].Value, itemNode1.Attributes ["b"].Value, itemNode1.Attributes ["c"].Value);
				index1 ++;
				if (index1 > 10) {
					listLabel.transform.GetChild (0).gameObject.SetActive (false);
				}
			}
			Grid2.repositionNow = true;
		}
	}

	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case"Button_Return":
			UIManager.Back ();
			break;
		case"Button_BattleRecord":
			GameMask.CreateMask ();
			WCFManager.SendToServer (this, "BattleGroup_Self", "_loginKey", GameSystem.Self.LoginKey);
			break;
		case"Button_WatchBattle":
			GameMask.CreateMask ();
			// The watch button asks for the log with an empty group ID.
			WCFManager.SendToServer (this, "BattleGroup_BattleLog","_loginKey", GameSystem.Self.LoginKey,"_groupId", string.Empty);
			break;
		}
	}
	#endregion
}
