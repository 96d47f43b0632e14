/*
 * Runs the shop screen. On start it begins the advert loop, fills the currency labels and requests
 * the shop list. Clicking a row stores its code, and Buy asks for confirmation before sending
 * Shop_Buy. The Shop_Buy reply updates the player's currencies, stores static purchase details and
 * requests the bought cards; the Card_My reply then opens GameBuyCardMediaStage with the shop code
 * and the card ids. Each finished advert tween calls InitAdvertSpriteGrid again, which keeps the
 * adverts rotating.
 */
using System;
using UnityEngine;
using CommonTool.CommonUtil;
using CommonTool;
using CommonTool.Xml;
using P31RestKit;

public class GameMarketStage : StageBase
{
    public UILabel Label_FriendCurrencyEdit;
    public UILabel Label_GoldEdit;
    public UILabel Label_WingEdit;
    public UIGrid Grid_Market;
    public UIGrid Grid_Adver;
    public UITexture Texture_Animation1;
    public UITexture Texture_Animation2;
    public UIDraggablePanel DragPanel;

    public static string ConsumeType = String.Empty;//内购类型代码字符串
    public static string ConsumeValue = String.Empty;//内购款项价格
    public static bool IsFree = false;//内购款项是否为免费
    /// <summary>
    /// Read and then set to null in the Shop_Buy reply, so it must be non-null when that reply
    /// arrives.
    /// </summary>
    public static ListItem_GameMarket Selected_GameMarket = null;

    void Start()
    {
        if (UI.CurrentGroupID == EnumNewerGroupId.Friend)
        {
            // During the Friend tutorial group the drag panel's scale is zeroed, which stops the
            // list from scrolling.
            DragPanel.scale = new Vector3(0f, 0f, 0f);
        }
        InitAdvertSpriteGrid();
        // When no Player_Info request is sent, the labels are filled from cached values now;
        // otherwise the Player_Info reply fills them.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitGoldLabelEdit();
        }
        // This mask is removed in InitItemList after the shop rows are built.
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Shop_List", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    private void FinishedTween(UITweener tween)
    {
        InitAdvertSpriteGrid();
    }

    private string[] _sprites = new string[] { "h_Zhou", "h_Hua", "h_Guo" };
    /// <summary>
    /// _currentIndex starts at -1 and _nextIndex at 0, so the first call shows 0 and 1. Later calls
    /// show 1/2, then 2/0, then 0/1 again.
    /// </summary>
    private Int32 _currentIndex = -1;
    private Int32 _nextIndex;

    private void InitAdvertSpriteGrid()
    {
        _currentIndex = _currentIndex + 1;
        _nextIndex = _nextIndex + 1;
        if (_currentIndex >= _sprites.Length)
        {
            _currentIndex = 0;
        }

        if (_nextIndex >= _sprites.Length)
        {
            _nextIndex = 0;
        }
        Texture_Animation1.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, _sprites[_currentIndex]);
        Texture_Animation2.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, _sprites[_nextIndex]);
        Texture_Animation1.MakePixelPerfect();
        Texture_Animation2.MakePixelPerfect();

        TweenPosition _tweener = Grid_Adver.GetComponent<TweenPosition>();
        // The advert grid slides from x -58 to x -874 over 2 seconds after a 4-second delay. Reset
        // and Play restart the tween on every call, and onFinished closes the loop.
        _tweener.from = new Vector3(-58, 234, 0);
        _tweener.to = new Vector3(-874, 234, 0);
        _tweener.delay = 4;
        _tweener.duration = 2;
        _tweener.Reset();
        _tweener.onFinished = FinishedTween;
        _tweener.Play(true);
    }

    private String _selectedCode = string.Empty;
    private String cardIds= String.Empty;
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "Button_Back":
                // Back is ignored while any tutorial group is active.
                if (UI.CurrentGroupID != EnumNewerGroupId.None) { return; }
                UIManager.Back();
                break;
            case "Button_Buy":
                // Buy needs a code stored by a row click; otherwise a prompt is shown and nothing
                // is sent.
                if (!string.IsNullOrEmpty(_selectedCode))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,072"), ButtonNum.TwoButton, new DelegateButtonSureClick(ConfirmBuyItem));
                }
                else
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,073"));
                }
                break;
            case "Button_Recharge":
                UIManager.EnterRechargeUIByPlatform(this.gameObject);
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    private void ConfirmBuyItem()
    {
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Shop_Buy", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_code", _selectedCode, "_noviceMode", "0" });
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base handler sees every reply before this switch does.
        base.OnReceive(_method, _result);
        switch (_method)
        {                
            case "Player_Info":
                InitGoldLabelEdit();
                break;
            case "Shop_List"://返回商店列表信息
                InitItemList(_result.GetTable(0));
                InitNewerInfo();
                break;
            case "Shop_Buy":
                // The item counts as free when its FreeTime is 0. The price label's text is stored
                // as ConsumeType.
                IsFree = Selected_GameMarket.FreeTime == 0L;
                ConsumeType = Selected_GameMarket.Label_Price.text;
                ConsumeValue = Selected_GameMarket.ConsumeValue;
                Selected_GameMarket = null;
                //////跟服务器交互并更新好友点的值
                GameSystem.Self.FriendShip = Convert.ToInt32(_result.GetValue(3));
                GameSystem.Self.Gold = Convert.ToInt32(_result.GetValue(0));
                GameSystem.Self.Money = Convert.ToInt32(_result.GetValue(1));
                String _cardCodes = String.Empty;
                XmlNode _cards = _result.GetTable(4);
                // The card codes are joined with commas and the trailing comma is trimmed, so
                // codes "12" and "34" become "12,34". An empty table gives an empty string.
                foreach (XmlNode _card in _cards)
                {
                    _cardCodes += _card.Attributes["a"].Value + ",";
                }
                _cardCodes = _cardCodes.Trim(',');
                // Kept so the Card_My reply can pass the same ids to the card media screen.
                cardIds = _cardCodes;
                WCFManager.SentToCard_MyByIds(this, _cardCodes);
                break;

            case "Card_My":
                 GameBuyCardMediaStage _gameBuyCardMedia = UIManager.Change<GameBuyCardMediaStage>("GameBuyCardMediaStage",gameObject,true);
               // _selectedCode still holds the code that was clicked before the purchase.
               _gameBuyCardMedia.BuyCardBag(_selectedCode,cardIds);
                break;
        }
    }

    private void InitItemList(XmlNode xn)
    {
        int index = 0;
        foreach (XmlNode xi in xn)
        {
            //创建ListItem_GameMarket 1个
            //更换Icon
            //添加事件
            GameObject iconItem = (GameObject)GameObject.Instantiate(Resources.Load("Component/ListItem_GameMarket"));
            // Names are zero-padded for indexes 0 to 9, so index 4 is named "icon04".
            iconItem.name = "icon" + (index <= 9 ? "0" + index.ToString() : index.ToString());            
            index++;
            iconItem.transform.parent = Grid_Market.transform;
            iconItem.transform.localScale = new Vector3(1f, 1f, 1f);
            iconItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            ListItem_GameMarket item = iconItem.GetComponent<ListItem_GameMarket>();
            if (item != null)
            {
                item.SetInfo(xi.Attributes["a"].Value
                    , xi.Attributes["b"].Value
                    , xi.Attributes["c"].Value
                    , xi.Attributes["d"].Value
                    , Convert.ToInt32(xi.Attributes["e"].Value)
                    , xi.Attributes["f"].Value
                     , xi.Attributes["g"].Value
                    , Convert.ToInt32(xi.Attributes["h"].Value)
                    , Convert.ToInt32(xi.Attributes["i"].Value)
                    , Convert.ToInt32(xi.Attributes["j"].Value)
                    , xi.Attributes["k"].Value
                     , xi.Attributes["l"].Value == "1"
                     , Convert.ToInt64(xi.Attributes["m"].Value)
                    );
                // A row click passes its own parameters; the first one is stored as the selected
                // code.
                item.OnListItemClick += new ListItemClick(info_OnListItemClick);
            }
        }
        Grid_Market.Reposition();
        GameMask.DestoryMask();
    }

    private void info_OnListItemClick(params string[] paras)
    {
        _selectedCode = paras[0];
    }

    private void InitGoldLabelEdit()
    {
        // Each label is the localized caption, a colon, then the current value from
        // GameSystem.Self.
        Label_FriendCurrencyEdit.text = LanguageManager.GetLanguage("000,001") + ":" + GameSystem.Self.FriendShip.ToString();
        Label_GoldEdit.text = LanguageManager.GetLanguage("000,004") + ":" + GameSystem.Self.Gold.ToString();
        Label_WingEdit.text = LanguageManager.GetLanguage("000,003") + ":" + GameSystem.Self.Money.ToString();
    }
}
