/*
 * Shows one legion member from an XML node and keeps a single selection among sibling rows.
 * SetData keeps the node, fills the name, position, level, reputation and offline text, sets
 * HasSentReward when attribute i is "1", and adds a head frame. SetPosition updates only the
 * position. A click deselects the siblings, selects this row and raises OnClickEvent with four
 * values.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class ListItem_NewLegionMember : MonoBehaviour
{
    public UISprite BgSprite;

    public UILabel Label_Name;

    public UILabel Label_Position;

    public UILabel Label_Level;

    public UILabel Label_Reputation;

    public UILabel Label_DayOffline;

    public UITexture Texture_HasDropIn;

    public GameObject ParentItem;

    /// <summary>
    /// Set by SetData and mirrored in the visibility of Texture_HasDropIn.
    /// </summary>
    public Boolean HasSentReward;

    public event ListItemClick OnClickEvent;

    /// <summary>
    /// The whole node is kept because OnClickFunction rereads attribute i at click time.
    /// </summary>
    private XmlNode data;

    private string playerID;

    private string position;

    private Boolean _isSelected;

    // Use this for initialization
    private void Start()
    {
    }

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
        data = _node;
        playerID = data.Attributes["a"].Value;
        Label_Name.text = data.Attributes["c"].Value;
        position = data.Attributes["e"].Value;
        // The position attribute is parsed to an int and turned into text by IntToPost;
        // non-numeric text throws.
        Label_Position.text = "[fee187]" + LanguageManager.GetLanguage("300,292") + "：[-]" + IntToPost(int.Parse(data.Attributes["e"].Value));
        Label_Level.text = "[fee187]" + LanguageManager.GetLanguage("100,014") + "：[-]" + data.Attributes["d"].Value;
        Label_Reputation.text = "[fee187]" + LanguageManager.GetLanguage("300,158") + "：[-]" + data.Attributes["j"].Value;
        Label_DayOffline.text = data.Attributes["f"].Value;
        HasSentReward = data.Attributes["i"].Value == "1";
        Texture_HasDropIn.gameObject.SetActive(HasSentReward);

        var _item = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", ParentItem, new Vector3(-72, 0, -1), Vector3.one);
        _item.SetHeadIcon(data.Attributes["b"].Value, data.Attributes["k"].Value, null);
    }

    /// <summary>
    /// Changes the stored position and label only; the node's attribute e keeps its old value.
    /// </summary>
    public void SetPosition(string _pos)
    {
        position = _pos;
        Label_Position.text = "[fee187]" + LanguageManager.GetLanguage("300,292") + "：[-]" + IntToPost(int.Parse(_pos));
    }

    private void OnClickFunction(GameObject obj)
    {
        ListItem_NewLegionMember[] items = obj.transform.parent.GetComponentsInChildren<ListItem_NewLegionMember>();
        foreach (ListItem_NewLegionMember info in items)
        {
            if (info.IsSelected)
            {
                info.IsSelected = false;
            }
        }
        IsSelected = true;
        if (OnClickEvent != null)
        {
            // Listeners get four strings in a fixed order: player ID, this row's object name,
            // attribute i from the node, and the current position code, which may differ from the
            // node after SetPosition.
            OnClickEvent(new string[] { playerID, gameObject.name, data.Attributes["i"].Value, position });
        }
    }

    /// <summary>
    /// Position codes 0, 1 and 2 map to three localized titles; any other number gives an empty
    /// string, leaving only the caption.
    /// </summary>
    private string IntToPost(int postInt)
    {
        switch (postInt)
        {
            case 0:
                return LanguageManager.GetLanguage("300,162");

            case 1:
                return LanguageManager.GetLanguage("300,164");

            case 2:
                return LanguageManager.GetLanguage("300,165");
            default:
                return string.Empty;
        }
    }
}
