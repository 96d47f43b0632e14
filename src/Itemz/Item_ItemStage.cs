/*
 * A selectable row in an item list. setData builds a props head under the child "Parent" and fills
 * in name, quantity and description. Clicking the head opens the item info window with the stored
 * portrait, name and quality. IsSelected swaps the background sprite, and OnClickFunction keeps
 * one selected row among its siblings before raising OnClickEvent with the row's id.
 */
using UnityEngine;

public class Item_ItemStage : StageBase
{
    public UISprite Sprite_BgOuter;
    public UILabel Label_ItemName;
    public UILabel Label_ItemDescription;
    public UITexture Texture_ItemPortrait;

    private string itemCode;
    private HeadScript head;
    private string portrait;
    private string name;
    private string star;

    public event ListItemClick OnClickEvent;

    // Use this for initialization
    void Start()
    {
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_item"></param>
    public void setData(Item _item)
    {
        // The head goes under the child named "Parent", at a fixed offset to the left of the row.
        head = UIManager.InistateGameObject<HeadScript>("Component/Head"
                                                        , "IconItem"
                                                        , transform.Find("Parent")
                                                        , new Vector3(-318.9068f, 0, -1)
                                                        , Vector3.one);
        // Quality must be an integer string, because int.Parse throws otherwise.
        head.SetIconAndBorder(_item.ItemPortrait, int.Parse(_item.Quality), EnumHeadType.Props);
        head.GameObjectClickEvent += HeadClicked;

        Label_ItemName.text = _item.ItemName + " * " + _item.ItemQuantity;
        Label_ItemDescription.text = "[ffed8d]" + LanguageManager.GetLanguage("300,259") + "[-]" + _item.ItemDescripiton;

        itemCode = _item.ItemCode;
        portrait = _item.ItemPortrait;
        name = _item.ItemName;
        star = _item.Quality;
    }
    /// <summary>
    /// 头像点击
    /// </summary>
    /// <param name="obj"></param>
    private void HeadClicked(GameObject obj)
    {
        Window_ItemInfo _win = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
        // Portrait, name and quality are passed to the window in this order.
        _win.SetData(new string[]{ portrait,name,star});
    }

    private bool _isSelected;
    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (_isSelected)
            {
                this.Sprite_BgOuter.spriteName = "select_select";
            }
            else
            {
                this.Sprite_BgOuter.spriteName = "select_normal";
            }
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        // Clears the first selected sibling it finds and stops, so only one row stays selected as
        // long as at most one was selected before.
        Item_ItemStage[] _items = obj.transform.parent.GetComponentsInChildren<Item_ItemStage>();
        foreach (Item_ItemStage _item in _items)
        {
            if (_item.IsSelected)
            {
                _item.IsSelected = false;
                break;
            }
        }

        IsSelected = true;

        if (OnClickEvent != null)
        {
            // The id is the object name with "item" removed, so "item12" sends "12".
            OnClickEvent(new string[] { gameObject.name.Replace("item", string.Empty) });
        }
    }
}
