/*
 * Lets the player redeem an activation code. A click on Button_Sure validates the text in
 * Label_Code, then sends it with the login key as Player_ActiveCode. OnReceive turns the reply
 * into gold and card prize lists, destroys the window, overwrites four player totals, refreshes
 * the main city treasure display and opens Window_GetPrizeNormal. That window's button click later
 * refreshes the bottom function bar through RefreshMainCity.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using CommonTool.Xml;

public class Windows_ConversionCode : StageBase
{
    public UIInput Input_Code;
    public UILabel Label_Code;
    public UILabel okBtn;
    public UILabel cancelBtn;

    private void Start()
    {
        // Caps typed input at eight characters; the client only rejects empty text and
        // non-alphanumeric characters before sending.
        Input_Code.maxChars = 8;
        Label_Code.text = LanguageManager.GetLanguage("300,100");
        okBtn.text = LanguageManager.GetLanguage("000,002");
        cancelBtn.text = LanguageManager.GetLanguage("200,093");

        // 韩文位置调整
        if (LanguageManager.IsKorea)
        {
            okBtn.transform.localPosition = new Vector3(0.63f, -2.0f);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Sure":
                // Empty text is rejected first; the pattern below then accepts only ASCII letters
                // and digits, so "AB12-3" fails on the dash and shows prompt 200,119.
                if (Label_Code.text == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,118"));
                    break;
                }
                else if (!Regex.IsMatch(Label_Code.text, "^[A-Za-z0-9]*$"))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,119"));
                    break;
                }
                this.GetActivateCodePrize();
                break;
            case "Sprite_Mask":
            case "Button_Back":
                UIManager.HideWindow("Window_ConversionCode");
                break;
        }
    }

    private void GetActivateCodePrize()
    {
        // Sends login key and code as named argument pairs; the reply arrives in OnReceive under
        // the same method name.
        WCFManager.SendToServer(this, "Player_ActiveCode", new object[]{"_loginKey",GameSystem.Self.LoginKey,
            "_code",this.Label_Code.text});
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_ActiveCode":
                // Destroy with zero delay only takes effect after this frame, so the rest of the
                // handler still runs on this component.
                Destroy(this.gameObject, 0f);
                XmlNode xmlNodeTable = _result.GetTable(0);
                SystemGoldPrizeCollection listGoldPrizes = new SystemGoldPrizeCollection(1);
                SystemCardPizeCollection listCardPrizes = new SystemCardPizeCollection(1);
                //*************
                foreach (XmlNode xmlNode in xmlNodeTable)
                {
                    // Attribute a is the resource code; an empty one ends the whole handler with
                    // return, so the player totals, the main city refresh and the prize window are
                    // all skipped.
                    string _code = xmlNode.Attributes["a"].Value;
                    string _strType = string.Empty;
                    if (_code == string.Empty)
                    {
                        return;
                    }
                    // Codes missing from DictResouceType leave _strType empty and fall into the
                    // gold branch below.
                    if (DataManager.DictResouceType.ContainsKey(_code))
                    {
                        _strType = DataManager.DictResouceType[_code];
                    }
                    else
                    {
                        Debug.Log("DictResouceType Not Found");
                    }
                    // The two card types read code, id, name and star from attributes b to e;
                    // every other type is a gold-style prize whose amount is attribute b.
                    if (_strType == "锦囊" || _strType =="将领")
                    {
                        CardPrize _cardPrize = new CardPrize();
                        _cardPrize.Code = xmlNode.Attributes["b"].Value;
                        _cardPrize.Id = xmlNode.Attributes["c"].Value;
                        _cardPrize.Name = xmlNode.Attributes["d"].Value;
                        _cardPrize.Star = Convert.ToInt32(xmlNode.Attributes["e"].Value);
                        listCardPrizes.Add(_cardPrize);
                    }
                    else
                    {
                        GoldPrize _goldPrize = new GoldPrize();
                        _goldPrize.Code = _code;
                        _goldPrize.Amount = Convert.ToInt32(xmlNode.Attributes["b"].Value);
                        listGoldPrizes.Add(_goldPrize);
                    }
                }
                // Reply values 1 to 4 overwrite the player's Gold, Money, FriendShip and
                // ActionPoints rather than adding to them.
                GameSystem.Self.Gold = Convert.ToInt32(_result.GetValue(1));
                GameSystem.Self.Money = Convert.ToInt32(_result.GetValue(2));
                GameSystem.Self.FriendShip = Convert.ToInt32(_result.GetValue(3));
                GameSystem.Self.ActionPoints = Convert.ToInt32(_result.GetValue(4));
                GameObject _mainCity = GameObject.Find("MainCityDynamic");
                if (_mainCity != null)
                {
                    _mainCity.GetComponent<MainCityDynamic>().ChangePlayerTreasure();
                }
                Window_GetPrizeNormal _prizeInfo;
                _prizeInfo = UIManager.ShowWindow<Window_GetPrizeNormal>("Window_GetPrizeNormal");
                _prizeInfo.gameObject.transform.localPosition = new Vector3(0f, 0f, -200f);
                _prizeInfo.GoldPrizes = listGoldPrizes;
                _prizeInfo.CardPrizes = listCardPrizes;
                // The bottom bar refresh waits for the prize window's button click.
                _prizeInfo.ButtonClick += this.RefreshMainCity;
                break;

        }
    }

    private void RefreshMainCity()
    {
        // Looks the bar up by name; if it is not in the scene nothing is refreshed.
        GameObject _gameObject = GameObject.Find("BtmFunctionArea");
        if (_gameObject != null)
        {
            BtmFunctionUI _btmFunction = _gameObject.GetComponent<BtmFunctionUI>();
            _btmFunction.RefreashTips();
            _btmFunction.SetAction();
        }
    }

    public override void Back()
    {
        base.Back();
    }

}
