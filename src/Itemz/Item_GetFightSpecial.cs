/*
 * Shows one obtained item as an icon cell. The drop overload sets count, name and new-item marker,
 * then spawns a head, kit head or hero-soul prefab under this object according to the award type.
 * The sign-in overload does the same from string type codes and can also show a VIP logo. Both
 * create the icons through UIManager and keep the spawned head in Head, except in the hero-soul
 * and gold-sprite cases.
 */
using UnityEngine;

public class Item_GetFightSpecial : StageBase {

    public UILabel Label_Name;
    public UILabel Label_Nums;
    public UITexture Texture_New;
    public HeadScript Head;
    public UITexture Texture_Shard;
    public UITexture Textire_Vip;
    public ItemDropVO item;
    // Use this for initialization
    void Start () {
	
	}
    /// <summary>
    /// 战斗物品展示
    /// </summary>
    /// <param name="_item"></param>
    public void InitUI(ItemDropVO _item)
    {

        this.item = _item;
        // The count is shown only when it is neither empty nor "0"; a null count still shows, as a
        // bare "x".
        if (this.item.Nums != string.Empty && this.item.Nums != "0")
        {
            this.Label_Nums.gameObject.SetActive(true);
            this.Label_Nums.text = "[00ff00]x" + this.item.Nums + "[-]";
        }
        else
        {
            this.Label_Nums.gameObject.SetActive(false);
        }
        this.Label_Name.text = this.item.Name;
        this.Texture_New.gameObject.SetActive(this.item.IsNew);
        // Types other than the four handled here get no icon.
        if (this.item.Type == AwardTypeEnum.WuJiang)
        {
            string type = "Component/Head";
            string window = "IconItem";
            GameObject _currentWindow = base.gameObject;
            Vector3 _pos = new Vector3(0, 0, 0);
            Vector3 _scale = Vector3.one;

            this.Head = UIManager.InistateGameObject<HeadScript>(type, window, _currentWindow, _pos, _scale);
            // Hero heads draw their border from the star level.
            this.Head.SetIconAndBorder(this.item.Code, this.item.StarLev, EnumHeadType.Head);
        }
        else if (this.item.Type == AwardTypeEnum.Kit)
        {
            string type = "Component/KitHead";
            string window = "IconItem";
            GameObject _currentWindow = base.gameObject;
            Vector3 _pos = Vector3.zero;
            Vector3 _scale = Vector3.one;
            this.Head = UIManager.InistateGameObject<HeadScript>(type, window, _currentWindow, _pos, _scale);
            // Kit icons use the sprite name that AltasManager maps from the code.
            this.Head.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(this.item.Code);
        }
        else if (this.item.Type == AwardTypeEnum.HeroSoul)
        {
            string type = "Component/HeroSoul";
            string window = "IconItem";
            GameObject _currentWindow = base.gameObject;
            Vector3 _pos = Vector3.zero;
            Vector3 _scale = Vector3.one;
            // The hero-soul icon is a separate component and is not stored in Head.
            HeroSoul _head = UIManager.InistateGameObject<HeroSoul>(type, window, _currentWindow, _pos, _scale);
            _head.InitUI(this.item.Code);
        }
        else if (this.item.Type == AwardTypeEnum.Props)
        {
            string type = "Component/Head";
            string window = "IconItem";
            GameObject _currentWindow = base.gameObject;
            Vector3 _pos = Vector3.zero;
            Vector3 _scale = Vector3.one;

            this.Head = UIManager.InistateGameObject<HeadScript>(type, window, _currentWindow, _pos, _scale);
            // Items flagged IsWuhun use the hero head style plus the shard marker; other props use
            // the props style.
            if (this.item.IsWuhun)
            {
                this.Head.SetIconAndBorder(this.item.Code, this.item.StarLev, EnumHeadType.Head);
                this.Texture_Shard.gameObject.SetActive(true);
            }
            else
            {

                this.Head.SetIconAndBorder(this.item.Code, this.item.StarLev, EnumHeadType.Props);
            }
        }
    }

    public void InitUI(SignPrizeItem _item, bool _isWindowShow)
    {
        // _type must not be null, since the later branches call Equals on it.
        string _type = _item.Type;
        this.Textire_Vip.gameObject.SetActive(_item.IsShowVipLogo);
        // The logo texture is loaded from the VIP level whether or not the logo is shown.
        this.Textire_Vip.mainTexture = Resources.Load("Texture/SignVipLogo/SignVip_" + _item.VipLevelGet, typeof(Texture)) as Texture;
        // The amount appears only in window mode and only when positive; the name label is always
        // hidden in this overload.
        if (_item.Amount > 0 && _isWindowShow)
        {
            this.Label_Nums.gameObject.SetActive(true);
            this.Label_Nums.text = "[ffffff]x" + _item.Amount.ToString() + "[-]";
        }
        else
        {
            this.Label_Nums.gameObject.SetActive(false);
        }
        this.Label_Name.gameObject.SetActive(false);
        if (_type == "20000001" ||
            _type == "20000002" ||
            _type == "20000004")
        {
            // In window mode the icon is a language-atlas sprite added at native size and raised
            // slightly; otherwise it comes from the gold-sprite prefab, which uses "Icon_" names.
            if (_isWindowShow)
            {
                string _iconName = "IconW_" + _item.Code;
                UISprite _icon = NGUITools.AddSprite(this.gameObject, AltasManager.LanguageIconAltas, _iconName);
                _icon.MakePixelPerfect();
                _icon.gameObject.name = "Sprite_Icon";
                _icon.gameObject.transform.localPosition = new Vector3(0f, 9.42f, 0f);
            }
            else
            {
                Item_GoldSprite _head = UIManager.InistateGameObject<Item_GoldSprite>(
                    "Component/Item_GoldSprite",
                    "IconItem",
                    this.gameObject,
                    Vector3.zero,
                    Vector3.one);
                _head.InitUI(_item.Code);
            }
        }
        else if (_type.Equals("20000009"))
        {
            this.Head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", base.gameObject,
                                                                 Vector3.zero,
                                                                 Vector3.one);
            #region 调整takoutbox节点后修改此处代码
            //不能修改component里面的prefab，否则其他窗口还是会出现boxCollider偏心问题
            this.Head.GetComponent<BoxCollider>().center = new Vector3(0, 0, -50);
            #endregion

            // Quality drives the border here, where the drop overload uses StarLev.
            this.Head.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Head);
        }
        else if (_type.Equals("20000008"))
        {
            this.Head = UIManager.InistateGameObject<HeadScript>("Component/KitHead", "IconItem", base.gameObject, 
                                                                 Vector3.zero,
                                                                 Vector3.one);
            #region 调整takoutbox节点后修改此处代码
            //不能修改component里面的prefab，否则其他窗口还是会出现boxCollider偏心问题
            this.Head.GetComponent<BoxCollider>().center = new Vector3(0, 0, -50);
            #endregion
            this.Head.Sprite_Icon.spriteName = AltasManager.GetKitSpriteName(_item.Code);
        }
        else if (_type.Equals("20000003"))
        {
            this.Head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", base.gameObject, 
                                                                 Vector3.zero,
                                                                 Vector3.one);
            #region 调整takoutbox节点后修改此处代码
            //不能修改component里面的prefab，否则其他窗口还是会出现boxCollider偏心问题
            this.Head.GetComponent<BoxCollider>().center = new Vector3(0, 0, -50);
            #endregion
            // Follows the same shard rule as the drop overload.
            if (_item.IsWuhun)
            {
                this.Head.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Head);
                this.Texture_Shard.gameObject.SetActive(true);
            }
            else
            {

                this.Head.SetIconAndBorder(_item.Code, _item.Quality, EnumHeadType.Props);
            }

        }   
    }

}
