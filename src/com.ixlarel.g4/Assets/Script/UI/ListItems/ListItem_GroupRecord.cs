/*
 * Fills one legion battle record row and reports the row's group ID on click. SetInfo stores the
 * ID, writes the labels, picks a win or loss icon and adds a legion logo. Button_OnClick_Item runs
 * the base click behaviour first and then raises OnIconClickEvent with that ID as a one-element
 * array.
 */
using System;
using UnityEngine;

public class ListItem_GroupRecord : ListItemBase
{
    /// <summary>
    /// 军团战胜败
    /// </summary>
    public UITexture Texture_WinOrLose;

    /// <summary>
    /// 军团名称
    /// </summary>
    public UILabel Label_GroupName;

    /// <summary>
    /// 军团等级
    /// </summary>
    public UILabel Label_GroupLevel;

    /// <summary>
    /// 胜率
    /// </summary>
    public UILabel Label_WinRate;

    /// <summary>
    /// 战斗场数
    /// </summary>
    public UILabel Label_BattleCount;

    /// <summary>
    /// 军团ID
    /// </summary>
    private string GroupID;

    public event ListItemClick OnIconClickEvent;

    // Use this for initialization
    private void Start()
    {
    }

    public void SetInfo(string groupid, string iconName, string groupName, string groupLevel, string winRate, string battleCount, string isWin)
    {
        GroupID = groupid;
        Label_GroupName.text = groupName;
        Label_GroupLevel.text = LanguageManager.GetLanguage("100,125") + ":" + groupLevel;
        Label_WinRate.text = LanguageManager.GetLanguage("300,019") + ":" + winRate;
        Label_BattleCount.text = LanguageManager.GetLanguage("100,126") + ":" + battleCount;
        // Only the exact string "1" counts as a win; any other value, including null or "0", shows
        // the loss icon.
        if (isWin == "1")
        {
            Texture_WinOrLose.mainTexture = Resources.Load<Texture>("Texture/icon/sheng");
        }
        else
        {
            Texture_WinOrLose.mainTexture = Resources.Load<Texture>("Texture/icon/bai");
        }
        // Convert.ToInt32 throws FormatException on a non-numeric level after the labels are
        // already set; a null level converts to 0.
        Item_LegionLogo _logo = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", gameObject, new Vector3(-256f, 86f, -10f), Vector3.one);
        _logo.InitUI(iconName, Convert.ToInt32(groupLevel));
    }

    public override void Button_OnClick_Item()
    {
        base.Button_OnClick_Item();
        if (OnIconClickEvent != null)
        {
            OnIconClickEvent(new string[] { GroupID });
        }
    }
}
