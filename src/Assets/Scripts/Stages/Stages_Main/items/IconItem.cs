/*
 * One selectable face icon among siblings under the same parent; selecting one clears the others.
 * A click also reports this icon's Code through StoreFaceInfoEvent, and SetBgIcon gives the
 * background a frame by star level.
 */
using UnityEngine;

public class IconItem : MonoBehaviour
{
    public bool IsSelected;

    public event DelegateStoreFaceInfo StoreFaceInfoEvent;

    public event DelegateButtonSureClick SelectClick;

    public UISprite BgSprite;
    public UITexture IconTexture;
    public string Code = string.Empty;

    void Start()
    {
    }

    private void OnIconSelected(GameObject obj)
    {
        if (StoreFaceInfoEvent != null)
        {
            StoreFaceInfoEvent(Code);
        }
        // The reset covers the IconItems under the clicked object's parent. Only the one that was
        // selected is resized to the plain sprite.
        IconItem[] _iconItems = obj.transform.parent.GetComponentsInChildren<IconItem>();
        foreach (var icon in _iconItems)
        {
            icon.BgSprite.spriteName = "F0002";

            if (icon.IsSelected)
            {
                icon.BgSprite.MakePixelPerfect();
            }
            icon.IsSelected = false;
        }

        // The clicked object, not necessarily this component, becomes the selected icon with the
        // "01" background.
        IconItem _IconItem = obj.GetComponent<IconItem>();
        _IconItem.BgSprite.spriteName = "01";
        _IconItem.BgSprite.MakePixelPerfect();
        _IconItem.IsSelected = true;
    }

    /// <summary>
    /// Does the same reset as a click but selects this icon, and it raises no StoreFaceInfoEvent.
    /// </summary>
    public void RefreshSelectedState()
    {
        IconItem[] _iconItems = this.gameObject.transform.parent.GetComponentsInChildren<IconItem>();
        foreach (var icon in _iconItems)
        {
            icon.BgSprite.spriteName = "F0002";

            if (icon.IsSelected)
            {
                icon.BgSprite.MakePixelPerfect();
            }
            icon.IsSelected = false;
        }

        IconItem _IconItem = this.gameObject.GetComponent<IconItem>();
        _IconItem.BgSprite.spriteName = "01";
        _IconItem.BgSprite.MakePixelPerfect();
        _IconItem.IsSelected = true;
    }

    /// <summary>
    /// 设置icon背景
    /// </summary>
    /// <param name="starLevel"></param>
    public void SetBgIcon(string starLevel)
    {
        // Star levels "1" to "5" each map to one frame sprite; any other value leaves the
        // background unchanged.
        if (starLevel == "1")
        {
            this.BgSprite.spriteName = "F_userW";
        }
        else if (starLevel == "2")
        {
            this.BgSprite.spriteName = "F_userG";
        }
        else if (starLevel == "3")
        {
            this.BgSprite.spriteName = "F_userB";
        }
        else if (starLevel == "4")
        {
            this.BgSprite.spriteName = "F_userV";
        }
        else if (starLevel == "5")
        {
            this.BgSprite.spriteName = "F_userO";
        }
    }
}
