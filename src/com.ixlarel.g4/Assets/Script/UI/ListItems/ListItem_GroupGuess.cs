/*
 * Fills one group betting history row: it creates a legion logo inside the item, formats the name
 * and bet text through localized templates, and picks a result icon from the win-or-lose code.
 */
using UnityEngine;

public class ListItem_GroupGuess : ListItemBase
{
    //背景标题
    public UILabel Label_Name;

    //背景内容
    public UILabel Label_Content;

    //时间
    public UILabel Label_Date;

    //军团logo
    public UITexture Texture_Icon;

    //胜败状态
    public UITexture Texture_Result;

    // Use this for initialization
    private void Start()
    {
    }

    public void SetInfo(string iconName, string groupName, int groupLevel, string guessMoney, string winRate, string winorLose, string date)
    {
        Item_LegionLogo _logo = UIManager.InistateGameObject<Item_LegionLogo>("Component/Item_LegionLogo", "Item_JuntuanLogo", gameObject, new Vector3(-376.3f, 152.59f, -70f), Vector3.one);
        _logo.InitUI(iconName, groupLevel);
        // The localized strings serve as string.Format templates, taking groupName here and then
        // guessMoney and winRate as their arguments.
        Label_Name.text = string.Format(LanguageManager.GetLanguage("100,131"), groupName);
        Label_Content.text = string.Format(LanguageManager.GetLanguage("100,132"), guessMoney, winRate);
        Label_Date.text = LanguageManager.GetLanguage("100,160") + date;
        // "0" and "1" pick two fixed result icons; any other value, including null, falls to the
        // in-progress icon, and each branch resizes the texture to its image with
        // MakePixelPerfect.
        if (winorLose == "0")
        {
            Texture_Result.mainTexture = Resources.Load<Texture>("Texture/icon/taotai");
            Texture_Result.MakePixelPerfect();
        }
        else if (winorLose == "1")
        {
            Texture_Result.mainTexture = Resources.Load<Texture>("Texture/icon/jinji");
            Texture_Result.MakePixelPerfect();
        }
        else
        {
            //进行中
            Texture_Result.mainTexture = Resources.Load<Texture>("Texture/icon/Icon_onGoing");
            Texture_Result.MakePixelPerfect();
        }
    }
}
