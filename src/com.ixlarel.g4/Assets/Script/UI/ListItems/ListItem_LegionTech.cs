/*
 * Shows one legion technology entry and lets the player tick it. InitUI keeps the LegionTechVO and
 * fills the name, level, description, remaining uses, count and progress bar. Button_OnClick_Item
 * toggles the tick and the selection background, writes the tick state into that same VO's
 * IsChecked and passes the VO to ButtonSureClick listeners.
 */
using System;
using CommonTool.Xml;
using HutongGames.PlayMaker;
using UnityEngine;

public class ListItem_LegionTech : ListItemBase
{
    public UITexture Texture_Icon;
    public UITexture Texture_LVIcon;
    public UITexture Texture_TickIcon;
    public UISprite Sprite_ProcessValue;
    public UISprite Sprite_ProcessBg;
    public UILabel Label_Name;
    public UILabel Label_Lev;
    public UILabel Label_Process;
    public UILabel Label_Des;
    public UILabel Label_LeftTimes;
    public UILabel Label_TechLeftCount;
    public UILabel Label_Dummy;

    private LegionTechVO techData;

    /// <summary>
    /// 确定按钮事件
    /// </summary>
    public event DelegateSureClick ButtonSureClick;

    // Use this for initialization
    private void Start()
    {
    }

    public void InitUI(LegionTechVO _techItem)
    {
        techData = _techItem;
        Label_Name.text = "[ffc100]" + _techItem.Name;
        Label_Lev.text = _techItem.Lev;
        //技能等级       
        Label_Dummy.text = LanguageManager.GetLanguage("200,135") + ":";
        //技能信息       
        Label_Des.text = _techItem.Des;
        Label_LeftTimes.text = _techItem.LeftTimes.ToString();
        // One fixed tech code hides its level label and level icon; every other code shows them.
        Label_Lev.gameObject.SetActive(_techItem.Code != "43013000");
        Texture_LVIcon.gameObject.SetActive(_techItem.Code != "43013000");
        Label_TechLeftCount.text = LanguageManager.GetLanguage("300,281") + ":" + _techItem.TechLegionCurrent + "/" + _techItem.TechLegionMax;
        AssetBundleUntils.LoadLegionTechLogo(_techItem.IconCode, Texture_Icon);
        //等级经验
        if (_techItem.TotalProcess == 0)
        {
            // A TotalProcess of 0 hides the whole bar and its text, so the ratio below is never
            // computed with a zero divisor.
            Sprite_ProcessBg.gameObject.SetActive(false);
            Sprite_ProcessValue.gameObject.SetActive(false);
            Label_Process.gameObject.SetActive(false);
        }
        else
        {
            Single _process = Mathf.Min((Single)_techItem.CurrentProcess / _techItem.TotalProcess, 1f) * 245f;
            // The fill is the progress ratio capped at 1, e.g. 30 of 40 gives 0.75 and 50 of 40
            // gives 1; the cast to Single makes it a floating division.
            Sprite_ProcessValue.fillAmount = Mathf.Min((Single)_techItem.CurrentProcess / _techItem.TotalProcess, 1f);
            Label_Process.text = _techItem.CurrentProcess + "/" + _techItem.TotalProcess;
        }

    }

    public override void Button_OnClick_Item()
    {
        // An entry with no uses left ignores clicks entirely, so it can be neither ticked nor
        // unticked.
        if (techData.LeftTimes <= 0)
        {
            return;
        }
        if (Sprite_OutBg.spriteName == "select_normal")
        {
            Sprite_OutBg.spriteName = "select_select";
        }
        else
        {
            Sprite_OutBg.spriteName = "select_normal";
        }
        Texture_TickIcon.gameObject.SetActive(!Texture_TickIcon.gameObject.activeSelf);
        techData.IsChecked = Texture_TickIcon.gameObject.activeSelf;
        if (ButtonSureClick != null && techData != null)
        {
            ButtonSureClick(techData);
        }
    }

    public delegate void DelegateSureClick(LegionTechVO _vo);
}
