/*
 * Selectable application row: a click deselects every sibling row under the same parent, selects
 * this one and raises OnClickEvent.
 */
using UnityEngine;


public class BJLegionApplicationItem : StageBase
{
    public UILabel LegionNameLabel;
    public UILabel LegionMasterLabel;
    public UILabel ApplicationTimeLabel;
    public UILabel LegionIntroLabel;
    public UISprite BgSprite;
    public Item_LegionLogo LegionLogo;
    public string Applicant; 

    private bool _isSelected;

    public event ListItemClick OnClickEvent;

    void Start ()
    {
    }

    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (_isSelected)
            {
                BgSprite.spriteName = "select_select";
            }
            else
            {
                BgSprite.spriteName = "select_normal";
            }
        }
    }

    void OnClickFunction(GameObject obj)
    {
        BJLegionApplicationItem[] items = obj.transform.parent.GetComponentsInChildren<BJLegionApplicationItem>();
        foreach (BJLegionApplicationItem item in items)
        {
            if (item.IsSelected)
            {
                item.IsSelected = false;
            }
        }
        IsSelected = true;

        if (OnClickEvent != null)
        {
            // The event gets the applicant and the object name minus its first six characters; for
            // example, ABCDEF17 gives 17, and a shorter name throws.
            OnClickEvent(new string[] { Applicant, base.name.Substring(6) });
        }
    }
}
