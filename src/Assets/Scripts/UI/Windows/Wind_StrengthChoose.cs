/*
 * Filter and sort chooser for hero lists. Start fills the label texts from LanguageManager and, in
 * star-hero upgrade mode, changes the star buttons. Each click goes through OnClickFunction, which
 * writes the choice into static StrengthManager state: FilterType flags, FilterValues slot 0 for
 * star, slot 1 for country or property, or OrderValue for sorting. In single mode a choice
 * replaces FilterType, and in multiple mode flags are combined. Except for ReturnButton with a
 * listener, every click, including an unmatched name, raises ButtonClick and then hides the
 * window.
 */
using UnityEngine;

public class Wind_StrengthChoose : StageBase, IUIEvent //筛选界面
{
    #region    ------------------------------成员变量------------------------------



    /// <summary>
    /// Backing field for CanFilterMultiple. It is false by default, so each choice replaces the
    /// whole filter unless a caller sets it true.
    /// </summary>
    protected bool _canFilterMultiple;


    /// <summary>
    /// Optional labels. InitLabel null-checks every one of them, so a prefab may leave any of them
    /// unassigned.
    /// </summary>
    public UILabel AllLabel;
    //筛选--------------------
    public UILabel QunLabel;
    public UILabel ShuLabel;
    public UILabel WeiLabel;
    public UILabel WuLabel;
    public UILabel Attack1Label;
    public UILabel Attack2Label;
    public UILabel Blood1Label;
    public UILabel Blood2Label;
    public UILabel Orders1Label;
    public UILabel Orders2Label;
    public UILabel Strength1Label;
    public UILabel Strength2Label;
    public UILabel Star1Label;
    public UILabel Star2Label;
    public UILabel Star3Label;
    public UILabel Star4Label;
    public UILabel Star5Label;
    public UILabel DiLabel;
    public UILabel FengLabel;
    public UILabel HuoLabel;
    public UILabel ShuiLabel;
    public UILabel StarOrder1Label;
    public UILabel StarOrder2Label;

    //是否是有关英雄升级下的

    public bool IsHeroUpdateRelated = false;
    #endregion

    #region    ------------------------------成员方法---------------------------------
    /// <summary>
    /// Raised after a filter, sort or unmatched click has updated StrengthManager, and before the
    /// window hides.
    /// </summary>
    public event DelegateButtonSureClick ButtonClick;
    /// <summary>
    /// When set, ReturnButton hides the window and raises only this event. When it is null,
    /// ReturnButton falls through to ButtonClick like the other buttons.
    /// </summary>
    public event DelegateButtonSureClick ReturnButtonClick;

    public bool CanFilterMultiple
    {
        get { return _canFilterMultiple; }
        set { _canFilterMultiple = value; }
    }

    // Use this for initialization
    void Start()
    {
        InitLabel();
        InitObj();
    }

    private void InitObj()
    {
        // Runs once from Start, so IsHeroUpdateRelated must already be true by then. Both
        // conditions must hold, otherwise the five star buttons keep their layout. The star
        // buttons must exist and be active, since GameObject.Find returns null for inactive
        // objects.
        if (GameObject.Find("Win_StarHero") != null && IsHeroUpdateRelated)
        {
            GameObject.Find("Star1Button").gameObject.SetActive(false);
            GameObject.Find("Star2Button").gameObject.SetActive(false);
            GameObject.Find("Star3Button").gameObject.SetActive(false);
            // With buttons 1 to 3 hidden, the 4 and 5 star buttons move to fixed local positions
            // that share the same y and z.
            GameObject.Find("Star4Button").gameObject.transform.localPosition = new Vector3(-37.473f, 124.8847f, -1.00008f);
            GameObject.Find("Star5Button").gameObject.transform.localPosition = new Vector3(121.165f, 124.8847f, -1.00008f);
        }
    }
    /// <summary>
    /// 为筛选界面的控件设置文本
    /// </summary>
    private void InitLabel()
    {
        if (AllLabel != null)
        {
            AllLabel.text = LanguageManager.GetLanguage("100,042");
        }
        if (QunLabel != null)
        {
            QunLabel.text = LanguageManager.GetLanguage("100,043");
        }
        if (ShuLabel != null)
        {
            ShuLabel.text = LanguageManager.GetLanguage("100,044");
        }
        if (WeiLabel != null)
        {
            WeiLabel.text = LanguageManager.GetLanguage("100,045");
        }
        if (WuLabel != null)
        {
            WuLabel.text = LanguageManager.GetLanguage("100,046");
        }
        if (Attack1Label != null)
        {
            // Sort texts use '$' as a line break marker. Replacing it with '\n' lets these labels
            // span two lines, while filter texts are used as returned.
            Attack1Label.text = LanguageManager.GetLanguage("100,047").Replace("$", "\n");
        }
        if (Attack2Label != null)
        {
            Attack2Label.text = LanguageManager.GetLanguage("100,048").Replace("$", "\n");
        }
        if (Blood1Label != null)
        {
            Blood1Label.text = LanguageManager.GetLanguage("100,049").Replace("$", "\n");
        }
        if (Blood2Label != null)
        {
            Blood2Label.text = LanguageManager.GetLanguage("100,050").Replace("$", "\n");
        }
        if (Orders1Label != null)
        {
            Orders1Label.text = LanguageManager.GetLanguage("100,051").Replace("$", "\n");
        }
        if (Orders2Label != null)
        {
            Orders2Label.text = LanguageManager.GetLanguage("100,052").Replace("$", "\n");
        }
        if (Strength1Label != null)
        {
            Strength1Label.text = LanguageManager.GetLanguage("100,053").Replace("$", "\n");
        }
        if (Strength2Label != null)
        {
            Strength2Label.text = LanguageManager.GetLanguage("100,054").Replace("$", "\n");
        }
        if (Star1Label != null)
        {
            Star1Label.text = LanguageManager.GetLanguage("100,055");
        }
        if (Star2Label != null)
        {
            Star2Label.text = LanguageManager.GetLanguage("100,056");
        }
        if (Star3Label != null)
        {
            Star3Label.text = LanguageManager.GetLanguage("100,057");
        }
        if (Star4Label != null)
        {
            Star4Label.text = LanguageManager.GetLanguage("100,058");
        }
        if (Star5Label != null)
        {
            Star5Label.text = LanguageManager.GetLanguage("100,059");
        }
        if (DiLabel != null)
        {
            DiLabel.text = LanguageManager.GetLanguage("100,060");
        }
        if (FengLabel != null)
        {
            FengLabel.text = LanguageManager.GetLanguage("100,061");
        }
        if (HuoLabel != null)
        {
            HuoLabel.text = LanguageManager.GetLanguage("100,062");
        }
        if (ShuiLabel != null)
        {
            ShuiLabel.text = LanguageManager.GetLanguage("100,063");
        }
        if (StarOrder1Label != null)
        {
            StarOrder1Label.text = LanguageManager.GetLanguage("100,064").Replace("$", "\n");
        }
        if (StarOrder2Label != null)
        {
            StarOrder2Label.text = LanguageManager.GetLanguage("100,065").Replace("$", "\n");
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    public override void Back()
    {
    }

    /// <summary>
    /// 筛选界面上面的按钮
    /// </summary>
    /// <param name="obj"></param>

    private void OnClickFunction(GameObject obj)
    {
        // Dispatch on the clicked object's name. Names not listed change no filter state but still
        // reach ButtonClick and the hide below.
        switch (obj.name)
        {

            case "ReturnButton":
                // The early return skips ButtonClick, so a return never counts as a filter choice.
                if (ReturnButtonClick != null)
                {
                    UIManager.HideWindow(gameObject.name);
                    ReturnButtonClick();
                    return;
                }
                break;
            case "AllButton1":
                // In multiple mode, All clears only the star flag: the XOR runs only after the AND
                // test finds the bit, so it can remove it but never set it. In single mode it
                // drops every filter. Example: FilterStar|FilterCountry becomes FilterCountry.
                if (CanFilterMultiple)
                {
                    if ((StrengthManager.FilterType & EnumFilterType.FilterStar) == EnumFilterType.FilterStar)
                        StrengthManager.FilterType ^= EnumFilterType.FilterStar;

                }
                else
                {
                    StrengthManager.FilterType = EnumFilterType.None;
                }

                // Star values live in slot 0, and an empty string there means no star value.
                StrengthManager.FilterValues[0] = string.Empty;
                break;
            case "AllButton2":
                if (CanFilterMultiple)
                {
                    if ((StrengthManager.FilterType & EnumFilterType.FilterCountry) == EnumFilterType.FilterCountry)
                        StrengthManager.FilterType ^= EnumFilterType.FilterCountry;

                }
                else
                {
                    StrengthManager.FilterType = EnumFilterType.None;
                }

                // Country values live in slot 1.
                StrengthManager.FilterValues[1] = string.Empty;
                break;
            case "AllButton3":
                if (CanFilterMultiple)
                {
                    if ((StrengthManager.FilterType & EnumFilterType.FilterProperty) == EnumFilterType.FilterProperty)
                        StrengthManager.FilterType ^= EnumFilterType.FilterProperty;
                }
                else
                {
                    StrengthManager.FilterType = EnumFilterType.None;
                }

                // Property values share slot 1 with country values, so clearing it here also
                // clears any country value.
                StrengthManager.FilterValues[1] = string.Empty;
                break;
            case "QunButton":
                // Multiple mode ORs the country flag into the existing flags, while single mode
                // replaces all flags with it.
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterCountry;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterCountry;

                // The id is stored in slot 1 as its decimal string.
                StrengthManager.FilterValues[1] = 70000004.ToString();
                break;
            case "ShuButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterCountry;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterCountry;

                StrengthManager.FilterValues[1] = 70000001.ToString();

                break;
            case "WeiButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterCountry;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterCountry;

                StrengthManager.FilterValues[1] = 70000003.ToString();
                break;
            case "WuButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterCountry;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterCountry;

                StrengthManager.FilterValues[1] = 70000002.ToString();
                break;
            case "DiButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterProperty;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterProperty;

                // Property buttons write to slot 1 as country buttons do, so whichever of the two
                // is clicked later holds the value.
                StrengthManager.FilterValues[1] = 70010004.ToString();
                break;
            case "FengButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterProperty;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterProperty;

                StrengthManager.FilterValues[1] = 70010003.ToString();
                break;
            case "HuoButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterProperty;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterProperty;

                StrengthManager.FilterValues[1] = 70010001.ToString();
                break;
            case "ShuiButton":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterProperty;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterProperty;

                StrengthManager.FilterValues[1] = 70010002.ToString();
                break;
            case "Star1Button":
                // Same pattern as the country buttons, but with the star flag.
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterStar;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterStar;

                // The star count is stored as text in slot 0.
                StrengthManager.FilterValues[0] = "1";
                break;
            case "Star2Button":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterStar;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterStar;

                StrengthManager.FilterValues[0] = "2";
                break;
            case "Star3Button":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterStar;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterStar;

                StrengthManager.FilterValues[0] = "3";
                break;
            case "Star4Button":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterStar;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterStar;

                StrengthManager.FilterValues[0] = "4";
                break;
            case "Star5Button":
                if (CanFilterMultiple)
                    StrengthManager.FilterType |= EnumFilterType.FilterStar;
                else
                    StrengthManager.FilterType = EnumFilterType.FilterStar;


                StrengthManager.FilterValues[0] = "5";
                break;
            case "Attack1Button":
            case "Attack2Button":
            case "Blood1Button":
            case "Blood2Button":
            case "Orders1Button":
            case "Orders2Button":
            case "Strength1Button":
            case "Strength2Button":
            case "StarOrder1Button":
            case "StarOrder2Button":
                // Sort buttons store the clicked button's own name as OrderValue and leave
                // FilterType and FilterValues untouched.
                StrengthManager.OrderValue = obj.name;
                break;
        }
        Debug.Log(StrengthManager.FilterType.ToString());

        // Listeners run while the window is still shown and can read the updated StrengthManager
        // state.
        if (ButtonClick != null)
        {
            ButtonClick();
        }

        // Cleared on every click that reaches this point, so the upgrade flag does not carry over
        // to the next setup of this instance.
        IsHeroUpdateRelated = false;
        UIManager.HideWindow(gameObject.name);
    }
    #endregion
}
