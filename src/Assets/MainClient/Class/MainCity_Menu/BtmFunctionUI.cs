/*
 * Runs the bottom menu bar of the main city. It shows action points and the countdown to the next
 * action point, toggles the indicator objects for mail, friends, new cards and items, and sends
 * button clicks on to other stages. Init sends two server requests. Their replies come back
 * through OnWCF, which handles errors and passes successful replies to OnReceive to redraw the
 * labels. A timer that runs once a second shows the countdown and asks the server again once the
 * countdown goes negative. Buying action points takes two round trips: the price query opens a
 * prompt, and that prompt's confirm button sends the buy request, whose reply updates the values
 * in GameSystem.Self.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// 主城主菜单
/// </summary>
public class BtmFunctionUI : StageBase
{
    public UIGrid Grid;
    public UILabel Label_ActionForce;
    public GameObject FriendNum;
    public UILabel Label_FriendNum;
    public GameObject NewCardNum;
    public UILabel Label_CardNum;
    public GameObject MailNum;
    public UILabel Label_MailNum;
    public GameObject BagNum;
    public UILabel Label_BagNum;
    public UIAnchor Anchor1;
    public UIAnchor Anchor2;
    public GameObject Offset;

    public DelegateButtonSureClick ButtonBuyClick;

    /// <summary>
    /// Stage object found by UIManager.CurrentUI.Code in Start and handed to UIManager.Change and
    /// to the recharge entry. It stays null if there was no current UI at Start.
    /// </summary>
    private GameObject currentUI = null;
    /// <summary>
    /// Price taken from the last Player_Attr_Price reply. Player_Attr_Buy subtracts it from Money
    /// when no marching orders remain, so a buy reply that comes before any price query subtracts
    /// 0.
    /// </summary>
    private int buyActionPointsPrice = 0;


    public UILabel Label_Timer;

    public StageBase DestroyStage;

    void Start()
    {
        if (UIManager.CurrentUI != null)
        {
            currentUI = UnityEngine.GameObject.Find(UIManager.CurrentUI.Code);
            // Only the MainCityDynamic stage turns on both anchors and shifts the inner Offset. On
            // any other stage the whole bar is moved instead.
            if (UIManager.CurrentUI.Code == "MainCityDynamic")
            {
                Anchor1.enabled = true;
                Anchor2.enabled = true;
                Offset.transform.localPosition = new Vector3(-484f, 0f, 0f);
            }
            else
            {
                base.transform.localPosition = new Vector3(-61f, 0f, 0f);
            }
        }

        // First tick after one second, then one tick each second.
        InvokeRepeating("UpdateTimer", 1, 1);
    }

    private long timer = -1;

    /// <summary>
    /// The first tick that finds the countdown negative sets this flag and only sends the refresh.
    /// Each later negative tick clears the flag, asks for full player info, sets the flag again and
    /// sends another refresh. This repeats until refreshed data makes NextActionSeconds
    /// non-negative.
    /// </summary>
    bool ReqPlayerInfo = false;
    void UpdateTimer()
    {
        // A countdown of zero or more is only displayed. A negative value starts the requests
        // below.
        if (GameSystem.MainCityRefreshData.NextActionSeconds >= 0)
        {
            Label_Timer.text = CommonUntils.GetRemainTimeToStringdhms(GameSystem.MainCityRefreshData.NextActionSeconds);
        }
        else
        {
            if (ReqPlayerInfo)
            {
                ReqPlayerInfo = false;
                GameSystem.Self.NewData = false;
                StartCoroutine(GetPlayerInfo());
            }
            if (GameSystem.MainCityRefreshData.NextActionSeconds < 0)
            {
                ReqPlayerInfo = true;
                GameSystem.MainCityRefreshData.NewData = false;
                StartCoroutine(RefreshPlayerInfo());
            }
        }
    }

    #region WCF
    public override void Init()
    {
        // Both replies land in OnReceive through OnWCF. Player_Info redraws the action label, and
        // Player_Refresh redraws the indicators and the action points.
        StartCoroutine(this.GetPlayerInfo());
        StartCoroutine(this.RefreshPlayerInfo());
    }


    private IEnumerator GetPlayerInfo()
    {
        // When the send call returns false, the label is filled at once from the GameSystem data
        // already held. Otherwise the Player_Info reply does it in OnReceive.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitNewerInfo();
            SetAction();
        }

        yield return true;
    }

    public IEnumerator RefreshPlayerInfo()
    {
        if (!WCFManager.SentToServerPlayerRefresh(this))
        {
            RefreashTips();              
        }

        yield return true;
    }

    public void SetAction()
    {
        Label_ActionForce.text = string.Format("{0}/{1}", GameSystem.Self.ActionPoints, GameSystem.Self.ActionPointsLimit);
    }

    public void RefreashTips()
    {
        // Each indicator is visible only while its count in the refresh data is above zero.
        MailNum.SetActive(GameSystem.MainCityRefreshData.NewMalis > 0);
        FriendNum.SetActive(GameSystem.MainCityRefreshData.FriendRequest > 0);
        NewCardNum.SetActive(GameSystem.MainCityRefreshData.NewCard > 0);
        BagNum.SetActive(GameSystem.MainCityRefreshData.NewItem > 0);
    }
    #endregion

    void OnClickFunction(GameObject _sender)
    {
        // While a maze stage exists, clicks go through only if its BtnLock is true.
        if (UnityEngine.GameObject.Find("MazeStage") != null)
        {
            GameMazeStage mazeStage = UnityEngine.GameObject.Find("MazeStage").GetComponent<GameMazeStage>();
            if (mazeStage.BtnLock == false)
            {
                return;
            }
        }
        // The drag position of the dynamic main city is stored in GameSystem.MainCityX before any
        // stage change.
        if(DestroyStage != null && DestroyStage.name == "MainCityDynamic")
        {
            MainCityDynamic dynamic = (MainCityDynamic)DestroyStage;
            GameSystem.MainCityX = dynamic.DragObject.transform.localPosition.x;
        }
        switch (_sender.name)
        {
            case "Image Button_01_System":
                UIManager.Change("MenuSystemStage", currentUI, true);
                break;
            case "Image Button_02_Bag":
                UIManager.Change("BackpackItemStage", currentUI, true);
                break;
            case "Image Button_03_Allay":
                UIManager.Change("UnionStage", currentUI, true);
                break;
            case "Image Button_04_Market":
                UIManager.Change("GameMarketChoose", currentUI, true);
                break;
            case "Image Button_05_WarMethod":
                UIManager.Change("GameWarMethodStage", currentUI, true);
                break;
            case "Texture_AddAction":
                // 999 is the same cap that the Player_Attr_Buy reply clamps to. At the cap only a
                // prompt is shown and no price is requested.
                if (GameSystem.Self.ActionPoints == 999)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,007"));
                }
                else
                {
                    // Type 3 matches the "a" code looked up in the Player_Attr_Price reply and the
                    // type sent with Player_Attr_Buy.
                    WCFManager.SendToServer(this, "Player_Attr_Price", "_loginKey", GameSystem.Self.LoginKey, "_type", "3");
                }
                break;
        }
    }

    private void SetBottomPopWindowPosition(GameObject btnObj, Window_SelectSystemFromTwo script, int index)
    {
        script.ResetPosition(btnObj.transform.position.x / 0.2549211f * 80);
    }

    private void SetBottomPopWindowPosition(GameObject btnObj, Window_SelectSystemFromThree script, int index)
    {
        script.ResetPosition(btnObj.transform.position.x / 0.2549211f * 80);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Player_Info":
                InitNewerInfo();
                SetAction();
                break;
            case "Player_Refresh":
                RefreashTips();
                // The refresh data carries the current action points, which are copied into Self
                // before the label is redrawn.
                GameSystem.Self.ActionPoints = GameSystem.MainCityRefreshData.Action;
                SetAction();
                break;
            case "Player_Attr_Price":
                int cost = 0;
                int marchCost = 0;
                // A row whose "a" attribute is "3" gives the price from b and marchCost = d - c,
                // so c=2 and d=5 give marchCost 3. If several rows match, the last one wins.
                foreach (XmlNode xn in _result.GetTable(0))
                {
                    string code = xn.Attributes["a"].Value;
                    if (code == "3")
                    {
                        cost = Convert.ToInt32(xn.Attributes["b"].Value);
                        marchCost = Convert.ToInt32(xn.Attributes["d"].Value) - Convert.ToInt32(xn.Attributes["c"].Value);
                    }
                }
                buyActionPointsPrice = cost;

                Window_SystemMoneyPrompt script = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                script.gameObject.transform.localPosition = new Vector3(0f, 0f, -400f);
                script.Label_Content.pivot = UIWidget.Pivot.Left;
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("300,275"), cost, GameSystem.Self.MarchingOrders, marchCost);
                script.DelegateButtonMoneyClickEvent += () =>
                {
                    UIManager.EnterRechargeUIByPlatform(currentUI);
                };
                // A positive marchCost makes the confirm button send Player_Attr_Buy. Zero or less
                // makes it open the VIP prompt, which is attached to DestroyStage.
                if (marchCost > 0)
                {
                    script.DelegateButtonSureClickEvent += new DelegateButtonSureClick(script_DelegateButtonSureClickTimesEvent);
                }
                else
                {
                    script.DelegateButtonSureClickEvent += () =>
                    {
                        Window_VIPPrompt vip_script = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                        vip_script.Obj_CurrentStage = DestroyStage.gameObject;
                        vip_script.GetPromoptInfo(VIPPromoptEnum.BuyAction);
                    };
                }
                break;
            case "Player_Attr_Buy":
                // Adds 20 points and clamps the total: 990 becomes 1010, then 999. One marching
                // order is spent if any remain; otherwise the cached price is taken off Money.
                GameSystem.Self.ActionPoints += 20;
                if (GameSystem.Self.ActionPoints > 999)
                {
                    GameSystem.Self.ActionPoints = 999;
                }
                if (GameSystem.Self.MarchingOrders > 0)
                {
                    GameSystem.Self.MarchingOrders -= 1;
                }
                else
                {
                    GameSystem.Self.Money -= buyActionPointsPrice;
                }
                SetAction();
                // Optional callback, raised after the local values have been updated.
                if (ButtonBuyClick != null)
                {
                    ButtonBuyClick();
                }
                Label_ActionForce.text = string.Format("{0}/{1}", GameSystem.Self.ActionPoints, GameSystem.Self.ActionPointsLimit);
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,011"));
                break;
        }
    }

    public override void OnWCF(string _contract, string _method, WCFValue _result)
    {
        // Replies without Xml get no handling at all.
        if (_result.Xml != null)
        {
            if (!_result.Success)
            {
                // Only the not-enough-money error is handled here, with a two-button prompt whose
                // action opens recharge. Every other failure is passed to StageBase.
                if (_result.ErrorCode.Equals("Player.NotEnoughMoney"))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,279"), ButtonNum.TwoButton, () =>
                    {
                        UIManager.EnterRechargeUIByPlatform(currentUI);
                        return;
                    }, LanguageManager.GetLanguage("200,014"), LanguageManager.GetLanguage("200,012"), true);
                }
                else
                {
                    base.OnWCF(_contract, _method, _result);
                }
            }
            else
            {
                // Successful replies are logged and then dispatched by method name.
                Debug.Log(_method + "  " + _result.Xml.InnerXml);
                OnReceive(_method, _result);
            }
        }
    }

    /// <summary>
    /// Confirm handler of the money prompt. It is attached only when marchCost is positive.
    /// </summary>
    void script_DelegateButtonSureClickTimesEvent()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy", "_loginKey", GameSystem.Self.LoginKey, "_type", "3");
    }
}
