/*
 * Shows one legion in a join list from an XML node and keeps a single selection among its
 * siblings. SetData fills the labels and logo from attributes and stores the legion code.
 * OnClickFunction clears IsSelected on every sibling item, selects this one and raises
 * OnClickEvent with the legion code.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class ListItem_NewLegionApplyFor : MonoBehaviour
{
    public UISprite BgSprite;

    public UILabel Label_LegionName;

    public UILabel Label_LegionMaster;

    public UILabel Label_LegionLevel;

    public UILabel Label_LegionMemberNum;

    public UILabel Label_LegionSlogan;

    public Item_LegionLogo LegionLogo;

    public event ListItemClick OnClickEvent;

    private string legionCode;

    private Boolean _isSelected;

    // Use this for initialization
    private void Start()
    {
    }

    /// <summary>
    /// Setting the flag also swaps the background sprite, so the selection state and its look stay
    /// in step.
    /// </summary>
    public Boolean IsSelected
    {
        get
        {
            return _isSelected;
        }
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

    public void SetData(XmlNode _node)
    {
        legionCode = _node.Attributes["a"].Value;
        Label_LegionName.text = _node.Attributes["d"].Value;
        Label_LegionMaster.text = "[fee187]" + LanguageManager.GetLanguage("200,159") + "：[-]" + _node.Attributes["e"].Value;
        Label_LegionLevel.text = "[fee187]" + LanguageManager.GetLanguage("100,125") + "：[-]" + _node.Attributes["f"].Value;
        // The member count is shown as attribute h over attribute i, e.g. 12/30.
        Label_LegionMemberNum.text = "[fee187]" + LanguageManager.GetLanguage("300,290") + "：[-]" + _node.Attributes["h"].Value + "/" + _node.Attributes["i"].Value;
        Label_LegionSlogan.text = "[fee187]" + LanguageManager.GetLanguage("300,144") + "：[-]" + _node.Attributes["g"].Value;
        // int.Parse on attribute f throws on non-numeric text, and by then the labels are already
        // filled.
        LegionLogo.InitUI(_node.Attributes["b"].Value, int.Parse(_node.Attributes["f"].Value));
    }

    private void OnClickFunction(GameObject obj)
    {
        // Siblings are found through the clicked object's parent, so all rows must share one
        // parent; by default GetComponentsInChildren returns only active items.
        ListItem_NewLegionApplyFor[] items = obj.transform.parent.GetComponentsInChildren<ListItem_NewLegionApplyFor>();
        foreach (ListItem_NewLegionApplyFor info in items)
        {
            if (info.IsSelected)
            {
                info.IsSelected = false;
            }
        }
        IsSelected = true;
        if (OnClickEvent != null)
        {
            OnClickEvent(new string[] { legionCode });
        }
    }
}
