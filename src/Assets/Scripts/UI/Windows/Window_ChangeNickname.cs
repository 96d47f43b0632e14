/*
 * Rename window. Init sets the button texts, shows the current nickname and asks the server for
 * the rename cost. Sure validates the label text and, once the player accepts the cost, either
 * sends Player_Nickname or offers recharge when money is short. Sprite_Btn asks the server for a
 * name to fill the label. OnReceive stores the cost, fills the label, or on a finished rename
 * updates money and nickname, raises ChangeNickName and destroys the window.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class Window_ChangeNickname : StageBase
{
	public UILabel Label_BtnSure;

	public UILabel Label_BtnCancel;

	public UILabel Label_Des;

	public UILabel Label_Nickname;

	public GameObject Obj_CurrentStage;

    #region dd
    /// <summary>
	/// 修改昵称需要的金币币数
	/// </summary>
	private int changeNickNameCost = -1;

    #endregion

	public event DelegateButtonSureClick ChangeNickName;

	private void Start()
	{
		this.Init();
	}

    public override void Init()
	{
		this.Label_BtnSure.text = LanguageManager.GetLanguage("000,002");
		this.Label_BtnCancel.text = LanguageManager.GetLanguage("200,093");
		this.Label_Des.text = LanguageManager.GetLanguage("200,278");
		this.InitUI();
		WCFManager.SendToServer(this, "Player_Nickname_Cost", new object[]
		{
			"_loginKey",
			GameSystem.Self.LoginKey
		});
	}

	private void InitUI()
	{
		this.Label_Nickname.text = GameSystem.Self.NickName;
	}

	private void OnClickFunction(GameObject _sender)
	{
		string name;
		switch (name = _sender.name)
		{
        case "Btn_Sure":
            // The cost stays -1 until the Player_Nickname_Cost reply arrives, so Sure does nothing
            // before then.
            if (changeNickNameCost < 0)
            {
                return;
            }
            if (Label_Nickname.text == string.Empty)
            {
            	
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,091"));
                return;
            }
            // Allows only ASCII letters, digits and CJK ideographs U+4E00 to U+9FA5. The * would
            // accept an empty string, which the check above already rejects.
            if (!Regex.IsMatch(Label_Nickname.text, "^[A-Za-z0-9一-龥]*$"))
            {
	
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,279"));
                return;
            }
			// Length rule in units from GetStringBytes: 4 to 14 is allowed. Example: "ab" is 2 and
			// rejected, two CJK characters are 4 and accepted, eight CJK characters are 16 and
			// rejected.
			int stringBytes = this.GetStringBytes(this.Label_Nickname.text);
			if (stringBytes < 4 || stringBytes > 14)
			{

				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,280"));
				return;
			}
			// The cost fetched at Init is placed into the confirm text.
			string promptContent = string.Format(LanguageManager.GetLanguage("200,281"), this.changeNickNameCost);

            UIManager.ShowSystemPromptWindow(promptContent, ButtonNum.TwoButton, delegate
			{
                // Money is checked when the player confirms, not when Sure is pressed.
                if (GameSystem.Self.Money < this.changeNickNameCost)
				{
					Windows_SystemPrompt windows_SystemPrompt = UIManager.ShowWindow<Windows_SystemPrompt>("Window_MoneyPrompt");
					windows_SystemPrompt.transform.localPosition = new Vector3(0f, 0f, -300f);
                    windows_SystemPrompt.Content = LanguageManager.GetLanguage("200,282");
                    windows_SystemPrompt.ButtonType = ButtonNum.TwoButton;
                    windows_SystemPrompt.Txt_LabelSure = LanguageManager.GetLanguage("200,014");
                    windows_SystemPrompt.Txt_LabelReturn = LanguageManager.GetLanguage("000,002");
					windows_SystemPrompt.DelegateButtonSureClickEvent += delegate
					{
						// Closes the rename window before the recharge UI opens over
						// Obj_CurrentStage.
						UnityEngine.Object.Destroy(base.gameObject);
						UIManager.EnterRechargeUIByPlatform(this.Obj_CurrentStage);
					};
				}
				else
				{
					// _sex and _invitePassport are sent empty, so only the nickname is given a
					// value.
					WCFManager.SendToServer(this, "Player_Nickname", new object[]
					{
						"_loginKey",
						GameSystem.Self.LoginKey,
						"_nickname",
						this.Label_Nickname.text,
						"_sex",
						string.Empty,
						"_invitePassport",
						string.Empty
					});
				}
			});
			return;
        case "Btn_Cancel":
            UnityEngine.Object.Destroy(base.gameObject);
            return;
		case "Sprite_Btn":
			WCFManager.SendToServer(this, "Player_Nickname_Get", new object[]
			{
				"_loginKey",
				GameSystem.Self.LoginKey
			});
			return;
		}
	}

	public override void OnReceive(string _method, WCFValue _result)
	{
		string text;
		// Branches by method name. A null method or an unknown name does nothing.
		if ((text = _method) != null)
		{
			if (!(text == "Player_Nickname_Cost"))
			{
				if (!(text == "Player_Nickname_Get"))
				{
					if (text == "Player_Nickname")
					{
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,283"));
                        // Reply slot 0 holds the new money and slot 1 the nickname. int.Parse
                        // throws if slot 0 is not a number.
                        GameSystem.Self.Money = int.Parse(_result.GetValue(0));
						GameSystem.Self.NickName = _result.GetValue(1);
						if (this.ChangeNickName != null)
						{
							this.ChangeNickName();
						}
						UnityEngine.Object.Destroy(base.gameObject);
					}
				}
				else
				{
					this.Label_Nickname.text = _result.GetValue(0);
				}
			}
			else
			{
				// Enables Sure from now on.
				this.changeNickNameCost = int.Parse(_result.GetValue(0));
			}
		}
	}

	/// <summary>
	/// Counts each character up to U+00FF as 1 and every other character as 2, and returns 0 for an
	/// empty string.
	/// </summary>
	private int GetStringBytes(string _str)
	{
		int num = 0;
		for (int i = 0; i < _str.Length; i++)
		{
			if (_str[i] > 'ÿ')
			{
				num += 2;
			}
			else
			{
				num++;
			}
		}
		return num;
	}
}
