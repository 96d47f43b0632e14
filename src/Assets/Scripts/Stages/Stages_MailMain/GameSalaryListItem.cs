/*
 * Fills one salary task row from a SalaryVO. It sets an icon chosen by the IconCode prefix, the
 * title, the progress, the description and a finished or ongoing state image. Hero and kit icons
 * are wired to click handlers that open the card or card kit stage under the object named
 * "GameSalaryStage"; other icons are plain images.
 */
using UnityEngine;

public class GameSalaryListItem : MonoBehaviour
{
    public UILabel Label_Title;
    public UILabel Label_Progress;
    public UILabel Label_Content;
    public UITexture Sprite_State;

    void Start()
    {

    }

    public void InitUI(SalaryVO _item)
    {
        // The first three characters pick the icon, e.g. "800123" gives a hero head and "820301" a
        // card kit; any other prefix loads a prop image. A code shorter than three characters
        // throws.
        string _itemHead = _item.IconCode.Substring(0, 3);
        if (_itemHead == "800")
        {
            HeadScript _headScript = UIManager.InistateGameObject<HeadScript>("Component/Head",
            "IconItem",
            this.gameObject,
            new Vector3(-378.77f, 150.74f, -50),
            Vector3.one);
            _headScript.CardCode = _item.IconCode;
            AssetBundleUntils.LoadHeadTexture(_item.IconCode, _headScript.Texture_Icon);
            _headScript.GameObjectClickEvent += HeroItem_Click;
        }
        else if (_itemHead == "820")//卡包
        {
            HeadScript _headScript = UIManager.InistateGameObject<HeadScript>("Component/KitHead",
            "IconItem",
            this.gameObject,
            new Vector3(-378.77f, 150.74f, -50),
            Vector3.one);
            _headScript.CardCode = _item.IconCode;
            _headScript.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(_item.IconCode);
            _headScript.GameObjectClickEvent += KitItem_Click;
        }
        else
        {

            Item_Gold _itemGold = UIManager.InistateGameObject<Item_Gold>("Component/Item_Gold",
            "IconItem",
            this.gameObject,
            new Vector3(-378.77f, 150.74f, -50),
            Vector3.one);
            // Loads Texture/Icon_Props/Icon_<code> from Resources and sizes the icon to the
            // texture's own pixels.
            _itemGold.Texture_Icon.mainTexture = Resources.Load("Texture/Icon_Props/Icon_" + _item.IconCode, typeof(Texture)) as Texture;
            _itemGold.Texture_Icon.MakePixelPerfect();
        }

        this.Label_Title.text = _item.Name;
        // The language text is placed in front of "{0}/{1}", e.g. 2 of 5 done shows the prefix and
        // then "2/5".
        this.Label_Progress.text = string.Format(LanguageManager.GetLanguage("300,045") + "{0}/{1}", _item.CurrentFinishNum, _item.NeedFinishNum);
        this.Label_Content.text = _item.Des;
        // The state image is always shown; only its texture depends on IsFinish.
        Sprite_State.gameObject.SetActive(true);
        if (_item.IsFinish)
        {
            Sprite_State.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "yiwancheng");
        }
        else
        {
            Sprite_State.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "Icon_onGoing");
        }
    }




    private void HeroItem_Click(GameObject _sender)
    {
        Item_CardBase _item = _sender.GetComponent<Item_CardBase>();
        if (null == _item) return;
        string _cardCode = _item.CardCode;

        // An empty card code opens nothing. Otherwise the stage is placed at z -300, and its
        // return button hides it under the same parent.
        if (!string.IsNullOrEmpty(_cardCode))
        {
            GameObject obj = GameObject.Find("GameSalaryStage");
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
            GameObject obj = GameObject.Find("GameSalaryStage");
            // Same flow as HeroItem_Click, but for card kits.
            CardKitStage cardKitStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", obj, UIManager.ResourcesPath.Stages.ToString());
            cardKitStage.CardCode = _cardCode;
            cardKitStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
            cardKitStage.ButtonReturnClick += delegate()
            {
                UIManager.HideWindow("CardKitStage", obj);
            };
        }
    }
}
