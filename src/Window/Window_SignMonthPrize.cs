/*
 * Monthly sign-in reward window. On Start it sends "Event_Sign", and OnReceive rebuilds SignPrizes
 * from the reply: the current day comes from value 0 and one SignPrizeItem comes from each row of
 * table 2. InitUI then draws the prizes. It places one reward icon per prize on a six-column grid
 * keyed by the prize's Day, picks a click handler from the prize Type, and overlays a sign mark on
 * days 1 through the current day. The handlers open a card, kit or item detail window on top.
 * Closing the window clears GameSystem.Self.FirstLogin.
 */
using UnityEngine;
using System;

public class Window_SignMonthPrize : StageBase
{
    public UIDraggablePanel DragPanel;
    public GameObject Panel_Sign;
    public UILabel Label_CurrentDay;
    /// <summary>
    /// Replaced as a whole on every Event_Sign reply; InitUI returns early while it is null or
    /// empty.
    /// </summary>
    public SignPrizeCollection SignPrizes = new SignPrizeCollection(1);

    void Start()
    {
        Init();
    }

    private void Init()
    {
        WCFManager.SendToServer(this, "Event_Sign", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    /// <summary>
    /// Fills SignPrizes locally with current day 19 and prizes for days 1 to 29, without contacting
    /// the server; days 7 onward all share one type and amount.
    /// </summary>
    private void Test()
    {
        SignPrizes.CurrentDay = 19;

        SignPrizeItem item = new SignPrizeItem();
        item.Day = 1;
        item.Type = "20000001";
        item.Amount = 100;
        item.Name = "金币";
        item.Code = "20000001";
        item.Quality = 0;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        item = new SignPrizeItem();
        item.Day = 2;
        item.Type = "20000002";
        item.Amount = 200;
        item.Name = "元宝";
        item.Code = "20000002";
        item.Quality = 0;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        item = new SignPrizeItem();
        item.Day = 3;
        item.Type = "20000004";
        item.Amount = 300;
        item.Name = "友情币";
        item.Code = "20000004";
        item.Quality = 0;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        item = new SignPrizeItem();
        item.Day = 4;
        item.Type = "20000008";
        item.Amount = 0;
        item.Name = "锦囊";
        item.Code = "82030011";
        item.Quality = 3;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        item = new SignPrizeItem();
        item.Day = 5;
        item.Type = "20000009";
        item.Amount = 0;
        item.Name = "将领";
        item.Code = "80010029";
        item.Quality = 1;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        item = new SignPrizeItem();
        item.Day = 6;
        item.Type = "20000003";
        item.Amount = 200;
        item.Name = "道具";
        item.Code = "22000033";
        item.Quality = 4;
        item.IsWuhun = false;
        SignPrizes.Add(item);

        for (int i = 7; i < 30; ++i)
        {
            item = new SignPrizeItem();
            item.Day = i;
            item.Type = "20000002";
            item.Amount = 200;
            item.Name = "元宝";
            item.Code = "20000002";
            item.Quality = 0;
            item.IsWuhun = false;
            SignPrizes.Add(item);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Close":
                // Also clears FirstLogin. Window_SystemPublicPrompt checks that flag on its own
                // close to decide whether to open this window.
                UIManager.HideWindow(this.gameObject.name);
                GameSystem.Self.FirstLogin = false;
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Event_Sign":
                // A fresh collection for each reply, so a second reply does not append to the
                // first.
                SignPrizes = new SignPrizeCollection(1);
                // Value 0 is the current sign-in day; table 2 holds one row per prize, with
                // attributes a to i.
                SignPrizes.CurrentDay = Convert.ToInt32(_result.GetValue(0));
                SignPrizeItem item = null;
                CommonTool.Xml.XmlNode node = _result.GetTable(2);
                foreach (CommonTool.Xml.XmlNode child in node)
                {
                    item = new SignPrizeItem();
                    item.Day = Convert.ToInt32(child.Attributes["a"].Value);
                    item.Type = child.Attributes["b"].Value;
                    // int.Parse and Convert.ToInt32 throw on non-numeric text, which ends the loop
                    // and skips InitUI.
                    item.Amount = int.Parse(child.Attributes["c"].Value);
                    item.Code = child.Attributes["d"].Value;
                    item.Name = child.Attributes["e"].Value;
                    item.Quality = Convert.ToInt32(child.Attributes["f"].Value);
                    // Attributes g and h count as true only for the exact text "1"; anything else,
                    // including "0" or empty text, is false.
                    item.IsWuhun = child.Attributes["g"].Value == "1" ? true : false;
                    item.IsShowVipLogo = child.Attributes["h"].Value == "1" ? true : false;
                    item.VipLevelGet = Convert.ToInt32(child.Attributes["i"].Value);
                    SignPrizes.Add(item);
                }
                InitUI();
                break;
        }
    }

    private void InitUI()
    {
        if (SignPrizes == null || SignPrizes.Count == 0)
            return;
        this.Label_CurrentDay.transform.localPosition = new Vector3(-5.77f, -278.4f, -10);
        this.Label_CurrentDay.text = string.Format(LanguageManager.GetLanguage("200,251"), SignPrizes.CurrentDay);
        // Clearing Panel_Sign first stops a repeated reply from stacking a second set of icons and
        // marks on the first.
        UIManager.ClearChildren(this.Panel_Sign);
        foreach (SignPrizeItem item in SignPrizes)
        {
            string name = item.Type;

            int index = item.Day;
            // Day maps to a six-column grid with cells 117 wide and 118 high; days divisible by
            // six fall in the last column of the row before. Day 1 gives (-292, 149.6), day 6
            // gives (293, 149.6) since 585 = 5*117, and day 13 gives (-292, 149.6-2*118) = (-292,
            // -86.4).
            float xpos = -292 + (index % 6 == 0 ? 585 : (index % 6 - 1) * 117);
            float ypos = (float)(149.6 - (index % 6 == 0 ? (index / 6 - 1) * 118 : (index / 6) * 118));
            
            Item_GetFightSpecial fight = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", "Item" + index, Panel_Sign, new Vector3(xpos, ypos, -20), Vector3.one);
            fight.InitUI(item, true);
            

            // The Type code decides what a click opens: 20000009 gets HeroItem_Click and 20000008
            // gets KitItem_Click. 20000003 gets Props_Click, or HeroItem_Click when IsWuhun is
            // set. Any other type gets no click handler.
            if (item.Type == "20000009")
            {
                fight.Head.CardCode = item.Code;
                fight.Head.GameObjectClickEvent += HeroItem_Click;
            }
            if (item.Type == "20000008")
            {
                fight.Head.CardCode = item.Code;
                fight.Head.GameObjectClickEvent += KitItem_Click;
            }
            if (item.Type == "20000003")
            {
                if (!item.IsWuhun)
                {
                    fight.Head.CardCode = item.Code;
                    fight.Head.CardName = item.Name;
                    fight.Head.StarLev = item.Quality;
                    fight.Head.GameObjectClickEvent += Props_Click;
                }
                else
                {
                    fight.Head.CardCode = item.Code;
                    fight.Head.GameObjectClickEvent += HeroItem_Click;
                }
            }
        }

        // Day 19 onward falls in the fourth row or below (19 = 3*6+1), where the panel position
        // and clip range switch to a second fixed pair of values.
        if (SignPrizes.CurrentDay > 18)
        {
            this.DragPanel.transform.localPosition = new Vector3(2.53f, 127.8478f, 0);
            this.DragPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -147.8478f, 757, 450);
        }
        // Each day up to the current one gets an Item_Sign mark at its prize's grid position, at z
        // -100 in front of icons at -20. Only the current day's mark keeps its TweenScale enabled.
        for (int i = 1; i <= SignPrizes.CurrentDay; ++i)
        {
            int index = i;
            float xpos = -292 + (index % 6 == 0 ? 585 : (index % 6 - 1) * 117);
            float ypos = (float)(149.6 - (index % 6 == 0 ? (index / 6 - 1) * 118 : (index / 6) * 118));

            string name = "Logo_Sign" + i;

            GameObject obj = GameObject.Find(name);

            TweenScale sign = UIManager.InistateGameObject<TweenScale>("Component/Item_Sign", "Logo_Sign" + index, Panel_Sign, new Vector3(xpos, ypos, -100), new Vector3(111, 112, 111));
            sign.enabled = (this.SignPrizes.CurrentDay == index);
            UISprite sprite = sign.gameObject.GetComponent<UISprite>();
            sprite.depth = 30;
            sprite.alpha = 0.8f;
        }
    }

    /// <summary>
    /// Opens CardStage for the clicked card code. The background sprites are shown and the main
    /// city is hidden while CardStage is open; an empty code opens nothing.
    /// </summary>
    private void HeroItem_Click(GameObject _sender)
    {
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (item == null)
            return;
        GameObject _objBg = GameObject.Find("GameBgStage");
        GameObject _mainCity = GameObject.Find("MainCityDynamic");
        string _cardCode = item.CardCode;
        if (!string.IsNullOrEmpty(_cardCode))
        {
            _objBg.GetComponent<GameBgStage>().Sprite_LeftBg.SetActive(true);
            _objBg.GetComponent<GameBgStage>().Sprite_RighttBg.SetActive(true);
            CardStage _cardStage = UIManager.ShowWindow<CardStage>("CardStage", this.gameObject,"Stages/");
            _cardStage.CardCode = _cardCode;
            if (_mainCity != null)
                _mainCity.gameObject.SetActive(false);
            _cardStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            // The return handler restores the main city and hides the background sprites only if
            // the main city was found at click time, and then hides CardStage.
            _cardStage.ButtonReturnClick += delegate()
            {
                if (_mainCity != null)
                {
                    _mainCity.gameObject.SetActive(true);
                    _objBg.GetComponent<GameBgStage>().Sprite_LeftBg.SetActive(false);
                    _objBg.GetComponent<GameBgStage>().Sprite_RighttBg.SetActive(false);
                }
                UIManager.HideWindow("CardStage", gameObject);
            };
        }
    }

    /// <summary>
    /// Same flow as HeroItem_Click, but it opens CardKitStage and does not turn the background
    /// sprites on before showing it.
    /// </summary>
    private void KitItem_Click(GameObject _sender)
    {
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (item == null)
            return;
        GameObject _objBg = GameObject.Find("GameBgStage");
        GameObject _mainCity = GameObject.Find("MainCityDynamic");
        string _cardCode = item.CardCode;
        if (!string.IsNullOrEmpty(_cardCode))
        {
            CardKitStage _kitStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", this.gameObject, "Stages/");
            _kitStage.CardCode = _cardCode;
            if (_mainCity != null)
                _mainCity.gameObject.SetActive(false);
            _kitStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            _kitStage.ButtonReturnClick += delegate()
            {
                if (_mainCity != null)
                {
                    _mainCity.gameObject.SetActive(true);
                    _objBg.GetComponent<GameBgStage>().Sprite_LeftBg.SetActive(false);
                    _objBg.GetComponent<GameBgStage>().Sprite_RighttBg.SetActive(false);
                }
                UIManager.HideWindow("CardKitStage", this.gameObject);
            };
        }
    }

    /// <summary>
    /// CardName and StarLev are filled only in InitUI's non-IsWuhun 20000003 branch, which is the
    /// branch that subscribes this handler.
    /// </summary>
    private void Props_Click(GameObject _sender)
    {
        
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (item == null)
            return;
        Window_ItemInfo _propInfoStage = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
        _propInfoStage.gameObject.transform.localPosition = new Vector3(0, 0, -400);
        _propInfoStage.SetData(new string[] { item.CardCode, item.CardName, item.StarLev.ToString() });
    }
}
