/*
 * Shows a reward window for one card: its name, its star count, and an icon whose prefab depends
 * on whether the card code starts with "800". CheckHerosGet requests card data; if
 * WCFManager.SentToCard_My returns false, it sends the Ids of the entries in CardPrizes as one
 * comma-separated string instead. Clicking Anchor plays a 0.3-second shrink tween, and its end
 * hides the window and raises ButtonClick. Back is overridden with an empty body, so the base back
 * handling does not run for this window.
 */
using UnityEngine;
using System;

public class Window_HeroPrize : StageBase, IUIEvent {
    public UILabel Label_HeroName;
    public UILabel Label_HeroNameTitle;
    public UILabel Label_HeroStarTitle;
    public UILabel Label_Title;
    public UILabel Label_Tips;
    public UILabel Label_Continue;
    public UISprite[] SpritesStar;

    public UIAnchor Anchor;

    public SystemCardPizeCollection CardPrizes = new SystemCardPizeCollection(1);

    private void Start() {
        if (LanguageManager.IsKorea) {
            for (int i = 0; i < SpritesStar.Length; i++) {
                // Each star moves 8 units right. The two-argument Vector3 constructor sets z to 0.
                SpritesStar[i].transform.localPosition = new Vector3(SpritesStar[i].transform.localPosition.x + 8, SpritesStar[i].transform.localPosition.y);
            }
        }	
    }

    public override void Back() {
        
    }

    public void CheckHerosGet() {
        if (!WCFManager.SentToCard_My(this)) {
            SystemCardPizeCollection cards = CardPrizes;
            int len = cards.Count;
            if (len > 0) {
                string codes = string.Empty;
                for (int i = 0; i < len; i++) {
                    CardPrize card = cards[i];
                    // The last Id gets no trailing comma. For example, Ids 5, 9 and 12 give
                    // "5,9,12".
                    if (i == (len - 1))
                        codes += card.Id;
                    else
                        codes += card.Id + ",";
                }
                if (codes != string.Empty) {
                    WCFManager.SentToCard_MyByIds(this, codes);
                }
            }
        }
    }

    void OnClickFunction(GameObject _sender) {
        switch (_sender.name) {
            case "Anchor":
                TweenScale scale = gameObject.GetComponent<TweenScale>();
                scale.Reset();
                scale.enabled = true;
                scale.from = new Vector3(1, 1, 1);
                scale.to = new Vector3(0, 0, 0);
                scale.duration = 0.3f;
                scale.Play(true);
                scale.onFinished = CloseWindow;
                break;
        }
    }

    private void CloseWindow(UITweener tween) {
        UIManager.HideWindow("Window_HeroPrizeGet");
        if (ButtonClick != null) ButtonClick();
    }

	/// <summary>
	/// Raised by CloseWindow right after the window is hidden.
	/// </summary>
	public event DelegateButtonSureClick ButtonClick;

    public void InitUI(string _heroName, int _heroStar, string _heroCode) {
        Label_Tips.text = LanguageManager.GetLanguage("000,007");
        Label_Continue.text = LanguageManager.GetLanguage("000,006");
        // An IndexOf result of 0 means the code starts with "800". For example, "800123" uses the
        // Head prefab, and any other code uses KitHead.
        if (_heroCode.IndexOf("800") == 0) {
            Label_HeroNameTitle.text = string.Format("{0}:", LanguageManager.GetLanguage("100,082"));
            Label_HeroStarTitle.text = string.Format("{0}:", LanguageManager.GetLanguage("100,083"));
            Label_Title.text = LanguageManager.GetLanguage("100,084");
            var _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", Anchor, new Vector3(-144.64f, 0, -30), Vector3.one);
            _head.CardCode = _heroCode;
            _head.SetIconAndBorder(_heroCode, 0, EnumHeadType.Head);
        } else {
            var _head = UIManager.InistateGameObject<HeadScript>("Component/KitHead", "IconItem", Anchor, new Vector3(-144.64f, 0, -30), Vector3.one);
            _head.CardCode = _heroCode;
            _head.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(_heroCode);
            Label_HeroNameTitle.text = string.Format("{0}:", LanguageManager.GetLanguage("100,085"));
            Label_HeroStarTitle.text = string.Format("{0}:", LanguageManager.GetLanguage("100,086"));
            Label_Title.text = LanguageManager.GetLanguage("100,087");
        }

        Label_HeroName.text = "[ffc821]" + _heroName + "[-]";
        for (int i = 0; i < SpritesStar.Length; i++) {
            // Star i is shown when i < _heroStar. For example, 3 shows indices 0, 1 and 2, while 0
            // or less hides every star.
            SpritesStar[i].gameObject.SetActive((_heroStar - 1) >= i);
        }
    }
}
