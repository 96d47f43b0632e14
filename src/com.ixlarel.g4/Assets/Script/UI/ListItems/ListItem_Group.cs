using System;
using UnityEngine;

/// <summary>
/// List row for one legion; SetInfo fills the labels and adds a logo under the first child.
/// </summary>
public class ListItem_Group : ListItemBase
{
    /// <summary>
    /// BJ名称
    /// </summary>
    public UILabel Label_BJ;

    /// <summary>
    /// 军团名称
    /// </summary>
    public UILabel Label_GroupName;

    /// <summary>
    /// 军团等级
    /// </summary>
    public UILabel Label_GroupLevel;

    /// <summary>
    /// 成员人数
    /// </summary>
    public UILabel Label_PlayerCount; 

    /// <summary>
    /// 军团ID
    /// </summary>
    public string GroupID;

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// 设置军团信息
    /// </summary>
    /// <param name="groupID"></param>
    /// <param name="iconName"></param>
    /// <param name="groupName"></param>
    /// <param name="groupLevel"></param>
    /// <param name="playerCount"></param>
    /// <param name="bjName"></param>
    public void SetInfo(string groupID, string iconName, string groupName, string groupLevel, string playerCount, string bjName)
    {
        GroupID = groupID;
        Label_BJ.text = LanguageManager.GetLanguage("100,114") + ":" + bjName;
        Label_GroupName.text = groupName;
        Label_GroupLevel.text = LanguageManager.GetLanguage("100,125") + ":" + groupLevel;
        Label_PlayerCount.text = LanguageManager.GetLanguage("100,119") + ":" + playerCount;
        // The logo is parented to the first child, so the row prefab must have at least one child.
        Item_LegionLogo _logo = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", gameObject.transform.GetChild(0).gameObject, new Vector3(-136f, 153f, -10f), Vector3.one);
        // groupLevel must be a whole number; non-numeric text throws FormatException, and null
        // converts to 0.
        _logo.InitUI(iconName, Convert.ToInt32(groupLevel));
    }
}
