/*
 * Shows a legion's level-up comparison and sends the upgrade request. Start asks the server for
 * upgrade info. Every upgrade reply triggers a fresh info request, so the window always redraws
 * from server data instead of predicting the result. The info reply fills either the before/after
 * comparison under Anchor or, when its current and next level values are equal, the FinalPanel
 * summary. Buttons reach OnClickFunction by GameObject name, and Cancel and Ok destroy the window.
 */
using System;
using UnityEngine;


public class Window_LegionUpgrade : StageBase
{
	public UILabel CurrentLvLabel;

	public UILabel CurrentMaxMemberLabel;

	public UILabel CurrentPrestigeLabel;

	public UILabel AfterLvLabel;

	public UILabel AfterMaxMemberLabel;

	public UILabel AfterPrestigeLabel;

	public UILabel DummyLabel;

	public UILabel CostLabel;

	public UILabel PrestigeDemandLabel;

	public UILabel MemberDemandLabel;

	public UITexture GoldIcon;

	public UIAnchor Anchor;

	public UIImageButton UpgradeButton;

	public UIImageButton CancelButton;

	public Item_LegionLogo LogoBefore;

	public Item_LegionLogo LogoAfter;

	public UIPanel FinalPanel;

	public UIImageButton OkButton;

	public UILabel FinalLvLabel;

	public UILabel FinalMaxMemberLabel;

	public UILabel FinalPrestigeLabel;

	public Item_LegionLogo FinalLegionLogo;

	public UILabel FinalDummyLabel;

	public UILabel LegionNameLabel;

	public ParticleSystem UpgradeAnimation;

	private void Start()
	{
		this.UpgradeAnimation.enableEmission = false;
		WCFManager.SendToServer(this, "Guild_Group_UpgradeInfo", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey
		});
		// Korean text moves the gold icon and the cost label 30 units left together, which keeps
		// the gap between them.
		if (LanguageManager.IsKorea)
		{
			this.GoldIcon.transform.localPosition = new Vector3(this.GoldIcon.transform.localPosition.x - 30f, this.GoldIcon.transform.localPosition.y, this.GoldIcon.transform.localPosition.z);
			this.CostLabel.transform.localPosition = new Vector3(this.CostLabel.transform.localPosition.x - 30f, this.CostLabel.transform.localPosition.y, this.CostLabel.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name. Upgrade only sends the request; the display changes
	/// later, when OnReceive handles the reply.
	/// </summary>
	private void OnClickFunction(GameObject _sender)
	{
		string name = _sender.name;
		if (name != null)
		{
			if (!(name == "UpgradeButton"))
			{
				if (!(name == "CancelButton"))
				{
					if (name == "OkButton")
					{
						UnityEngine.Object.Destroy(base.gameObject);
					}
				}
				else
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
			else
			{
				WCFManager.SendToServer(this, "Guild_Group_Upgrade", new object[]
				{
					"_loginKey",
					GameSystem.Self.LoginKey
				});
			}
		}
	}

	/// <summary>
	/// Info reply fields by index: 0 and 1 are the before and after logo values, 2 and 3 the
	/// current and next level, 4 the current prestige, 5 the prestige demand, 6 and 7 the current
	/// and next member limit, and 8 the cost.
	/// </summary>
	public override void OnReceive(string _method, WCFValue _result)
	{
		if (_method != null)
		{
			// The info branch compares field 3 with field 2. Differing values draw the comparison;
			// matching values switch to the final summary.
			if (!(_method == "Guild_Group_UpgradeInfo"))
			{
				if (_method == "Guild_Group_Upgrade")
				{
					// Re-requesting info after an upgrade is what redraws the view at the new
					// level and plays the effect.
					WCFManager.SendToServer(this, "Guild_Group_UpgradeInfo", new object[]
					{
						"_loginKey",
						GameSystem.Self.LoginKey
					});
				}
			}
			else if (_result.GetValue(3) != _result.GetValue(2))
			{
				// The anchor is inactive only on the first info reply, so the button texts are set
				// once. A later reply with the anchor already shown follows an upgrade and plays
				// the particle effect instead.
				if (!this.Anchor.gameObject.activeSelf)
				{
					this.Anchor.gameObject.SetActive(true);
					this.UpgradeButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,179");
					this.CancelButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("200,093");
					this.DummyLabel.text = LanguageManager.GetLanguage("300,194");
				}
				else
				{
					this.UpgradeAnimation.gameObject.SetActive(true);
					this.UpgradeAnimation.enableEmission = true;
					this.UpgradeAnimation.Play();
				}
				this.LogoBefore.InitUI(_result.GetValue(0), int.Parse(_result.GetValue(2)));
				this.LogoAfter.InitUI(_result.GetValue(1), int.Parse(_result.GetValue(3)));
				this.CurrentLvLabel.text = LanguageManager.GetLanguage("300,180") + "：" + _result.GetValue(2);
				this.AfterLvLabel.text = "[fee187]" + LanguageManager.GetLanguage("100,125") + "：[-][00ff00]" + _result.GetValue(3) + "[-]";
				this.CurrentMaxMemberLabel.text = LanguageManager.GetLanguage("300,155") + "：" + _result.GetValue(6);
				this.AfterMaxMemberLabel.text = "[fee187]" + LanguageManager.GetLanguage("300,155") + "：[-][00ff00]" + _result.GetValue(7) + "[-]";
				this.CurrentPrestigeLabel.text = LanguageManager.GetLanguage("200,171") + "：" + _result.GetValue(4);
				this.CostLabel.text = _result.GetValue(8) + LanguageManager.GetLanguage("300,156");
				this.PrestigeDemandLabel.text = _result.GetValue(5);
				// Member demand is half the current member limit with integer division, e.g. a
				// limit of 25 gives 12.
				this.MemberDemandLabel.text = string.Empty + int.Parse(_result.GetValue(6)) / 2;
			}
			else
			{
				// Hides the comparison if it was showing when the last upgrade reached this state.
				if (this.Anchor.gameObject.activeSelf)
				{
					this.Anchor.gameObject.SetActive(false);
				}
				this.FinalPanel.gameObject.SetActive(true);
				this.OkButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("200,012");
				this.FinalLvLabel.text = "[fee187]" + LanguageManager.GetLanguage("300,180") + "：[-]" + _result.GetValue(2);
				this.FinalMaxMemberLabel.text = "[fee187]" + LanguageManager.GetLanguage("300,155") + "：[-]" + _result.GetValue(6);
				this.FinalPrestigeLabel.text = "[fee187]" + LanguageManager.GetLanguage("200,171") + "：[-]" + _result.GetValue(4);
				this.FinalDummyLabel.text = LanguageManager.GetLanguage("300,196");
				this.FinalLegionLogo.InitUI(_result.GetValue(0), int.Parse(_result.GetValue(2)));
				this.LegionNameLabel.text = GuildData.GetInstance().LegionName;
			}
		}
	}
}
