/*
 * Lets a player contribute to legion technologies with one of three payment options: coin (type
 * 0), small gold (1) or large gold (2). InitUI joins the tech codes into a comma-separated string,
 * sets fixed labels and requests contribution info. The reply is split into one six-field row per
 * type in dict, and the selected row fills the gain and cost labels. Clicking an item switches
 * contributeType and the selection mark; Btn_Contribute sends that type. A successful reply raises
 * ButtonSureClick with two reply values and hides the window. OnWCF offers a recharge when money
 * runs short and passes other errors to the base handler.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Window_LegionContrubution : StageBase {
    public delegate void ButtonOnClick(params string[] _param);

    /// <summary>
    /// Invoked by ContributeSucess with values 2 and 3 of the Guild_Group_Contribute reply.
    /// </summary>
    public ButtonOnClick ButtonSureClick;
    #region UI Object
    public UILabel Label_MyCoin, Label_MyGold;
    public UILabel Label_CoinNum,     Label_SmallGoldNum,       Label_LargeGoldNum;
    public UILabel Label_CoinName,    Label_SmallGoldName,      Label_LargeGoldName;
    public UILabel Label_TechPromote, Label_GainPrestige,       Label_GainContribution;
    public UILabel Label_GainLegionProperty,      Label_LegionWeiwang;
    public UILabel Label_CostSum;
    public UILabel Label_BtnLeft, Label_BtnRight;
    public UITexture Sprite_SelectMark;
    public UITexture Texture_TechPromote, Texture_CostSum, IconCostType;
    #endregion

    /// <summary>
    /// Serves both as the key into dict and as the _type sent with the contribution.
    /// </summary>
    private int contributeType = 0;
    private string techCode = string.Empty;

    void Start() {
    }

    /// <summary>
    /// Maps each type to one row: tech promote, prestige, contribution, legion property, weiwang,
    /// cost. SetGainContent reads it, so it must be filled by the info reply first.
    /// </summary>
    private Dictionary<int, string[]> dict = new Dictionary<int,string[]>();

    public void InitUI(List<LegionTechVO> _list) {
        // Joins codes with commas and no trailing comma. For example, codes A, B and C give
        // "A,B,C".
        for (int i = 0; i < _list.Count; i++) {
            techCode += _list[i].Code;
            if (i < _list.Count - 1) {
                techCode += ",";
            }
        }
        Debug.Log("techCode: " + techCode);
        Label_CoinName.text = "[ffc100]" + LanguageManager.GetLanguage("000,004");
        Label_SmallGoldName.text = "[ffc100]" + LanguageManager.GetLanguage("000,003");
        Label_LargeGoldName.text = "[ffc100]" + LanguageManager.GetLanguage("000,003");
        Label_BtnLeft.text = LanguageManager.GetLanguage("300,150");
        Label_BtnRight.text = LanguageManager.GetLanguage("200,093");
        // The selection mark starts at the coin position to match the initial contributeType of 0.
        Sprite_SelectMark.transform.localPosition = new Vector3(-234.2471f, 31.3f, -3f);
        GetContributionInfo();
    }

    private void GetContributionInfo() {
        WCFManager.SendToServer(this, "Guild_Group_ContribuitionInfo", "_loginKey", GameSystem.Self.LoginKey, "_techCode", techCode);
    }

    private void InitBaseInfoUI(Contribution _con)
    {
        Label_MyCoin.text = _con.MyCoin;
        Label_MyGold.text = _con.MyMoney;
        Label_CoinNum.text = _con.CostCoinNum;
        Label_SmallGoldNum.text = _con.CostSmallGoldNum;
        Label_LargeGoldNum.text = _con.CostLargeGoldNum;

        SetGainContent();

        // The mask is removed only after every label has been filled from the reply.
        GameMask.DestoryMask();
    }

    private void SetGainContent() {
        Label_TechPromote.text = dict[contributeType][0];
        Label_GainPrestige.text = dict[contributeType][1];
        Label_GainContribution.text = dict[contributeType][2];
        Label_GainLegionProperty.text = dict[contributeType][3];
        Label_LegionWeiwang.text = dict[contributeType][4];
        // Type 0 shows the LittleGold texture, and types 1 and 2 show littleYuanbao.
        if (contributeType == 0) {
            IconCostType.mainTexture = Resources.Load("Texture/LittleGold") as Texture;
        }else {
            IconCostType.mainTexture = Resources.Load("Texture/littleYuanbao") as Texture;
        }
        IconCostType.MakePixelPerfect();
        // The cost is parsed and reformatted. For example, "0050" displays as "50", and a
        // non-numeric value throws FormatException.
        Label_CostSum.text = Convert.ToInt32(dict[contributeType][5]).ToString();
    }

    private void OnClickFunction(GameObject _sender) {
        switch (_sender.name) {
            case "Item_Coin":
                    // Clicking the item that is already selected does nothing.
                    if (contributeType == 0) {
                        return;
                    }
                    contributeType = 0;
                    SetGainContent();
                    Sprite_SelectMark.transform.localPosition = new Vector3(-234.2471f, 31.3f, -3f);
                    break;
            case "Item_SmallGold":
                    if (contributeType == 1) {
                        return;
                    }
                    contributeType = 1;
                    SetGainContent();
                    Sprite_SelectMark.transform.localPosition = new Vector3(-81.6471f, 31.3f, -3f);
                    break;
            case "Item_LargeGold":
                    if (contributeType == 2) {
                        return;
                    }
                    contributeType = 2;
                    SetGainContent();
                    Sprite_SelectMark.transform.localPosition = new Vector3(74.1529f, 31.3f, -3f);
                    break;
            case "Btn_Contribute":
                WCFManager.SendToServer(this, "Guild_Group_Contribute", "_loginKey", GameSystem.Self.LoginKey, "_techCode", techCode, "_type", contributeType);
                break;
            case "Btn_Cancel":
                UIManager.HideWindow(gameObject.name);
                break;
        }
    }

    private void ContributeSucess(params string[] _param) {
        if (ButtonSureClick != null)
            ButtonSureClick(_param);
        UIManager.HideWindow(gameObject.name);
        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,177"));
    }

    public override void OnReceive(string _method, WCFValue _result) {
        switch (_method) {
            // Reply layout: 0–4 are coin cost, tech, prestige, contribution and property; 5–9 and
            // 10–14 repeat this for small and large gold. 15 and 16 are the current and total
            // counts, 17 and 18 the player's coin and money, and 19–21 the weiwang values per
            // type.
            case "Guild_Group_ContribuitionInfo":
                Contribution dd = new Contribution();
                dd.CostCoinNum = _result.GetValue(0);
                dd.CostSmallGoldNum = _result.GetValue(5);
                dd.CostLargeGoldNum = _result.GetValue(10);

                dd.CoinTechPro = _result.GetValue(1);
                dd.SmallGoldTechPro = _result.GetValue(6);
                dd.LargeGoldTechPro = _result.GetValue(11);

                dd.CoinPrestigeGain = _result.GetValue(2);
                dd.CoinContributionGain = _result.GetValue(3);
                dd.CoinLegionProperty = _result.GetValue(4);
                dd.CoinLegionWeiwang = _result.GetValue(19);
                string[] s = new string[] { dd.CoinTechPro, dd.CoinPrestigeGain, dd.CoinContributionGain, dd.CoinLegionProperty, dd.CoinLegionWeiwang, dd.CostCoinNum };
                dict.Add(0, s);


                dd.SmallGoldPrestigeGain = _result.GetValue(7);
                dd.SmallGoldContributionGain = _result.GetValue(8);
                dd.SmallGoldLegionProperty = _result.GetValue(9);
                dd.SmallGoldLegionWeiwang = _result.GetValue(20);
                s = new string[] { dd.SmallGoldTechPro, dd.SmallGoldPrestigeGain, dd.SmallGoldContributionGain, dd.SmallGoldLegionProperty, dd.SmallGoldLegionWeiwang, dd.CostSmallGoldNum };
                dict.Add(1, s);

                dd.LargeGoldPrestigeGain = _result.GetValue(12);
                dd.LargeGoldContributionGain = _result.GetValue(13);
                dd.LargeGoldLegionProperty = _result.GetValue(14);
                dd.LargeGoldLegionWeiwang = _result.GetValue(21);
                s = new string[] { dd.LargeGoldTechPro, dd.LargeGoldPrestigeGain, dd.LargeGoldContributionGain, dd.LargeGoldLegionProperty, dd.LargeGoldLegionWeiwang, dd.CostLargeGoldNum };
                dict.Add(2, s);

                // int.Parse throws on non-integer text. These two counts are stored but not shown
                // by InitBaseInfoUI.
                dd.CurrentContriNums = int.Parse(_result.GetValue(15));
                dd.TotalContriNums = int.Parse(_result.GetValue(16));
                dd.MyCoin = _result.GetValue(17);
                dd.MyMoney = _result.GetValue(18);
                InitBaseInfoUI(dd);
                break;
            case "Guild_Group_Contribute":
                ContributeSucess(_result.GetValue(2), _result.GetValue(3));
                break;
        }
    }

    public override void OnWCF(string _contract, string _method, WCFValue _result) {
        // A result with no Xml is ignored entirely.
        if (_result.Xml != null) {
            if (!_result.Success) {
                if (_result.ErrorCode.Equals("Player.NotEnoughMoney")) {
                    UIManager.ShowSystemPromptWindow(
                        LanguageManager.GetLanguage("300,279"),
                        ButtonNum.TwoButton,
                        () => {
                            // The recharge UI is opened for the sibling LegionTechStage, and then
                            // this window is destroyed.
                            UIManager.EnterRechargeUIByPlatform(gameObject.transform.parent.Find("LegionTechStage").gameObject);
                            Destroy(gameObject);
                        },
                        LanguageManager.GetLanguage("200,014"),
                        LanguageManager.GetLanguage("200,012"), true);
                } else {
                    base.OnWCF(_contract, _method, _result);
                }
            } else {
                Debug.Log(_method + "  " + _result.Xml.InnerXml);
                // Success goes straight to OnReceive, and base OnWCF is not called in that case.
                OnReceive(_method, _result);
            }
        }
    }
}

/// <summary>
/// Holds one contribution info reply as strings, each starting empty; only the two counts are
/// parsed to int.
/// </summary>
public class Contribution {
    public int CurrentContriNums, TotalContriNums;
    public string CostCoinNum = string.Empty,
        CostSmallGoldNum = string.Empty,
        CostLargeGoldNum = string.Empty;

    public string CoinTechPro = string.Empty,
        CoinPrestigeGain = string.Empty,
        CoinContributionGain = string.Empty,
        CoinLegionProperty = string.Empty,
        CoinLegionWeiwang = string.Empty;

    public string SmallGoldTechPro = string.Empty,
        SmallGoldPrestigeGain = string.Empty,
        SmallGoldContributionGain = string.Empty,
        SmallGoldLegionProperty = string.Empty,
        SmallGoldLegionWeiwang = string.Empty;

    public string LargeGoldTechPro = string.Empty,
        LargeGoldPrestigeGain = string.Empty,
        LargeGoldContributionGain = string.Empty,
        LargeGoldLegionProperty = string.Empty,
        LargeGoldLegionWeiwang = string.Empty;

    public string MyCoin = string.Empty,
        MyMoney = string.Empty;
}
