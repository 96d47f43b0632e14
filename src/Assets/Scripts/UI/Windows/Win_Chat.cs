/*
 * A chat window that lists world, private, system and legion messages and sends new ones over the
 * socket connection. Init sets the tab, then either shows a single disconnected notice or
 * registers LoadChatInfo as ChatInfoManager's delegate and replays the stored ChatList through it.
 * LoadChatInfo filters each message by the current tab and adds one Label_UnderLine row to Grid,
 * then raises _gridRepositionNow. The next Update then runs ResetGridPosition, which lays out the
 * rows with Reposition and scrolls the grid. Tab buttons and clicks on player names hide and
 * reopen the window and call Init again rather than filtering in place.
 */
using System;
using UnityEngine;


public class Win_Chat : StageBase {
    private EnumChatType _chatType;
    public GameObject ViewPanel;
    public UILabel Label_BtnWorld;
    public UILabel Label_BtnPrivate;
    public UILabel Label_BtnSystem;
    public UILabel Label_BtnLegion;
    public UILabel Label_BtnSend;
    public UISprite WorldButton;
    public UISprite PrivateButton;
    public UISprite SystemButton;
    public UISprite LegionButton;
    public UIImageButton WorldButton1;
    public UIImageButton PrivateButton1;
    public UIImageButton SystemButton1;
    public UIImageButton LegionButton1;
    public UIImageButton SendButton;
    public UIGrid Grid;
    public UIInput SendInput;
    public UILabel LabelInput;
    public UILabel LabelName;
    public GameObject Anchor;
    /// <summary>
    /// Deferred-layout flag set by Init and LoadChatInfo; Update consumes it once, so several rows
    /// added in one frame cost a single layout pass.
    /// </summary>
    private bool _gridRepositionNow;
    /// <summary>
    /// The scene object hidden by OnClickCardName; script_ButtonReturnClick reactivates it, so it
    /// must be found before the card window's return event fires.
    /// </summary>
    private GameObject _mainCity;
    /// <summary>
    /// Local Y of the grid when the row count does not exceed the threshold in ResetGridPosition;
    /// rows beyond that push the grid up from here.
    /// </summary>
    private float startY = 155f;

    /// <summary>
    /// Setting the tab refreshes the send label first, because InitSendLabel reads _chatType, and
    /// then marks exactly one of the four tab sprites as selected.
    /// </summary>
    public EnumChatType ChatType {
        get {
            return _chatType;
        }
        set {
            _chatType = value;
            InitSendLabel();

            if (value == EnumChatType.ChatPrivate) {
                
                SystemButton.spriteName = "btn_tabnormal";
                // The UIImageButton's normal and hover sprites are copied from the UISprite so
                // that hovering or releasing the button does not change the tab's look.
                SystemButton1.normalSprite = SystemButton.spriteName;
                SystemButton1.hoverSprite = SystemButton.spriteName;
                
                PrivateButton.spriteName = "btn_tabselect";
                PrivateButton1.normalSprite = PrivateButton.spriteName;
                PrivateButton1.hoverSprite = PrivateButton.spriteName;
            
                WorldButton.spriteName = "btn_tabnormal";
                WorldButton1.normalSprite = WorldButton.spriteName;
                WorldButton1.hoverSprite = WorldButton.spriteName;

                LegionButton.spriteName = "btn_tabnormal";
                LegionButton1.normalSprite = WorldButton.spriteName;
                LegionButton1.hoverSprite = WorldButton.spriteName;
            }
            else if (value == EnumChatType.ChatSystem) {
                SystemButton.spriteName = "btn_tabselect";
                SystemButton1.normalSprite = SystemButton.spriteName;
                SystemButton1.hoverSprite = SystemButton.spriteName;

                PrivateButton.spriteName = "btn_tabnormal";
                PrivateButton1.normalSprite = PrivateButton.spriteName;
                PrivateButton1.hoverSprite = PrivateButton.spriteName;

                WorldButton.spriteName = "btn_tabnormal";
                WorldButton1.normalSprite = WorldButton.spriteName;
                WorldButton1.hoverSprite = WorldButton.spriteName;

                LegionButton.spriteName = "btn_tabnormal";
                LegionButton1.normalSprite = WorldButton.spriteName;
                LegionButton1.hoverSprite = WorldButton.spriteName;
            }
            else if (value == EnumChatType.ChatWorld) {
                WorldButton.spriteName = "btn_tabselect";
                WorldButton1.normalSprite = WorldButton.spriteName;
                WorldButton1.hoverSprite = WorldButton.spriteName;

                PrivateButton.spriteName = "btn_tabnormal";
                PrivateButton1.normalSprite = PrivateButton.spriteName;
                PrivateButton1.hoverSprite = PrivateButton.spriteName;
            
                SystemButton.spriteName = "btn_tabnormal";
                SystemButton1.normalSprite = SystemButton.spriteName;
                SystemButton1.hoverSprite = SystemButton.spriteName;

                LegionButton.spriteName = "btn_tabnormal";
                LegionButton1.normalSprite = LegionButton.spriteName;
                LegionButton1.hoverSprite = LegionButton.spriteName;
            }
            else if (value == EnumChatType.ChatLegion) {
                WorldButton.spriteName = "btn_tabnormal";
                WorldButton1.normalSprite = WorldButton.spriteName;
                WorldButton1.hoverSprite = WorldButton.spriteName;

                PrivateButton.spriteName = "btn_tabnormal";
                PrivateButton1.normalSprite = PrivateButton.spriteName;
                PrivateButton1.hoverSprite = PrivateButton.spriteName;

                SystemButton.spriteName = "btn_tabnormal";
                SystemButton1.normalSprite = SystemButton.spriteName;
                SystemButton1.hoverSprite = SystemButton.spriteName;

                LegionButton.spriteName = "btn_tabselect";
                LegionButton1.normalSprite = LegionButton.spriteName;
                LegionButton1.hoverSprite = LegionButton.spriteName;
            }
        }
    }
    
    void Start()
    {
        // Stops UIGrid from laying out its children itself; row positions come only from
        // Reposition, which also accounts for wrapped text.
        Grid.repositionNow = false;
    }
    
    void Update()
    {
        // The flag is cleared after the layout, so a row added during ResetGridPosition still
        // waits for the next frame.
        if (_gridRepositionNow) {
            ResetGridPosition();
            _gridRepositionNow = false;
        }
    }
    
    /// <summary>
    /// Every tab switch and name click reaches this method on the reshown window, so the labels and
    /// the chat type are reset on each call.
    /// </summary>
    public void Init(EnumChatType chatType)
    {
        // The legion tab is shown only when the player's LegionId is not empty.
        LegionButton1.gameObject.SetActive(GameSystem.MainCityRefreshData.LegionId != string.Empty);   
        Label_BtnWorld.text = LanguageManager.GetLanguage("300,086");
        Label_BtnPrivate.text = LanguageManager.GetLanguage("300,088");
        Label_BtnSystem.text = LanguageManager.GetLanguage("300,087");
        Label_BtnLegion.text = LanguageManager.GetLanguage("200,173");
        Label_BtnSend.text = LanguageManager.GetLanguage("300,089");
        // Assigning through the property, not the field, also refreshes the tab sprites and the
        // send label.
        ChatType = chatType;
        //连接是否成功
        if (ChatDisconnectInit()) return;
        
        // This is reached only while connected, so new messages are routed to this window only
        // after the disconnect check passes.
        ChatInfoManager.OnLoadChatInfoDelegate = new OnLoadChatInfo(LoadChatInfo);
        
        // Replays the stored history through the same filter, so a freshly opened tab shows past
        // messages of its type.
        foreach (ChatInfo info in ChatInfoManager.ChatList) {
            LoadChatInfo(info);
        }
        _gridRepositionNow = true;
    }

    /// <summary>
    /// Returns true when the socket is not connected. In that case it first removes every row from
    /// Grid and adds one notice row in the system colour, so callers can stop at once.
    /// </summary>
    bool ChatDisconnectInit()
    {
        if (!SocketClient.Connected) {
            while (Grid.transform.childCount > 0) NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
            GameObject disconnectLabel = (GameObject)Instantiate(Resources.Load("Component/Label_UnderLine"));
            disconnectLabel.name = "chatLabel";
            disconnectLabel.transform.parent = Grid.transform;
            disconnectLabel.transform.localScale = Vector3.one;
            disconnectLabel.transform.localPosition = new Vector3(0, 0, -250f);
            Label_UnderLine label_UnderLine = disconnectLabel.GetComponent<Label_UnderLine>();
            if (label_UnderLine != null) {
                label_UnderLine.Color = "[ffe288]";
                label_UnderLine.LabelValue = string.Format("{0}\n", LanguageManager.GetLanguage("300,090"));
            }
            return true;
        }
        return false;
    }
   
    /// <summary>
    /// Filter: any non-world tab shows only messages of its own type, and the world tab shows every
    /// type except legion. For example, a private message appears on both the private and the world
    /// tab, while a legion message appears only on the legion tab.
    /// </summary>
    private void LoadChatInfo(ChatInfo chatInfo)
    {
        //只接收代表ChatType的消息
        if (_chatType != EnumChatType.ChatWorld && _chatType != chatInfo.ChatType) return;
        if (_chatType == EnumChatType.ChatWorld && chatInfo.ChatType == EnumChatType.ChatLegion) return;
        
        // Each message gets its own prefab instance under Grid; the z of -250 is kept by
        // Reposition, which rewrites only x and y.
        GameObject chatLabel = (GameObject)Instantiate(Resources.Load("Component/Label_UnderLine"));
        chatLabel.name = "chatLabel";
        chatLabel.transform.parent = Grid.transform;
        chatLabel.transform.localScale = Vector3.one;
        chatLabel.transform.localPosition = new Vector3(0, 0, -250f);

        Label_UnderLine label_UnderLine = chatLabel.GetComponent<Label_UnderLine>();
        if (label_UnderLine != null) {
            if (chatInfo.ChatType == EnumChatType.ChatPrivate) {
                //私聊接受
                if (chatInfo.Receive) {
                    label_UnderLine.Color = "[917fff]";
                    // A received private message calls SetSpaceCount with 0 and a sent one with 8.
                    // The two also use different format strings, which take the nickname and the
                    // text as arguments 0 and 1.
                    label_UnderLine.SetSpaceCount(chatInfo.NickName, 0);
                    label_UnderLine.PlayerID = chatInfo.PlayID;
                    label_UnderLine.LabelValue = string.Format(LanguageManager.GetLanguage("300,091"), chatInfo.NickName, chatInfo.ChatContents);
                    label_UnderLine.PlayerNickName = chatInfo.NickName;
                    label_UnderLine.OnClick = new Widget_ItemBase.ListItemClick(OnClickName);
                }
                else {
                    //私聊发送
                    label_UnderLine.Color = "[917fff]";
                    label_UnderLine.SetSpaceCount(chatInfo.NickName, 8);
                    label_UnderLine.PlayerID = chatInfo.PlayID;
                    label_UnderLine.LabelValue = string.Format(LanguageManager.GetLanguage("300,092"), chatInfo.NickName, chatInfo.ChatContents);
                    label_UnderLine.PlayerNickName = chatInfo.NickName;
                    label_UnderLine.OnClick = new Widget_ItemBase.ListItemClick(OnClickName);
                }
            }
            else if (chatInfo.ChatType == EnumChatType.ChatSystem) {
                label_UnderLine.Color = "[ffe288]";
                // A system message may embed one code tag, and its parts are cut from the first
                // "<code='" and the first "'>". For example, "Got <code='A1'>Sword</code>!" gives
                // prevStr "Got ", cardcode "A1" and nextStr "Sword!". The text after the tag is
                // wrapped in a colour tag, and clicking the row opens that card. Without the tag,
                // the whole text is shown and the row has no click handler.
                var str_index1 = chatInfo.ChatContents.IndexOf("<code='");
                if (str_index1 > -1) {
                    var prevStr = chatInfo.ChatContents.Substring(0, str_index1);
                    var str_index2 = chatInfo.ChatContents.IndexOf("'>");
                    var cardcode = chatInfo.ChatContents.Substring(str_index1, str_index2 - str_index1).Replace("<code='", string.Empty).Replace("'>", string.Empty);
                    var nextStr = chatInfo.ChatContents.Substring(str_index2 + 2).Replace("</code>", string.Empty);
                    Debug.Log("code:" + cardcode);
                    label_UnderLine.PlayerID = cardcode;
                    label_UnderLine.LabelValue = LanguageManager.GetLanguage("300,093") + prevStr + "[ff7800]" + nextStr + "[-]";
                    label_UnderLine.OnClick = new Widget_ItemBase.ListItemClick(OnClickCardName);
                }
                else
                    label_UnderLine.LabelValue = string.Format(LanguageManager.GetLanguage("300,093") + "{0}\n", chatInfo.ChatContents);
            }
            else {
                // World and legion rows differ only in their prefix string; both show
                // "nickname:text" and open a private chat when clicked.
                label_UnderLine.SetSpaceCount(chatInfo.NickName, 0);
                //喇叭
                if (chatInfo.ChatType == EnumChatType.ChatWorld) {
                    label_UnderLine.LabelValue = string.Format(LanguageManager.GetLanguage("300,094") + "{0}:{1}\n", chatInfo.NickName, chatInfo.ChatContents);
                }
                else {
                    label_UnderLine.LabelValue = string.Format(LanguageManager.GetLanguage("200,179") + "{0}:{1}\n", chatInfo.NickName, chatInfo.ChatContents);
                }
                label_UnderLine.OnClick = new Widget_ItemBase.ListItemClick(OnClickName);
                label_UnderLine.PlayerID = chatInfo.PlayID;
                label_UnderLine.PlayerNickName = chatInfo.NickName;
            }
        }
        // Layout is deferred to Update instead of running here, because history replay in Init can
        // add many rows in one call.
        _gridRepositionNow = true;
    }
    
    /// <summary>
    /// Scrolls the grid by the number of rows beyond 9, at 35 units each. For 12 rows, a is 3 × 35
    /// = 105 and Y is 155 + 105 = 260. For 9 rows or fewer, a stays at rows minus 9 and is not
    /// scaled: 5 rows gives 155 − 4 = 151.
    /// </summary>
    public void ResetGridPosition()
    {
        int a = Reposition() - 9;
        if (a > 0) {
            a = a * 35;
        }
        Grid.transform.localPosition = new Vector3(Grid.transform.localPosition.x, startY + a, -250f);
        
    }
    
    /// <summary>
    /// Places each child in child order, steps down one cell height per row and wraps into a new
    /// column after maxPerLine rows when maxPerLine is positive. It returns the running row
    /// counter, which includes extra rows for long text.
    /// </summary>
    public int Reposition()
    {
        int row=0;
        int line=0;
        int childCount = Grid.transform.childCount;
        for (int i = 0; i < childCount; ++i) {
            var t = Grid.transform.GetChild(i);

            float depth = t.localPosition.z;
            // The existing z is kept, so only x and y come from the grid cell size.
            t.localPosition = new Vector3(Grid.cellWidth * line, -Grid.cellHeight * row, depth);          
            
            if ((++row) >= Grid.maxPerLine && Grid.maxPerLine > 0) {
                row = 0;
                ++line;
            }
            float x = 43.75f;
            Label_UnderLine label_UnderLine=t.gameObject.GetComponent<Label_UnderLine>();
            int a = GetTextWidth(x, label_UnderLine.Label_Word);
            
            // Every 1050 units of measured text width counts as one more row, so the next message
            // starts below wrapped lines. For example, a width of 2200 adds 2 rows.
            row += a/1050;
        }
        
     return row;    
    }

    /// <summary>
    /// Sums the rounded glyph widths of the label's text in its dynamic font, at the label's font
    /// size and style. Characters for which GetCharacterInfo returns false add nothing.
    /// </summary>
    int GetTextWidth(float wordWidth,UILabel label)
    {
        int width = 0;
        string text = label.text;
        int length = text.Length;

        for (int i = 0; i < length; i++)
        {
            char c = text[i];
            CharacterInfo info;

            if (label.font.dynamicFont.GetCharacterInfo(c, out info, label.font.dynamicFontSize, label.font.dynamicFontStyle))
            {
                width += Mathf.RoundToInt(info.width);
            }
        }
        return width;
    }


    
    /// <summary>
    /// paras[0] is compared with the player's own ID and stored as the chat target, and paras[1] is
    /// stored as the target's name.
    /// </summary>
    public void OnClickName(params string[] paras)
    {
        // Clicking your own name does nothing.
        if (paras[0] == GameSystem.Self.PlayerId) return;
        GameSystem.Self.SelectChatPlayerID = paras[0];
        GameSystem.Self.SelectChatPlayerName = paras[1];
        UIManager.HideWindow("Win_Chat");
        // The selection is stored before Init, because InitSendLabel, reached through the ChatType
        // setter, reads SelectChatPlayerID and SelectChatPlayerName.
        Win_Chat script = UIManager.ShowWindow<Win_Chat>("Win_Chat");
        script.gameObject.transform.localPosition = new Vector3(0, 0, -0);
        script.Init(EnumChatType.ChatPrivate);
    }
    
    
    /// <summary>
    /// Swaps the chat window and the main city view for a CardStage showing the clicked code;
    /// script_ButtonReturnClick reverses the swap.
    /// </summary>
    public void OnClickCardName(params string[] paras)
    {
        Debug.Log("OnClickCardName   " + paras[0]);
        if (paras.Length == 0)
            return;
        gameObject.SetActive(false);
        // Kept in a field because the return handler must reactivate the same object, and it
        // cannot be found by name once it is inactive.
        _mainCity = GameObject.Find("MainCityDynamic");
        _mainCity.SetActive(false);
        CardStage script = UIManager.ShowWindow<CardStage>("CardStage",null,"Stages/");
        script.CardCode = paras[0];
        script.ButtonReturnClick += script_ButtonReturnClick;
    }

    /// <summary>
    /// Restores the two hidden objects, then removes the card window by its name.
    /// </summary>
    void script_ButtonReturnClick ()
    {
        _mainCity.SetActive(true);
        gameObject.SetActive(true);
        NGUITools.DestroyImmediate(GameObject.Find("CardStage"));
    }
    
    /// <summary>
    /// With the private tab and a selected target, shows "to &lt;name&gt;" and moves the input to x
    /// 0. Otherwise it hides the name and moves the input left to x −180.
    /// </summary>
    void InitSendLabel()
    {
        if(_chatType == EnumChatType.ChatPrivate  && !string.IsNullOrEmpty(GameSystem.Self.SelectChatPlayerID))
        {
            // Names of 6 or more characters are cut to 3 characters plus "...": "Alexander"
            // becomes "Ale...", while the 5-character "Alexa" is kept whole.
            LabelName.text = string.Format(LanguageManager.GetLanguage("300,095"),GameSystem.Self.SelectChatPlayerName.Length>=6?GameSystem.Self.SelectChatPlayerName.Substring(0,3)+"...":GameSystem.Self.SelectChatPlayerName);
            LabelName.gameObject.SetActive(true);
            LabelInput.gameObject.transform.localPosition = new Vector3(0, LabelInput.gameObject.transform.localPosition.y, -250);
        }
        else {
            LabelName.text = string.Empty;
            LabelName.gameObject.SetActive(false);
            LabelInput.gameObject.transform.localPosition = new Vector3(-180, LabelInput.gameObject.transform.localPosition.y, -250);
        }
    }
    
    /// <summary>
    /// Clearing the delegate stops LoadChatInfo from adding rows to a hidden window.
    /// </summary>
    public override void Back()
    {
        ChatInfoManager.OnLoadChatInfoDelegate = null;
        UIManager.HideWindow("Win_Chat");
    }
    
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name) {
        case "LegionButton":
                // Each tab reopens the window through UIManager and re-runs Init, which
                // repopulates the grid from ChatList with the new filter.
                UIManager.HideWindow("Win_Chat");
                var script_legion = UIManager.ShowWindow<Win_Chat>("Win_Chat");
                script_legion.gameObject.transform.localPosition = new Vector3(0, 0, -0);
                script_legion.Init(EnumChatType.ChatLegion);
                break;
        case "WorldButton":
                UIManager.HideWindow("Win_Chat");
                var script = UIManager.ShowWindow<Win_Chat>("Win_Chat");
                script.gameObject.transform.localPosition = new Vector3(0, 0, -0);
                script.Init(EnumChatType.ChatWorld);
                break;
        // The button named "PublicButton" opens the system tab.
        case "PublicButton":
                UIManager.HideWindow("Win_Chat");
                var script2 = UIManager.ShowWindow<Win_Chat>("Win_Chat");
                script2.gameObject.transform.localPosition = new Vector3(0, 0, -0);
                script2.Init(EnumChatType.ChatSystem);
                break;
        case "PrivateButton":
                UIManager.HideWindow("Win_Chat");
                var script3 = UIManager.ShowWindow<Win_Chat>("Win_Chat");
                script3.gameObject.transform.localPosition = new Vector3(0, 0, -0);
                script3.Init(EnumChatType.ChatPrivate);
                break;
        case "CloseButton":
                Back();
                break;
        case "SendButton":
                //连接是否成功
                if (ChatDisconnectInit()){
                     // While disconnected, the typed text is dropped and the notice row replaces
                     // the list.
                     SendInput.text = string.Empty; 
                     return;
                }
                // Empty input sends nothing. World and legion messages send an empty third
                // argument, while private messages send the target ID.
                if (!string.IsNullOrEmpty(SendInput.text)) {
                    //消息类型：
                    if (ChatType == EnumChatType.ChatWorld) {
                        //公共
                        SocketClient.SendCommand(200, 1, new object[] { (int)ChatType, SendInput.text, string.Empty });
                        SendInput.text = string.Empty;
                    }
                    else if (ChatType == EnumChatType.ChatPrivate) {
                        //私聊
                        if(!string.IsNullOrEmpty(GameSystem.Self.SelectChatPlayerID)){
                            // A sent private message is added to ChatInfoManager as a local record
                            // with Receive false, since it goes into the same list that Init
                            // replays. Without a selected target, nothing is sent and the input is
                            // kept.
                            ChatInfo chatInfo = new ChatInfo();
                            chatInfo.ChatContents = SendInput.text;
                            chatInfo.ChatType = EnumChatType.ChatPrivate;
                            chatInfo.NickName = GameSystem.Self.SelectChatPlayerName;
                            chatInfo.PlayID = GameSystem.Self.SelectChatPlayerID;
                            chatInfo.Receive = false;
                            ChatInfoManager.Add(chatInfo);
                            SocketClient.SendCommand(200, 1, new object[] { (int)ChatType, SendInput.text, GameSystem.Self.SelectChatPlayerID });
                            SendInput.text = string.Empty;
                        }
                    }
                    else if (ChatType == EnumChatType.ChatLegion) {
                        //派系
                         SocketClient.SendCommand(200, 1, new object[] { (int)ChatType, SendInput.text, string.Empty });
                        SendInput.text = string.Empty;
                    }
                }
                break;
        }
    }
}
