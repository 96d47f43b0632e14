/*
 * Lists the player's pending rewards and claims them all at once. Init requests "Reward_List", and
 * each reply row becomes a RewardVO and then a list row. The claim-all button sends "Reward_Get".
 * If its reply names cards, they are fetched with "Card_My" first. Either way, a prompt appears
 * whose callback changes to the main-city stage.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class GameAwardListStage : StageBase
{
    /// <summary>
    /// 列表组建
    /// </summary>
    public UIGrid Grid_Reward;
      /// <summary>
    /// 详情标签
    /// </summary>
    public UILabel Label_Des;

    /// <summary>
    /// This texture is made pixel-perfect only for Korean, together with the description label's
    /// rescale in Init.
    /// </summary>
    public UITexture Texture_Font;
    #region 方法
    //==========================================
    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {

        // Text and the Korean layout are set before base.Init and the list request.
        Label_Des.text = LanguageManager.GetLanguage("300,062");
        if (LanguageManager.IsKorea)
        {
            Label_Des.transform.localScale = new Vector3(17,17,0);
            Texture_Font.MakePixelPerfect();
        }
        base.Init();
        GetRewardList();
    }

    /// <summary>
    ///  获取奖励列表
    /// </summary>
    private void GetRewardList()
    {
        WCFManager.SendToServer(this, "Reward_List",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    ///  获取全部奖励列表
    /// </summary>
    public void GetRewardPrizeList()
    {
        WCFManager.SendToServer(this, "Reward_Get",
            "_loginKey", GameSystem.Self.LoginKey);
    }
    #endregion

    #region 回调
    //===================================

    private void ClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Back":
                UIManager.Back();
                break;
            case "Button_AllGet":
                GetRewardPrizeList();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base class sees every reply before the method-specific handling here.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Reward_List":
                //解析
                RewardVOCollection rewardVOCollection = new RewardVOCollection(1);
                XmlNode node = _result.GetTable(0);
                // With no reward rows the method returns before InitUI. The grid is then left as
                // it was, and the mask removal inside InitUI does not run.
                if (node.ChildNodes.Count == 0)
                {
                    return;
                }
                RewardVO rewardVo = null;
                foreach (XmlNode child in node)
                {
                    rewardVo = new RewardVO();
                    rewardVo.Type = child.Attributes["a"].Value;
                    // An empty b gives 0. Attributes d, g and h may be missing and then default to
                    // empty, false and 0. Attributes a, c, e and f must be present. For g, only
                    // "1" means true.
                    rewardVo.RewardNum = child.Attributes["b"].Value != string.Empty ? Convert.ToInt32(child.Attributes["b"].Value) : 0;
                    rewardVo.Des = child.Attributes["c"].Value;
                    rewardVo.Code = child.Attributes["d"] != null ? child.Attributes["d"].Value : string.Empty;
                    rewardVo.Name = child.Attributes["e"].Value;
                    rewardVo.Date = child.Attributes["f"].Value;
                    rewardVo.IsWuhun = child.Attributes["g"] != null ? child.Attributes["g"].Value == "1" ? true : false : false;
                    rewardVo.Quality = child.Attributes["h"] != null ? int.Parse(child.Attributes["h"].Value) : 0;
                    rewardVOCollection.Add(rewardVo);
                }

                InitUI(rewardVOCollection);

                break;

            case "Reward_Get":
                GameSystem.Self.NewData = false;
                // Each claimed row in table 3 carries a card code in attribute a. The codes are
                // joined with commas and no trailing comma: codes A, B and C give "A,B,C".
                XmlNode prizeNode = _result.GetTable(3);
                string cardCodes = string.Empty;
                int i = 0;
                foreach (XmlNode child in prizeNode)
                {
                    string cardCode = child.Attributes["a"].Value;
                    cardCodes += i == prizeNode.ChildNodes.Count - 1 ? cardCode : cardCode + ",";
                    i++;
                }

                // When the reply names cards, they are fetched before the prompt, and the prompt
                // then comes from the "Card_My" case below. With no cards, the same prompt appears
                // at once.
                if (!string.IsNullOrEmpty(cardCodes))
                {
                    WCFManager.SentToCard_MyByIds(this, cardCodes);
                }
                else
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,063"), BackToMainCity);
                }
                break;
            case "Card_My"://领取卡牌返回数据
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,063"), BackToMainCity);
                break;
        }
    }
    private void BackToMainCity()
    {
        UIManager.Change("MainCityDynamic", this.gameObject, false);
    }
    #endregion
    #region 初始化界面
    //====================================

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="_rewardVOCollection"></param>
    private void InitUI(RewardVOCollection _rewardVOCollection)
    {
        // The loading mask is lifted here, so it stays up until a non-empty list arrives.
        GameMask.DestoryMask();
        UIManager.ClearChildren(Grid_Reward);
        int i = 0;
        foreach (RewardVO item in _rewardVOCollection)
        {
            GameRewardListItem listItems = UIManager.InistateGameObject<GameRewardListItem>(
                "Component/ListItem_Award",
                "ListItem_Award" + (i < 10 ? "0" : string.Empty) + i,
                Grid_Reward,
                Vector3.zero,
                Vector3.one);
            listItems.InitUI(item);
            i++;
        }
        Grid_Reward.repositionNow = true;
    }

    #endregion
}

/// <summary>
/// 奖励
/// </summary>
public class RewardVO : GameItem
{
    /// <summary>
    /// 奖励类型
    /// </summary>
    public string Type = string.Empty;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int RewardNum;
    /// <summary>
    /// 奖励描述
    /// </summary>
    public string Des = string.Empty;
    /// <summary>
    /// 日期
    /// </summary>
    public string Date = string.Empty;
    /// <summary>
    /// 是否为武魂
    /// </summary>
    public bool IsWuhun;
    /// <summary>
    /// 品质
    /// </summary>
    public int Quality;
}

/// <summary>
/// 奖励集合
/// </summary>
public class RewardVOCollection : Collection<RewardVO>
{
    public RewardVOCollection(int _limit)
        : base(_limit)
    { }
}
