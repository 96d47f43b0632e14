/*
 * Runs the worship activity window. Init loads the background and asks the server for
 * Worship_Info, whose reply fills worshipInfo, copies money and coin into the player and redraws
 * the labels. A Btn_Worship click chooses between a VIP prompt when no tries are left, a stamp
 * confirmation, a direct Worship_Action request and a recharge prompt. Each Worship_Action reply
 * re-requests Worship_Info, stores the stamp count and prize list, and CreateWorshipPrize plays
 * either a coin rain followed a second later by the prize items, or the items at once with a coin
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonTool.Xml;

public class Window_WorshipNew : StageBase
{
    //**********Self
    public UnityEngine.GameObject Obj_Anchor;
    public UITexture Texture_BtnClose;
    public UITexture Texture_Bg;
    public UILabel Label_Times;
    public UILabel Label_BtnWorship;
    public UILabel Label_SelfCoin;
    public UILabel Label_SelfGold;
    public UILabel Label_Cost;
    public UILabel Label_SmallTips;
    public UnityEngine.GameObject Obj_Parent;

    /// <summary>
    /// Stays null until the first Worship_Info reply; Btn_Worship clicks are ignored until then.
    /// </summary>
    private WorshipNewVO worshipInfo;

    /// <summary>
    /// Replaced on each Worship_Action reply; DelayPrizeAnimationWhenCruit reads this field rather
    /// than a parameter, so it shows whichever list is current when the delayed call fires.
    /// </summary>
    private WorshipPrizeVOs worshipPrizes = new WorshipPrizeVOs();
    //******Event
    public event DelegateButtonSureClick RefreshMainCityEvent;

    void Start()
    {
        this.Init();
    }

    public override void Init()
    {
        this.Texture_Bg.transform.localPosition = Vector3.zero;
        // Loads the Bg_baisheng background asynchronously into Texture_Bg; the server request
        // below does not wait for it.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("Bg_baisheng"), this.Texture_Bg));
        this.Label_BtnWorship.text = LanguageManager.GetLanguage("200,271");
        this.Label_SmallTips.text = CommonUntils.RandomGetSmallTips();
        //*******get Info from server
        WCFManager.SendToServer(this, "Worship_Info", new object[]{
            "_loginKey",GameSystem.Self.LoginKey
        });
    }

    /// <summary>
    /// 只用于初始化界面显示信息；
    /// </summary>
    /// <param name="_worshipVo"></param>
    public void InitUI(WorshipNewVO _worshipVo)
    {
        // Format 200,273 takes the remaining and total counts, for example 3 and 5; format 200,274
        // takes the cost of one worship.
        this.Label_Times.text = string.Format(LanguageManager.GetLanguage("200,273"),_worshipVo.CurrentLeftNums,_worshipVo.TotalNums);
        this.Label_SelfGold.text = _worshipVo.SelfMoney.ToString();
        this.Label_Cost.text = string.Format(LanguageManager.GetLanguage("200,274"),_worshipVo.CostMoneyEach);
        this.Label_SelfCoin.text = _worshipVo.SelfCoin.ToString();
    }

    /// <summary>
    /// 处理服务器返回的祭拜信息和祭拜结果；
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Worship_Info":
                this.worshipInfo = new WorshipNewVO();
                // Reply values 0 to 4 are parsed with int.Parse, so a non-numeric value throws and
                // the labels are not updated.
                this.worshipInfo.CurrentLeftNums = int.Parse(_result.GetValue(0));
                this.worshipInfo.TotalNums = int.Parse(_result.GetValue(1));
                this.worshipInfo.SelfMoney = int.Parse(_result.GetValue(2));
                this.worshipInfo.CostMoneyEach = int.Parse(_result.GetValue(3));
                this.worshipInfo.SelfCoin = int.Parse(_result.GetValue(4));
                //*******Change Player
                GameSystem.Self.Money = this.worshipInfo.SelfMoney;
                GameSystem.Self.Gold = this.worshipInfo.SelfCoin;
                if (this.RefreshMainCityEvent != null)
                {
                    this.RefreshMainCityEvent();
                }
                this.InitUI(this.worshipInfo);
                break;
            case "Worship_Action":
                // The Worship_Info request goes out before this reply is parsed; its own reply
                // later refreshes counts, money and coin, so none of them is updated here.
                Debug.Log("Worship_Action Sucess");
                //******Refresh the leftnums ui
                WCFManager.SendToServer(this, "Worship_Info", new object[]{
                    "_loginKey",GameSystem.Self.LoginKey
                });
                // Value 0 is the remaining stamp count, table 1 holds one row per prize with code
                // a and amount b, and value 2 is CruitNumber.
                GameSystem.Self.WorshipStamps = int.Parse(_result.GetValue(0));
                this.worshipPrizes = new WorshipPrizeVOs();
                XmlNode xmlNodeTable = _result.GetTable(1);
                foreach (XmlNode xmlNode in xmlNodeTable)
                {
                    WorshipPrizeVO worshipPrizeVo = new WorshipPrizeVO();
                    worshipPrizeVo.Code = xmlNode.Attributes["a"].Value;
                    worshipPrizeVo.Num = int.Parse(xmlNode.Attributes["b"].Value);
                    this.worshipPrizes.Add(worshipPrizeVo);
                }
                this.worshipPrizes.CruitNumber = int.Parse(_result.GetValue(2));

                //*******Play Animation
                this.CreateWorshipPrize(worshipPrizes);
                break;
        }
    }

    private void Worship()
    {
        WCFManager.SendToServer(this, "Worship_Action", new object[]{
            "_loginKey",GameSystem.Self.LoginKey
        });
    }

    /// <summary>
    /// 播放祭拜后产生物品的动画；
    /// </summary>
    /// <param name="_prizes"></param>
    private void CreateWorshipPrize(WorshipPrizeVOs _prizes)
    {
        // A non-zero CruitNumber takes the coin-rain path: an earlier Animation_CoinRain is found
        // by name and destroyed first, the new one gets the count, and the prize items appear one
        // second later.
        if (_prizes.CruitNumber != 0)
        {
            GameObject _effectCoinRain = GameObject.Find("Animation_CoinRain");
            if (_effectCoinRain != null)
            {
                Destroy(_effectCoinRain);
            }
            Animation_GoldRain _goldAnimation;
            _goldAnimation = UIManager.InistateGameObject<Animation_GoldRain>("effect/Animation_CoinRain", "Animation_CoinRain", this.Obj_Anchor,
                new Vector3(0f, 400.6842f, -10f), Vector3.one * 307f);
            _goldAnimation.InitUI(_prizes.CruitNumber);
            // Invoke calls by method name, so renaming DelayPrizeAnimationWhenCruit breaks the
            // delayed items without a compile error.
            Invoke("DelayPrizeAnimationWhenCruit", 1f);
        }
        else /***Normal*/
        {
            // Items stack upward from y = -10 in steps of 30, so three prizes land at -10, 20 and
            // 50.
            float _startHeight = -10f;
            foreach (WorshipPrizeVO worshipPrizeVo in _prizes)
            {
                Item_WorshipGetPrize _item_WorshipPrize = UIManager.InistateGameObject<Item_WorshipGetPrize>("Component/Item_WorshipGetPrize", "Item_WorshipGetPrize"
                    , this.Obj_Anchor, new Vector3(-5.1f, _startHeight, 0f), Vector3.one);
                _item_WorshipPrize.InitUI(worshipPrizeVo);
                _startHeight += 30f;
            }
            // Same remove-then-create pattern as the coin rain, keyed on the name
            // Animation_CoinGet.
            GameObject _effectCoin = GameObject.Find("Animation_CoinGet");
            if (_effectCoin != null)
            {
                Destroy(_effectCoin);
            }
            /***===========================Play Animation*/
            UIManager.InistateGameObject("effect/Animation_CoinGet", "Animation_CoinGet", this.Obj_Anchor
            , new Vector3(-320f, 220f, -300f), Vector3.one * 320f);
        }
    }

    /// <summary>
    /// 当抽到将领时的延时操作同时只播放金币效果；
    /// </summary>
    private void DelayPrizeAnimationWhenCruit()
    {
        // Repeats the item layout of the normal path, starting at y = -10 and rising 30 per prize.
        float _startHeight = -10f;
        foreach (WorshipPrizeVO worshipPrizeVo in worshipPrizes)
        {
            Item_WorshipGetPrize _item_WorshipPrize = UIManager.InistateGameObject<Item_WorshipGetPrize>("Component/Item_WorshipGetPrize", "Item_WorshipGetPrize"
                , this.Obj_Anchor, new Vector3(-5.1f, _startHeight, 0f), Vector3.one);
            _item_WorshipPrize.InitUI(worshipPrizeVo);
            _startHeight += 30f;
        }
    }
    #region ==============UI事件监听

    private void OnPressedFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Texture_Close":
                // Pressing swaps in the Close_2 texture and releasing restores Close_1, both
                // loaded from Resources on every press.
                this.Texture_BtnClose.mainTexture = Resources.Load("Texture/Close_2", typeof(Texture)) as Texture;
                break;
        }
    }

    public void OnReleaseFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Texture_Close":
                this.Texture_BtnClose.mainTexture = Resources.Load("Texture/Close_1", typeof(Texture)) as Texture;
                break;
        }
    }
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_Worship":
                if (this.worshipInfo == null)
                {
                    return;
                }
                // Checks run in order: no tries left beats everything, then any stamps lead to a
                // confirmation, and only without stamps is money compared with the cost.
                if (this.worshipInfo.CurrentLeftNums == 0)//"祭拜次数为0："//"vip的等级不够，显示对话框并且带入充值；"
                {
                    Window_VIPPrompt _info = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                    _info.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
                    _info.Obj_CurrentStage = this.Obj_Parent;
                    // If the player goes to recharge from the VIP prompt, this window is
                    // destroyed.
                    _info.ButtonRechargeEvent += () =>
                    {
                        Destroy(this.gameObject);
                    };
                    _info.GetPromoptInfo(VIPPromoptEnum.AddWorshipTimes);
                }
                else if (GameSystem.Self.WorshipStamps > 0)
                {
                    // Format 200,275 receives the money cost and the stamp count; confirming calls
                    // Worship.
                    string _strTitle = string.Format(LanguageManager.GetLanguage("200,275"), worshipInfo.CostMoneyEach, GameSystem.Self.WorshipStamps);
                    UIManager.ShowSystemPromptWindow(_strTitle, ButtonNum.TwoButton, this.Worship);
                }
                else
                {
                    // Equal money is enough: with SelfMoney 50 and CostMoneyEach 50 the request is
                    // sent.
                    if (this.worshipInfo.SelfMoney >= this.worshipInfo.CostMoneyEach)//"有足够的金钱"
                    {
                        this.Worship();
                    }
                    else//"金钱不足"
                    {
                        // Confirming opens the platform recharge UI for Obj_Parent and then
                        // destroys this window.
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,276"), ButtonNum.TwoButton, () =>
                        {
                            UIManager.EnterRechargeUIByPlatform(this.Obj_Parent);
                            Destroy(this.gameObject);
                        }, LanguageManager.GetLanguage("200,014"), LanguageManager.GetLanguage("200,093"), false);
                    }
                }
                break;
            case "Texture_Close":
                Destroy(this.gameObject);
                break;
        }
    }
    #endregion
}

/// <summary>
/// 祭拜界面显示的次数与金钱信息；
/// </summary>
public class WorshipNewVO
{
    /// <summary>
    /// Remaining worship tries; zero sends clicks to the VIP prompt.
    /// </summary>
    public int CurrentLeftNums;
    public int TotalNums;
    public int SelfMoney;
    /// <summary>
    /// Money needed for one worship, compared with SelfMoney before sending.
    /// </summary>
    public int CostMoneyEach;
    public int SelfCoin;

    public WorshipNewVO(int _currentNum, int _totalNum, int _selfMoney, int _costMoneyEach, int _coin)
    {
        this.CurrentLeftNums = _currentNum;
        this.TotalNums = _totalNum;
        this.SelfMoney = _selfMoney;
        this.CostMoneyEach = _costMoneyEach;
        this.SelfCoin = _coin;
    }

    public WorshipNewVO()
    {

    }
}

/// <summary>
/// 祭拜后获得的一种物品，用于动画产生；
/// </summary>
public class WorshipPrizeVO
{
    public string Code = string.Empty;
    public int Num = 0;
    public bool IsCompletedAnimation = false;

    public WorshipPrizeVO(string _code, int _num)
    {
        this.Code = _code;
        this.Num = _num;
    }

    public WorshipPrizeVO()
    {

    }
}

/// <summary>
/// 专门针对与祭拜产生的返回类；
/// </summary>
public class WorshipPrizeVOs : List<WorshipPrizeVO>
{
    /// <summary>
    /// Non-zero switches CreateWorshipPrize to the coin-rain path and is passed to that animation.
    /// </summary>
    public int CruitNumber = 0;

    public WorshipPrizeVOs()
    {

    }

}
