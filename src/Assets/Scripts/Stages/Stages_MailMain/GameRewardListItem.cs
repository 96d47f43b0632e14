/*
 * Builds one reward row and its icon from a RewardVO and opens a detail window when the icon is
 * clicked. InitUI picks the icon prefab and text colours by the reward's Type code. It wires the
 * icon's click to HeroItem_Click, KitItem_Click or Props_Click, and those handlers read the code
 * back from the clicked Item_CardBase.
 */
using UnityEngine;
using CellBals;

public class GameRewardListItem : ListItemBase
{

    public UITexture Texture_Shader;
    public UILabel Label_Date;
    public UILabel Label_Content;

    void Start()
    {
    }

    public void InitUI(RewardVO _item)
    {
        string typeStr = _item.Type;
        // Each branch adds its icon as a child named "IconItem" at the same local position. A Type
        // that is not listed sets neither text nor icon, but the date is still written.
        switch (typeStr)
        {
            case "20000009":
                // Text uses NGUI colour tags: [rrggbb] starts a colour and [-] ends it, so here
                // the name shows in orange.
                this.Label_Content.text = string.Format("{0}: [ff7800]{1}[-]", _item.Des, _item.Name);

                HeadScript _headScript = UIManager.InistateGameObject<HeadScript>("Component/Head",
                    "IconItem",
                    this.gameObject,
                    new Vector3(-378.77f, 150.74f, -50),
                    Vector3.one);
                _headScript.CardCode = _item.Code;
                _headScript.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Head);
                _headScript.GameObjectClickEvent += HeroItem_Click;
                break;
            case "20000008":
                this.Label_Content.text = string.Format("{0}: [ff7800]{1}[-]", _item.Des, _item.Name);

                HeadScript _kitHeadScript = UIManager.InistateGameObject<HeadScript>("Component/KitHead",
                    "IconItem",
                    this.gameObject,
                    new Vector3(-378.77f, 150.74f, -50),
                    Vector3.one);
                _kitHeadScript.CardCode = _item.Code;
                _kitHeadScript.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(_item.Code);
                _kitHeadScript.GameObjectClickEvent += KitItem_Click;
                break;
            case "20000001":
            case "20000002":
            case "20000004":
            case "20000012":
                // These types also show a count, e.g. Des "Reward", Name "Gold" and RewardNum 100
                // give "Reward: [69c8ff]Gold[-] [ffc600]×100[-]".
                this.Label_Content.text = string.Format("{0}: [69c8ff]{1}[-] [ffc600]×{2}[-]", _item.Des, _item.Name, _item.RewardNum);


                Item_GoldSprite _item_goldSprite = UIManager.InistateGameObject<Item_GoldSprite>("Component/Item_GoldSprite",
                    "IconItem",
                    this.gameObject,
                    new Vector3(-378.77f, 150.74f, -50),
                    Vector3.one);
                // The gold sprite chooses its image from the type code itself.
                _item_goldSprite.InitUI(typeStr);

                break;
            case "20000003":
                this.Label_Content.text = string.Format("{0}: [69c8ff]{1}[-] [ffc600]×{2}[-]", _item.Des, _item.Name, _item.RewardNum);

                HeadScript _WuhunheadScript = UIManager.InistateGameObject<HeadScript>("Component/Head",
                    "IconItem",
                    this.gameObject,
                    new Vector3(-378.77f, 150.74f, -50),
                    Vector3.one);
                // Type 20000003 covers two cases. A soul card shows the overlay texture and opens
                // the card stage. Anything else is a prop that keeps its name and star level on
                // the icon, so Props_Click can pass them on.
                if (_item.IsWuhun)//是武魂
                {
                    //武魂卡牌
                    Texture_Shader.gameObject.SetActive(true);
                    _WuhunheadScript.CardCode = _item.Code;
                    _WuhunheadScript.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Head);
                    _WuhunheadScript.GameObjectClickEvent += HeroItem_Click;
                }
                else
                {
                    //道具
                    Texture_Shader.gameObject.SetActive(false);
                    _WuhunheadScript.CardCode = _item.Code;
                    _WuhunheadScript.CardName = _item.Name;
                    _WuhunheadScript.StarLev = _item.Quality;
                    _WuhunheadScript.GameObjectClickEvent += Props_Click;
                    _WuhunheadScript.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Props);
                }
                break;
        }

        this.Label_Date.text = _item.Date;
    }

    private void HeroItem_Click(GameObject _sender)
    {
        Item_CardBase _item = _sender.GetComponent<Item_CardBase>();
        if (null == _item) return;
        string _cardCode = _item.CardCode;

        // Icons without a card code open nothing. The card stage is parented to the object named
        // "GameAwardListStage" and placed at z -300, in front of the list. Its return button hides
        // it again.
        if (!string.IsNullOrEmpty(_cardCode))
        {
            GameObject obj = GameObject.Find("GameAwardListStage");
            CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", obj, UIManager.ResourcesPath.Stages.ToString());
            cardStage.CardCode = _cardCode;
            cardStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            cardStage.ButtonReturnClick += delegate()
            {
                UIManager.HideWindow("CardStage", obj);
            };
        }
    }

    private void KitItem_Click(GameObject _sender)
    {
        Item_CardBase _item = _sender.GetComponent<Item_CardBase>();
        if (null == _item) return;
        string _cardCode = _item.CardCode;

        if (!string.IsNullOrEmpty(_cardCode))
        {
            GameObject obj = GameObject.Find("GameAwardListStage");
            // Same flow as HeroItem_Click, but it opens the card kit stage.
            CardKitStage cardKitStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", obj, UIManager.ResourcesPath.Stages.ToString());
            cardKitStage.CardCode = _cardCode;
            cardKitStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            cardKitStage.ButtonReturnClick += delegate()
            {
                UIManager.HideWindow("CardKitStage", obj);
            };
        }
    }

    //props
    private void Props_Click(GameObject _sender)
    {
        Item_CardBase _item = _sender.GetComponent<Item_CardBase>();
        if (null == _item) return;
        // Opens the item info window at z -400 with the code, name and star level stored on the
        // icon.
        Window_ItemInfo _Window_ItemInfo = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
        _Window_ItemInfo.gameObject.transform.localPosition = new Vector3(0, 0, -400);
        _Window_ItemInfo.SetData(new string[] { _item.CardCode, _item.CardName, _item.StarLev.ToString() });
    }
}
