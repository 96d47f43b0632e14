/*
 * Runs the world boss screen. Init asks for Boss_Info, and the reply builds a WorldBossInfo in
 * GameSystem, fills the boss panel, creates icons and names for the event heroes, and appends
 * reward brackets to WatchList. Update counts RefreshTime and NextAttackTime down once per second
 * and redraws their labels. Clearing the attack cooldown takes two requests: tapping the timer
 * asks for Player_ClearCD_Price, the price window's confirm sends Player_ClearCD, and that reply
 * zeroes the cooldown. The rank and reward buttons open other stages, and WatchList is handed to
 * the reward list.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class GameWorldBossStage : StageBase
{
    //世界boss头像
    public UITexture Sprite_BossIcon;
    //Boss名字
    public UILabel Label_BossName;
    //Boss血量
    public UILabel Label_BossBlood;
    //刷新时间
    public UILabel Label_RefreshTime;
    //Boss清除CD时间
    public UILabel Label_ClearCdTime;
    //我的排名
    public UILabel Label_MyFrame;
    //事件tip标签
    public UILabel Label_EventDes;
    //血条值
    public UISprite Sprite_HpValue;
    //清除cd时间的字符串
    public UITexture FontTexture1;
    //检测时间
    private float checkTime = 0.0f;

    /// <summary>
    /// Each Boss_Info reply adds to this list without clearing it, so a repeated reply appends its
    /// brackets again.
    /// </summary>
    public WatchListCollection WatchList = new WatchListCollection(1);

    /// <summary>
    /// Icon positions for event heroes, used in the order they appear in the reply.
    /// </summary>
    private Vector3[] heroIconLocations = new Vector3[2]
    {
        new Vector3(179.42f,-23.9f,-1f),
        new Vector3(179.42f,-188.36f,-1f)
    };
    /// <summary>
    /// Name positions sit about 84 units below the matching icons.
    /// </summary>
    private Vector3[] heroNameLocations = new Vector3[2]
    {
        new Vector3(175.8f,-107.7f,-7.92992f),
        new Vector3(175.8f,-271.4f,-7.92992f)
    };

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

        // Nothing counts down until a Boss_Info reply has created WorldBossInfo.
        if (GameSystem.WorldBossInfo == null)
        {
            return;
        }
        checkTime += Time.deltaTime;
        // Frame time accumulates and the timers tick once it reaches a second. The remainder is
        // dropped on reset, so 1.02 s counts as a single tick.
        if (checkTime >= 1f)
        {
            checkTime = 0f;
            // Each timer stops at 0, and its label is only refreshed while it is still counting.
            if (GameSystem.WorldBossInfo.RefreshTime > 0)
            {
                GameSystem.WorldBossInfo.RefreshTime--;
                // "boss更新剩余时间:"
                Label_RefreshTime.text = CommonUntils.GetRemainTimeString(GameSystem.WorldBossInfo.RefreshTime);
            }
            if (GameSystem.WorldBossInfo.NextAttackTime > 0)
            {
                GameSystem.WorldBossInfo.NextAttackTime--;
                // "攻击间隔剩余时间:"
                Label_ClearCdTime.text = CommonUntils.GetRemainTimeStringToms(GameSystem.WorldBossInfo.NextAttackTime);
            }
        }

    }

    #region 初始化
    public override void Init()
    {
        base.Init();
        // Only the Korean layout resizes the font texture and moves the refresh and event labels.
        if (LanguageManager.IsKorea)
        {
            FontTexture1.MakePixelPerfect();
            this.Label_RefreshTime.gameObject.transform.localPosition = new Vector3(178.7f, 176.4f, -7.92992f);
            this.Label_EventDes.gameObject.transform.localScale = new Vector3(18, 18);
        }
        Label_EventDes.text = LanguageManager.GetLanguage("300,053");
        GetWorldBossInfo();
    }

    /// <summary>
    /// 获取世界BOSS信息
    /// </summary>
    private void GetWorldBossInfo()
    {
        // The reply is handled under Boss_Info in OnReceive.
        WCFManager.SendToServer(this, "Boss_Info",
            new object[]{
                "_loginKey",GameSystem.Self.LoginKey
            });
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// 定时更新各种时间
    /// </summary>
    private void UpdateServerTime()
    {
        // This does one tick of the same countdown that Update runs each second.
        if (GameSystem.WorldBossInfo != null)
        {
            if (GameSystem.WorldBossInfo.RefreshTime > 0)
            {
                GameSystem.WorldBossInfo.RefreshTime--;
                // "boss更新剩余时间 :"
                Label_RefreshTime.text = CommonUntils.GetRemainTimeString(GameSystem.WorldBossInfo.RefreshTime);
            }
            if (GameSystem.WorldBossInfo.NextAttackTime > 0)
            {
                GameSystem.WorldBossInfo.NextAttackTime--;
                //"攻击间隔剩余时间:"
                Label_ClearCdTime.text = CommonUntils.GetRemainTimeStringToms(GameSystem.WorldBossInfo.NextAttackTime);
            }
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Fight":
                //挑战,时间未到则提示
                if (GameSystem.WorldBossInfo.NextAttackTime > 0)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,113"));
                    return;//"攻击CD时间未到"
                }
                // Both fight types are set before the stage change so the fight stage opens with
                // them in place.
                FightStage.FightType = EnumFightType.WorldBoss;
                GameFightWithStage.FightWithType = EnumFightWithType.OperateWith;
                GameFightWithStage fs = UIManager.Change<GameFightWithStage>("GameOperateWithStage", base.gameObject, true);
                break;

            case "Sprite_Time":
                //发送消除世界Boss的CD
                WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[] {
                            "_loginKey", GameSystem.Self.LoginKey,
                            "_cdType", ((int)EnumCDType.WorldBoss).ToString()
                        }); 
                break;

            case "Button_FrameBank":
                //点击崇拜显示崇拜排行榜        
                GameFramRankStage rankStage = UIManager.Change<GameFramRankStage>("GameFramRankStage", base.gameObject, true);
                rankStage.RankType = EnumFrameRankType.Frame;
                break;

            case "Button_WatchList":
                //点击兑现显示兑现奖励列表
                GameWatchListStage watchList = UIManager.Change<GameWatchListStage>("GameWatchListStage", base.gameObject, true);
                // The same collection object is handed over, so the list shows what the Boss_Info
                // replies have appended.
                watchList.WatchList = this.WatchList;
                break;

            case "Button_Back":
                UIManager.Back();
                break;

            default:
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
    #endregion

    #region 接收服务器返回消息
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            // The reply is positional: values 0–5 and 8–10 are scalars, table 6 holds the event
            // heroes and table 7 holds the reward brackets.
            case "Boss_Info":
                GameMask.DestoryMask();

                // The old info is cleared before parsing, so if a conversion throws, Update and
                // SetMainUI find no boss rather than stale data.
                GameSystem.WorldBossInfo = null;

                string bossCode = _result.GetValue(0);
                string headCode = _result.GetValue(1);
                string bossName = _result.GetValue(2);
                long expireTime = Convert.ToInt64(_result.GetValue(3));
                int totalHp = Convert.ToInt32(_result.GetValue(4));
                int hp = Convert.ToInt32(_result.GetValue(5));
                int myFrame = Convert.ToInt32(_result.GetValue(8));
                long nextAttackTime = Convert.ToInt64(_result.GetValue(9));
                int myRank = Convert.ToInt32(_result.GetValue(10));

                GameSystem.WorldBossInfo = new WorldBossInfo(bossCode, headCode, bossName, expireTime, totalHp, hp, myFrame, nextAttackTime, myRank);
                // The panel is filled before the event heroes and rewards are read from the reply.
                SetMainUI();

                XmlNode tableEvent = _result.GetTable(6);
                SetEventHeroUI(tableEvent);

                XmlNode tableWatchList = _result.GetTable(7);
                WatchListItem item = null;
                foreach (CommonTool.Xml.XmlNode node in tableWatchList)
                {
                    item = new WatchListItem();
                    // Attributes a–e hold the begin rank, end rank, prize type, prize content and
                    // prize name.
                    item.BeginNum = Convert.ToInt32(node.Attributes["a"].Value);
                    item.EndNum = Convert.ToInt32(node.Attributes["b"].Value);
                    item.PrizeType = node.Attributes["c"].Value;
                    item.PrizeContent = node.Attributes["d"].Value;
                    item.PrizeContentName = node.Attributes["e"].Value;
                    this.WatchList.Add(item);
                }
                GameMask.CreateMask();
                break;

            //消除世界BOSS的CD价格返回
            case "Player_ClearCD_Price":
                // The price is placed into the localized prompt text shown in the money window.
                int price = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt winSystem = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt"); //切换至内购
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), price);

                // The money button opens the recharge store, the return button does nothing, and
                // confirm sends the clear request.
                winSystem.DelegateButtonMoneyClickEvent += () =>
                {
                    UIManager.EnterRechargeUIByPlatform(base.gameObject);//切换至内购商店
                };
                winSystem.DelgateButtonReturnClickEvent += () =>
                {
                };
                winSystem.DelegateButtonSureClickEvent += new DelegateButtonSureClick(winSystem_DelegateButtonSureClickEvent);
                break;

            //消除世界BOSS的CD
            case "Player_ClearCD":
                // The server has confirmed, so the cooldown is zeroed locally; this stops the
                // countdown and allows Button_Fight.
                GameSystem.WorldBossInfo.NextAttackTime = 0;
                Label_ClearCdTime.text = CommonUntils.GetRemainTimeStringToms(GameSystem.WorldBossInfo.NextAttackTime);
                break;
        }
    }
    #endregion

    #region 设置界面显示
    /// <summary>
    /// 设置主界面显示
    /// </summary>
    private void SetMainUI()
    {
        if (GameSystem.WorldBossInfo != null)
        {
            GameMask.DestoryMask();
            WorldBossInfo boss = GameSystem.WorldBossInfo;

            #region 设置头像
            AssetBundleUntils.LoadHeadTexture(boss.HeadCode, Sprite_BossIcon);
            #endregion

            #region 设置血条
            // The ratio is clamped to 1, so CurrentHp 1500 out of TotalHp 1000 still fills exactly
            // 1.0.
            Sprite_HpValue.fillAmount = Math.Min(((float)boss.CurrentHp / boss.TotalHp), 1);
            #endregion

            //设置内容文本显示
            Label_BossName.text = boss.BossName;//boss名字
            Label_BossBlood.text = string.Format("{0}/{1}", boss.CurrentHp, boss.TotalHp);//boss血量
            Label_RefreshTime.text = CommonUntils.GetRemainTimeString(boss.RefreshTime);//刷新时间
            //"未上榜"
            Label_MyFrame.text = boss.MyFrame <= 0 ? LanguageManager.GetLanguage("300,051") : LanguageManager.GetLanguage("300,052") + ":" + boss.MyFrame;//本人排名
            Label_ClearCdTime.text = CommonUntils.GetRemainTimeStringToms(boss.NextAttackTime);//世界boss消除清除Cd值
        }
    }

    /// <summary>
    /// 设置登场的伙伴
    /// </summary>
    /// <param name="_tableEvent"></param>
    private void SetEventHeroUI(XmlNode _tableEvent)
    {
        // An empty event table creates nothing.
        if (_tableEvent.ChildNodes.Count == 0)
        {
            return;
        }
        int i = 0;
        // The widgets are parented to an anchor found by name in the scene.
        GameObject anchor = GameObject.Find("Anchor_WorldBoss");
        foreach (CommonTool.Xml.XmlNode node in _tableEvent)
        {

            //创建头像
            string cardCode = node.Attributes["a"].Value;

            // Each hero gets a texture widget, a collider, a UIButtonMessage that sends OnSelected
            // on click, and a HeadScript that holds the card code and raises HeroItem_Click.
            UITexture uiHeroTexture = NGUITools.AddWidget<UITexture>(anchor);
            AssetBundleUntils.LoadHeadTexture(cardCode, uiHeroTexture);
            GameObject goHero = uiHeroTexture.gameObject;
            goHero.name = "HeroIcon" + i;

            goHero.transform.localPosition = heroIconLocations[i];
            goHero.transform.localScale = new Vector3(93, 94, 1);

            BoxCollider boxCollider = goHero.AddComponent<BoxCollider>();
            // A unit collider under the 93×94 transform scale covers the whole icon.
            boxCollider.size = Vector3.one;

            UIButtonMessage button = goHero.AddComponent<UIButtonMessage>();
            button.target = goHero;
            button.functionName = "OnSelected";
            button.trigger = UIButtonMessage.Trigger.OnClick;
            HeadScript head = goHero.AddComponent<HeadScript>();
            head.CardCode = cardCode;
            head.GameObjectClickEvent += new GameObjectClick(HeroItem_Click);

            //创建名字
            string heroName = node.Attributes["b"].Value;

            UILabel herName = NGUITools.AddChild<UILabel>(anchor);
            herName.font = (UIFont)Resources.Load("Font/ChineseFont", typeof(UIFont));
            herName.text = heroName;
            GameObject goName = herName.gameObject;
            goName.name = "HeroName" + i;
            goName.transform.localPosition = heroNameLocations[i];
            // The scale of 22 sets the name's text size.
            goName.transform.localScale = Vector3.one * 22;
            i++;
        }
    }

    /// <summary>
    /// 点击登场卡牌
    /// </summary>
    /// <param name="_sender"></param>
    private void HeroItem_Click(GameObject _sender)
    {
        // The card code is read from Item_CardBase on the sender, and objects without it are
        // ignored. CardStage receives that code, and its return button simply goes back.
        Item_CardBase click = _sender.GetComponent<Item_CardBase>();
        if (click == null)
        {
            return;
        }
        string cardCode = click.CardCode; //获得英雄点击事件的信息
        if (!string.IsNullOrEmpty(cardCode))
        {
            CardStage cs = UIManager.Change<CardStage>("CardStage", base.gameObject, true);
            cs.CardCode = cardCode;
            cs.ButtonReturnClick += () =>
            {
                UIManager.Back();
            };
        }
    }

    #endregion

    private void winSystem_DelegateButtonSureClickEvent()
    {
        // This is only sent after the player confirms the price. Its reply zeroes the cooldown in
        // OnReceive.
        WCFManager.SendToServer(this, "Player_ClearCD", new object[] {
                            "_loginKey", GameSystem.Self.LoginKey,
                            "_cdType", ((int)EnumCDType.WorldBoss).ToString()
                        }); //发送消除世界Boss的CD
    }
}
