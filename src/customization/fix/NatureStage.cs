/*
 * Runs a screen that draws item kits for gold, lists them in up to ten kit slots and turns them
 * in, and combines three piece counters into cards; it also shows a one-of-four level marker.
 * Start requests the current state with "Card_Scrap" unless UI.CurrentGroupID is in the 700s. In
 * that group range the button handlers fill in a fixed kit code locally and never call the server.
 * Button clicks send requests, and OnReceive applies each reply to the shared kitCode, kitCount
 * and piece counters. showKit and showKitSprite turn a kit code into a slot's sprite.
 */
using UnityEngine;
using CommonTool.Xml;

public class NatureStage : StageBase
{
    public GameObject man1_b;
    public GameObject man1_l;
    public GameObject man2_b;
    public GameObject man2_l;
    public GameObject man3_b;
    public GameObject man3_l;
    public GameObject man4_b;
    public GameObject man4_l;
    public UILabel coin;
    public GameObject kit1;
    public GameObject kit2;
    public GameObject kit3;
    public GameObject kit4;
    public GameObject kit5;
    public GameObject kit6;
    public GameObject kit7;
    public GameObject kit8;
    public GameObject kit9;
    public GameObject kit10;

    /// <summary>
    /// Kit codes in slot order; index i holds the code shown in slot i+1, and KitInfo reads it back
    /// by slot number.
    /// </summary>
    private string[] kitCode = new string[10];
    /// <summary>
    /// Number of filled slots, which is also the next free index in kitCode.
    /// </summary>
    public int kitCount = 0;
    /// <summary>
    /// Cleared when the slots are full, so repeated GivenButton clicks don't stack prompts;
    /// GivenButtonEnable sets it again from the prompt's confirm callback.
    /// </summary>
    bool giveButtonEnable = true;

    /// <summary>
    /// Reply kept from the turn-in, or an XML reply built by hand in the 700s group, set just
    /// before Window_NaturePrompt is shown.
    /// </summary>
    public WCFValue _getItemList;
    public WCFValue _getComposeList;

    /// <summary>
    /// Piece counters, keyed by the three item codes read from table 2 of the "Card_Scrap" reply
    /// and lowered after each successful combine.
    /// </summary>
    public int piece1;
    public int piece2;
    public int piece3;
    public GameObject selectCompose;
    public UIImageButton GivenButton;
    public UITexture fontTexture1;
    public UITexture fontTexture2;
    public UITexture fontTexture3;
    public GameObject Button_Detail;
    public UITexture DetailFontSprite;

    void Start()
    {
		// The detail button is shown only when DataManager.GamePlatForm equals one of two exact
		// strings.
		Button_Detail.SetActive(DataManager.GamePlatForm.Equals("fenrolintv") || DataManager.GamePlatForm.Equals("test"));

        InitNewerInfo();
        coin.text = GameSystem.Self.Gold.ToString();
        if (LanguageManager.IsKorea)
        {
            DetailFontSprite.MakePixelPerfect();
            fontTexture1.MakePixelPerfect();
            fontTexture2.MakePixelPerfect();
            fontTexture3.MakePixelPerfect();
        }
        // Integer division puts every group ID from 700 to 799 in the local path, e.g. 712 / 100 =
        // 7, while 699 / 100 = 6 still asks the server.
        if (UI.CurrentGroupID / 100 != 7)
        {
            WCFManager.SendToServer(this, "Card_Scrap", new object[] {
				"_loginKey", GameSystem.Self.LoginKey
			});
        }
        GameMask.DestoryMask();
    }

    /// <summary>
    /// While an object named Window_SystemPrompt is found, server errors are dropped and the base
    /// handler is not called.
    /// </summary>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        if(GameObject.Find("Window_SystemPrompt") != null)
        {
            return;
        }
        base.HandleErrorFromServer(_method, _errorDetail);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Card_Scrap":
                
                // Value 0 is the level, table 1 holds one row per kit already drawn, and table 2
                // holds the piece counts.
                showLevel(_result.GetValue(0));
                int j=0;
                // Rows fill kitCode and slots 1 to 10 in order, and the count becomes kitCount, so
                // a reply with 3 rows leaves kitCount = 3.
                foreach (XmlNode xn in _result.GetTable(1))
                {
                    string code = xn.Attributes["a"].Value;
                    string name = xn.Attributes["b"].Value;
                    kitCode[j] = code;
                    j++;

                    // j was already incremented, so the first row (j = 1) goes to kit1.
                    switch (j)
                    {
                        case 1:
                            kit1.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit1, code);
                            break;
                        case 2:
                            kit2.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit2, code);
                            break;
                        case 3:
                            kit3.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit3, code);
                            break;
                        case 4:
                            kit4.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit4, code);
                            break;
                        case 5:
                            kit5.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit5, code);
                            break;
                        case 6:
                            kit6.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit6, code);
                            break;
                        case 7:
                            kit7.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit7, code);
                            break;
                        case 8:
                            kit8.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit8, code);
                            break;
                        case 9:
                            kit9.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit9, code);
                            break;
                        case 10:
                            kit10.transform.GetChild(0).GetComponent<UILabel>().text = name;
                            showKit(kit10, code);
                            break;
                    }
                }
                kitCount = j;

                foreach (XmlNode xn in _result.GetTable(2))
                {
                    // Only rows whose "a" matches one of the three codes change a counter;
                    // counters missing from the reply keep their old value.
                    if (xn.Attributes["a"].Value.Equals("20000005"))
                    {
                        piece1 = int.Parse(xn.Attributes["b"].Value);
                    }
                    if (xn.Attributes["a"].Value.Equals("20000006"))
                    {
                        piece2 = int.Parse(xn.Attributes["b"].Value);
                    }
                    if (xn.Attributes["a"].Value.Equals("20000007"))
                    {
                        piece3 = int.Parse(xn.Attributes["b"].Value);
                    }
                    Debug.Log("piece1 = " + piece1);
                }
                break;
            // Value 1 is the new kit's code, value 2 its name and value 3 the new gold amount.
            case "Card_Scrap_Make":

                showLevel(_result.GetValue(0));
                string code1 = _result.GetValue(1);
                string name1 = _result.GetValue(2);
                coin.text = _result.GetValue(3);

                // The new code goes into index kitCount before the increment, and the switch then
                // uses the incremented count as a 1-based slot, e.g. kitCount 4 writes index 4 and
                // shows kit5.
                kitCode[kitCount] = code1;
                kitCount++;

                switch (kitCount)
                {
                    case 1:
                        kit1.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit1, code1);
                        break;
                    case 2:
                        kit2.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit2, code1);
                        break;
                    case 3:
                        kit3.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit3, code1);
                        break;
                    case 4:
                        kit4.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit4, code1);
                        break;
                    case 5:
                        kit5.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit5, code1);
                        break;
                    case 6:
                        kit6.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit6, code1);
                        break;
                    case 7:
                        kit7.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit7, code1);
                        break;
                    case 8:
                        kit8.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit8, code1);
                        break;
                    case 9:
                        kit9.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit9, code1);
                        break;
                    case 10:
                        kit10.transform.GetChild(0).GetComponent<UILabel>().text = name1;
                        showKit(kit10, code1);
                        break;
                }
                break;
            case "Card_Scrap_Process":

                _getItemList = _result;
                // Only the count and the codes are cleared here; the slot objects stay active
                // until ResetKit hides them.
                kitCount = 0;
                kitCode = new string[10];
                // Parses the gold label back to a number and adds value 1 of the reply, so the
                // label must hold a plain integer.
                coin.text = (int.Parse(coin.text) + int.Parse(_result.GetValue(1))).ToString();

                UIManager.ShowWindow("Window_NaturePrompt");
                // GameObject.Find only sees active objects, so the window must be shown before it
                // is moved forward to z = -10.
                GameObject.Find("Window_NaturePrompt").transform.localPosition = new Vector3(0f, 0f, -10f);
                break;
            case "Card_Scrap_Merge_List":
                _getComposeList = _result;
                UIManager.ShowWindow("Win_KitCompose");
                GameObject.Find("Win_KitCompose").transform.localPosition = new Vector3(0f, 0f, -10f);

                break;
            // selectCompose is the item whose code KitCompose sent, and the matching piece counter
            // drops by its needPrice before the compose window is told to refresh its prices.
            case "Card_Scrap_Merge_Make":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,026"));
                WCFManager.SentToCard_MyByIds(this, _result.GetValue(0));
                ListItem_GameKitCompose m = selectCompose.GetComponent<ListItem_GameKitCompose>();

                if (m.priceType.Equals("20000005"))
                {
                    piece1 -= m.needPrice;
                }
                else if (m.priceType.Equals("20000006"))
                {
                    piece2 -= m.needPrice;
                }
                else if (m.priceType.Equals("20000007"))
                {
                    piece3 -= m.needPrice;
                }

                GameObject.Find("Win_KitCompose").GetComponent<Win_KitCompose>().editPrice();

                GameSystem.Self.Kits.NewData = false;
                break;
        }
    }

    /// <summary>
    /// Child 0 of a slot is the name label that callers set, and child 1 is the icon sprite set
    /// here; the slot is activated last.
    /// </summary>
    private void showKit(GameObject _kit,string _kitcode)
    {
        // Codes starting with "84" use their full code as a sprite in the goods atlas, and their
        // collider is turned off so the slot takes no clicks.
        if (_kitcode.Substring(0, 2).Equals("84"))
        {
			_kit.transform.GetChild(1).GetComponent<UISprite>().atlas = Resources.Load("Atlas/Goods_Yuan_Atlas", typeof(UIAtlas)) as UIAtlas;
            _kit.transform.GetChild(1).GetComponent<UISprite>().spriteName = _kitcode;
            _kit.transform.GetChild(1).GetComponent<UISprite>().MakePixelPerfect();
            _kit.gameObject.collider.enabled = false;
        }
        else
        {
            _kit.transform.GetChild(1).GetComponent<UISprite>().atlas = Resources.Load("Atlas/Tips_Altas", typeof(UIAtlas)) as UIAtlas;
            _kit.transform.GetChild(1).GetComponent<UISprite>().spriteName = showKitSprite(_kitcode);
            _kit.transform.GetChild(1).GetComponent<UISprite>().MakePixelPerfect();

			// The 0.87 shrink comes after MakePixelPerfect, which sizes the sprite to its native
			// pixels, so doing it first would be overwritten.
			_kit.transform.GetChild(1).transform.localScale = new Vector3(
				_kit.transform.GetChild(1).transform.localScale.x * 0.87f,
				_kit.transform.GetChild(1).transform.localScale.y * 0.87f,
				1.0f
			);
                
            _kit.gameObject.collider.enabled = true;
        }
        _kit.gameObject.SetActive(true);
    }
    private void GivenButtonEnable()
    {
        giveButtonEnable = true;
    }

    /// <summary>
    /// Every marker is reset to its "_b" object first, then one "_l" object is switched on; any
    /// level other than "1" to "4" falls back to marker 1.
    /// </summary>
    private void showLevel(string level)
    {
        man1_l.gameObject.SetActive(false);
        man1_b.gameObject.SetActive(true);
        man2_l.gameObject.SetActive(false);
        man2_b.gameObject.SetActive(true);
        man3_l.gameObject.SetActive(false);
        man3_b.gameObject.SetActive(true);
        man4_l.gameObject.SetActive(false);
        man4_b.gameObject.SetActive(true);
        switch (level)
        {
            case "1":
                man1_l.gameObject.SetActive(true);
                man1_b.gameObject.SetActive(false);
                break;
            case "2":
                man2_l.gameObject.SetActive(true);
                man2_b.gameObject.SetActive(false);
                break;
            case "3":
                man3_l.gameObject.SetActive(true);
                man3_b.gameObject.SetActive(false);
                break;
            case "4":
                man4_l.gameObject.SetActive(true);
                man4_b.gameObject.SetActive(false);
                break;
            default:
                man1_l.gameObject.SetActive(true);
                man1_b.gameObject.SetActive(false);
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ReturnButton":
                UIManager.Back();
                break;
            case "GivenButton":
                // In the 700s group the fixed code is appended to kitCode but always drawn in
                // kit1, and no gold changes.
                if (UI.CurrentGroupID / 100 == 7)
                {
                    showLevel("1");
                    string code2 = "82010002";
                    string name2 = LanguageManager.GetLanguage("100,027");

                    kitCode[kitCount] = code2;
                    kitCount++;

                    kit1.transform.GetChild(0).GetComponent<UILabel>().text = name2;
                    showKit(kit1, code2);
                }
                else
                {
                    if (giveButtonEnable)
                    {
                        // kitCount above 9 means all ten slots are filled; the break leaves the
                        // switch without sending a request.
                        if (kitCount > 9)
                        {
                            giveButtonEnable = false;
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,028"),
                                ButtonNum.OneButton, new DelegateButtonSureClick(GivenButtonEnable));
                            break;
                        }
                        WCFManager.SendToServer(this, "Card_Scrap_Make", new object[] {
				        "_loginKey", GameSystem.Self.LoginKey
			        });
                    }
                }
                break;
            case "GiveButton":

                if (UI.CurrentGroupID / 100 == 7)
                {
                    // Builds a reply with the same layout the server's "Card_Scrap_Process" reply
                    // is stored in, holding one row for the fixed kit code and its localized name.
                    _getItemList = new WCFValue(false, string.Empty);
                    _getItemList.Xml = new XmlDocument();
                    _getItemList.Xml.LoadXml("<Value>" +
                                             "<R>1</R>" +
                                             "<R><R "+
                                                "a='82010002' " +
                                                "c='" + LanguageManager.GetLanguage("100,027") + "' " +
                                                "b='1'/>" +
                                             "</R>" +
                                             "<R>0</R>" +
                                             "<R/>" +
                                             "<R/>" +
                                        "</Value>");
                    kitCount = 0;
                    kitCode = new string[10];

                    UIManager.ShowWindow("Window_NaturePrompt");
                    GameObject.Find("Window_NaturePrompt").transform.localPosition = new Vector3(0f, 0f, -10f);
                }
                else
                {
                    // With no kits drawn, a prompt is shown instead of sending the turn-in
                    // request.
                    if (kitCount == 0)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,029"));
                        break;
                    }
                    WCFManager.SendToServer(this, "Card_Scrap_Process", new object[] {
				    "_loginKey", GameSystem.Self.LoginKey
			    });
                }
                break;
            case "CombineButton":
                WCFManager.SendToServer(this, "Card_Scrap_Merge_List", new object[] {
				"_loginKey", GameSystem.Self.LoginKey
			});
                break;
			case "Button_Detail":
				Window_Detail windowDetail = UIManager.ShowWindow<Window_Detail>("Window_Detail");
				// Pushed to z = -500 so it sits in front of this stage.
				windowDetail.gameObject.transform.localPosition = new Vector3(0, 0, -500.0f);
				windowDetail.InitUI(LanguageManager.GetLanguage("200,182"));
				break;
        }
    }
    /// <summary>
    /// Maps a kit code to a sprite name in the tips atlas: characters 2 to 3 pick an element
    /// prefix, and the number from character 4 on, mod 15, picks a tier from 1 to 5 in steps of
    /// three. E.g. "82010002": "01" gives "Fire_", 2 % 15 = 2 ≤ 3, so the result is "Fire_1"; a
    /// tail of "1107" gives 1107 % 15 = 12, so tier "4".
    /// </summary>
    public string showKitSprite(string _code)
    {
        // A code of fewer than four characters makes Substring throw before any name is built.
        string attr = _code.Substring(0, 2);
        string name = string.Empty;
        if (attr.Equals("84"))
        {
            return attr;
        }
        else
        {
            string hut = _code.Substring(2, 2);
            switch (_code.Substring(2,2))
            {
                case "01":
                    name = "Fire_";
                    break;
                case "02":
                    name = "Water_";
                    break;
                case "03":
                    name = "Wind_";
                    break;
                case "04":
                    name = "Earth_";
                    break;
            }
            int num = int.Parse(_code.Substring(4))%15;
            if (num <= 3)
            {
                name += "1";
            }
            else if (num <= 6)
            {
                name += "2";
            }
            else if (num <= 9)
            {
                name += "3";
            }
            else if (num <= 12)
            {
                name += "4";
            }
            else if (num <= 15)
            {
                name += "5";
            }

            return name;
        }
    }
    /// <summary>
    /// Hides all ten slots and zeroes kitCount but leaves the old codes in kitCode.
    /// </summary>
    public void ResetKit()
    {
        kitCount = 0;
        kit1.gameObject.SetActive(false);
        kit2.gameObject.SetActive(false);
        kit3.gameObject.SetActive(false);
        kit4.gameObject.SetActive(false);
        kit5.gameObject.SetActive(false);
        kit6.gameObject.SetActive(false);
        kit7.gameObject.SetActive(false);
        kit8.gameObject.SetActive(false);
        kit9.gameObject.SetActive(false);
        kit10.gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires a selected compose item; its code is sent as "_card", and the reply is handled
    /// under "Card_Scrap_Merge_Make".
    /// </summary>
    public void KitCompose()
    {
        if (selectCompose==null)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,030"));
            return;
        }
        WCFManager.SendToServer(this, "Card_Scrap_Merge_Make", new object[] {
				"_loginKey", GameSystem.Self.LoginKey, "_card", selectCompose.GetComponent<ListItem_GameKitCompose>().code
			});
    }
    /// <summary>
    /// The slot number comes from the object name after its first three characters, e.g. "kit10"
    /// gives 10 and reads kitCode[9]. Empty slots do nothing; otherwise this stage is hidden while
    /// CardKitStage is open, and its return callback closes it and shows this stage again.
    /// </summary>
    private void KitInfo(GameObject _kit)
    {
        Debug.Log("_kit"+_kit.name);
        int num = int.Parse(_kit.name.Substring(3));
        string kitCode1 = kitCode[num-1];
        if (!string.IsNullOrEmpty(kitCode1))
        {
            CardKitStage cardKitStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", null, "Stages/");
            cardKitStage.CardCode = kitCode1;
            gameObject.SetActive(false);
            cardKitStage.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            cardKitStage.ButtonReturnClick += new DelegateButtonSureClick(delegate()
            {
                UIManager.HideWindow("CardKitStage");
                gameObject.SetActive(true);
            }); 
        }
    }
}
