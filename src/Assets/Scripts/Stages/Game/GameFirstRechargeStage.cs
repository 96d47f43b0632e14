/*
 * Shows the first-recharge offer. Init adds the title and requests "Wealth_Recharge", and its
 * reply is parsed into a FirstChargeInfo. InitUI then stores the reward card code, requests
 * "Card_My" for that code, sets the tip text and completion stamp, and builds one row per recharge
 * option. The "Card_My" reply creates a BigCard from the hero template and routes its click to
 * OnClickFunction, which opens CardStage for the card. Every reply removes the loading mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonTool.Xml;
/// <summary>
/// 首充界面
/// </summary>
public class FirstChargeRewardStage : StageBase
{
    /// <summary>
    /// 锚点
    /// </summary>
    public GameObject Obj_Anchor;
    /// <summary>
    /// 选取的卡牌
    /// </summary>
    public UITexture Texture_Tips;
    /// <summary>
    /// 选取的文字
    /// </summary>
    public UILabel Label_Tips;
    /// <summary>
    /// 充值列表
    /// </summary>
    public UIGrid Grid_List;
    /// <summary>
    /// 领取状态
    /// </summary>
    public UITexture Texture_State;

    /// <summary>
    /// 卡牌代码
    /// </summary>
    private string cardCode = string.Empty;
	#region 方法
	//==================================
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        //修正贴图
        if (LanguageManager.IsKorea)
        {
            // These textures are made pixel-perfect only when the Korean language is active.
            Texture_Tips.MakePixelPerfect();
            Texture_State.MakePixelPerfect();
        }
        //添加标题组建
        AddTitleComponent();
        //获取首冲信息
        GetFirstRechargeInfo();
    }

    /// <summary>
    /// 添加标题组建
    /// </summary>
    private void AddTitleComponent()
    {
        // The title component is placed at a fixed offset under the anchor and set to the
        // first-recharge title.
        Titles_Treasure tit = UIManager.InistateGameObject<Titles_Treasure>("Component/Titles_Treasure", "title", Obj_Anchor, new Vector3(0, 271.31f, -1), Vector3.one);
        tit.TitleEnum = TreasureTitle.FirstRecharge;
    }

    /// <summary>
    /// 获取首冲信息
    /// </summary>
    private void GetFirstRechargeInfo()
    {
        WCFManager.SendToServer(this, "Wealth_Recharge",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="_info"></param>
    private void InitUI(FirstChargeInfo _info)
    {
        // cardCode is kept for later: the "Card_My" case looks up its template, and the BigCard
        // click opens it.
        cardCode = _info.CardCode;
        // The card is requested by code only, with an empty "_cards" value.
        WCFManager.SendToServer(this, "Card_My",
            "_loginKey", GameSystem.Self.LoginKey,
            "_cards", string.Empty,
            "_cardCodes", cardCode);
        Label_Tips.text = LanguageManager.GetLanguage("200,222");
        //是否完成首冲
        Texture_State.gameObject.SetActive( _info.IsCompleted);
        // The rows are built from the parsed options in the order the server sent them.
        CreateRecharges(_info.Recharges);
    }

    /// <summary>
    /// 创建列表项
    /// </summary>
    /// <param name="_recharges"></param>
    private void CreateRecharges(List<FirstRechargeVO> _recharges)
    {
        UIManager.ClearChildren(Grid_List);
        int nums = 0;
        foreach (FirstRechargeVO item in _recharges)
        {
            Item_FirstRecharge listItems = UIManager.InistateGameObject<Item_FirstRecharge>(
                "Component/Item_FirstRecharge",
                CommonUntils.GetListItemNameByListCount("Item_FirstRecharge", nums, _recharges.Count),
                Grid_List,
                new Vector3(0, 0, -1),
                Vector3.one);
            listItems.InitUI(item);
            nums++;
        }
        // The grid lays out the new rows on its next update.
        Grid_List.repositionNow = true;
    }
    #endregion

    #region 回调
    //================================

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            // "BigCard" is the name given to the card object in the "Card_My" case. The
            // UIButtonMessage added there sends its click here.
            case "BigCard"://卡牌
                if (!string.IsNullOrEmpty(cardCode))
                {
                    // An empty cardCode opens nothing. The return handler reactivates this stage
                    // and hides CardStage.
                    CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", this.gameObject, "Stages/");
                    cardStage.CardCode = cardCode;
                    cardStage.gameObject.transform.localPosition = new Vector3(0, 0, -300);
                    cardStage.ButtonReturnClick += () =>
                    {
                        this.gameObject.SetActive(true);
                        UIManager.HideWindow("CardStage");
                    };
                }
                break;
        }
    }

    /// <summary>
    /// 收到数据
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_result"></param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        // The mask is removed for every reply before the method is checked.
        GameMask.DestoryMask();
        switch (_method)
        {
            case "Card_My":
                // The card is created only when the code is found in HeroTemplates.
                PlayerCardTemplate ct = GameSystem.HeroTemplates[cardCode];
                if(ct!=null)
                {
                    BigCard bigCard = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard", Obj_Anchor,
                        new Vector3(313.9f, -95.9f, -10), new Vector3(0.8f, 0.8f, 1.0f));
                    if (bigCard != null)
                    {
                        bigCard.SetBaseInfo(ct);
                           // UIButtonMessage calls OnClickFunction on this stage's object when the
                           // card is clicked, passing the card object, which is named "BigCard".
                           UIButtonMessage ubmessage = bigCard.gameObject.AddComponent<UIButtonMessage>();
                        ubmessage.target = this.gameObject;
                        ubmessage.functionName = "OnClickFunction";
                    }
                }
                break;
            case "Wealth_Recharge":
                FirstChargeInfo info = new FirstChargeInfo();
                // Reply value 1 is the card code and value 2 the completed flag, with only "1"
                // counting as completed. Table 0 holds the options: a is the price, b the gold, c
                // the bonus amount and d the flag. int.Parse throws on non-numeric a, b or c.
                info.CardCode = _result.GetValue(1);
                info.IsCompleted = _result.GetValue(2) == "1" ? true : false;
                FirstRechargeVO item = null;
                XmlNode node = _result.GetTable(0);
                foreach (XmlNode child in node)
                {
                    item = new FirstRechargeVO();
                    item.RmbNums = int.Parse(child.Attributes["a"].Value);
                    item.GoldNums = int.Parse(child.Attributes["b"].Value);
                    item.PlusNums = int.Parse(child.Attributes["c"].Value);
                    item.IsChoosen = child.Attributes["d"].Value == "1" ? true : false;
                    info.Recharges.Add(item);
                }
                InitUI(info);
                break;
        }
    }

    /// <summary>
    /// 创建测试数据
    /// </summary>
    private void CreateTestData()
    {
        // Builds a completed state with six fixed options and passes it straight to InitUI without
        // the "Wealth_Recharge" request. InitUI still sends the "Card_My" request for this card
        // code.
        FirstChargeInfo info = new FirstChargeInfo();
        info.CardCode = "80040106";
        info.IsCompleted = true;
        FirstRechargeVO item = new FirstRechargeVO();
        item.RmbNums = 6;
        item.GoldNums = 60;
        item.PlusNums = 2;
        item.IsChoosen = false;
        info.Recharges.Add(item);
        item = new FirstRechargeVO();
        item.RmbNums = 30;
        item.GoldNums = 320;
        item.PlusNums = 2;
        item.IsChoosen = true;
        info.Recharges.Add(item);
        item = new FirstRechargeVO();
        item.RmbNums = 68;
        item.GoldNums = 780;
        item.PlusNums = 2;
        item.IsChoosen = false;
        info.Recharges.Add(item);
        item = new FirstRechargeVO();
        item.RmbNums = 198;
        item.GoldNums = 2400;
        item.PlusNums = 2;
        item.IsChoosen = false;
        info.Recharges.Add(item);
        item = new FirstRechargeVO();
        item.RmbNums = 328;
        item.GoldNums = 4300;
        item.PlusNums = 2;
        item.IsChoosen = false;
        info.Recharges.Add(item);
        item = new FirstRechargeVO();
        item.RmbNums = 648;
        item.GoldNums = 8900;
        item.PlusNums = 2;
        item.IsChoosen = false;
        info.Recharges.Add(item);
        InitUI(info);
    }
    #endregion
}

/// <summary>
/// 首冲信息
/// </summary>
class FirstChargeInfo
{
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool IsCompleted;
    /// <summary>
    /// 卡牌代码
    /// </summary>
    public string CardCode = string.Empty;
    /// <summary>
    /// 充值选项
    /// </summary>
    public List<FirstRechargeVO> Recharges = new List<FirstRechargeVO>();
}

/// <summary>
/// 首冲信息
/// </summary>
public class FirstRechargeVO
{
    /// <summary>
    /// 价值
    /// </summary>
    public int RmbNums;
    /// <summary>
    /// 游戏币
    /// </summary>
    public int GoldNums;
    /// <summary>
    /// 加成数量
    /// </summary>
    public int PlusNums;
    /// <summary>
    /// 是否可再买
    /// </summary>
    public bool IsChoosen;
}
