/*
 * Drives the hero soul combine screen. A Soul_List reply from the server fills a grid of tab
 * buttons, one per hero. Selecting a tab shows that hero's cards, a layout of fragment masks and
 * two countdowns. State is shared through fields that hold the last reply's tables, and through
 * three static fields that keep the selected tab, group id and card code across instances of the
 * stage. A one-second repeating timer ticks both countdowns and re-requests Soul_List after the
 * combine countdown ends. Fragment clicks start a chain of server calls (Soul_Fight_Condition,
 * Map_NPC_List, Map_List) whose replies, handled in OnReceive, lead to other stages.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class HeroSoulStage : StageBase
{
    public UILabel Label_ComnineTime = null;
    public UIFilledSprite InnerExpSprite = null;
    public UILabel CombineTimeLabel = null;
    public UILabel ChangeRemainLabel = null;
    public UILabel ChangeTimeRemainLabel = null;
    public UIGrid Grid = null;
    public GameObject Anchor = null;
    public UISprite CanCombine_Sprite = null;
    public UISprite Combine_Sprite = null;
    public UISprite Bg_CombineSprite = null;
    public UISprite Bg_CombineToSprite = null;
    public GameObject Sprite_Num = null;
    public UILabel Label_Num = null;
    public UIImageButton Button_Detail = null;
    public UITexture DetailFontSprite = null;

    /// <summary>
    /// Re-entrancy guard for tab switching in OnClickFunction; it is false only while
    /// SelectButtonInit and InitTabCard run for a new tab.
    /// </summary>
    private bool _initFinished = true;
    /// <summary>
    /// Seconds left on the selected hero's combine countdown. Positive values count down; the
    /// negative values -1 and -2 are a short grace state after the countdown ends, before a
    /// Soul_List refresh is sent (see UpdateServerTime).
    /// </summary>
    private long _timeRemain = 0;
    /// <summary>
    /// Time of the last accepted click, used for the 0.3-second debounce.
    /// </summary>
    private DateTime ClickDate = DateTime.MinValue;
    /// <summary>
    /// Static, like the two fields below, so the selected group, tab name and card code survive
    /// when the stage is closed and reopened; the first Soul_List reply then reuses
    /// _selectButtonName instead of picking the first tab.
    /// </summary>
    private static string _soulGroupId = string.Empty;
    private static string _selectButtonName = string.Empty;
    private static string _selectCodeName = string.Empty;
    /// <summary>
    /// Fragment item code from the last fragment click; it is read when the Soul_Fight_Condition
    /// and Map_NPC_List replies arrive, to choose the next step.
    /// </summary>
    private string _ItemCode = string.Empty;
    /// <summary>
    /// Seconds left on the free-change countdown, computed in InitTime from the time table entry
    /// for the selected hero's star level.
    /// </summary>
    private long _freeTime = 0;
    /// <summary>
    /// These three fields hold the tables from the latest Soul_List reply: table 0 holds
    /// per-star-level times, table 1 holds counts keyed by item code, and table 2 holds one entry
    /// per hero with its fragment list.
    /// </summary>
    private XmlNode _timeNode = null;
    private XmlNode _heroNode = null;
    private XmlNode _lingHeNode = null;
    /// <summary>
    /// Combine duration in minutes from Soul_List value 3; it stays zero until the first reply,
    /// which keeps UpdateServerTime and InitTabCard idle.
    /// </summary>
    private int waitTime;

    void Start ()
    {
        // The detail button is shown only when DataManager.GamePlatForm equals one of two fixed
        // values.
        Button_Detail.gameObject.SetActive(DataManager.GamePlatForm.Equals("fenrolintv") || DataManager.GamePlatForm.Equals("test"));//fenrolintv
        DetailFontSprite.MakePixelPerfect();
        WCFManager.SendToServer(this, "Soul_List", new object[] { "_loginKey", GameSystem.Self.LoginKey });
        // Ticks once per second after a one-second delay; each tick does nothing until the
        // Soul_List reply sets waitTime.
        InvokeRepeating("UpdateServerTime", 1.0f, 1.0f);
    }

    private void UpdateServerTime()
    {
        if (waitTime <= 0)
        {
            return;
        }
        if (_timeRemain > 0)
        {
            _timeRemain--;
            CombineTimeLabel.text = CommonUntils.GetRemainTimeString(_timeRemain);
            // Fill is the remaining share of the full duration: with waitTime 30 the full span is
            // 1800 s, so 900 s left gives 0.5.
            InnerExpSprite.fillAmount = (_timeRemain * 1.0f) / (waitTime * 60);
            // Reaching zero switches to the grace state. In the same tick the negative branch
            // below moves the value to -2; on the next tick it reaches -3, resets to 0 and
            // re-requests Soul_List, so the refresh comes one tick after the countdown ends.
            if (_timeRemain == 0)
            {
                _timeRemain = -1;
            }
        }
        if (_timeRemain < 0)
        {
            _timeRemain--;
            if (_timeRemain == -3)
            {
                _timeRemain = 0;
                WCFManager.SendToServer(this, "Soul_List", new object[] { "_loginKey", GameSystem.Self.LoginKey });
            }
        }
        // The free-change countdown runs independently, only updates its label and stops at 0.
        if (_freeTime > 0)
        {
            _freeTime--;
            ChangeTimeRemainLabel.text = CommonUntils.GetRemainTimeString(_freeTime);
        }
    }

    /// <summary>
    /// 返回主菜单
    /// </summary>
    public override void Back()
    {
        UIManager.Back();
    }

    /// <summary>
    /// 点击dialog上的按钮
    /// </summary>
    private void OnClickFunction(GameObject obj)
    {
        DateTime currentClickTime = DateTime.Now;
        // Clicks that come less than 0.3 s after the last accepted one are dropped, so a double
        // click doesn't send two requests or open two windows.
        if ((currentClickTime - ClickDate).TotalSeconds <= 0.30f)
        {
            return;
        }
        ClickDate = DateTime.Now;
        switch (obj.name)
        {
            case "ReturnButton":
                UIManager.Back();
                break;
            case "FreeBattleButton":
                UIManager.Change("FreeBattleStage", gameObject, true);
                break;
            case "CombineButton":
                // Merging needs a selected group; the Soul_Merge reply triggers a fresh Soul_List.
                if (!string.IsNullOrEmpty(_soulGroupId))
                {
                    WCFManager.SendToServer(this, "Soul_Merge",
                        new object[] {
                        "_loginKey",GameSystem.Self.LoginKey,
                        "_soulGroupId",_soulGroupId
                    });
                }
                break;
            case "BigCard2":
                // Opens the card detail window for the selected code and hides this stage;
                // stage_ButtonReturnClick shows it again when the window's return button fires.
                CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
                cardStage.CardCode = _selectCodeName;
                this.gameObject.SetActive(false);
                cardStage.ButtonReturnClick += stage_ButtonReturnClick;
                break;
            // Any other name is treated as a hero tab button. Clicking the tab that is already
            // selected, or clicking while a switch is still running, is ignored.
            default:
                {
                    if (_selectButtonName == obj.name)
                    {
                        return;
                    }
                    if (!_initFinished)
                    {
                        return;
                    }
                    _initFinished = false;
                    SelectButtonInit(obj.name);
                    InitTabCard();
                    _initFinished = true;
                }
                break;
            case "Button_Detail":
                Window_Detail windowDetail = UIManager.ShowWindow<Window_Detail>("Window_Detail");
                windowDetail.gameObject.transform.localPosition = new Vector3(0, 0, -500);
                windowDetail.InitUI(LanguageManager.GetLanguage("200,181"));
                break;
        }
    }

    /// <summary>
    /// 将item摆放到grid中，并添加监听
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Soul_List":
                // The reply carries three tables and one value in fixed positions; the tables are
                // kept for InitTabCard, InitTime and InitNewBtnStatus.
                _timeNode = _result.GetTable(0);
                _lingHeNode = _result.GetTable(1);
                _heroNode = _result.GetTable(2);
                waitTime = int.Parse(_result.GetValue(3));
                // The localized text takes waitTime as its format argument, and each $ in it
                // becomes a line break.
                Label_ComnineTime.text = string.Format(LanguageManager.GetLanguage("200,277"), waitTime).Replace("$", "\n");
                // The tab grid is built only on the first reply. Later replies, such as those
                // after a merge or after the countdown ends, only refresh the selected tab.
                if (Grid.transform.childCount == 0)
                {
                    int CardCount = 0;
                    string CardCodes = string.Empty;
                    foreach (XmlNode node in _result.GetTable(2))
                    {
                        GameObject gameObj = (GameObject)GameObject.Instantiate(Resources.Load("Component/Item_ImageButton"));
                        // Button names encode index, group id and card code joined by underscores,
                        // which InitNewBtnStatus splits again. The index is zero-padded below ten:
                        // index 3 with a = 12 and b = 300 gives 03_12_300, and index 12 gives
                        // 12_12_300.
                        gameObj.name = string.Format("{0}_{1}_{2}", CardCount <= 9 ? "0"+CardCount.ToString() : CardCount.ToString(), node.Attributes["a"].Value, node.Attributes["b"].Value);
                        // Codes are joined with a trailing comma, e.g. 300,301, and are sent after
                        // the loop to fetch the player's cards.
                        CardCodes += node.Attributes["b"].Value + ",";
                        gameObj.transform.parent = Grid.transform;
                        gameObj.transform.localScale = Vector3.one;
                        gameObj.transform.localPosition = Vector3.zero;
                        UISprite[] sprites = gameObj.GetComponentsInChildren<UISprite>();
                        foreach (UISprite sp in sprites)
                        {
                            if (sp.name == "Background")
                            {
                                sp.gameObject.transform.localPosition = new Vector3(0, 0, -2);
                                sp.gameObject.transform.localScale = new Vector3(164, 52, 1);
                            }
                            else if (sp.name == "Sprite_Combine")
                            {
                                // The combine marker shows only when no fragment in the hero's
                                // first child list has b equal to 0; an empty list also counts as
                                // complete.
                                bool isFullyCombine = true;
                                foreach (XmlNode item in node.ChildNodes[0])
                                {
                                    if (item.Attributes["b"].Value == "0")
                                    {
                                        isFullyCombine = false;
                                        break;
                                    }
                                }
                                sp.gameObject.SetActive(isFullyCombine);
                            }
                        }
                        UILabel label = gameObj.GetComponentInChildren<UILabel>();
                        label.text = node.Attributes["f"].Value;
                        label.gameObject.transform.localPosition = new Vector3(0, 0, -3);
                        label.gameObject.transform.localScale = new Vector3(20, 20, 1);
                        UIButtonMessage btnMsg = gameObj.GetComponentInChildren<UIButtonMessage>();
                        // Routes this button's clicks to OnClickFunction, where its name falls
                        // into the default case.
                        btnMsg.target = this.gameObject;
                        btnMsg.functionName = "OnClickFunction";
                        // The first tab is selected only when no selection survives in the static
                        // field from an earlier instance.
                        if (CardCount == 0 && string.IsNullOrEmpty(_selectButtonName))
                        {
                            _selectButtonName = gameObj.name;
                        }
                        CardCount++;
                    }
                    // Selection must run after all buttons exist, because SelectButtonInit finds
                    // the button by name.
                    SelectButtonInit(_selectButtonName);
                    InitTabCard();
                    WCFManager.SentToCard_MyByCards(this,CardCodes);
                    Grid.Reposition();
                }
                else
                {
                    InitTabCard();
                }
                GameMask.DestoryMask();
                break;
            // Card replies re-run the selection so that the big cards and the count badge are
            // rebuilt.
            case "Card_Info":
                SelectButtonInit(_selectButtonName);
                break;
            case "Card_My":
                SelectButtonInit(_selectButtonName);
                break;
            case "Soul_Merge":
                WCFManager.SendToServer(this, "Soul_List", new object[] { "_loginKey", GameSystem.Self.LoginKey });
                break;
            case "Map_NPC_List":
                Redirect();
                break;
            case "Map_List":
                try
                {
                    // Each map in the reply is looked up by code in GameSystem.Self.maps. A null
                    // result creates and adds a new Map; otherwise the existing one is
                    // overwritten. The stage switches only after all maps are updated.
                    foreach (XmlNode node in _result.GetTable(0))
                    {
                        Map map = GameSystem.Self.maps[node.Attributes["a"].Value];
                        if (map == null)
                        {
                            map = new Map();
                            GameSystem.Self.maps.Add(map);
                        }
                        map.Code = node.Attributes["a"].Value;
                        map.Name = node.Attributes["b"].Value;
                        map.IsOpen = node.Attributes["c"].Value.Equals("1") ? true : false;
                        map.HaveRandomEvent = node.Attributes["d"].Value.Equals("1") ? true : false;
                        map.Complete = node.Attributes["e"].Value;
                        map.CompleteLimit = node.Attributes["f"].Value;
                        map.Profit = node.Attributes["g"].Value;
                        map.MapName = node.Attributes["k"].Value;
                    }
                    UIManager.Change("MiGongStage", gameObject, true);
                }
                catch (Exception ex)
                {
                    // On any parse or lookup failure the mask is removed, the error is logged and
                    // this stage stays open.
                    GameMask.DestoryMask();
                    Debug.Log(ex);
                }
                break;
            case "Soul_Fight_Condition":
                // The reply's first value becomes the current map. The stored fragment code then
                // decides between opening the map stage directly and fetching the map's NPC list
                // first, which leads on to Redirect.
                GameSystem.Self.maps.CurrentMap = _result.GetValue(0);
                if (_ItemCode == "70020003")
                {
                    UIManager.Change("MapStage", gameObject, true);
                }
                else if (_ItemCode == "70020002" || _ItemCode == "70020004")
                {
                    WCFManager.SendToServer(this, "Map_NPC_List", new object[] {
                        "_loginKey",GameSystem.Self.LoginKey,
                        "_mapId",GameSystem.Self.maps.CurrentMap
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Picks the first map level of the current map whose LevelType is 3, makes it current, then
    /// requests Map_List, whose reply switches to MiGongStage. The prefix must match at index 0, so
    /// with map 5 the level 5-3 matches while 15-3 and 50-1 don't. Other fragment codes do nothing
    /// here.
    /// </summary>
    private void Redirect()
    {
        if (_ItemCode == "70020002" || _ItemCode == "70020004")
        {
            string currentLevel = GameSystem.Self.maps.CurrentMap + "-";
            foreach (MapLevel level in GameSystem.Self.mapLevels)
            {
                if (level.LevelNumber.IndexOf(currentLevel) == 0 && level.LevelType == "3")
                {
                    GameSystem.Self.mapLevels.CurrentNo = level.Code;
                    break;
                }
            }
            WCFManager.SendToServer(this, "Map_List", new object[]{
                "_loginKey",GameSystem.Self.LoginKey
            });
        }
    }

    /// <summary>
    /// 激活某个tab时，初始化包含的卡牌
    /// </summary>
    private void InitTabCard()
    {
        if (waitTime <= 0)
        {
            return;
        }
        foreach (XmlNode node in _heroNode)
        {
            // Only the hero entry whose code b matches the selected card is used; its c and d
            // attributes are shown as c/d.
            if (node.Attributes["b"].Value != _selectCodeName)
            {
                continue;
            }
            ChangeRemainLabel.text = string.Format("{0}/{1}", node.Attributes["c"].Value, node.Attributes["d"].Value);

            // Attribute e is an end time in milliseconds. Subtracting the server sync time and
            // dividing by 1000 gives whole seconds left, and an end time already passed leaves 0.
            // For example, e 5,000,000 with sync 4,100,000 gives 900 s.
            long _persecond = Convert.ToInt64(node.Attributes["e"].Value) - GameSystem.Server_TimSync;
            _timeRemain = 0;
            if (_persecond >= 0)
            {
                _timeRemain = _persecond / 1000;
            }
            InnerExpSprite.fillAmount = (_timeRemain * 1.0f) / (waitTime * 60);
            CombineTimeLabel.text = CommonUntils.GetRemainTimeString(_timeRemain);
            // When a countdown existed but has already run out, forcing the value to 1 makes the
            // next timer ticks pass through zero and the grace state, so a Soul_List refresh is
            // sent.
            if (Convert.ToInt64(node.Attributes["e"].Value) > 0 && _timeRemain == 0)
            {
                _timeRemain = 1;
            }
            // While counting down, the merge sprite uses the can-combine image and the fragment
            // masks are still drawn, but their combine result is ignored.
            if (_timeRemain > 0)
            {
                CanCombine_Sprite.gameObject.SetActive(false);
                Combine_Sprite.spriteName = "btn_cancombine";
                Bg_CombineToSprite.gameObject.SetActive(true);
                AddItemMask(node.ChildNodes[0]);
            }
            else
            {
                bool canCombine = AddItemMask(node.ChildNodes[0]);
                Bg_CombineToSprite.gameObject.SetActive(canCombine);
                CanCombine_Sprite.gameObject.SetActive(canCombine);
                if (canCombine)
                {
                    Combine_Sprite.spriteName = "btn_cancombine";
                }
                else
                {
                    Combine_Sprite.spriteName = "btn_notcombine";
                }
            }
            break;
        }
    }

    /// <summary>
    /// Rebuilds the fragment masks under Anchor for the given fragment list. It returns true only
    /// when no fragment has b equal to 0, which includes an empty list.
    /// </summary>
    private bool AddItemMask(XmlNode node)
    {

        // Old masks are found by name, so only those named Item_SoulMask0 to 7 are removed;
        // DestroyImmediate removes them at once, so the new masks can reuse the names.
        for (int i = 0; i < 8; i++)
        {
            GameObject g = GameObject.Find("Item_SoulMask" + i.ToString());
            if (g != null)
            {
                GameObject.DestroyImmediate(g);
            }
        }
        bool canCombine = true;
        int j = 0;
        int number=node.ChildNodes.Count;
        foreach (XmlNode item in node)
        {
            float interval = 0;
            Vector3 pos = GetMaskPosition(item.Attributes["a"].Value,number, ref  interval);
            Item_SoulMask mask = UIManager.InistateGameObject<Item_SoulMask>("Component/Item_SoulMask", "Item_SoulMask" + j.ToString(), Anchor, pos, Vector3.one);
            BoxCollider bc = mask.gameObject.GetComponent<BoxCollider>();
            if (bc != null)
            {
                // Collider height is 110 for exactly six fragments and 83 for any other count.
                if (number == 6)
                {
                    bc.size = new Vector3(110, 110, 1);
                }
                else
                {
                    bc.size = new Vector3(110, 83, 1);
                }
            }
            if (item.Attributes["b"].Value == "0")
            {
                canCombine = false;
            }
            j++;
            mask.SetInfo(item.Attributes["c"].Value, item.Attributes["b"].Value, interval, Convert.ToInt32(item.Attributes["a"].Value));
            // Only fragments with b equal to 0 get a click handler.
            if (item.Attributes["b"].Value == "0")
            {
                mask.OnListItemClick += new ListItemClick(script_OnListItemClick);
            }
        }
        return canCombine;
    }

    /// <summary>
    /// Handles a click on a missing fragment: paras[0] is the item code and paras[1] the fragment
    /// id sent to the server. Code 70020001 opens SnatchStage directly. The other three listed
    /// codes store the code and ask for Soul_Fight_Condition, whose reply continues the flow in
    /// OnReceive. Unlisted codes are ignored.
    /// </summary>
    private void script_OnListItemClick(params string[] paras)
    {
        if (paras.Length == 0)
        {
            return;
        }
        Debug.Log("click:" + paras[0]);
        switch (paras[0])
        {
            case "70020001":
                SnatchStage snatchStage = UIManager.Change<SnatchStage>("SnatchStage", gameObject, true);
                snatchStage.SetInfo(_soulGroupId, paras[1]);
                break;
            case "70020002":
            case "70020004":
            case "70020003":
                _ItemCode = paras[0];
                WCFManager.SendToServer(this, "Soul_Fight_Condition", new object[] {
                    "_loginKey",GameSystem.Self.LoginKey,
                    "_soulGroupId",_soulGroupId,
                    "_soulId",paras[1]
                });
                break;
        }
    }

    /// <summary>
    /// Places masks in two columns, two per row: even indexes at x -365 and odd indexes at -257.
    /// Rows start at y 64 and step down by 110, or for eight fragments start at 78 and step by 83;
    /// the step is returned through interval. For example, index 5 of 6 gives x -257, row 2, y 64 -
    /// 220 = -156; index 5 of 8 gives y 78 - 166 = -88.
    /// </summary>
    private Vector3 GetMaskPosition(string posIndex,int total,ref float interval)
    {
        int row = Convert.ToInt32(posIndex);
        float x = 0;
        if (row % 2 == 0)
        {
            x = -365;
        }
        else
        {
            x = -257;
        }
        float y = 64f;
        interval = 110;
        if (total == 8)
        {
            y = 78f;
            interval = 83f;
        }
        int colunm = row / 2;
        y = y - (colunm * interval);
        return new Vector3(x, y, -10);
    }

    /// <summary>
    /// Closes the card detail window opened by the BigCard2 click and shows this stage again.
    /// </summary>
    private void stage_ButtonReturnClick()
    {
        UIManager.HideWindow("CardStage");
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the previously selected tab to its normal sprites; it runs before InitNewBtnStatus,
    /// so the old tab loses its highlight when the selection moves.
    /// </summary>
    private void InitOldBtnStatus()
    {
        if (!string.IsNullOrEmpty(_selectButtonName))
        {
            GameObject oldObj = GameObject.Find(_selectButtonName);
            if (oldObj != null)
            {
                UISprite oldSprite = oldObj.GetComponentInChildren<UISprite>();
                UIImageButton imageBtn = oldObj.GetComponent<UIImageButton>();
                _selectButtonName = oldObj.name;
                imageBtn.hoverSprite = "btnC-1";
                imageBtn.normalSprite = "btnC-1";
                imageBtn.pressedSprite = "btnC-2";
                oldSprite.spriteName = "btnC-1";
            }
        }
    }

    /// <summary>
    /// 初始化当前类中的一些变量;点击按钮的状态及图片初始化
    /// </summary>
    /// <param name="newObj">当前点击按钮，原按钮游戏对象</param>
    private void InitNewBtnStatus(GameObject newObj)
    {
        // Names without exactly three underscore parts, such as the big-card object's, are ignored
        // and leave the selection unchanged.
        string[] splits = newObj.name.Split('_');
        //第一个为顺序，第二个分工组ID，第三个为卡牌代码
        if (splits.Length != 3)
        {
            return;
        }
        UISprite sprite = newObj.GetComponentInChildren<UISprite>();
        UIImageButton imageBtn = newObj.GetComponent<UIImageButton>();
        _selectButtonName = newObj.name;
        imageBtn.hoverSprite = "btnC-2";
        imageBtn.normalSprite = "btnC-2";
        imageBtn.pressedSprite = "btnC-2";
        sprite.spriteName = "btnC-2";
        _soulGroupId = splits[1];
        _selectCodeName = splits[2];
        //大卡牌更换
        GameObject smallCard = GameObject.Find("BigCard1");
        if (smallCard != null)
            Destroy(smallCard);
        GameObject bigCard = GameObject.Find("BigCard2");
        if (bigCard != null)
            Destroy(bigCard);
        // The count badge is hidden first and shown again only when the sum below is positive.
        Label_Num.text = "0";
        Label_Num.gameObject.SetActive(false);
        Sprite_Num.SetActive(false);
        PlayerCardTemplate heroTemplate = GameSystem.HeroTemplates[splits[2]];
        if (heroTemplate != null)
        {
            int num=0;
            // Sums the counts (b) of table-1 entries whose code matches the hero's star level:
            // 20010001 counts for star 3, 20010002 for star 4 and 20010003 for star 5; other
            // levels leave 0.
            foreach (XmlNode node in _lingHeNode)
            {
                switch (node.Attributes["a"].Value)
                {
                    case "20010001":
                        if (heroTemplate.StarLv == "3")
                        {

                            num += Convert.ToInt32(node.Attributes["b"].Value);
                        }
                        break;
                    case "20010002":
                        if (heroTemplate.StarLv == "4")
                        {
                            num += Convert.ToInt32(node.Attributes["b"].Value);
                        }
                        break;
                    case "20010003":
                        if (heroTemplate.StarLv == "5")
                        {
                            num += Convert.ToInt32(node.Attributes["b"].Value);
                        }
                        break;
                }
            }
            if (num > 0)
            {
                Label_Num.text = num.ToString();
                Label_Num.gameObject.SetActive(true);
                Sprite_Num.SetActive(true);
            }
            // Two copies of the hero card are created. The left one gets faded text; the right
            // one, named BigCard2, is wired to OnClickFunction, whose BigCard2 case opens the card
            // detail window.
            BigCard cardSmall = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard1", Anchor, new Vector3(-301f, -46, -1), new Vector3(0.6f, 0.6f, 1));
            BigCard cardBig = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard2", Anchor, new Vector3(195f, -46, -1), new Vector3(0.6f, 0.6f, 1));
            cardSmall.SetBaseInfo(heroTemplate);
            cardBig.SetBaseInfo(heroTemplate);
            cardSmall.Label_CardName.alpha = 0.8f;
            cardSmall.SkillLabel1.alpha = 0.8f;
            cardSmall.SkillLabel2.alpha = 0.8f;
            cardSmall.SkillLabel3.alpha = 0.8f;
            cardSmall.SkillLabel4.alpha = 0.8f;
            UIButtonMessage bMsg = cardBig.gameObject.AddComponent<UIButtonMessage>();
            bMsg.functionName = "OnClickFunction";
            bMsg.target = this.gameObject;
            cardBig.Label_CardName.gameObject.transform.localPosition = new Vector3(cardBig.Label_CardName.gameObject.transform.localPosition.x, cardBig.Label_CardName.gameObject.transform.localPosition.y, -5);
            cardSmall.Label_CardName.gameObject.transform.localPosition = new Vector3(cardSmall.Label_CardName.gameObject.transform.localPosition.x, cardSmall.Label_CardName.gameObject.transform.localPosition.y, -5);
            Bg_CombineSprite.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 按钮状态及图片初始化
    /// </summary>
    private void SelectButtonInit(GameObject newObj)
    {
        // Order matters: the old tab is reset, then the new tab is parsed, which sets
        // _selectCodeName, and then InitTime reads that code.
        InitOldBtnStatus();
        InitNewBtnStatus(newObj);
        InitTime();
    }

    private void SelectButtonInit(string buttonName)
    {
        InitOldBtnStatus();
        GameObject newObj = GameObject.Find(buttonName);
        // When no object has that name, the new tab is skipped, but the old tab is still reset and
        // the timer is recomputed from the unchanged code.
        if (newObj != null)
        {
            InitNewBtnStatus(newObj);
        }
        InitTime();
    }

    private void InitTime()
    {
        if (_timeNode == null)
        {
            _freeTime = 0;
            ChangeTimeRemainLabel.text = "00:00:00";
            return;
        }
        // A missing time table or a null template both zero the free-change countdown.
        PlayerCardTemplate template = GameSystem.HeroTemplates[_selectCodeName];
        if (template == null)
        {
            _freeTime = 0;
            ChangeTimeRemainLabel.text = "00:00:00";
            return;
        }
        long millis = 0;
        // The last time entry whose a equals the star level wins; the two values are compared as
        // integers.
        foreach (XmlNode item in _timeNode)
        {
            if (Convert.ToInt32(item.Attributes["a"].Value) == Convert.ToInt32(template.StarLv))
            {
                millis = Convert.ToInt64(item.Attributes["b"].Value);
            }
        }
        if (millis > 0)
        {
            // For example, millis 1,090,000 with sync 1,000,000 gives 90 s; a time already passed
            // is clamped to 0 below.
            _freeTime = (millis - GameSystem.Server_TimSync) / 1000;
        }
        else
        {
            _freeTime = 0;
        }
        if (_freeTime < 0)
        {
            _freeTime = 0;
        }
        ChangeTimeRemainLabel.text = CommonUntils.GetRemainTimeString(_freeTime);
    }
}
