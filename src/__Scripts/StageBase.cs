/*
 * Serves as the base MonoBehaviour for game stages, taking server replies through OnWCF and socket
 * packets through OnReceivedCommand. OnWCF ignores replies without Xml and answers four error
 * codes with prompt windows. It passes other failures to the overridable HandleErrorFromServer and
 * successful replies to the virtual OnReceive. OnReceive parses the shared reply types into
 * GameSystem, CardResourceManager and map state. InitNewerInfo and OnClickNewerFunction link the
 * stage to the current newbie guide UI, which reacts only when its Code matches this GameObject's
 * name.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

/// <summary>
/// 所有阶段的基类
/// </summary>
public class StageBase : MonoBehaviourBase, SocketClientInterface, IWCFInterface
{

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 检查新手提升
    /// </summary>
    public void InitNewerInfo()
    {
        // Calls the overload below with isFinished set to false.
        InitNewerInfo(false);
    }


    /// <summary>
    /// Does nothing unless a guide UI exists and its Code equals this GameObject's name, so only
    /// the stage the guide targets reacts. The step counter is reset to 0 before the group is
    /// fetched. Only a positive group id is stored, fires OnEvent and lets the guide attach to this
    /// GameObject; zero or negative ids leave the guide idle.
    /// </summary>
    public void InitNewerInfo(bool isFinished)
    {
        if (UIManager.CurrentNewerUI == null)
        {
            return;
        }

        if (UIManager.CurrentNewerUI.Code ==this.gameObject.name)
        {
            UIManager.CurrentNewerUI.CurrentNewStep = 0;
            int groupid = UIManager.CurrentNewerUI.GetCurrentGroupID(isFinished);
            if (groupid > 0)
            {
                UI.CurrentGroupID = groupid;
                UIManager.CurrentNewerUI.OnEvent();
                UIManager.CurrentNewerUI.InitNewerInfo(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Forwards a click to the current guide UI, if one exists, without the name check that
    /// InitNewerInfo makes.
    /// </summary>
    public void OnClickNewerFunction()
    {
        if (UIManager.CurrentNewerUI != null)
        {
            UIManager.CurrentNewerUI.OnEvent();
        }
    }

    /// <summary>
    /// Entry point for each WCF reply to this stage. A reply whose Xml is null is logged and then
    /// ignored: no prompt, no error handler and no OnReceive.
    /// </summary>
    public virtual void OnWCF(string _contract, string _method, WCFValue _result)
    {
        Debug.Log(_method + "   " + _result.Success + _result.ErrorCode);
        if (_result.Xml != null)
        {
            if (!_result.Success)
            {
                // These four error codes get their own prompts and bypass HandleErrorFromServer;
                // any other failure code falls to the else branch below.
                if (_result.ErrorCode.Equals("Player.OffLine") || _result.ErrorCode.Equals("Player.KickOut") || _result.ErrorCode.Equals("Client.Update") || _result.ErrorCode.Equals("Player.NotEnoughMoney"))
                {
                    if (_result.ErrorCode.Equals("Player.OffLine"))
                    {
                        // Offline returns to login but keeps the stored login key. KickOut goes
                        // through BackToLoginStageAndClear, which wipes the key and the email
                        // first.
                        UIManager.ShowSystemPromptWindow(_result.ErrorDetail, BackToLoginStage);
                    }
                    else if (_result.ErrorCode.Equals("Player.KickOut"))
                    {
                        UIManager.ShowSystemPromptWindow(_result.ErrorDetail, BackToLoginStageAndClear);
                    }
                    else if (_result.ErrorCode.Equals("Client.Update"))
                    {
                        // Field 1 equal to "1" picks the one-button prompt that opens the address
                        // in field 2, skipped when that address is empty. Any other value shows
                        // the two-button prompt whose confirm callback is ForcedUpdate.
                        bool _bUpdate = _result.GetValue(1) == "1" ? true : false;
                        if (_bUpdate)
                        {
                            string apkUrl = _result.GetValue(2);
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,095"), delegate
                            {
                                if (!string.IsNullOrEmpty(apkUrl))
                                {
                                    Application.OpenURL(apkUrl);
                                }
                            });
                        }
                        else
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,097"), ButtonNum.TwoButton, ForcedUpdate, LanguageManager.GetLanguage("200,096"), LanguageManager.GetLanguage("200,093"), true);
                        }
                    }
                    else if (_result.ErrorCode.Equals("Player.NotEnoughMoney"))
                    {
                        // The confirm button calls GotoChargeStage, which opens the platform's
                        // recharge UI with this GameObject passed along.
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,279"), ButtonNum.TwoButton, GotoChargeStage, LanguageManager.GetLanguage("200,014"), LanguageManager.GetLanguage("200,012"), true);
                    }

                }
                else
                {
                    // Virtual, so a subclass can replace the default mask removal and prompt with
                    // its own handling per method.
                    HandleErrorFromServer(_method, _result.ErrorDetail);
                }
            }
            else
            {
                // Only successful replies that carry Xml reach OnReceive, which receives the same
                // method name and value.
                Debug.Log(_method + "  " + _result.Xml.InnerXml);
                this.OnReceive(_method, _result);
            }
        }
    }

    private void GotoChargeStage()
    {
        UIManager.EnterRechargeUIByPlatform(this.gameObject);
    }

    /// <summary>
    /// The default hides the Window_Loading mask so the screen responds again, then shows the
    /// server's error text in a prompt.
    /// </summary>
    protected virtual void HandleErrorFromServer(string _method, string _errorDetail)
    {
        GameMask.DestoryMask();
        UIManager.ShowSystemPromptWindow(_errorDetail);
    }

    public void ForcedUpdate()
    {
    }

    private void BackToLoginStage()
    {
        UIManager.BackToLoginStage();
    }

    /// <summary>
    /// Clearing LoginKey and the email before leaving means the login stage has no stored key or
    /// email to reuse after a kick-out.
    /// </summary>
    private void BackToLoginStageAndClear()
    {
        DataManager.LoginKey = string.Empty;
        GameSystem.Self.Email = string.Empty;
        UIManager.BackToLoginStage();
    }
	
    /// <summary>
    /// Method names not listed here fall through and change nothing. Player_Info, Player_Refresh,
    /// Card_Resource, Card_My and Card_My_Group finish by setting NewData flags. Card_Info,
    /// Map_List and Map_NPC_List do not.
    /// </summary>
    public virtual void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Player_Info":
                GameSystem.Self.SetInfo(_result);
                //补齐位数
                int newSize = 21;
                // Pads NewerSteps to 21 characters. Three or fewer characters become 21 zeros; 4
                // to 20 are kept and padded with zeros; 21 or more stay as they are. For example,
                // "10110" becomes "10110" followed by sixteen zeros.
                if (GameSystem.Self.NewerSteps.Length <= 3)
                {
                    GameSystem.Self.NewerSteps = "000000000000000000000";
                }
                else if (GameSystem.Self.NewerSteps.Length < newSize)
                {
                    GameSystem.Self.NewerSteps = (GameSystem.Self.NewerSteps + "000000000000000000000").Substring(0, newSize);
                }

                //屏蔽功能开放
                int newSizeIndex = 3;
                // Overwrites the character at index 2 with "1" and keeps the rest; the padding
                // above ensures the string is long enough. "000000…" becomes "001000…".
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, newSizeIndex - 1) + "1" + GameSystem.Self.NewerSteps.Substring(newSizeIndex);
                GameSystem.Self.NewData = true;
                break;
            // The legion check must run before LegionId is reassigned further down. Otherwise the
            // old and new ids would always match and the chat server would never hear of a change.
            // When they differ, a ChangeLegion socket command carries the nickname and the new
            // legion id.
            case "Player_Refresh":
                //说明切换了军团
                if (!GameSystem.MainCityRefreshData.LegionId.Equals(_result.GetValue((int)WCFData.EnumPlayerRefresh.LegionId)))
                {
                    SocketClient.SendCommand((int)CommandFunctionType.SocketChatServer,(int)EnumSocketChat.ChangeLegion,GameSystem.Self.NickName,_result.GetValue((int)WCFData.EnumPlayerRefresh.LegionId));
                }
                // Flags arrive as text: "1" means true and anything else false. Numeric fields go
                // through Convert.ToInt32, which gives 0 for a null string but throws on
                // non-numeric text. A throw stops the remaining assignments and the NewData flags.
                GameSystem.MainCityRefreshData.HaveSignIn = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveSignIn) == "1" ? true : false;
                GameSystem.MainCityRefreshData.HavePrize = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveActivityAttend) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CurrentMp = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Mp));
                GameSystem.MainCityRefreshData.WorldBossName = _result.GetValue((int)WCFData.EnumPlayerRefresh.WorldBossName);
                GameSystem.MainCityRefreshData.Coin = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Coin));
                GameSystem.MainCityRefreshData.Jade = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Jade));
                GameSystem.MainCityRefreshData.Ticket = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Ticket));
                GameSystem.MainCityRefreshData.FriendCoin = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.FriendCoin));
                // The FriendCoin field also feeds GameSystem.Self.FriendShip, so both hold the
                // same number.
                GameSystem.Self.FriendShip = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.FriendCoin));
                GameSystem.MainCityRefreshData.Action = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Action));
                GameSystem.MainCityRefreshData.Order = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.Order));
                GameSystem.MainCityRefreshData.CallArms = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.CallArms));
                GameSystem.MainCityRefreshData.FriendRequest = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.FriendRequest));
                GameSystem.MainCityRefreshData.HaveActivitinessGet = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveActivityToGet) == "1" ? true : false;
                GameSystem.MainCityRefreshData.HaveRobbers = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveRoberToStruggle) == "1" ? true : false;
                GameSystem.MainCityRefreshData.NewMessgae = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.HaveMainMail));
                GameSystem.MainCityRefreshData.OpenHeroSoul = _result.GetValue((int)WCFData.EnumPlayerRefresh.DayHeroInspireAble) == "1" ? true : false;
                GameSystem.MainCityRefreshData.HaveSalaryGet = _result.GetValue((int)WCFData.EnumPlayerRefresh.SalarySendAble) == "1" ? true : false;
                GameSystem.MainCityRefreshData.HaveAttackRobbers = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveRandomBadGuy) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CluesState = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.CheckFinished));
                GameSystem.MainCityRefreshData.NewMalis = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.HaveNewBadGuy));
                GameSystem.MainCityRefreshData.NewCard = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.HaveNewHeroAndKit));                      
                GameSystem.MainCityRefreshData.GuildId = _result.GetValue((int)WCFData.EnumPlayerRefresh.GuildId);
                GameSystem.MainCityRefreshData.LegionId = _result.GetValue((int)WCFData.EnumPlayerRefresh.LegionId);
                GameSystem.MainCityRefreshData.LegionPosition = _result.GetValue((int)WCFData.EnumPlayerRefresh.LegionPosition);
                GameSystem.MainCityRefreshData.CanUpdateLegion = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanUpdateLegion) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CanModifyLegionSlogan = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanModifyLegionSlogan) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CanRecruitMembers = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanRecruitMembers) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CanFireMembers = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanFireMembers) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CanAppointMembers = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanAppointMembers) == "1" ? true : false;
                GameSystem.MainCityRefreshData.CanLaunchLegionBattle = _result.GetValue((int)WCFData.EnumPlayerRefresh.CanLaunchLegionBattle) == "1" ? true : false;
                GameSystem.MainCityRefreshData.IsPushMessageOpen = _result.GetValue((int)WCFData.EnumPlayerRefresh.IsPushMessageOpen) == "1" ? true : false;
                GameSystem.MainCityRefreshData.HasNewBattleReport = _result.GetValue((int)WCFData.EnumPlayerRefresh.HasNewBattleReport) == "1";
                GameSystem.MainCityRefreshData.NextActionSeconds = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.NextActionSeconds));
                // Each row gives a slot index in attribute a and two "1" flags in b and c. Indices
                // below 0 or above 4 are skipped, so only slots 0 to 4 are written.
                foreach (XmlNode node in _result.GetTable((int)WCFData.EnumPlayerRefresh.Slavers))
                {
                    int slaverType = Convert.ToInt32(node.Attributes["a"].Value);
                    if (slaverType < 0 || slaverType > 4)
                    {
                        continue;
                    }
                    GameSystem.MainCityRefreshData.Slavers[slaverType].HasSlaver = node.Attributes["b"].Value == "1";
                    GameSystem.MainCityRefreshData.Slavers[slaverType].HasSlaverCoin = node.Attributes["c"].Value == "1";
                }
                GameSystem.MainCityRefreshData.IsTreasurePrizeGet = _result.GetValue((int)WCFData.EnumPlayerRefresh.HasTreasurePrizeGet) == "1" ? true : false;
                GameSystem.MainCityRefreshData.NewItem = Convert.ToInt32(_result.GetValue((int)WCFData.EnumPlayerRefresh.HaveNewItem));
                GameSystem.MainCityRefreshData.LegionNotice = _result.GetValue((int)WCFData.EnumPlayerRefresh.LegionNotice) == "1";
                GameSystem.MainCityRefreshData.LegionMemberNotice = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveNewLegionMemBer) == "1";
                GameSystem.MainCityRefreshData.DropInNotice = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveLeaverMember) == "1";
                GameSystem.MainCityRefreshData.ApplyNotice = _result.GetValue((int)WCFData.EnumPlayerRefresh.HaveLegionApply) == "1";
                // Both flags are raised only after every field above has been written.
                GameSystem.MainCityRefreshData.IsGetRefreshDateFromServer = true;
                GameSystem.MainCityRefreshData.NewData = true;
                break;
            // Each row hands attribute a and attribute b to CardResourceManager.Add.
            case "Card_Resource":
                XmlNode resourceNode = _result.GetTable(0);
                foreach (XmlNode tempNode in resourceNode)
                {
                    CardResourceManager.Add(tempNode.Attributes["a"].Value, tempNode.Attributes["b"].Value);
                }
                CardResourceManager.NewData = true;
                break;
            // Rows whose a is empty or "0" are card templates keyed by b; other rows are owned
            // cards keyed by a. Owned cards whose b starts with "800" are heroes and all others
            // kits, so b "800012" goes to Heros and "810003" to Kits. Existing entries are updated
            // in place by SetInfo; the null checks on the indexers decide when a new one is
            // created.
            case "Card_My":                
                XmlNode hNode = _result.GetTable(0);
                foreach (XmlNode tempNode in hNode)
                {
                    if (string.IsNullOrEmpty(tempNode.Attributes["a"].Value) || tempNode.Attributes["a"].Value == "0")
                    {
                        PlayerCardTemplate _tempTemplate = GameSystem.HeroTemplates[tempNode.Attributes["b"].Value];
                        if (_tempTemplate == null)
                        {
                            _tempTemplate = new PlayerCardTemplate();
                            GameSystem.HeroTemplates.Add(_tempTemplate);
                        }
                        _tempTemplate.SetInfo(tempNode);
                    }
                    else
                    {
                        if (tempNode.Attributes["b"].Value.IndexOf("800") == 0)
                        {
                            PlayerHero _tempHero = GameSystem.Self.Heros[tempNode.Attributes["a"].Value];
                            if (_tempHero == null)
                            {
                                _tempHero = new PlayerHero();
                                // With AddAllCard new cards are appended; any other GetCardEnum
                                // value puts them at the front of the list.
                                if (CardInfoManager.GetCardEnum == EnumGetCard.AddAllCard)
                                {
                                    GameSystem.Self.Heros.Add(_tempHero);
                                }
                                else {
                                    GameSystem.Self.Heros.Insert(0, _tempHero);
                                }
                                // New cards raise NewCard only when IsFirstEnterGame is false, so
                                // the first card load fills the collection without counting.
                                if (!GameSystem.Self.IsFirstEnterGame)
                                {
                                    GameSystem.MainCityRefreshData.NewCard += 1;
                                }
                            }
                            _tempHero.SetInfo(tempNode);
                        }
                        else
                        {
                            Kit _tempKit = GameSystem.Self.Kits[tempNode.Attributes["a"].Value];
                            if (_tempKit == null)
                            {
                                _tempKit = new Kit();
                                if (CardInfoManager.GetCardEnum == EnumGetCard.AddAllCard)
                                {
                                    GameSystem.Self.Kits.Add(_tempKit);
                                }
                                else
                                {
                                    GameSystem.Self.Kits.Insert(0, _tempKit);
                                }
                                if (!GameSystem.Self.IsFirstEnterGame)
                                {
                                    GameSystem.MainCityRefreshData.NewCard += 1;
                                }
                            }
                            _tempKit.SetInfo(tempNode);
                        }
                    }
                }

                //如果是第一次进入游戏，拥有卡片后设置为false
                if (GameSystem.Self.IsFirstEnterGame)
                {
                    // Cleared after the first Card_My reply, so cards created by later replies are
                    // counted in NewCard.
                    GameSystem.Self.IsFirstEnterGame = false;
                }
                GameSystem.Self.Heros.NewData = true;
                GameSystem.Self.Kits.NewData = true;
                break;
            // Rebuilds both group lists from scratch on each reply. Each group node's first child
            // lists hero codes and its last child kit codes; a code's position becomes its key in
            // Groups. The group whose number equals CurrentCardNumber becomes the current hero and
            // kit group, so CurrentCardNumber is read before the loop.
            case "Card_My_Group":
                GameSystem.Self.CurrentCardNumber = Convert.ToInt32(_result.GetValue((int)WCFData.CardMyGroup.CurrentNumber));
                GameSystem.Self.HeroGroups.RemoveAll();
                GameSystem.Self.KitGroups.RemoveAll();
                XmlNode groupNode = _result.GetTable((int)WCFData.CardMyGroup.Groups);
                XmlNode heroNode = null;
                XmlNode kitNode = null;
                XmlNode tNode = null;
                int groupIndex;
                string code;
                foreach (XmlNode node in groupNode)
                {
                    groupIndex = Convert.ToInt32(node.Attributes["a"].Value);
                    HeroGroup _heroGroup = new HeroGroup();
                    KitGroup _kitGroup = new KitGroup();
                    _heroGroup.GroupNumber = groupIndex;
                    _kitGroup.GroupNumber = groupIndex;

                    if (GameSystem.Self.CurrentCardNumber == groupIndex)
                    {
                        GameSystem.Self.CurrentHeroGroup = _heroGroup;
                        GameSystem.Self.CurrentKitGroup = _kitGroup;
                    }
                    GameSystem.Self.HeroGroups.Add(_heroGroup);
                    GameSystem.Self.KitGroups.Add(_kitGroup);


                    heroNode = node.FirstChild;
                    kitNode = node.LastChild;

                    for (int i = 0, count = heroNode.ChildNodes.Count; i < count; i++)
                    {
                        tNode = heroNode.ChildNodes[i];
                        code = tNode.Attributes["a"].Value;
                        _heroGroup.Groups.Add(i, code);
                    }

                    for (int i = 0, count = kitNode.ChildNodes.Count; i < count; i++)
                    {
                        tNode = kitNode.ChildNodes[i];
                        code = tNode.Attributes["a"].Value;
                        _kitGroup.Groups.Add(i, code);
                    }
                    
                }
                GameSystem.Self.HeroGroups.NewData = true;
                GameSystem.Self.KitGroups.NewData = true;
                break;
            // Updates or creates a template for each row; a missing table changes nothing.
            // ChildNodes[0] holds skills and ChildNodes[1] advance levels. A skill is added only
            // when none with the same code in attribute e exists, and a level only when that level
            // is missing, so repeated replies add no duplicates.
            case "Card_Info":
                XmlNode _tableNode = _result.GetTable((int)WCFData.CardInfo.Cards);
                string noInfoCards = string.Empty;
                if (_tableNode != null)
                {
                    foreach (XmlNode tempNode in _tableNode)
                    {
                        PlayerCardTemplate _tempTemplate = GameSystem.HeroTemplates[tempNode.Attributes["a"].Value];
                        if (_tempTemplate == null)
                        {
                            _tempTemplate = new PlayerCardTemplate();
                            GameSystem.HeroTemplates.Add(_tempTemplate);
                            // Codes of templates created here are gathered so they can be passed
                            // to WCFManager.SentToCard_MyByCards after the loop.
                            noInfoCards += tempNode.Attributes["a"].Value + ",";
                        }
                        _tempTemplate.Code = tempNode.Attributes["a"].Value;
                        _tempTemplate.HP = Convert.ToInt32(tempNode.Attributes["b"].Value);
                        _tempTemplate.Attack = Convert.ToInt32(tempNode.Attributes["c"].Value);
                        _tempTemplate.Round = Convert.ToInt32(tempNode.Attributes["d"].Value);
                        _tempTemplate.Intro = tempNode.Attributes["e"].Value;
                        _tempTemplate.Drawer = tempNode.Attributes["f"].Value;


                        foreach (XmlNode dNode in tempNode.ChildNodes[0])
                        {
                            if (_tempTemplate.Skills[dNode.Attributes["e"].Value] == null)
                            {
                                Skill _tepltSkill = new Skill();
                                _tepltSkill.Name = dNode.Attributes["a"].Value;
                                _tepltSkill.Level = Convert.ToInt32(dNode.Attributes["b"].Value);
                                _tepltSkill.Intro = dNode.Attributes["c"].Value;
                                _tepltSkill.Type = dNode.Attributes["d"].Value;
                                _tepltSkill.Code = dNode.Attributes["e"].Value;
                                _tempTemplate.Skills.Add(_tepltSkill);
                            }
                        }

                        foreach (XmlNode dNode in tempNode.ChildNodes[1])
                        {
                            int _level = int.Parse(dNode.Attributes["a"].Value);
                            int _exp = int.Parse(dNode.Attributes["b"].Value);
                            string _hp = dNode.Attributes["c"].Value;
                            string _attack = dNode.Attributes["d"].Value;
                            string _round = dNode.Attributes["e"].Value;
                            string _crit = dNode.Attributes["f"].Value;
                            string _health = dNode.Attributes["g"].Value;
                            CardAdvanced _tempAdv = new CardAdvanced(_level, _exp, _hp, _attack, _round, _crit, _health);

                            if (_tempTemplate.Advanceds.GetCardAdvanced(_level) == null)
                            {
                                _tempTemplate.Advanceds.Add(_tempAdv);
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(noInfoCards))
                    {
                        // The trailing comma is trimmed before sending, for example "a1,b2,"
                        // becomes "a1,b2".
                        noInfoCards = noInfoCards.Trim(new char[] { ',' });
                        WCFManager.SentToCard_MyByCards(this, noInfoCards);
                    }
                }
                break;
            // Maps are matched by attribute a; unknown ones are added and maps missing from the
            // reply are left as they were. Any exception, such as a missing attribute, hides the
            // loading mask and is logged. Maps already processed keep their new values.
            case "Map_List":
                try
                {
                    GameSystem.Self.maps.CurrentMap = GameSystem.Self.maps.CurrentMap;
                    foreach (XmlNode node in _result.GetTable((int)WCFData.EnumMapList.Maps))
                    {
                        Map _tempMap = GameSystem.Self.maps[node.Attributes["a"].Value];
                        if (_tempMap == null)
                        {
                            _tempMap = new Map();
                            GameSystem.Self.maps.Add(_tempMap);
                        }
                        _tempMap.Code = node.Attributes["a"].Value;
                        _tempMap.Name = node.Attributes["b"].Value;
                        _tempMap.IsOpen = node.Attributes["c"].Value.Equals("1") ? true : false;
                        _tempMap.HaveRandomEvent = node.Attributes["d"].Value.Equals("1") ? true : false;
                        _tempMap.Complete = node.Attributes["e"].Value;
                        _tempMap.CompleteLimit = node.Attributes["f"].Value;
                        _tempMap.Profit = node.Attributes["g"].Value;
                        _tempMap.MapName = node.Attributes["k"].Value;
                    }
                }
                catch (Exception ex)
                {
                    GameMask.DestoryMask();
                    Debug.Log(ex);
                }
                break;
            // Empties mapLevels, then builds a fresh level for each row. LevelNumber joins the
            // current map and the level code: map "3" with code "5" gives "3-5". The level is
            // stored at index code − 1, slot 4 in that example. Unlike Map_List, an exception here
            // is only logged.
            case "Map_NPC_List":
                try
                {
                    GameSystem.Self.mapLevels.RemoveAll();
                    foreach (XmlNode node in _result.GetTable((int)WCFData.EnumMapNPcList.MapNPCs))
                    {
                        string key = node.Attributes["a"].Value;
                        MapLevel _tempLevel = new MapLevel();
                        _tempLevel.Code = node.Attributes["a"].Value;
                        _tempLevel.LevelNumber = GameSystem.Self.maps.CurrentMap + "-" + node.Attributes["a"].Value;
                        _tempLevel.Name = node.Attributes["b"].Value;
                        _tempLevel.IsOpen = node.Attributes["c"].Value.Equals("1") ? true : false;
                        _tempLevel.IsEvent = node.Attributes["d"].Value.Equals("1") ? true : false;
                        _tempLevel.ActionForce = node.Attributes["e"].Value;
                        _tempLevel.Complete = node.Attributes["f"].Value;
                        _tempLevel.EasyCondition = node.Attributes["g"].Value;
                        _tempLevel.EasyReward = node.Attributes["h"].Value;
                        _tempLevel.NomarlCondition = node.Attributes["i"].Value;
                        _tempLevel.NomarlReward = node.Attributes["j"].Value;
                        _tempLevel.HardCondition = node.Attributes["k"].Value;
                        _tempLevel.HardReward = node.Attributes["l"].Value;
                        _tempLevel.LevelType = node.Attributes["m"].Value;
                        GameSystem.Self.mapLevels[int.Parse(_tempLevel.Code) - 1] = _tempLevel;
                    }
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
                break;
        }
    }

    /// <summary>
    /// 接收服务器返回
    /// </summary>
    /// <param name="_package"></param>
    public virtual bool OnReceivedCommand(SocketClientPackage _package)
    {
        return true;
    }


    /// <summary>
    /// 返回上个阶段
    /// </summary>
    public virtual void Back()
    {
        // With a zero delay, Unity destroys this stage's GameObject at the end of the current
        // frame.
        GameObject.Destroy(gameObject, 0);
    }

	/// <summary>
	/// Each destroyed stage asks Unity to unload assets that nothing references any more, releasing
	/// what only this stage held.
	/// </summary>
	public virtual void OnDestroy(){
		Resources.UnloadUnusedAssets();
	}
	
	private void OnApplicationPause()
	{

	}
}
