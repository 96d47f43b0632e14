/*
 * Runs the legion worship screen: choosing the worship type, sending the worship request and
 * showing what it yields. Init selects type 0 and requests worship info. The info reply builds the
 * worship state, which both the click checks and Update's per-second cooldown countdown read. A
 * worship reply restarts the coin and contribution float animation, stores the stamp count and
 * re-requests info so the counts refresh. Clearing the cooldown takes two round trips: a price
 * request, then Player_ClearCD sent from the money prompt's confirm button, whose reply zeroes the
 * countdown.
 */
using System;
using UnityEngine;


public class Window_LegionWorship : StageBase
{
	public UILabel Label_BtnWorship;

	public UILabel Label_BtnExit;

	public UILabel Label_WorshipNums;

	public UILabel Label_WorshipTime;

	public UILabel Label_MyGoldNum;

	public UILabel Label_LeftName;

	public UILabel Label_FreeNum;

	public UILabel Label_RightName;

	public UILabel Label_GoldEachTimeCostNum;

	public GameObject Item_GainCoin;

	public UILabel Label_GainCoinNum;

	public UISprite Sprite_GainCoinLogo;

	public UITexture Texture_GainCoin;

	public GameObject Item_GainContribution;

	public UILabel Label_GainContributionNum;

	public UISprite Sprite_GainContributionLogo;

	public UITexture Texture_GainContribution;

	public UITexture Texture_Left;

	public UITexture Texture_Right;

	/// <summary>
	/// Type 0 highlights the left texture and type 1 the right. The Item_Free and Item_Gold clicks
	/// set 0 and 1, and the value is sent as the worship request's _type.
	/// </summary>
	public int ContributeType
	{
		get
		{
			return this.contributeType;
		}
		set
		{
			this.contributeType = value;
			if (this.contributeType == 0)
			{
				this.Texture_Left.mainTexture = (Resources.Load("Texture/worship_left_select") as Texture);
				this.Texture_Right.mainTexture = (Resources.Load("Texture/worship_right_normal") as Texture);
			}
			else
			{
				this.Texture_Left.mainTexture = (Resources.Load("Texture/worship_left_normal") as Texture);
				this.Texture_Right.mainTexture = (Resources.Load("Texture/worship_right_select") as Texture);
			}
		}
	}

	private void Start()
	{
		this.Init();
	}

	private void Update()
	{
		if (this.worship != null)
		{
			// checkTime is zeroed, not reduced, once it reaches one second. Each tick therefore
			// drops any overshoot, and the local countdown falls by exactly one second per tick.
			this.checkTime += Time.deltaTime;
			if (this.checkTime >= 1f)
			{
				this.checkTime = 0f;
				if (this.worship.NextWorshipTime > 0L)
				{
					this.worship.NextWorshipTime -= 1L;
					// Times below 1800 seconds use one colour and others use another. 1800 is also
					// the limit above which a worship click is refused.
					this.Label_WorshipTime.text = LanguageManager.GetLanguage("200,152") + ": " + ((this.worship.NextWorshipTime < 1800L) ? "[ffc100]" : "[ff0000]") + CommonUntils.GetRemainTimeStringToms(this.worship.NextWorshipTime);
				}
			}
		}
		if (this.beginAnimation)
		{
			this.animationTime += Time.deltaTime;
			// The animation lasts two seconds. The reset clears beginAnimation, so the re-checks
			// below skip the move in that same frame.
			if (this.animationTime >= 2f)
			{
				this.ResetAnimation();
			}
			if (this.Item_GainCoin.active && this.beginAnimation)
			{
				this.AnimationGainGood(0f, this.Item_GainCoin, this.Label_GainCoinNum, this.Sprite_GainCoinLogo, this.Texture_GainCoin, ref this.yCoinPosition);
			}
			if (this.Item_GainContribution.active && this.beginAnimation)
			{
				this.AnimationGainGood(40f, this.Item_GainContribution, this.Label_GainContributionNum, this.Sprite_GainContributionLogo, this.Texture_GainContribution, ref this.yContributionPosition);
			}
		}
	}

	/// <summary>
	/// Puts both gain items back at their base spots, with the contribution item 40 units above the
	/// coin item. It also restores full alpha and hides both, so every worship animation starts
	/// from the same state.
	/// </summary>
	private void ResetAnimation()
	{
		this.beginAnimation = false;
		this.animationTime = 0f;
		this.yCoinPosition = 0f;
		this.Item_GainCoin.transform.localPosition = new Vector3(21.48f, 0f, -2f);
		this.Label_GainCoinNum.alpha = 1f;
		this.Sprite_GainCoinLogo.alpha = 1f;
		this.Texture_GainCoin.alpha = 1f;
		this.yContributionPosition = 0f;
		this.Item_GainContribution.transform.localPosition = new Vector3(21.48f, 40f, -2f);
		this.Label_GainContributionNum.alpha = 1f;
		this.Sprite_GainContributionLogo.alpha = 1f;
		this.Texture_GainContribution.alpha = 1f;
		this.Item_GainCoin.SetActive(false);
		this.Item_GainContribution.SetActive(false);
	}

	/// <summary>
	/// Adds 0.2 to the item's offset each frame during the first 0.5 seconds, and again after 1.6
	/// seconds, when alpha also falls by 0.01 per frame. Between those times the item holds still.
	/// The steps are per frame, so distance and fade depend on frame rate. _yPosition is passed by
	/// ref so the offset carries across frames.
	/// </summary>
	private void AnimationGainGood(float _yOldPosition, GameObject _item, UILabel _label, UISprite _sprite, UITexture _texture, ref float _yPosition)
	{
		if ((double)this.animationTime < 0.5)
		{
			_yPosition += 0.2f;
			_item.transform.localPosition = new Vector3(21.48f, _yOldPosition + _yPosition, -2f);
		}
		if ((double)this.animationTime > 1.6)
		{
			_yPosition += 0.2f;
			_item.transform.localPosition = new Vector3(21.48f, _yOldPosition + _yPosition, -2f);
			_label.alpha -= 0.01f;
			_sprite.alpha -= 0.01f;
			_texture.alpha -= 0.01f;
		}
	}

	public override void Init()
	{
		base.Init();
		this.ContributeType = 0;
		this.Label_BtnWorship.text = LanguageManager.GetLanguage("200,168");
		this.Label_BtnExit.text = LanguageManager.GetLanguage("200,169");
		this.Label_LeftName.text = "[ffc100]" + LanguageManager.GetLanguage("200,174");
		this.Label_RightName.text = "[ffc100]" + LanguageManager.GetLanguage("200,175");
		this.GetWorshipInfo();
	}

	private void GetWorshipInfo()
	{
		WCFManager.SendToServer(this, "Guild_Group_WorshipInfo", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey
		});
	}

	private void CreateTestData()
	{
		this.worship = new WorshipInfo();
		this.worship.CurrentNum = 90;
		this.worship.TotalNum = 100;
		this.worship.NextWorshipTime = 0L;
		this.worship.FreeLeftNum = 3;
		this.worship.GoldCostEachTime = 200;
		this.InitUI(this.worship);
	}

	private void InitUI(WorshipInfo _worShip)
	{
		this.Label_WorshipNums.text = string.Concat(new object[]
		{
			LanguageManager.GetLanguage("200,151"),
			": [ffc100]",
			_worShip.CurrentNum,
			"/",
			_worShip.TotalNum
		});
		this.Label_WorshipTime.text = LanguageManager.GetLanguage("200,152") + ": " + ((this.worship.NextWorshipTime < 1800L) ? "[ffc100]" : "[ff0000]") + CommonUntils.GetRemainTimeStringToms(this.worship.NextWorshipTime);
		this.Label_MyGoldNum.text = GameSystem.Self.Money.ToString();
		this.Label_FreeNum.text = LanguageManager.GetLanguage("200,165") + LanguageManager.GetLanguage("200,166") + _worShip.FreeLeftNum;
		this.Label_GoldEachTimeCostNum.text = LanguageManager.GetLanguage("200,153") + _worShip.GoldCostEachTime.ToString() + LanguageManager.GetLanguage("000,003");
		GameMask.DestoryMask();
	}

	private void InitGainGoods(WorshipGainGoodVO _gainGoodVO)
	{
		// The coin item is always shown; the contribution item only when the reply grants more
		// than zero.
		this.Item_GainCoin.SetActive(true);
		this.Item_GainCoin.gameObject.SetActive(true);
		this.Label_GainCoinNum.text = "[ffc100]" + _gainGoodVO.CoinNum;
		if (_gainGoodVO.ContributionNum > 0)
		{
			this.Item_GainContribution.gameObject.SetActive(true);
			this.Label_GainContributionNum.text = "[ffc100]" + _gainGoodVO.ContributionNum;
		}
		this.beginAnimation = true;
	}

	/// <summary>
	/// Called from the stamp prompt's confirm button. It differs from the normal worship request
	/// only by a fixed _code value in place of an empty one.
	/// </summary>
	private void WorshipByStamps()
	{
		WCFManager.SendToServer(this, "Guild_Group_Worship", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey,
			"_type",
			this.ContributeType,
			"_code",
			"20000023"
		});
	}

	private void OnClickFunction(GameObject _sender)
	{
		string name = _sender.name;
		switch (name)
		{
		case "Btn_Worship":
			// Btn_Worship relies on the info reply having set worship first. Checks run in order:
			// daily count full, cooldown above 1800 seconds, then the rules for the chosen type.
			// The first failing check shows a prompt and returns without sending a request.
			if (this.worship.CurrentNum >= this.worship.TotalNum)
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,154") + "," + LanguageManager.GetLanguage("200,158"));
				return;
			}
			if (this.worship.NextWorshipTime > 1800L)
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,155"));
				return;
			}
			// With type 0 and no free uses left, the player is offered their stamps through a
			// two-button prompt if they hold any; otherwise the click is refused.
			if (this.contributeType == 0 && this.worship.FreeLeftNum <= 0)
			{
				if (GameSystem.Self.WorshipStamps > 0)
				{
					string _stContext = string.Format(LanguageManager.GetLanguage("200,211"), GameSystem.Self.WorshipStamps);
					UIManager.ShowSystemPromptWindow(_stContext, ButtonNum.TwoButton, new DelegateButtonSureClick(this.WorshipByStamps));
				}
				else
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,167") + "," + LanguageManager.GetLanguage("200,158"));
				}
				return;
			}
			// For type 1, stamps are offered whenever any are held, so the gold balance is checked
			// only when none are.
			if (this.contributeType == 1)
			{
				if (GameSystem.Self.WorshipStamps > 0)
				{
					string _stContext2 = string.Format(LanguageManager.GetLanguage("200,211"), GameSystem.Self.WorshipStamps);
					UIManager.ShowSystemPromptWindow(_stContext2, ButtonNum.TwoButton, new DelegateButtonSureClick(this.WorshipByStamps));
					return;
				}
				if (GameSystem.Self.Money < this.worship.GoldCostEachTime)
				{
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,157") + "," + LanguageManager.GetLanguage("200,158"));
					return;
				}
			}
			WCFManager.SendToServer(this, "Guild_Group_Worship", new object[]
			{
				"_loginKey",
				GameSystem.Self.LoginKey,
				"_type",
				this.ContributeType,
				"_code",
				string.Empty
			});
			break;
		case "Btn_Cancel":
			// The caller's callback, if set, runs before the window hides.
			if (this.RefreshContribution != null)
			{
				this.RefreshContribution();
			}
			UIManager.HideWindow(base.gameObject.name);
			break;
		case "Item_Free":
			if (this.ContributeType == 0)
			{
				return;
			}
			this.ContributeType = 0;
			break;
		case "Item_Gold":
			if (this.ContributeType == 1)
			{
				return;
			}
			this.ContributeType = 1;
			break;
		case "Sprite_ClearCd":
			// This only asks for the clearing price. The clear itself is sent after the player
			// confirms in the money prompt.
			WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[]
			{
				"_loginKey",
				GameSystem.Self.LoginKey,
				"_cdType",
				9.ToString()
			});
			break;
		}
	}

	private void WorshipSuccess()
	{
		GameSystem.Self.NewData = false;
		this.GetWorshipInfo();
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		if (_method != null)
		{
			if (!(_method == "Guild_Group_WorshipInfo"))
			{
				if (!(_method == "Guild_Group_Worship"))
				{
					if (!(_method == "Player_ClearCD_Price"))
					{
						if (_method == "Player_ClearCD")
						{
							// The null check skips the label update if no info reply has arrived
							// yet.
							if (this.worship != null)
							{
								this.worship.NextWorshipTime = 0L;
								this.Label_WorshipTime.text = LanguageManager.GetLanguage("200,152") + ": " + ((this.worship.NextWorshipTime < 1800L) ? "[ffc100]" : "[ff0000]") + CommonUntils.GetRemainTimeStringToms(this.worship.NextWorshipTime);
							}
						}
					}
					else
					{
						// Field 0 is the clearing price shown in the money prompt. The money
						// button hides this window and opens recharge through LegionTechStage when
						// that object exists. The confirm button sends Player_ClearCD.
						int _price = Convert.ToInt32(_result.GetValue(0));
						Window_SystemMoneyPrompt window_SystemMoneyPrompt = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
						window_SystemMoneyPrompt.gameObject.transform.localPosition = new Vector3(0f, 0f, -200f);
						Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), _price);
						window_SystemMoneyPrompt.DelegateButtonMoneyClickEvent += delegate()
						{
							UIManager.HideWindow(base.gameObject.name);
							GameObject gameObject = GameObject.Find("LegionTechStage");
							if (gameObject != null)
							{
								UIManager.EnterRechargeUIByPlatform(gameObject);
							}
						};
						window_SystemMoneyPrompt.DelgateButtonReturnClickEvent += delegate()
						{
						};
						window_SystemMoneyPrompt.DelegateButtonSureClickEvent += new DelegateButtonSureClick(this.script_DelegateButtonSureClickEvent);
					}
				}
				else
				{
					// The previous animation is reset before the new gains start it again. Reply
					// fields: 0 is coins, 1 is contribution and 2 is the stamp count now held.
					this.ResetAnimation();
					WorshipGainGoodVO _gainGoodVO = new WorshipGainGoodVO();
					_gainGoodVO.CoinNum = Convert.ToInt32(_result.GetValue(0));
					_gainGoodVO.ContributionNum = Convert.ToInt32(_result.GetValue(1));
					GameSystem.Self.WorshipStamps = Convert.ToInt32(_result.GetValue(2));
					this.InitGainGoods(_gainGoodVO);
					this.WorshipSuccess();
				}
			}
			else
			{
				this.worship = new WorshipInfo();
				// The current count and the total each add two fields, e.g. fields 0 and 1 of 20
				// and 10 give a total of 30. Field 4 is free uses left, 5 the cooldown seconds, 6
				// the player's money and 7 the gold cost per worship.
				this.worship.CurrentNum = Convert.ToInt32(_result.GetValue(2)) + Convert.ToInt32(_result.GetValue(3));
				this.worship.TotalNum = Convert.ToInt32(_result.GetValue(0)) + Convert.ToInt32(_result.GetValue(1));
				this.worship.NextWorshipTime = Convert.ToInt32(_result.GetValue(5));
				this.worship.FreeLeftNum = Convert.ToInt32(_result.GetValue(4));
				this.worship.GoldCostEachTime = Convert.ToInt32(_result.GetValue(7));
				GameSystem.Self.Money = Convert.ToInt32(_result.GetValue(6));
				this.InitUI(this.worship);
			}
		}
	}

	private void script_DelegateButtonSureClickEvent()
	{
		WCFManager.SendToServer(this, "Player_ClearCD", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey,
			"_cdType",
			9.ToString()
		});
	}

	private const float CD = 2f;

	/// <summary>
	/// Invoked when the window is closed with Btn_Cancel.
	/// </summary>
	public Window_LegionWorship.Feedback RefreshContribution;

	private int contributeType;

	/// <summary>
	/// Set only by the info reply. It is null until then, which keeps Update's countdown idle.
	/// </summary>
	private WorshipInfo worship;

	/// <summary>
	/// Seconds gathered toward the next one-second countdown tick.
	/// </summary>
	private float checkTime;

	private float animationTime;

	private float yCoinPosition;

	private float yContributionPosition;

	private bool beginAnimation;

	public delegate void Feedback();
}
