/*
 * Replays a recorded group battle as a timeline of animation steps. Start parses the server table
 * once through LoadXml. LoadXml turns each event node into an AnimationPlayer subclass, stamps it
 * with the time it should fire and appends it to List. UpdateInterval then runs every 0.02 s. It
 * advances TotalSeconds and plays and removes each step whose time has come. The steps write into
 * this stage's public labels, group data and the two blood queues, and UpdateInterval drains those
 * queues into the blood bars. Seats 1 to 3 each keep their own running clock (timer1 to timer3).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonTool.Xml;

/// <summary>
/// 团队战场景类.
/// </summary>
public class GroupBattleStage : StageBase
{
    /// <summary>
    /// Label_LEFT_FORCE .
    /// </summary>
    public UILabel Label_LeftForce;

    /// <summary>
    /// Label_LEFT_FORCE_VALUE .
    /// </summary>
    public UILabel Label_LeftForceValue;

    /// <summary>
    /// Label_LEFT_REMAIN .
    /// </summary>
    public UILabel Label_LeftRemain;

    /// <summary>
    /// Label_LEFT_REMAIN_VALUE .
    /// </summary>
    public UILabel Label_LeftRemainValue;

    /// <summary>
    /// Label_RIGHT_FORCE .
    /// </summary>
    public UILabel Label_RightForce;

    /// <summary>
    /// Label_RIGHT_FORCE_VALUE .
    /// </summary>
    public UILabel Label_RightForceValue;

    /// <summary>
    /// Label_RIGHT_REMAIN .
    /// </summary>
    public UILabel Label_RightRemain;

    /// <summary>
    /// Label_RIGHT_REMAIN_VALUE .
    /// </summary>
    public UILabel Label_RightRemainValue;

    /// <summary>
    /// Texture_LEFT_ICON .
    /// </summary>
    public UITexture Texture_LeftIcon;

    /// <summary>
    /// Texture_RIGHT_ICON .
    /// </summary>
    public UITexture Texture_RightIcon;

    /// <summary>
    /// Label_LEFT_GROUP_NAME .
    /// </summary>
    public UILabel Label_LeftGroupName;

    /// <summary>
    /// Label_RIGHT_GROUP_NAME .
    /// </summary>
    public UILabel Label_RightGroupName;

    /// <summary>
    /// LEFT_PLAYER .
    /// </summary>
    public GameObject LeftPlayer;

    /// <summary>
    /// RIGHT_PLAYER .
    /// </summary>
    public GameObject RightPlayer;

    /// <summary>
    /// LEFT_ITEM .
    /// </summary>
    public GameObject LeftItem;

    /// <summary>
    /// RIGHT_ITEM .
    /// </summary>
    public GameObject RightItem;

    /// <summary>
    /// Sprite_LEFT_BLOOD .
    /// </summary>
    public UISprite Sprite_LeftBlood;

    /// <summary>
    /// Sprite_RIGHT_BLOOD .
    /// </summary>
    public UISprite Sprite_RightBlood;

    /// <summary>
    /// Texture_START .
    /// </summary>
    public UITexture Texture_Start;

    /// <summary>
    /// Label_EXIT_WATCH .
    /// </summary>
    public UILabel Label_ExitWatch;

    /// <summary>
    /// WCFValue .
    /// </summary>
    public WCFValue WcfValue;

    /// <summary>
    /// worldBossMusic .
    /// </summary>
    public AudioClip WorldBossMusic;

    /// <summary>
    /// liver1 .
    /// </summary>
    private bool liver1 = false;

    /// <summary>
    /// liver2 .
    /// </summary>
    private bool liver2 = false;

    /// <summary>
    /// liver3 .
    /// </summary>
    private bool liver3 = false;

    /// <summary>
    /// startAnimationIndex .
    /// </summary>
    private int startAnimationIndex = -1;

    /// <summary>
    /// 经过的时间.
    /// </summary>
    public float TotalSeconds;

    /// <summary>
    /// 左当前血量.
    /// </summary>
    public float CurrentBlood1;

    /// <summary>
    /// 左总血量.
    /// </summary>
    public float TotalBlood1;

    /// <summary>
    /// _animateBlood1.
    /// </summary>
    private float _animateBlood1;

    /// <summary>
    /// 右当前血量.
    /// </summary>
    public float CurrentBlood2;

    /// <summary>
    /// 右总血量.
    /// </summary>
    public float TotalBlood2;

    /// <summary>
    /// 右动画当前血量.
    /// </summary>
    private float _animateBlood2; 

    /// <summary>
    /// _interval.
    /// </summary>
    private int _interval;

    /// <summary>
    /// ChangeBloodQueue1.
    /// </summary>
    public Queue<float> ChangeBloodQueue1 = new Queue<float>();

    /// <summary>
    /// ChangeBloodQueue2 .
    /// </summary>
    public Queue<float> ChangeBloodQueue2 = new Queue<float>();

    /// <summary>
    /// LeftGroupInfo .
    /// </summary>
    public GroupInfo LeftGroupInfo = new GroupInfo();

    /// <summary>
    /// RightGroupInfo .
    /// </summary>
    public GroupInfo RightGroupInfo = new GroupInfo();

    /// <summary>
    /// List .
    /// </summary>
    private AnimationPlayerList List = new AnimationPlayerList();

    /// <summary>
    /// timer1 .
    /// </summary>
    private float timer1 = 1f;

    /// <summary>
    /// timer2 .
    /// </summary>
    private float timer2 = 1f;

    /// <summary>
    /// timer3 .
    /// </summary>
    private float timer3 = 1f;

    /// <summary>
    /// 团队赛.
    /// </summary>
    public GroupBattleStage()
    {
    }

    /// <summary>
    /// 开始.
    /// </summary>
    private void Start()
    {
        GameMask.DestoryMask();
        // The audio coroutine runs on its own; Start does not wait for it before parsing.
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000006"), this));
        InitLanguage();
        LoadXml(WcfValue);
        // Parsing finishes before the repeating tick starts, so the first call 0.02 s later
        // already sees every scheduled step and fully filled group collections.
        InvokeRepeating("UpdateInterval", 0.02f, 0.02f);
    }

    /// <summary>
    /// 加载xml.
    /// </summary>
    /// <param name="wcfvalue">服务器返回值集合.</param>
    public void LoadXml(WCFValue wcfvalue)
    {
        // Only table 0 of the server result is read, and its child nodes are treated as the
        // battle's event list.
        LoadXml(wcfvalue.GetTable(0));
        wcfvalue = null;   
    }

    /// <summary>
    /// 加载Xml.
    /// </summary>
    /// <param name="battleXml">battleXml.</param>
    private void LoadXml(XmlNode battleXml)
    {    ////A:为动作;
         ////B:为位置;
         ////C:为播放动作的目标ID;
         ////D:为位置序号;
         ////E:停留秒数.
        startAnimationIndex = 0;
        // Setting startAnimationIndex to 0 above makes UpdateInterval begin flipping the start
        // texture frames; the texture is shown now so it is visible before the first frame change.
        Texture_Start.gameObject.SetActive(true);
        // Both setup steps keep the default TotalSeconds of 0, so they fire on the very first
        // tick. Because ready steps play in list order, group labels and blood run before the
        // player widgets are built.
        AnimationPlayer inistAnimationPlayer = new InitGroupPlayer(this);
        List.Add(inistAnimationPlayer);
        inistAnimationPlayer = new InitPlayPlayer(this);
        List.Add(inistAnimationPlayer);
        // leftDic and rightDic map each player ID to the seat it currently holds on that side. IO
        // nodes seed them and every PB/PM node updates them, so a later pitch knows which seat
        // clock the player is leaving.
        Dictionary<string, int> leftDic = new Dictionary<string, int>();
        Dictionary<string, int> rightDic = new Dictionary<string, int>();
        // Nodes are handled in document order, so IP nodes must come before the IO node that seats
        // those players, and the seat clocks grow in the order events appear. An unrecognised
        // value in attribute a matches no case and is ignored.
        foreach (XmlNode node in battleXml)
        {
            switch (node.Attributes["a"].Value)
            {
                case "IG":
                    // Any b value other than L selects the right group. Convert.ToInt32 throws
                    // FormatException on non-numeric text, which ends the whole parse.
                    GroupInfo groupInfo = node.Attributes["b"].Value == "L" ? LeftGroupInfo : RightGroupInfo;
                    groupInfo.GroupID = node.Attributes["c"].Value;
                    groupInfo.GroupName = node.Attributes["d"].Value;
                    groupInfo.GroupIcon = node.Attributes["e"].Value;
                    groupInfo.AttackForce = Convert.ToInt32(node.Attributes["g"].Value);
                    groupInfo.GroupLevel = Convert.ToInt32(node.Attributes["h"].Value);
                    groupInfo.CurrentBlood = Convert.ToInt32(node.Attributes["i"].Value);
                    groupInfo.TotalBlood = Convert.ToInt32(node.Attributes["j"].Value);
                    break;
                case "IP":
                    GroupInfo playerGroupInfo = node.Attributes["b"].Value == "L" ? LeftGroupInfo : RightGroupInfo;
                    // Players are appended in node order, and that order later fixes their bench
                    // layout in InitPlayPlayer and their bench indices in PitchOnPlayer.
                    GroupPlayerInfo playerInfo = new GroupPlayerInfo();
                    playerInfo.PlayerID = node.Attributes["c"].Value;
                    playerInfo.PlayerName = node.Attributes["d"].Value;
                    playerInfo.PlayerIcon = node.Attributes["e"].Value;
                    playerInfo.PlayerLevel = Convert.ToInt32(node.Attributes["f"].Value);
                    playerInfo.TotalBlood = Convert.ToInt32(node.Attributes["g"].Value);
                    playerInfo.CurrentBlood = Convert.ToInt32(node.Attributes["h"].Value);

                    // Only the exact text female maps to Sex "0"; every other value, empty
                    // included, maps to "1".
                    if (node.Attributes["i"].Value == "female")
                    {
                        playerInfo.Sex = "0";
                    }
                    else
                    {
                        playerInfo.Sex = "1";
                    }

                    playerInfo.Job = node.Attributes["j"].Value;
                    playerGroupInfo.Collection.Add(playerInfo);
                    break;
                // One IO node seats a left player (b) and a right player (c) on the same seat d,
                // with e and f as their win streaks. An empty ID skips that side, and an ID not
                // yet added by an IP node is passed over silently.
                case "IO":    ////初始上阵玩家.
                    if (!string.IsNullOrEmpty(node.Attributes["b"].Value))
                    {
                        for (int i = 0; i < LeftGroupInfo.Collection.Count; i++)
                        {
                            if (LeftGroupInfo.Collection[i].PlayerID == node.Attributes["b"].Value)
                            {
                                LeftGroupInfo.Collection[i].Position = Convert.ToInt32(node.Attributes["d"].Value);
                                LeftGroupInfo.Collection[i].ContinueWin = Convert.ToInt32(node.Attributes["e"].Value);
                                // Dictionary.Add throws ArgumentException if two IO nodes seat the
                                // same player ID on one side.
                                leftDic.Add(LeftGroupInfo.Collection[i].PlayerID, LeftGroupInfo.Collection[i].Position);
                                break;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(node.Attributes["c"].Value))
                    {
                        for (int i = 0; i < RightGroupInfo.Collection.Count; i++)
                        {
                            if (RightGroupInfo.Collection[i].PlayerID == node.Attributes["c"].Value)
                            {
                                RightGroupInfo.Collection[i].Position = Convert.ToInt32(node.Attributes["d"].Value);
                                RightGroupInfo.Collection[i].ContinueWin = Convert.ToInt32(node.Attributes["f"].Value);
                                rightDic.Add(RightGroupInfo.Collection[i].PlayerID, RightGroupInfo.Collection[i].Position);
                                break;
                            }
                        }
                    }

                    break;
                case "RS":
                    break;
                case "PB":
                case "PM": 
                    // PB and PM are handled alike. Each yields a hide step followed by a pitch-on
                    // step at seat d, both timed on seat d's clock.
                    PitchHidenPlayer player = new PitchHidenPlayer(this);
                    player.Orient = node.Attributes["b"].Value == "L" ? EnumOrient.Left : EnumOrient.Right;
                    player.PlayerID = node.Attributes["c"].Value;
                    player.Position = Convert.ToInt32(node.Attributes["d"].Value);
                    float seconds = Convert.ToSingle(node.Attributes["e"].Value);
                    player.Seconds = seconds;
                    // tempTimer takes the clock of the seat the player holds now. It stays 0 if no
                    // seat is recorded or the seat is outside 1 to 3. The target seat's clock is
                    // raised to it, so the move cannot fire before the old seat's timeline reaches
                    // that point.
                    float tempTimer = 0;
                    if (player.Orient == EnumOrient.Left)
                    {
                        if (leftDic.ContainsKey(player.PlayerID))
                        {
                            if (leftDic[player.PlayerID] == 1)
                            {
                                tempTimer = timer1;
                            }
                            else if (leftDic[player.PlayerID] == 2)
                            {
                                tempTimer = timer2;
                            }
                            else if (leftDic[player.PlayerID] == 3)
                            {
                                tempTimer = timer3;
                            }
                        }
                    }
                    else
                    {
                        if (rightDic.ContainsKey(player.PlayerID))
                        {
                            if (rightDic[player.PlayerID] == 1)
                            {
                                tempTimer = timer1;
                            }
                            else if (rightDic[player.PlayerID] == 2)
                            {
                                tempTimer = timer2;
                            }
                            else if (rightDic[player.PlayerID] == 3)
                            {
                                tempTimer = timer3;
                            }
                        }
                    }

                    // Example with timer1 = 1 and timer2 = 4: a left player moving from seat 2 to
                    // seat 1 gets tempTimer = 4, so timer1 becomes max(1, 4) = 4 before any hide
                    // time is added.
                    if (player.Position == 1)
                    {
                        timer1 = Mathf.Max(timer1, tempTimer);
                    }

                    if (player.Position == 2)
                    {
                        timer2 = Mathf.Max(timer2, tempTimer);
                    }

                    if (player.Position == 3)
                    {
                        timer3 = Mathf.Max(timer3, tempTimer);
                    }

                    // The hide duration e is added only once per occupancy of a seat. The liver
                    // flag stays set until a PE node on that seat clears it, so a further pitch
                    // onto the seat reuses its clock as is. Example: timer1 = 1, e = 0.5 gives a
                    // hide step at 1.5.
                    if (player.Position == 1)
                    {
                        if (!liver1) 
                        {
                            timer1 += seconds;
                            liver1 = true;
                        }

                        player.TotalSeconds = timer1;                                               
                    }

                    if (player.Position == 2)
                    {
                        if (!liver2) 
                        {
                            timer2 += seconds;
                            liver2 = true;
                        }

                        player.TotalSeconds = timer2;
                    }

                    if (player.Position == 3)
                    {
                        if (!liver3)
                        {
                            timer3 += seconds;
                            liver3 = true;
                        }

                        player.TotalSeconds = timer3;
                    }

                    List.Add(player);                    

                    PitchOnPlayer playerOn = new PitchOnPlayer(this);
                    playerOn.Orient = node.Attributes["b"].Value == "L" ? EnumOrient.Left : EnumOrient.Right;
                    playerOn.PlayerID = node.Attributes["c"].Value;
                    playerOn.Position = Convert.ToInt32(node.Attributes["d"].Value);
                    // The pitch-on duration comes from attribute f and is always added. Continuing
                    // the example with f = 1, the pitch-on step fires at 2.5.
                    seconds = Convert.ToSingle(node.Attributes["f"].Value);
                    playerOn.Seconds = seconds;
                    // A position outside 1 to 3 matches none of these branches, so TotalSeconds
                    // stays 0 and the step plays on the next tick.
                    if (playerOn.Position == 1)
                    {
                       timer1 += seconds;
                       playerOn.TotalSeconds = timer1;
                    }

                    if (playerOn.Position == 2)
                    {
                        timer2 += seconds;
                        playerOn.TotalSeconds = timer2;
                    }

                    if (playerOn.Position == 3)
                    {
                        timer3 += seconds;
                        playerOn.TotalSeconds = timer3;
                    }

                    List.Add(playerOn);

                    // Storing the new seat after scheduling lets this player's next PB/PM pick up
                    // this seat's clock as its starting point.
                    if (player.Orient == EnumOrient.Left)
                    {
                        if (leftDic.ContainsKey(player.PlayerID))
                        {
                            leftDic[player.PlayerID] = player.Position;
                        }
                        else
                        {
                            leftDic.Add(player.PlayerID, player.Position);
                        }
                    }
                    else
                    {
                        if (rightDic.ContainsKey(player.PlayerID))
                        {
                            rightDic[player.PlayerID] = player.Position;
                        }
                        else
                        {
                            rightDic.Add(player.PlayerID, player.Position);
                        }
                    }

                    break; 
                case "PA":
                    // An action on seat b carries both sides' blood change and current blood. Its
                    // seat clock grows by g and the step is stamped with the result, so actions on
                    // one seat play in sequence while other seats run alongside.
                    ActionPlayer actionPlayer = new ActionPlayer(this);
                    actionPlayer.LeftChangeBlood = Convert.ToInt32(node.Attributes["c"].Value);
                    actionPlayer.LeftCurrentBlood = Convert.ToInt32(node.Attributes["d"].Value);
                    actionPlayer.RightChangeBlood = Convert.ToInt32(node.Attributes["e"].Value);
                    actionPlayer.RightCurrentBlood = Convert.ToInt32(node.Attributes["f"].Value);
                    actionPlayer.Position = Convert.ToInt32(node.Attributes["b"].Value);
                    seconds = Convert.ToSingle(node.Attributes["g"].Value);
                    actionPlayer.Seconds = seconds;
                    if (actionPlayer.Position == 1)
                    {
                        timer1 += seconds;
                        actionPlayer.TotalSeconds = timer1;
                    }

                    if (actionPlayer.Position == 2)
                    {
                        timer2 += seconds;
                        actionPlayer.TotalSeconds = timer2;
                    }

                    if (actionPlayer.Position == 3)
                    {
                        timer3 += seconds;
                        actionPlayer.TotalSeconds = timer3;
                    }

                    List.Add(actionPlayer);
                    break;
                case "PE":
                    ExitPlayer exitPlayer = new ExitPlayer(this);
                    exitPlayer.Orient = node.Attributes["b"].Value == "L" ? EnumOrient.Left : EnumOrient.Right;
                    exitPlayer.PlayerID = node.Attributes["c"].Value;
                    exitPlayer.Position = Convert.ToInt32(node.Attributes["d"].Value);
                    // Attribute e equal to 0 marks a kill; any other value makes ExitPlayer play
                    // the win-streak exit.
                    exitPlayer.IsKilled = node.Attributes["e"].Value == "0";
                    seconds = Convert.ToSingle(node.Attributes["f"].Value);
                    exitPlayer.Seconds = seconds;
                    if (exitPlayer.Position == 1)
                    {
                        // Clearing the seat's liver flag makes the next pitch onto this seat add
                        // its hide duration again.
                        liver1 = false;
                        timer1 += seconds;
                        exitPlayer.TotalSeconds = timer1;
                    }

                    if (exitPlayer.Position == 2)
                    {
                        liver2 = false;
                        timer2 += seconds;
                        exitPlayer.TotalSeconds = timer2;
                    }

                    if (exitPlayer.Position == 3)
                    {
                        liver3 = false;
                        timer3 += seconds;
                        exitPlayer.TotalSeconds = timer3;
                    }

                    List.Add(exitPlayer);

                    break;
                case "RE":                    
                    break;
                case "E":
                    // The result step fires 1.5 s after the latest seat clock as it stands when
                    // the E node is read. For example, clocks 12, 15.5 and 9 give 17. Timed nodes
                    // after E could therefore play after it.
                    float second = Mathf.Max(timer1, timer2, timer3);
                    BattleOverPlayer battleOverPlayer = new BattleOverPlayer(this);
                    battleOverPlayer.TotalSeconds = second + 1.5f;
                    // IsWin holds only when the ID in b equals the local player's legion ID from
                    // GameSystem.MainCityRefreshData.
                    battleOverPlayer.IsWin = node.Attributes["b"].Value == GameSystem.MainCityRefreshData.LegionId;
                    // The first child of the E node lists group prizes and the second lists
                    // personal prizes. Each entry gives a key in a and an integer in b.
                    XmlNode groupPrizeNode = node.ChildNodes[0];
                    foreach (XmlNode childNode in groupPrizeNode)
                    {
                        battleOverPlayer.GroupPrizeCollection.Add(childNode.Attributes["a"].Value, Convert.ToInt32(childNode.Attributes["b"].Value));
                    }

                    groupPrizeNode = node.ChildNodes[1];
                    foreach (XmlNode childNode in groupPrizeNode)
                    {
                        battleOverPlayer.PersonPrizeCollection.Add(childNode.Attributes["a"].Value, Convert.ToInt32(childNode.Attributes["b"].Value));
                    }

                    List.Add(battleOverPlayer);
                    break; 
            }
        }
    }

    /// <summary>
    /// 初始化语言.
    /// </summary>
    private void InitLanguage()
    {
        // Both force captions share one language key, and both remaining captions share another.
        // Only captions are set here; InitGroupPlayer fills in the values.
        Label_LeftForce.text = LanguageManager.GetLanguage("100,138");
        Label_RightForce.text = LanguageManager.GetLanguage("100,138");
        Label_LeftRemain.text = LanguageManager.GetLanguage("100,140");
        Label_RightRemain.text = LanguageManager.GetLanguage("100,140");
        Label_ExitWatch.text = LanguageManager.GetLanguage("100,157");
    }

    /// <summary>
    /// 每0.02秒更新.
    /// </summary>
    private void UpdateInterval()
    {
        // startAnimationIndex is -1 when no start animation is running; LoadXml sets it to 0 to
        // begin one.
        if (startAnimationIndex >= 0)
        {
            _interval++;
            ////每0.1秒换一张
            if (_interval % 5 == 0)
            {
                // Every fifth tick (0.1 s) shows the next frame. Indices 1 to 9 are padded to
                // mc0001 to mc0009, and 10 to 15 give mc0010 to mc0015. Once index 15 is loaded
                // the texture is hidden and the index goes back to -1, so the animation lasts
                // about 1.5 s.
                startAnimationIndex++;
                Texture_Start.gameObject.SetActive(true);
                Texture_Start.mainTexture = Resources.Load<Texture>("Texture/icon/BattleGroupStart/mc00" + (startAnimationIndex < 10 ? "0" + startAnimationIndex : startAnimationIndex.ToString()));
                if (startAnimationIndex > 14)
                {
                    Texture_Start.gameObject.SetActive(false);
                    startAnimationIndex = -1;
                }
            }
        }

        // Each step whose time has been reached plays in list order. The i-- after RemoveAt stops
        // the loop from skipping the element that slides into slot i. The list is not sorted, so a
        // step fires as soon as the clock passes its time, wherever it sits.
        for (int i = 0; i < List.Count; i++)
        {
            if (TotalSeconds >= List[i].TotalSeconds)
            {
                List[i].Play();
                List.RemoveAt(i);
                i--;
            }
        }

        // The clock grows by a fixed 0.02 per call, not by measured time. It grows after the
        // check, so steps stamped 0 play on the first call.
        TotalSeconds += 0.02f;

        // At most one queued change per side is applied per tick. The first entry, from
        // InitGroupPlayer, raises the bar from 0 to the group's current blood. Later entries from
        // ActionPlayer are added as they arrive.
        if (ChangeBloodQueue1.Count > 0)
        {
            float changeBlood = ChangeBloodQueue1.Dequeue();
            ////对动画血量赋值
            CurrentBlood1 += changeBlood;
            if (CurrentBlood1 < 0)
            {
                changeBlood = 0;
            }

            // The bar's height is the blood fraction times 540, with the width fixed at 21; for
            // example, 3000 of 6000 gives 0.5 and a height of 270.
            float descale = CurrentBlood1 * 1f / TotalBlood1;
            Sprite_LeftBlood.transform.localScale = new Vector3(21, descale * 540, 1);
        }

        if (ChangeBloodQueue2.Count > 0)
        {
            float changeBlood = ChangeBloodQueue2.Dequeue();
            ////对动画血量赋值
            CurrentBlood2 += changeBlood;
            if (CurrentBlood2 < 0)
            {
                changeBlood = 0;
            }

            float descale = CurrentBlood2 * 1f / TotalBlood2;
            Sprite_RightBlood.transform.localScale = new Vector3(21, descale * 540, 1);
        }
    }

    /// <summary>
    /// 测试加载Xml.
    /// </summary>
    public void TextLoadXml()
    {
        // Loads a TextAsset named ddd from Resources and feeds the second child of its root to
        // LoadXml. Seat clocks, liver flags and List are not reset, so its steps are appended
        // after any already scheduled and the start animation restarts.
        XmlDocument battleXmlDocument = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("ddd", typeof(TextAsset));
        battleXmlDocument.LoadXml(textAsset.text);
        LoadXml(battleXmlDocument.ChildNodes[0].ChildNodes[1]);
    }

    /// <summary>
    /// OnClickFunction.
    /// </summary>
    /// <param name="obj">obj.</param>
    public void OnClickFunction(GameObject obj)
    {
        // Buttons are routed by GameObject name. Only Button_Quit acts, by calling UIManager.Back;
        // every other name is ignored.
        switch (obj.name)
        {
            case "Button_Quit":
                UIManager.Back();
                break;
            default:
                break;
        }
    }
}
