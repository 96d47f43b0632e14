/*
 * Shows the player's gold, friendship and money next to a list of recharge platforms, and starts a
 * purchase through the platform the player picks. Init fills the labels, builds one list item per
 * entry of RechargePlatformManager.RechargeSelectList, and removes the mask. Clicking an item
 * stores its data in rechargePlatformData. Buy needs both that platform and
 * SelectedRechargeListInfo before it sends Player_Recharge_Check. The reply to that request hands
 * its first value to the Android activity.
 */
using UnityEngine;

public class GameRechargeSelectPlatform : StageBase
{

	public UIGrid Grid_Recharge;
	public UILabel Label_Gold;
	public UILabel Label_FriendChip;
	public UILabel Label_Money;

	public FirstRecharge SelectedRechargeListInfo;

	/// <summary>
	/// Holds the platform from the last item whose ItemSureClick fired. It stays null until then,
	/// and while it is null Buy shows a prompt.
	/// </summary>
	RechargeSelect rechargePlatformData;
	

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		GetPlayerCoinInfo();
		GetSelectListInfo();
		GameMask.DestoryMask();
	}

	private void GetPlayerCoinInfo()
	{
		// When SentToServerPlayInfo returns true, the labels are filled later by the Player_Info
		// case of OnReceive. When it returns false, the cached GameSystem.Self values are shown at
		// once.
		if (!WCFManager.SentToServerPlayInfo(this))
		{
			SetBaseUI();
		}
	}

	private void GetSelectListInfo()
	{
		CreateSelectList();
	}

	private void SetBaseUI()
	{
		Label_Gold.text = LanguageManager.GetLanguage("000,004") + ":" + GameSystem.Self.Gold.ToString();
		Label_FriendChip.text = LanguageManager.GetLanguage("000,001") + ":" + GameSystem.Self.FriendShip.ToString();
		Label_Money.text = LanguageManager.GetLanguage("000,003") + ":" + GameSystem.Self.Money.ToString();
	}

	private void CreateSelectList()
	{
		UIManager.ClearChildren(Grid_Recharge);
		int num = 0;
		foreach (RechargeSelect data in RechargePlatformManager.RechargeSelectList)
        {
			// The zero pad gives names such as ListItem_RechargeSelect03 for num 3 and
			// ListItem_RechargeSelect12 for num 12, so names compare in creation order up to 99.
			ListItem_RechargeSelectPlatform obj = UIManager.InistateGameObject<ListItem_RechargeSelectPlatform>("Component/ListItem_RechargeSelect", "ListItem_RechargeSelect" + (num < 10 ? "0" : string.Empty) + num, Grid_Recharge, new Vector3(0, 0, -10), Vector3.one);
			obj.InitUI(data);
			// obj is declared inside the loop body, so each handler captures its own item rather
			// than the last one.
			obj.ItemSureClick += () =>
			{
				if (obj.RechargeData != null)
					rechargePlatformData = obj.RechargeData;
			};
            num++;
        }
		Grid_Recharge.repositionNow = true;
	}

	void ClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Button_Back":
				UIManager.Back();
				break;
			case "Button_Buy":
				if (SelectedRechargeListInfo != null && rechargePlatformData != null)
				{
					Debug.Log(SelectedRechargeListInfo.Des + "  " + rechargePlatformData.Name);
					string platformCode = rechargePlatformData.Code;
					string _url = rechargePlatformData.BuyServerUrl;
					if (platformCode.Equals("ap"))
					{
						
					}
					else if (platformCode.Equals("up"))
					{
						WCFManager.SendToServer(this, "Player_Recharge_Check", new object[] {
							"_loginKey"		,	GameSystem.Self.LoginKey	,
							"_ticket"		,	SelectedRechargeListInfo.Code	,
							"_orderId"		,	string.Empty	,
						});
					}
					else
					{
						UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,026"));
					}
				}
				else
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,115"));
				}
				break;
			default:
				break;
		}
	}

	public override void Back()
	{
		UIManager.Back();
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		base.OnReceive(_method, _result);
		switch (_method)
		{
			case "Player_Info":
				SetBaseUI();
				break;
			case "Player_Recharge_Check":
				try
				{
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						// When the Java call succeeds, this break leaves the switch, so the
						// NewData reset and the coin refresh below the catch run only after an
						// exception.
						jo.Call("yinlianPay", _result.GetValue(0));
						break;
					}
				}
				catch (System.Exception ex)
				{
					Debug.Log(ex.Message);
				}
				GameSystem.Self.NewData = false;
				GetPlayerCoinInfo();
				break;
			default:
				break;
		}
	}
}
