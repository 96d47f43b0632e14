/*
 * Shows one rebel entry read from an XML node's attributes and counts down its remaining time once
 * per second. SetInfo fills the labels, loads the portrait, colors the name and border by the "l"
 * attribute, and sets the remaining seconds from attribute "d" and the server time. Start
 * schedules UpdateTimeLabel every second. When the count reaches exactly zero, UpdateTimeLabel
 * destroys the row and repositions the parent grid. A value of -1 stops both the countdown and the
 * removal. Clicking raises OnListItemClick with the stored "a" attribute.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class ListItem_RebelsExplore : ListItemBase
{
    private DateTime currentDate = DateTime.MinValue;
    #region
    public event ListItemClick OnListItemClick = null;

    public UILabel Label_Name;
    public UILabel Label_RunTimeEdit;
    public UILabel Label_Lev;
    public UILabel Label_FightValue;
    public UILabel Label_FightRoundNum;
    public UILabel Label_Finder;
    public UILabel Label_LastAttack;
    public UISprite Sprite_IconOuterBorder;
    public UITexture Texture_Icon;

    private string _playerID;
    /// <summary>
    /// This holds the remaining seconds. A positive value counts down, zero removes the row on the
    /// next tick, and a negative value does nothing.
    /// </summary>
    private long date;

    #endregion

    private void Start()
    {
        currentDate = DateTime.Now;
        //刷新时间
        InvokeRepeating("UpdateTimeLabel", 1, 1);

    }

    private void UpdateTimeLabel()
    {
        // The value is decremented before it is shown, so a value of 5 displays the text for 4
        // seconds.
        if (date > 0)
        {
            date--;
            Label_RunTimeEdit.text = string.Format(LanguageManager.GetLanguage("100,101"), CommonUntils.GetRemainTimeString(date));
        }
        else
        {
            if (date == 0)
            {
                // The parent grid is fetched before DestroyImmediate because this object can no
                // longer be reached afterwards. Reposition then closes the gap the row leaves.
                UIGrid grid = gameObject.transform.parent.GetComponent<UIGrid>();
                DestroyImmediate(gameObject);
                grid.Reposition();
            }
        }
    }

    // 当前条目是否选中 
    bool _isSelected;
    /// <summary>
    /// Selection swaps the base class's Sprite_OutBg between the selected and normal sprite names.
    /// </summary>
    public bool IsSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
            if (_isSelected)
            {
                Sprite_OutBg.spriteName = "select_select";
            }
            else
            {
                Sprite_OutBg.spriteName = "select_normal";
            }
        }
    }

    void Update()
    {
        base.UpdateGifFrames();
    }

    public void SetInfo(XmlNode node)
    {
        //等级
        Label_Lev.text = LanguageManager.GetLanguage("300,018") + node.Attributes["b"].Value;
        //战力
        Label_FightValue.text = LanguageManager.GetLanguage("300,058") + ":" + string.Format("{0}/{1}", node.Attributes["h"].Value, node.Attributes["i"].Value);
        //战数
        Label_FightRoundNum.text = LanguageManager.GetLanguage("300,059") + ":" + node.Attributes["j"].Value;
        //发现人
        Label_Finder.text = LanguageManager.GetLanguage("300,060") + ":" + node.Attributes["f"].Value;
        //最后进攻
        Label_LastAttack.text = LanguageManager.GetLanguage("300,061") + ":" + node.Attributes["k"].Value;

        // On the "fenrolintv" platform the portrait is loaded through a coroutine. Every other
        // platform loads it through AssetBundleUntils.
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
            StartCoroutine(LoadHeadTexture(Texture_Icon, node.Attributes["e"].Value));
        else
            AssetBundleUntils.LoadHeadTexture(node.Attributes["e"].Value, Texture_Icon);

        _playerID = node.Attributes["a"].Value;
        // The difference from Server_TimSync is divided by 1000 to get seconds. For example, "d"
        // of 1,060,000 with Server_TimSync at 1,000,000 gives 60. The immediate UpdateTimeLabel
        // call fills the label without waiting for the first tick, and it already counts down
        // once.
        date = (Convert.ToInt64(node.Attributes["d"].Value) - GameSystem.Server_TimSync) / 1000;
        UpdateTimeLabel();
        //判断是否已被攻占还有时间  黄\蓝\紫\橙
        if (node.Attributes["h"].Value == "0")
        {
            date = -1;
            Label_RunTimeEdit.text = LanguageManager.GetLanguage("100,102");
        }
        string _coloro = string.Empty;
        // Values "2" through "5" each select a border sprite and an NGUI color tag, and anything
        // else falls back to white. For example, "3" turns the name into "[1eb1ff]" followed by
        // the name.
        switch (node.Attributes["l"].Value)
        {
            case "2":
                Sprite_IconOuterBorder.spriteName = "F_userG";
                _coloro = "[55e514]";
                break;
            case "3":
                Sprite_IconOuterBorder.spriteName = "F_userB";
                _coloro = "[1eb1ff]";
                break;
            case "4":
                Sprite_IconOuterBorder.spriteName = "F_userV";
                _coloro = "[c443ff]";

                break;
            case "5":
                Sprite_IconOuterBorder.spriteName = "F_userO";
                _coloro = "[ff6c00]";

                break;
            default:
                Sprite_IconOuterBorder.spriteName = "F_userW";
                _coloro = "[ffffff]";

                break;
        }
        Label_Name.text = string.Format("{0}{1}", _coloro, node.Attributes["c"].Value);

    }
    public override void Button_OnClick_Item()
    {
        base.Button_OnClick_Item();
        if (OnListItemClick != null)
        {
            // The stored "a" attribute is sent as a one-element array.
            OnListItemClick(new string[] { _playerID });
        }
    }
}
