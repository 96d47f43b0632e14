/*
 * Runs character creation: it loads the background, requests a suggested nickname, and lets the
 * player pick a sex and edit the name and an optional invite code. Continue validates the inputs
 * and sends Player_Nickname. That reply stores the nickname and sex and sends Player_Face with an
 * icon chosen by sex. The Player_Face reply stores the head code and switches to MainCityDynamic.
 * The sex field is the shared state read by the checkboxes each frame, by Icon and by both
 * requests.
 */
using UnityEngine;
using System;


/// <summary>
/// 人物创建界面
/// </summary>
public class CharacterCreateStage : StageBase
{
    #region UI
    public UIInput Input_Name;

    public UIInput Input_InviteCode;

    public UICheckbox CBox_Boy;

    public UICheckbox CBox_Girl;

    public GameObject GameObject_Male;

    public GameObject GameObject_Female;

    public UITexture Texture_Bg;

    #endregion

    #region 自动生成名字

    /// <summary>
    /// Only "male" and "female" are ever assigned; anything other than "male" is treated as female.
    /// </summary>
    private string sex = "male";

    /// <summary>
    /// 判断输入是否合法
    /// </summary>
    /// <returns><c>true</c>, if allow letter was ised, <c>false</c> otherwise.</returns>
    protected bool IsAllowLetter(string input, int index)
    {
        // Checks only the character at index; ChangeNickName calls this once per position.
        int code = 0;

        //判断韩文
        int _KOR_MIN = Convert.ToInt32("4e00", 16);
        int _KOR_MAX = Convert.ToInt32("9fa5", 16);
        // The bounds are hex strings parsed in base 16. They are 0x4E00 to 0x9FA5 by default and
        // 0xAC00 to 0xD7FF when the language is Korean, so only one of the two ranges is accepted
        // at a time.
        if (LanguageManager.IsKorea)
            {
                _KOR_MIN = Convert.ToInt32("ac00", 16);
                _KOR_MAX = Convert.ToInt32("d7ff", 16);           
        }
       

        // An empty string is rejected without reading any character.
        if (input != string.Empty)
        {
            code = char.ConvertToUtf32(input, index);
            Debug.Log("code:" + code);
            // Accepts the selected range plus ASCII letters and digits; for example '_' (95) or a
            // space (32) falls outside every range and is rejected.
            if ((code >= _KOR_MIN && code <= _KOR_MAX)
                || (code >= Convert.ToInt32('a') && code <= Convert.ToInt32('z'))
                || (code >= Convert.ToInt32('A') && code <= Convert.ToInt32('Z'))
                || (code >= Convert.ToInt32('0') && code <= Convert.ToInt32('9')))
            {
                return true;                
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 判断输入是否合法
    /// </summary>
    /// <returns><c>true</c>, if allow letter was ised, <c>false</c> otherwise.</returns>
    protected bool IsAllowNumber(string input, int index)
    {
        // Same pattern as IsAllowLetter, restricted to the digits 0 to 9.
        int code = 0;
        if (input != string.Empty)
        {
            code = char.ConvertToUtf32(input, index);
            if ((code >= Convert.ToInt32('0') && code <= Convert.ToInt32('9')))
            {
                return true;
            }
            return false;
        }
        else
        {
            return false;
        }
    }

    private void ChangeNickName()
    {

        // A name made only of spaces is rejected before the character check.
        if (string.IsNullOrEmpty(this.Input_Name.text.Trim()))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,091"), false);
            return;
        }
        bool _isLangauge = true;
        // Stops at the first disallowed character; the untrimmed text is checked, so leading or
        // trailing spaces also fail.
        for (int i = 0; i < this.Input_Name.text.Length; i++)
        {
            _isLangauge = IsAllowLetter(this.Input_Name.text, i);
            if (_isLangauge == false)
            {
                break;
            }
        }
        if (_isLangauge == false)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,092"), false);
            return;
        }
        // The trimmed name may have at most 7 characters here, even though the input field allows
        // 14.
        if (this.Input_Name.text.Trim().Length > 7)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,161"), false);
            return;
        }
        //邀请码仅仅支持数字
        if (!string.IsNullOrEmpty(this.Input_InviteCode.text.Trim()))
        {
            // Reached only with a non-empty code; every character must be a digit, so a code
            // containing a space fails.
            _isLangauge = true;
            for (int i = 0; i < this.Input_InviteCode.text.Length; i++)
            {
                _isLangauge = IsAllowNumber(this.Input_InviteCode.text, i);
                if (_isLangauge == false)
                {
                    break;
                }
            }
            if (_isLangauge == false)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,093"), false);
                return;
            }
        }

        // The reply is handled in OnReceive as "Player_Nickname".
        WCFManager.SendToServer(this, 
            "Player_Nickname",
            "_loginKey", GameSystem.Self.LoginKey,
            "_nickname", CommonUntils.GetNewStringByLengthLimited(this.Input_Name.text, 14),
            "_sex", sex,
            "_invitePassport", this.Input_InviteCode.text
        );
    }

    #endregion


    // Use this for initialization
    void Start()
    {
        this.Init();
    }
	
    // Update is called once per frame
    void Update()
    {
        // Re-applied every frame, so the two checkboxes always mirror sex, whatever their own
        // toggling did.
        this.CBox_Boy.isChecked = (this.sex == "male");
        this.CBox_Girl.isChecked = !(this.sex == "male");

        // The checked box loses its collider, so it cannot be clicked to uncheck itself.
        this.CBox_Boy.GetComponent<BoxCollider>().enabled = !CBox_Boy.isChecked;
        this.CBox_Girl.GetComponent<BoxCollider>().enabled = !CBox_Girl.isChecked;
    }

    private void Init()
    {
        // The background loads in a coroutine, so Init carries on without waiting for it.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_character"), Texture_Bg));

        this.SetInput();
        GetNickNameFromServer();
        this.InitNewerInfo();
    }

    /// <summary>
    /// 取名字
    /// </summary>
    private void GetNickNameFromServer()
    {
        WCFManager.SendToServer(this, 
            "Player_Nickname_Get",
            "_loginKey", GameSystem.Self.LoginKey
        );
    }

    private void SetInput()
    {
        // Starts as male; GameObject_Female is not changed here.
        this.sex = "male";
        this.GameObject_Male.SetActive(true);
        // Input limits are 14 characters for the name and 10 for the invite code.
        this.Input_Name.maxChars = 14;
        this.Input_InviteCode.maxChars = 10;
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Checkbox_Boy":
                this.sex = "male";
                this.GameObject_Male.SetActive(true);
                this.GameObject_Female.SetActive(false);
                this.CBox_Girl.isChecked = !this.CBox_Boy.isChecked;

                // The checked box sits closer to the centre than the unchecked one: x -347.83
                // versus -393.07 on the left, and 349.06 versus 393.03 on the right.
                CBox_Boy.gameObject.transform.localPosition = CBox_Boy.isChecked ? new Vector3(-347.83f, 71.82f, -20) : new Vector3(-393.07f, 71.82f, -20);
                CBox_Girl.gameObject.transform.localPosition = CBox_Girl.isChecked ? new Vector3(349.06f, 71.82f, -20) : new Vector3(393.03f, 71.82f, -20);
                break;
            case "Checkbox_Girl":
                this.sex = "female";
                this.GameObject_Male.SetActive(false);
                this.GameObject_Female.SetActive(true); 
                this.CBox_Boy.isChecked = !this.CBox_Girl.isChecked;
                CBox_Boy.gameObject.transform.localPosition = CBox_Boy.isChecked ? new Vector3(-347.83f, 71.82f, -20) : new Vector3(-393.07f, 71.82f, -20);
                CBox_Girl.gameObject.transform.localPosition = CBox_Girl.isChecked ? new Vector3(349.06f, 71.82f, -20) : new Vector3(393.03f, 71.82f, -20);
              break;
            case "Sprite_SelectName":
                // Requests another suggested name; the reply overwrites Input_Name.
                GetNickNameFromServer();
                break;
            case "Button_Continue":
                ChangeNickName();
                break;
            default:
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Player_Nickname_Get":
                GameMask.DestoryMask();
                // The first value of the reply becomes the editable name.
                this.Input_Name.text = _result.GetValue(0);
                break;
            case "Player_Face":
                GameSystem.Self.HeadCode = this.Icon;
                // Ends the creation flow by replacing this stage with MainCityDynamic.
                UIManager.Change("MainCityDynamic", this.gameObject, false);
                break;
            case "Player_Nickname":
                Debug.Log("character 3 GroupID:" + UI.CurrentGroupID);
                // Stores the text as typed, not the trimmed or length-limited version that was
                // sent.
                GameSystem.Self.NickName = this.Input_Name.text;
                UIManager.CurrentNewerUI.OnEvent();
                // "male" maps to 1 and anything else to 0 before the cast to Sex.
                GameSystem.Self.Sex = (Sex)(sex == "male" ? 1 : 0);
                WCFManager.SendToServer(this, 
                    "Player_Face",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_face", this.Icon,
                    "_frame", string.Empty
                );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Head icon code picked by sex; it is sent in Player_Face and stored in HeadCode when that
    /// reply arrives.
    /// </summary>
    private string Icon
    {
        get
        {
            return sex == "male" ? "01010003" : "01010004";
        }
    }

   
}
