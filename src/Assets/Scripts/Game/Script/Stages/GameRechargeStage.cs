/*
 * Lists recharge packages downloaded over HTTP, shows the player's money and VIP progress, and
 * starts a purchase through the payment path that DataManager.GamePlatForm names. Init requests
 * Player_Info and VIP_Player_Info and starts a coroutine that parses the package list into
 * RechargesList, which CreateRechargeListUI turns into grid rows. On the test platform, Buy sends
 * Player_Recharge_Check at once. On other platforms, Buy hands the selected package to a native
 * payment call, and OnFinishPay, ReturnFenrolintvSucc or ReturnValue later receive the result and
 * send that check. The reply to the check calls RefreshUI, so money and VIP data reload.
 */
using UnityEngine;
using System.Collections;

public class GameRechargeStage : StageBase
{
	public GameObject Obj_Anchor;
	public GameObject Button_Buy;
	public UIGrid Grid_Recharge;
	public UILabel Label_Money;
	public UILabel Label_BtnVip;
	/// <summary>
	/// Filled by GetRechargeListFromWeb. Rows whose IsShow is false stay in this list but get no
	/// grid item.
	/// </summary>
	public SystemRechargeCollection RechargesList = new SystemRechargeCollection(1);

	/// <summary>
	/// The package the player chose. Buy and ReturnValue read its Code, Price and Chocolate, and
	/// Buy shows a prompt while it is null.
	/// </summary>
	public FirstRecharge SelectedRechargeListInfo;

	/// <summary>
	/// Created on the first VIP_Player_Info reply and reused for every later reply.
	/// </summary>
	Item_SelfVipInfo item_SelfVipInfo;

	void Start()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
        Label_BtnVip.text = LanguageManager.GetLanguage("200,270");
		// The Buy button is shown only when no recharge platforms are listed.
		Button_Buy.gameObject.SetActive(RechargePlatformManager.RechargeSelectList.Count==0);
		RefreshUI();
		GetRechargeList();
		GameMask.DestoryMask();
		// On this platform a mask blocks input until OnFinishInit removes it, once the payment
		// library reports its init result.
		if (DataManager.GamePlatForm.Equals("mm"))
		{
			GameMask.CreateMask();
			Android_PayForMM.Init();
		}
	}

	public void OnFinishInit(string result)
	{
		GameMask.DestoryMask();
		Android_PayForMM.OnInitFinished(result);
	}

	public void OnFinishPay(string result)
	{
		// Only the first four characters decide success, so an input shorter than four characters
		// makes Substring throw.
		string _succ = result.Substring(0, 4);
		GameMask.DestoryMask();
		if (_succ == "succ")
		{
			// Skips six characters and splits the rest on commas. For "succ: a,ORD,TCK", field 1
			// "ORD" is sent as the order id and field 2 "TCK" as the ticket.
			string _end = result.Substring(6);
			string[] _split = _end.Split(',');
			WCFManager.SendToServer(this, "Player_Recharge_Check", new object[] {
				"_loginKey"		,	GameSystem.Self.LoginKey	,
				"_ticket"		,	_split[2]	,
				"_orderId"		,	_split[1]  ,
			});
		}
	}

	public void ReturnFenrolintvSucc(string ticket)
	{
		// A null or empty ticket does nothing, so any mask stays up.
		if (!string.IsNullOrEmpty(ticket))
		{
			GameMask.DestoryMask();
			WCFManager.SendToServer(this, "Player_Recharge_Check", new object[] {
				"_loginKey"		,	GameSystem.Self.LoginKey	,
				"_ticket"		,	ticket	,
				"_orderId"		,	"ios"  ,
			});
		}
	}

	public void ReturnValue(string result)
	{
		// On "succ", the server check uses the selected package code and an order id made of the
		// login key followed by GameSystem.Server_TimSync. Any other text is treated as a failure
		// and reported according to the platform.
		if (result == "succ")
		{
			GameMask.DestoryMask();
			WCFManager.SendToServer(this, "Player_Recharge_Check", new object[] {
				"_loginKey"		,	GameSystem.Self.LoginKey	,
				"_ticket"		,	SelectedRechargeListInfo.Code	,
				"_orderId"		,	string.Format("{0}{1}", GameSystem.Self.LoginKey,GameSystem.Server_TimSync)  ,
			});
		}
		else
		{
			if (DataManager.GamePlatForm.Equals("sk"))
            {
                UIManager.ShowSystemPromptWindow("pay fail!");
            }
			else if(DataManager.GamePlatForm.Equals("lg") || 
					DataManager.GamePlatForm.Equals("nhn") ||
					DataManager.GamePlatForm.Equals("kt"))
			{
				// For these platforms a failure is shown only when result starts with "error" and
				// is longer than six characters. Any other text returns silently.
				if(result.IndexOf("error") != 0)
				{
					return;
				}
				if(result.Length <= 6)
				{
					return;
				}
				
				// lg shows the whole result, including its prefix. kt shows the text after the
				// sixth character, so "error:Card declined" shows "Card declined".
				if(DataManager.GamePlatForm.Equals("lg"))
				{
					UIManager.ShowSystemPromptWindow(result);
				}
				else if(DataManager.GamePlatForm.Equals("nhn"))
				{
					// Parses the text after the sixth character as JSON and shows only its message
					// field. JSON without that field shows nothing.
					LitJson.JsonData _jar = LitJson.JsonMapper.ToObject(result.Substring(6));
					if(_jar.Contains("message"))
					{
						UIManager.ShowSystemPromptWindow(_jar["message"].ToString());
					}
				}
				else if(DataManager.GamePlatForm.Equals("kt"))
				{
					UIManager.ShowSystemPromptWindow(result.Substring(6));
				}
			}
		}
	}

    public void RefreshUI()
    {
		// Sends two independent requests, whose replies reach OnReceive separately as Player_Info
		// and VIP_Player_Info.
		WCFManager.SendToServer(this, "Player_Info", new object[] {
			"_loginKey"		,	GameSystem.Self.LoginKey	,
		});
		WCFManager.SendToServer(this, "VIP_Player_Info", new object[] {
			"_loginKey"		,	GameSystem.Self.LoginKey	,
		});
    }

	private void SetBaseUI()
	{
		Label_Money.text = LanguageManager.GetLanguage("000,003") + ":" + GameSystem.Self.Money.ToString();
		// When the player data flags a newly opened VIP level, a window shows that level and its
		// function text.
		if (GameSystem.Self.IsOpenNextVipLevel)
		{
			Window_VipOpen _window = UIManager.ShowWindow<Window_VipOpen>("Window_VipOpen");
			_window.InitUI(GameSystem.Self.VipLevel, GameSystem.Self.CurrentVipFunctionDes);
		}
	}

	public override void Back()
	{
		// Both ways of leaving, Back and Button_Back, clear GameSystem.Self.NewData before
		// returning.
		GameSystem.Self.NewData = false;
		UIManager.Back();
	}

	void ClickFunction(GameObject _sender)
	{
		switch (_sender.name)
		{
			case "Button_Back":
				GameSystem.Self.NewData = false;
				UIManager.Back();
				break;
			case "Button_Vip":
				UIManager.Change("VIPInfoStage",gameObject,false);
				break;
			case "Button_Buy":
				// Korean builds require an email on the account before any purchase.
				if (LanguageManager.IsKorea)
				{
					if (string.IsNullOrEmpty(GameSystem.Self.Email))
					{
						UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,000"));
						return;
					}
				}
				if (SelectedRechargeListInfo != null)
				{
					string platformCode = DataManager.GamePlatForm;
					if (platformCode.Equals("test"))
					{
						Debug.Log(SelectedRechargeListInfo.Code);
						// On the test platform the order id is the platform code followed by the
						// local date and time as text.
						WCFManager.SendToServer(this, "Player_Recharge_Check", new object[] {
							"_loginKey"		,	GameSystem.Self.LoginKey	,
							"_ticket"		,	SelectedRechargeListInfo.Code	,
							"_orderId"		,	platformCode + System.DateTime.Now.ToString()  ,
						});
					}
					else if (DataManager.GamePlatForm.Equals("mm"))
					{
						Debug.Log("this.SelectedRechargeListInfo.Code   "+this.SelectedRechargeListInfo.Code);
						// Only a payment library that has finished Init can pay. While it is not
						// initialised or still initialising, the player gets a prompt instead.
						if (Android_PayForMM.Status == Android_PayForMM.EnumMMInitStatus.Inited)
						{
							Android_PayForMM.onPay(this.SelectedRechargeListInfo.Code, 1);
						}
						else if (Android_PayForMM.Status == Android_PayForMM.EnumMMInitStatus.NotInit)
                        {
							UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,023"));
                        }
						else if (Android_PayForMM.Status == Android_PayForMM.EnumMMInitStatus.Initing)
						{
							             UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,024"));
						}
					}
					else if (DataManager.GamePlatForm.Equals("xiaomi"))
                    {
						// Convert.ToInt32 rounds the price to the nearest integer, with halves
						// going to the even number, so 6.5 becomes 6 and 7.5 becomes 8.
						XiaoMiSDKScript.Pay(System.Convert.ToInt32(this.SelectedRechargeListInfo.Price), this.SelectedRechargeListInfo.Code);
                    }
					else if (DataManager.GamePlatForm.Equals("lg"))
					{
						Android_PayForMM.BuyCodeForLG("YOUR_LG_APP_ID",this.SelectedRechargeListInfo.Code);
					}
					else if(DataManager.GamePlatForm.Equals("nhn"))
					{
						// The cast truncates, so a price of 6.9 is passed as 6.
						Android_PayForMM.BuyCodeForNHN(this.SelectedRechargeListInfo.Code,(int)this.SelectedRechargeListInfo.Price);
					}
					else if (DataManager.GamePlatForm.Equals("kt"))
					{
						Android_PayForMM.BuyCodeForKT("YOUR_KT_APP_ID",this.SelectedRechargeListInfo.Code);
					}
					else if (DataManager.GamePlatForm.Equals("sk"))
					{
						try
						{
							using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
							{
								AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
								jo.Call("SKBuyItem", this.SelectedRechargeListInfo.Code);
							}
						}
						catch (System.Exception ex)
						{
							Debug.Log(ex.Message);
						}
					}
					else if (DataManager.GamePlatForm.Equals("google"))
					{
						// The mask stays up while the store inventory query for this single SKU
						// runs.
						GameMask.CreateMask();
						string key ="YOUR_GOOGLE_PLAY_PUBLIC_KEY";
						GoogleIAB.init(key);//设置 public key
						GoogleIAB.QueryProductSku = SelectedRechargeListInfo.Code;
						GoogleIAB.queryInventory(new string[] {GoogleIAB.QueryProductSku});

					}
					else
					{
						if (DataManager.GamePlatForm.Equals("fenrolintv"))
						{
							// The sub-platform chooses the store. Price and ChocolateCount are
							// stored on FenrolinScript before the purchase starts, and an unknown
							// sub-platform does nothing.
							string rechargePlatform = DataManager.RechargePlatForm;
							switch (rechargePlatform)
							{
								case "fenrolintvandroid":
									{
										GameMask.CreateMask();
										string key ="YOUR_FENROLINTV_GOOGLE_PLAY_PUBLIC_KEY";
										GoogleIAB.init(key);//设置 public key
										GoogleIAB.QueryProductSku = SelectedRechargeListInfo.Code;
										FenrolinScript.Price = SelectedRechargeListInfo.Price.ToString();
										FenrolinScript.ChocolateCount = SelectedRechargeListInfo.Chocolate;
										GoogleIAB.queryInventory(new string[] {GoogleIAB.QueryProductSku});
									}
									break;
								case "kt":
									{
										FenrolinScript.Price = SelectedRechargeListInfo.Price.ToString();
										FenrolinScript.ChocolateCount = SelectedRechargeListInfo.Chocolate;
										Android_PayForMM.BuyFenrolinCodeForKT("YOUR_FENROLINTV_KT_APP_ID",this.SelectedRechargeListInfo.Code);
									}
									break;
								default:
									break;
							}
						}
						else if (DataManager.GamePlatForm.Equals("uc"))
						{
							bool orientation = true;
							float amount = (float)SelectedRechargeListInfo.Price;
							int serverId = UCConfig.serverid;
							string extendInfo = string.Empty;
							string roleId = string.Empty;
							string roleGrade = GameSystem.Self.Level.ToString();
							// Joins the last login server code, the package code and the player id
							// with commas, so server S1, package P5 and player 42 give "S1,P5,42".
							string callbackInfo = string.Format("{0},{1},{2}", DataManager.LastLoginServerCode, SelectedRechargeListInfo.Code, GameSystem.Self.PlayerId);
							UCGameSdk.pay(orientation, amount, serverId, extendInfo, roleId, roleGrade, callbackInfo, UCConfig.payurl);
						}
					}
				}
				else
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,027"));
				}
				break;
			default:
				break;
		}
	}

    private void GetRechargeList()
    {
        StartCoroutine(GetRechargeListFromWeb());
    }

	private IEnumerator GetRechargeListFromWeb()
	{
		string _rechargeAddress = DataManager.RechargeAddress;
		string _path = string.Empty;
		// The list URL is the recharge address with the platform code appended, so each platform
		// gets its own package list.
		_path = _rechargeAddress + DataManager.GamePlatForm;
		WWW _www = new WWW(_path);
		yield return _www;
		// On a download error the mask is removed and an error description is shown, and the list
		// and grid are left as they were.
		if (_www.error != null)
		{
			GameMask.DestoryMask();
			UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error));
		}
		else
		{
			WWWValue _result = new WWWValue(true, System.Text.Encoding.UTF8.GetString(_www.bytes));
			CommonTool.Xml.XmlNode _tableRecharge = _result.Xml.FirstChild;
			Debug.Log(System.Text.Encoding.UTF8.GetString(_www.bytes));
			FirstRecharge _rechargeItem = null;
			// Each child of the root node is one package with six children in fixed order: code,
			// name, price, description, recommend flag and show flag. The flags are true only for
			// "1".
			foreach (CommonTool.Xml.XmlNode _item in _tableRecharge)
			{
				_rechargeItem = new FirstRecharge();
				_rechargeItem.Code = _item.ChildNodes[0].InnerText;
				_rechargeItem.Name = _item.ChildNodes[1].InnerText;
				_rechargeItem.Price = System.Convert.ToDouble(_item.ChildNodes[2].InnerText);

				// Turns HTML-style markup into the label's colour codes. "<font
				// color='#00FF66'>x</font>" becomes "[00ff00]x[-]", and "<br>" becomes a newline.
				_rechargeItem.Des = _item.ChildNodes[3].InnerText.Replace("<br>", "\n").Replace("<font color='#", "[").Replace("'>", "]").Replace("</font>", "[-]").Replace("00FF66", "00ff00");
				_rechargeItem.IsRecommend = _item.ChildNodes[4].InnerText == "1" ? true : false;
				_rechargeItem.IsShow = _item.ChildNodes[5].InnerText == "1" ? true : false;

				RechargesList.Add(_rechargeItem);
			}
			CreateRechargeListUI();
		}
	}

	private void CreateRechargeListUI()
	{
		foreach (Transform _child in Grid_Recharge.transform)
		{
			Destroy(_child.gameObject, 0);
		}
		FirstRecharge _model = null;
		SystemRechargeCollection _rechargeModelList = RechargesList;
		int _length = _rechargeModelList.Count;
		for (int _i = 0; _i < _length; _i++ )
		{
			_model = _rechargeModelList[_i];
			if (_model != null && _model.IsShow)
			{
				// Hidden rows are skipped, but each name still uses the row's list position _i + 1
				// and the full count.
				Item_Recharge _cell = UIManager.InistateGameObject<Item_Recharge>("Component/ListItem_GameRecharge", CommonUntils.GetListItemNameByListCount("ListItem_GameRecharge", _i + 1, _length), Grid_Recharge, new Vector3(0, 0, -5), Vector3.one);
				_cell.Init(_model);
			}
		}
		Grid_Recharge.Reposition();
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
				// A confirmed recharge reloads money and VIP data.
				RefreshUI();
				Debug.Log("Pay Success !!!!!!!");
				break;
			case "VIP_Player_Info":
				VipSelfInfo _info = new VipSelfInfo();
				// The reply carries six values in order: current level, bought amount, amount
				// reached toward the next level, amount needed, next level, and a max flag that is
				// true only for "1".
				_info.CurrentLev = int.Parse(_result.GetValue(0));
				_info.CurrentBuyGoldNums = int.Parse(_result.GetValue(1));
				_info.NextLevArrivedGoldNums = int.Parse(_result.GetValue(2));
				_info.NextLevNeedGoldNums = int.Parse(_result.GetValue(3));
				_info.NextLev = int.Parse(_result.GetValue(4));
				_info.IsMax = _result.GetValue(5) == "1" ? true : false;
				if (item_SelfVipInfo == null)
				{
					item_SelfVipInfo = UIManager.InistateGameObject<Item_SelfVipInfo>("Component/Item_SelfVipInfo", "Item_SelfVipInfo", Obj_Anchor, Vector3.zero, Vector3.one);
					item_SelfVipInfo.InitUI(_info,true);
				}
				else
				{
					item_SelfVipInfo.InitUI(_info,true);
				}
				break;
			default:
				break;
		}
	}

	public void message(string msg)
	{
		// Shows any text passed in as a system prompt.
		UIManager.ShowSystemPromptWindow(msg);
	}

	public void GetPlayerCoinInfo(string _send)
	{
		// Ignores its argument. It clears NewData and then requests fresh player and VIP data.
		GameSystem.Self.NewData = false;
		RefreshUI();
	}
}
