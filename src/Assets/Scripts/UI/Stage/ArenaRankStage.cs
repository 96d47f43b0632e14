/*
 * Shows the arena ranking screen: on start it requests Rank_Top for the list and Rank_List for the
 * player's own rank, score, battle count and refresh time. It then counts the refresh time down
 * once per second. _rankTop picks which table of the Rank_Top reply is shown, table 0 when true
 * and table 1 otherwise, and the buttons flip it and request Rank_Top again. When the refresh
 * countdown reaches zero, both requests are sent again.
 */
using System;
using System.Linq;
using UnityEngine;
using Kernel.GameFight;
using CommonTool;
using CommonTool.Xml;

public class ArenaRankStage : StageBase
{
    //文字
    public UILabel RankLabel;  //名次
    public UILabel ScoreLabel; //积分
    public UILabel TimesLabel; //挑战次数
    public UILabel RefreshTimeLabel; //刷新时间剩余

    //自动排序用的
    public UIGrid Grid;

    //图片
    public UITexture MyRankTexture;//当前排名
    public UITexture RankTexture;//排行榜
    public UITexture CurrentRankTexture;//当前排名文字
    public UITexture TodayBattleTexture;//今日战斗文字
    public UITexture CurrentScoreTexture;//当前积分文字
    public UITexture NextRefreshTexture;//距下次刷新

    public UILabel Label_RankNote;//全服3000名的玩家可以查看

    private string _selectedPlayerID;//出战成功的玩家ID 也是当前selected的Item 选择的对象

    private bool _rankTop = true; //true代表排行榜 false代表我的排名

    private string _selectedPlayerNick;

    private long RefreshTime = 0;//刷新时间
    private long CDTime = 0;//CD时间

    private bool GridResposition = false;

    void Start()
    {
        InitTexture();
        WCFManager.SendToServer(this, "Rank_Top",
            new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey
                });

        // Every Rank_List request here sends _index -1.
        WCFManager.SendToServer(this, "Rank_List",
            new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_index", "-1"
                });

        InvokeRepeating("UpdateServerTime", 1, 1);

    }

    private void InitTexture()
    {
        // The note text is set for every language; only Korean also moves and resizes the word
        // images.
        Label_RankNote.text = LanguageManager.GetLanguage("300,057");
        if (LanguageManager.IsKorea)
        {
            TodayBattleTexture.transform.localPosition = new Vector3(-25.84f, -227.5f, -2); //今日战斗文字
            RefreshTimeLabel.transform.localPosition = new Vector3(193.5f, -276.2f, -2); //距下次刷新
            TimesLabel.transform.localPosition = new Vector3(46f, -230, -2); //今日战斗次数改变

            CurrentRankTexture.MakePixelPerfect();
            TodayBattleTexture.MakePixelPerfect();
            CurrentScoreTexture.MakePixelPerfect();
            NextRefreshTexture.MakePixelPerfect();
            MyRankTexture.MakePixelPerfect();
            RankTexture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 刷新本页面的时间（2个地方，1个是排名刷新时间，1个CD时间[如果这个CD时间到了，自动刷新]）
    /// </summary>
    private void UpdateServerTime()
    {
        if (RefreshTime > 0)
        {
            RefreshTime--;
            RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
        }
        else if (RefreshTime == 0)
        {
            // Dropping to -1 makes this branch fire once; the Rank_List reply sets RefreshTime
            // again.
            RefreshTime--;
            WCFManager.SendToServer(this, "Rank_Top",
                new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey
                });

            WCFManager.SendToServer(this, "Rank_List",
                new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_index", "-1"
                });
        }

        // CDTime is only decremented here and is not displayed on this screen.
        if (CDTime > 0)
        {
            CDTime--;
        }
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            //我的排名
            case "MyRankButton":
                // Does nothing when _rankTop is already false; otherwise it switches to table 1
                // and requests Rank_Top again.
                if (!_rankTop)
                {
                    return;
                }
                _rankTop = false;
                WCFManager.SendToServer(this, "Rank_Top",
                    new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey
                });
                break;
            //排行榜
            case "RankButton":
                // Toggles the view: the button image is set to the word for the other view, then
                // _rankTop flips and the list is requested again.
                if (!_rankTop)
                {
                    RankTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "myrank");
                    RankTexture.MakePixelPerfect();
                    _rankTop = true;
                    WCFManager.SendToServer(this, "Rank_Top",
                        new object[]
                        {
                            "_loginKey", GameSystem.Self.LoginKey
                        });
                }
                else
                {
                    RankTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "ranklist");
                    RankTexture.MakePixelPerfect();
                    _rankTop = false;
                    WCFManager.SendToServer(this, "Rank_Top",
                        new object[]
                        {
                            "_loginKey", GameSystem.Self.LoginKey
                        });
                }
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    #region 事件区域

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            #region Rank_Top
            case "Rank_Top":
                // Clears the grid before the reply is read, so switching views never mixes the two
                // lists.
                ResetGrid();
                XmlNode arenas = null;
                if (_rankTop)
                {
                    arenas = _result.GetTable(0);
                }
                else
                {
                    arenas = _result.GetTable(1);
                }
                LoadItemList(arenas);
                break;
            #endregion
            #region Rank_List
            case "Rank_List":
                // A rank of -1 is shown as the "100,016" text instead of the number; values 1 to 4
                // are the refresh seconds, score, battle count and CD seconds.
                RankLabel.text = _result.GetValue(0) == "-1" ? LanguageManager.GetLanguage("100,016") : _result.GetValue(0);
                RefreshTime = Convert.ToInt64(_result.GetValue(1));

                RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
                ScoreLabel.text = _result.GetValue(2);
                TimesLabel.text = _result.GetValue(3);

                CDTime = Convert.ToInt64(_result.GetValue(4));

                break;
            #endregion

        }
    }
    #endregion

    private void ResetGrid()
    {
        // Counts down from the last child so the indexes stay valid even if a destroyed child
        // leaves the hierarchy at once.
        for (int i = Grid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(Grid.transform.GetChild(i).gameObject);
        }
    }

    #region 公共代码
    public void Update()
    {
        if (GridResposition)
        {
            Grid.Reposition();
        }
    }

    private void LoadItemList(XmlNode table)
    {
        GameMask.DestoryMask();
        UIManager.ClearChildren(Grid);

        // An empty table shows the note and leaves the grid empty.
        if (table.ChildNodes.Count <= 0)
        {
            Label_RankNote.gameObject.SetActive(true);
            return;
        }
        Label_RankNote.gameObject.SetActive(true);
        int index = 0;
        foreach (XmlNode item in table)
        {
            // Here b is the player ID and a the rank, parsed with Convert.ToInt32, so a
            // non-numeric a throws.
            AddItem(index++, //索引
                item.Attributes["b"].Value, //playerID
                item.Attributes["c"].Value, //头像
                item.Attributes["d"].Value, //名称
                item.Attributes["e"].Value,//等级
                item.Attributes["b"].Value, //PlayerID
                Convert.ToInt32(item.Attributes["a"].Value),//竞技排名
                item.Attributes["f"].Value,//胜率
                item.Attributes["h"].Value);//头像框

        }
        GridResposition = true;
        // Scrolls the list back to its start; the grid's parent must carry a UIDraggablePanel.
        UIDraggablePanel dragPanel = Grid.transform.parent.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    private void AddItem(int index, string playerID, string headerCode, string name, string lv,
                         string number, int rankLevel, string win, string frameCode)
    {
        GameObject icon = (GameObject)(Instantiate(Resources.Load("Component/UnionHeroItem")));
        // Pads single-digit indexes: 0 gives icon00, 7 gives icon07 and 12 gives icon12.
        icon.name = "icon" + (index <= 9 ? "0" + index : index.ToString());
        icon.transform.parent = Grid.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;

        UnionHeroItem union = icon.GetComponent<UnionHeroItem>();
        if (union != null)
        {
            union.OnSelectClickEvent += new ListItemClick(info_OnSelectClickEvent);
            union.OnIconClickEvent += new ListItemClick(info_OnIconClickEvent);
            // Selecting the first item on load also stores its ID and name.
            if (index == 0)//默认选中第一个
            {
                _selectedPlayerID = playerID;
                _selectedPlayerNick = name;
                union.IsSelected = true;
            }
            union.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win + "%", frameCode);
        }
    }

    void info_OnSelectClickEvent(params string[] paras)
    {
        // Both selection fields are set from paras[0].
        _selectedPlayerID = paras[0];
        _selectedPlayerNick = paras[0];
    }

    void info_OnIconClickEvent(params string[] paras)
    {
        // Opens the info stage for paras[0]; the ID is set only when Change returns a stage.
        UnionInfoStage _unionInfoStage = UIManager.Change<UnionInfoStage>("UnionInfoStage", gameObject, true);
        if (_unionInfoStage != null)
        {
            _unionInfoStage.PlayerID = paras[0];
        }
    }
    #endregion
}
