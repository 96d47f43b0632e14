/*
 * Shows the daily sign-in prizes and a featured hero card. Init sends Event_Sign, and the reply
 * rebuilds SignPrizes and calls InitUI, which adds one grid item per prize, stores the last
 * prize's code in lastCode and requests Card_My with it. The Card_My reply builds a big card from
 * the hero template for lastCode. Clicks on the card and on the stage buttons all reach
 * OnClickFunction, which switches on the clicked object's name.
 */
using System;
using System.Xml.Serialization;
using CommonTool;
using CommonTool.Xml;
using UnityEngine;


public class SignStage : StageBase
{
    public GameObject GameObject_InviteButton;
    public GameObject GameObject_Recharge;
    public UILabel Label_Sign;
    public UILabel Label_ActivityComment;
    public UILabel Label_ConversionCode;
    public UILabel Label_Recharge;
    public UIGrid Grid;
    public GameObject Anchor;
    public bool ShowSignMonthPrize = true;
    public SignPrizeCollection SignPrizes = new SignPrizeCollection(1);
    private string lastCode = string.Empty;

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        // On the one platform value compared here, the invite button is hidden and the recharge
        // button is moved to a fixed local position.
        GameObject_InviteButton.SetActive(!DataManager.GamePlatForm.Equals("fenrolintv"));
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
        {
            GameObject_Recharge.transform.localPosition = new Vector3(58.24509f, 271.4698f, 2.749901f);
        }

        // Every space is stripped from the localized text, so a string such as "Sign In" would
        // show as "SignIn".
        Label_ActivityComment.text = LanguageManager.GetLanguage("200,015").Replace(" ", string.Empty);
        Label_ConversionCode.text = LanguageManager.GetLanguage("200,016").Replace(" ", string.Empty);
        Label_Recharge.text = LanguageManager.GetLanguage("200,017").Replace(" ", string.Empty);
        Label_Sign.text = LanguageManager.GetLanguage("200,018").Replace(" ", string.Empty);
        // The rest of the screen waits on the Event_Sign reply handled in OnReceive.
        WCFManager.SendToServer(this, "Event_Sign", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    void InitUI()
    {
        int index = 0;
        int count = SignPrizes.Count;
        foreach (SignPrizeItem item in SignPrizes)
        {
            AddItem(index++, item);
            // index has already been incremented, so this is true only for the last prize: with 7
            // prizes it fires when index becomes 7. An empty collection never gets here, so no
            // Card_My request is sent and lastCode keeps its old value.
            if (count == index)
            {
                lastCode = item.Code;
                WCFManager.SendToServer(this, "Card_My", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cards", string.Empty, "_cardCodes", item.Code });
            }
        }
        Grid.Reposition();
        if (ShowSignMonthPrize)
        {
            Window_SignMonthPrize signPrize = UIManager.ShowWindow<Window_SignMonthPrize>("Window_SignMonthPrize");
            signPrize.gameObject.transform.localPosition = new Vector3(0, 0, -200);
        }
        // The loading mask is removed only after the prize list is built.
        GameMask.DestoryMask();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Event_Sign":
                // A fresh collection replaces the old one on each reply. Value 0 is the current
                // day and table 2 holds one node per prize.
                SignPrizes = new SignPrizeCollection(1);
                SignPrizes.CurrentDay = Convert.ToInt32(_result.GetValue(0));
                SignPrizeItem item = null;
                XmlNode items = _result.GetTable(2);
                foreach (XmlNode n in items)
                {
                    item = new SignPrizeItem();
                    // Attributes a to i map in order to day, type, amount, code, name, quality,
                    // IsWuhun, IsShowVipLogo and VipLevelGet. The flags are true only for the
                    // exact text "1".
                    item.Day = Convert.ToInt32(n.Attributes["a"].Value);
                    item.Type = n.Attributes["b"].Value;
                    item.Amount = int.Parse(n.Attributes["c"].Value);
                    item.Code = n.Attributes["d"].Value;
                    item.Name = n.Attributes["e"].Value;
                    item.Quality = Convert.ToInt32(n.Attributes["f"].Value);
                    item.IsWuhun = (n.Attributes["g"].Value == "1") ? true : false;
                    item.IsShowVipLogo = (n.Attributes["h"].Value == "1") ? true : false;
                    item.VipLevelGet = Convert.ToInt32(n.Attributes["i"].Value);
                    SignPrizes.Add(item);
                }
                InitUI();
                break;
            case "Card_My":
                // The reply's own contents are not read. The card comes from the template for
                // lastCode, and a null template shows no card.
                PlayerCardTemplate template = GameSystem.HeroTemplates[lastCode];
                if (template != null)
                {
                    BigCard card = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard", Anchor, new Vector3(194f,-74f,-10), new Vector3(0.8f,0.8f,1));
                    if (card != null)
                    {
                        card.SetBaseInfo(template);
                        // UIButtonMessage forwards the card's click to OnClickFunction, where the
                        // BigCard case expects it.
                        UIButtonMessage message = card.gameObject.AddComponent<UIButtonMessage>();
                        message.target = gameObject;
                        message.functionName = "OnClickFunction";
                    }
                }
                break;
        }
    }

    void AddItem(int index, SignPrizeItem item)
    {
        // Names are padded to two digits only for 0 to 9, so index 3 gives "icon03" and index 12
        // gives "icon12".
        SignAwardItem awardItem = UIManager.InistateGameObject<SignAwardItem>("Component/SignAwardItem", "icon" + ((index <= 9) ? "0" + index.ToString() : index.ToString()), Grid.transform, Vector3.zero, Vector3.one);
        awardItem.Obj_SignStage = gameObject;
        awardItem.InitUI(item);
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "InviteButton":
                UIManager.Change("InviteStage", gameObject,false);
                break;
            case "RechargeButton":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;
            case "ActivityButton":
                UIManager.Change("ActivityStage", gameObject,false);
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            case "BigCard":
                if (!string.IsNullOrEmpty(lastCode))
                {
                    CardStage stage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
                    stage.CardCode = lastCode;
                    // This stage stays inactive while CardStage is shown. script_ButtonReturnClick
                    // reactivates it and hides CardStage when that window's return button fires.
                    gameObject.SetActive(false);
                    stage.gameObject.transform.localPosition = new Vector3(0,0,-300);
                    stage.ButtonReturnClick += new DelegateButtonSureClick(script_ButtonReturnClick);
                }
                break;
            default:
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    void script_ButtonReturnClick()
    {
        gameObject.SetActive(true);
        UIManager.HideWindow("CardStage");
    }
}
