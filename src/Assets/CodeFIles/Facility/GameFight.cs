/*
 * Holds the shared static state of one fight replay and turns a fight record, read as XML nodes,
 * into setup work plus a queue of playback actions. LoadXml walks the nodes in order and switches
 * on each node's "a" attribute. Player, card and tip nodes ("IP", "IC1", "IC2") build data, UI
 * objects and tips at once, while most other kinds become PlayBase entries appended to Logs
 * through AddLog. IsPlaying is true while Logs holds anything. The guide and dialogue actions
 * below set Status to WAITING, and the click handlers of EmptyScript and DialogueStage set it back
 * to PLAYING. ShowEnd picks the settlement flow from FightStage.FightType and chains level-up and
 * friend-invite windows through button callbacks.
 */
using System;
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;
using Gif2Textures;
using System.IO;

/// <summary>
/// Every member is static, so one set of fight state exists per process and every caller reads and
/// writes the same collections.
/// </summary>
public class GameFight
{
    public static FileInfo CurrentFile;

    /// <summary>
    /// 战斗状态
    /// </summary>
    public static int Status = (int)EnumStatus.WAITING;

    /// <summary>
    /// 动作步数（用于做回放，与GameFight.Status关联）
    /// </summary>
    public static long PlayStep = 0;

    public static UILabel Time;
    public static UILabel Round;

    /// <summary>
    /// LoadXml uses both this static field and its _stage parameter; the IC2, CB, CE and E branches
    /// go through this field, so it must be assigned before LoadXml meets those nodes.
    /// </summary>
    public static FightStage Stage;

    /// <summary>
    /// Lock object taken by AddLog around each append to Logs.
    /// </summary>
    public static object LogLocker = new object();

    /// <summary>
    /// Records whose side attribute is exactly "A" go to the attack side; any other side value goes
    /// to the defence side.
    /// </summary>
    public static FightUnitData AttackData = new FightUnitData();
    public static FightUnitData DefenceData = new FightUnitData();

    /// <summary>
    /// Card UI wrappers per side, looked up by card ID through the string indexer used in
    /// GetFightUI.
    /// </summary>
    public static FightUICollection AttackUI = new FightUICollection(5);
    public static FightUICollection DefenceUI = new FightUICollection(5);

    /// <summary>
    /// Tip collections per side; a tip's Index is the collection count right after it is added, and
    /// that index picks its screen position in LoadXml.
    /// </summary>
    public static FightTipCollection AttackTips = new FightTipCollection(4);
    public static FightTipCollection DeffenceTips = new FightTipCollection(4);

    /// <summary>
    /// Emptied by End along with the other collections.
    /// </summary>
    public static List<string> SelectedCardIds = new List<string>();

    /// <summary>
    /// Playback actions in the order their nodes appear in the record; a non-empty list is what
    /// IsPlaying reports.
    /// </summary>
    public static List<PlayBase> Logs = new List<PlayBase>();

    static int index = 0;

    /// <summary>
    /// In a newer fight the getter returns a fixed 0.3 and ignores the stored value. The setter
    /// still writes DataManager.FightSpeed, so the saved speed is returned again once Stage is null
    /// or not a newer fight.
    /// </summary>
    public static float Speed
    {
        get
        {
            if (Stage != null && Stage.IsNewerFight)
            {
                return 0.3f;
            }
            return DataManager.FightSpeed;
        }
        set { DataManager.FightSpeed = value; }
    }

    /// <summary>
    /// Clearing Logs makes IsPlaying false at once. Stage.Skills, Stage.Tips and the player fields
    /// set by InitPlayer are left as they are.
    /// </summary>
    public static void End()
    {
        Logs.Clear();
        AttackData.Cards.RemoveAll();
        DefenceData.Cards.RemoveAll();
        AttackUI.RemoveAll();
        DefenceUI.RemoveAll();
        AttackTips.RemoveAll();
        DeffenceTips.RemoveAll();
        SelectedCardIds.Clear();
    }

    /// <summary>
    /// The attack side is searched first, then the defence side, so an ID present on both sides
    /// resolves to the attack entry. When neither side has it, the result is whatever DefenceUI's
    /// indexer returns for a missing ID.
    /// </summary>
    public static FightUI GetFightUI(string _id)
    {
        var _fightUI = AttackUI[_id];
        if (_fightUI != null) return _fightUI;
        _fightUI = DefenceUI[_id];
        return _fightUI;
    }

    /// <summary>
    /// Same lookup order as GetFightUI: AttackTips first, then DeffenceTips.
    /// </summary>
    public static FightTip GetFightTip(string _id)
    {
        var _fightTip = AttackTips[_id];
        if (_fightTip != null) return _fightTip;
        _fightTip = DeffenceTips[_id];
        return _fightTip;
    }

    public static bool IsPlaying
    {
        get
        {
            return Logs.Count > 0;
        }
    }

    /// <summary>
    /// Each append happens inside lock(LogLocker).
    /// </summary>
    public static void AddLog(PlayBase _log)
    {
        lock (LogLocker)
        {
            Logs.Add(_log);
        }
    }

    /// <summary>
    /// Handles the children of _fightNode one at a time in document order. Record kinds not matched
    /// by the switch are skipped silently. _isEnd is only ever set to true, by an "E" node, so the
    /// caller must initialise it. int.Parse and Boolean.Parse throw on malformed values, which
    /// stops the loop with the earlier nodes already applied and logged.
    /// </summary>
    public static void LoadXml(XmlNode _fightNode, FightStage _stage, ref bool _isEnd)
    {
        foreach (var _item in _fightNode)
        {
            var _node = (XmlNode)_item;
            switch (_node.Attributes["a"].Value)
            {
                case "IP":
                    // The b attribute names the side: "A" fills AttackData and the A_ widgets, and
                    // anything else fills DefenceData and the D_ widgets.
                    if (_node.Attributes["b"].Value == "A")
                    {
                        AttackData.InitPlayer(_node.Attributes["b"].Value, _node.Attributes["c"].Value, _node.Attributes["d"].Value
                            , _node.Attributes["e"].Value, int.Parse(_node.Attributes["f"].Value), int.Parse(_node.Attributes["g"].Value)
                            , int.Parse(_node.Attributes["h"].Value));
                        // The face texture is filled from attribute i and placed under the parent
                        // of the stage's existing face widget for that side.
                        _stage.FillHeadTexture(AttackData.Face, _node.Attributes["i"].Value, _stage.A_Face.transform.parent);
                        _stage.A_Lv.text = AttackData.Level.ToString();
                        _stage.A_Name.text = AttackData.NickName;
                        // The label caps large values: HP 12000 shows "HP:9999+", while 9999 shows
                        // "HP:9999".
                        _stage.A_HP.text = "HP:" + (AttackData.HP > 9999 ? "9999+" : AttackData.HP.ToString());
                    }
                    else
                    {
                        DefenceData.InitPlayer(_node.Attributes["b"].Value, _node.Attributes["c"].Value, _node.Attributes["d"].Value
                            , _node.Attributes["e"].Value, int.Parse(_node.Attributes["f"].Value), int.Parse(_node.Attributes["g"].Value)
                            , int.Parse(_node.Attributes["h"].Value));
                        _stage.FillHeadTexture(DefenceData.Face, _node.Attributes["i"].Value, _stage.D_Face.transform.parent);
                        _stage.D_Lv.text = DefenceData.Level.ToString();
                        _stage.D_Name.text = DefenceData.NickName;
                        _stage.D_HP.text = "HP:" + (DefenceData.HP > 9999 ? "9999+" : DefenceData.HP.ToString());
                    }
                    break;
                // Builds one card in three forms: a FightCard for fight logic, a PlayerCard copy
                // kept on the FightUI, and two GameObjects (a hidden head and a card placed at x
                // -10000). All of them are then registered with the side named by b.
                case "IC1":
                    #region 初始化一卡牌
                    string _cardId = _node.Attributes["c"].Value;
                    string _cardCode = _node.Attributes["d"].Value;
                    string _cardName = _node.Attributes["e"].Value;
                    string _country = _node.Attributes["f"].Value;
                    int _starLv = int.Parse(_node.Attributes["g"].Value);
                    int _lv = int.Parse(_node.Attributes["h"].Value);
                    int _hp = int.Parse(_node.Attributes["i"].Value);
                    int _attack = int.Parse(_node.Attributes["j"].Value);
                    int _orders = int.Parse(_node.Attributes["k"].Value);
                    int _waitRound = int.Parse(_node.Attributes["l"].Value);
                    // Both flags are true only for the exact string "1"; any other value,
                    // including "true", gives false.
                    bool _hasFH = _node.Attributes["m"].Value == "1" ? true : false;
                    bool _isHideHp = _node.Attributes["n"].Value == "1" ? true : false;
                    string _baseCountry = _node.Attributes["p"].Value;
                    string _countryCode = _node.Attributes["q"].Value;
                    int _cardAdvLevel = int.Parse(_node.Attributes["r"].Value);

                    FightCard _card = new FightCard();
                    PlayerCard _playerCard = new PlayerCard();
                    _playerCard.Id = _cardId;
                    _playerCard.Code = _cardCode;
                    _playerCard.Name = _cardName;
                    _playerCard.Country = _country;
                    _playerCard.StarLv = _starLv.ToString();
                    _playerCard.Level = _lv;
                    _playerCard.HP = _hp;
                    _playerCard.Attack = _attack;
                    _playerCard.Orders = _orders;
                    _playerCard.CountryCode = _countryCode;
                    _playerCard.WaitRound = _waitRound;
                    _playerCard.AdvancedLevel = _cardAdvLevel;

                    _card.InitCard(_cardId, _cardCode, _cardName, _countryCode, _starLv, _lv, _hp, _attack, _orders, _waitRound, _hasFH, _isHideHp, _baseCountry, _cardAdvLevel,_countryCode);
                    // Skills are read only from the children of the node's first child. Each skill
                    // node carries id, code, level and grade in attributes a to d.
                    if (_node.HasChildNodes)
                    {
                        foreach (var _skillNode in _node.ChildNodes[0])
                        {
                            string _skillId = ((XmlNode)_skillNode).Attributes["a"].Value;
                            string _skillCode = ((XmlNode)_skillNode).Attributes["b"].Value;
                            int _skillLv = int.Parse(((XmlNode)_skillNode).Attributes["c"].Value);
                            int _skillGrade = int.Parse(((XmlNode)_skillNode).Attributes["d"].Value);
                            FightSkill _skill = new FightSkill();
                            _skill.Init(_skillId, _skillCode, _skillLv, _skillGrade);
                            _card.Skills.Add(_skill);
                        }
                    }
                    FightUI _fightUI = new FightUI(_cardId, _card);
                    _fightUI.PlayerCard = _playerCard;

                    #region 初始化头像
                    // Setting transform.parent keeps the world scale, so localScale is reset to 1
                    // after parenting to MainUI.
                    var _headObj = UnityEngine.Object.Instantiate(Resources.Load("Component/FightHeader")) as GameObject;
                    _headObj.transform.parent = _stage.MainUI.transform;
                    _headObj.transform.localScale = new Vector3(1f, 1f, 1f);
                    _headObj.name = "Head_" + _cardId;

                    // Only the child sprite named Sprite_Frame is changed. Star levels 1 to 5 each
                    // select one frame sprite; any other level leaves the prefab's own sprite in
                    // place.
                    var _sprites = _headObj.GetComponentsInChildren<UISprite>();
                    foreach (UISprite _icon in _sprites)
                    {
                        switch (_icon.name)
                        {
                            case "Sprite_Frame":
                                switch (_starLv)
                                {
                                    case 1:
                                        _icon.spriteName = "F0002";
                                        break;
                                    case 2:
                                        _icon.spriteName = "F_userG";
                                        break;
                                    case 3:
                                        _icon.spriteName = "F_userB";
                                        break;
                                    case 4:
                                        _icon.spriteName = "F_userV";
                                        break;
                                    case 5:
                                        _icon.spriteName = "F_userO";
                                        break;
                                }
                                break;
                        }
                    }
                    var _script = _headObj.GetComponentInChildren<FightHeadScript>();
                    // The head texture comes from the card resource for the card code and is drawn
                    // into the header widget of the FightHeadScript.
                    _stage.FillHeadTexture(CardResourceManager.GetCardResource(_cardCode), _script.Header);
                    _script.Header.shader = Shader.Find("Unlit/Transparent Colored");
                    // The head starts inactive and is stored on the FightUI, where later actions
                    // such as CardOnTable look it up by card ID.
                    _headObj.SetActive(false);
                    _fightUI.Head = _headObj;
                    #endregion

                    #region 初始化卡牌
                    var _cardObj = UnityEngine.Object.Instantiate(Resources.Load("Component/FightCard")) as GameObject;
                    _cardObj.transform.parent = _stage.FightCardObj.transform;
                    _cardObj.transform.localScale = new Vector3(1f, 1f, 1f);
                    // The card is placed at local x = -10000 rather than at the parent's origin.
                    _cardObj.transform.localPosition = new Vector3(-10000f, 0f, 0f);
                    _cardObj.name = "Card:" + _cardId;
                    var _cardScript = _cardObj.GetComponent<Item_WarMethodHero>();
                    // IsHideHp takes the m attribute (_hasFH). When that flag is set, SetInfo gets
                    // -1 in its HP position instead of the card's HP.
                    _fightUI.IsHideHp = _hasFH;
                    if (_hasFH)
                    {
                        _cardScript.SetInfo(_card.StarLv, _card.Name, _card.Level, -1, _card.Attack, _card.Code, _card.Country, _card.Order);
                    }
                    else
                    {
                        _cardScript.SetInfo(_card.StarLv, _card.Name, _card.Level, _card.HP, _card.Attack, _card.Code, _card.Country, _card.Order);
                    }
                    _fightUI.Card = _cardObj;
                    #endregion

                    // The same b attribute that chose nothing else here picks the side: "A" adds
                    // to AttackData and AttackUI, and anything else to the defence side.
                    if (_node.Attributes["b"].Value == "A")
                    {
                        AttackData.Cards.Add(_card);
                        AttackUI.Add(_fightUI);
                        _fightUI.Team = EnumFightTeam.Attack;
                    }
                    else
                    {
                        DefenceData.Cards.Add(_card);
                        DefenceUI.Add(_fightUI);
                        _fightUI.Team = EnumFightTeam.Defence;
                    }
                    #endregion
                    break;
                case "IC2":
                    #region 初始化战技卡
                    // Only the exact value "A" gives the attack side; everything else is defence.
                    EnumFightTeam _team = _node.Attributes["b"].Value == "A" ? EnumFightTeam.Attack : EnumFightTeam.Defence;
                    string _tipID = _node.Attributes["c"].Value;
                    string _tipCode = _node.Attributes["d"].Value;
                    string _tipName = _node.Attributes["e"].Value;
                    string _tipCountry = _node.Attributes["f"].Value;
                    int _tipStarLv = int.Parse(_node.Attributes["g"].Value);
                    int _tipLV = int.Parse(_node.Attributes["h"].Value);
                    string _tipSkill = _node.Attributes["i"].Value;
                    string _tipSkillCode = _node.Attributes["j"].Value;
                    string _tipSkillValue = _node.Attributes["k"].Value;
                    string _attrOfSkill = _node.Attributes["l"].Value;
                    string _attrValue = _node.Attributes["m"].Value;

                    // Skills keeps the first attribute pair seen for a tip ID; a later IC2 node
                    // with the same ID does not replace it.
                    if (!Stage.Skills.ContainsKey(_tipID))
                    {
                        Stage.Skills.Add(_tipID, new[] { _attrOfSkill, _attrValue });
                    }

                    string _accountID = _node.Attributes["n"].Value;

                    var _tip = new FightTip(_team, _tipID, _tipCode, _tipName, _tipCountry, _tipStarLv, _tipLV, _tipSkill, _tipSkillCode, _tipSkillValue, _attrOfSkill, _attrValue, _accountID);
                    Stage.Tips.Add(_tipID, _tip);

                    Vector3 _position;
                    if (_team == EnumFightTeam.Attack)
                    {
                        AttackTips.Add(_tip);
                        // Index is the count after the add, so the first tip on a side gets Index
                        // 1 and takes its position from A_TipVector3[1] (or D_TipVector3[1]). The
                        // position arrays are therefore read from index 1 upward.
                        _tip.Index = AttackTips.Count;
                        _position = FightUI.A_TipVector3[_tip.Index];
                    }
                    else
                    {
                        DeffenceTips.Add(_tip);
                        _tip.Index = DeffenceTips.Count;
                        _position = FightUI.D_TipVector3[_tip.Index];
                    }

                    // The tip object sits directly under MainUI at the position chosen above and
                    // is named by its tip ID.
                    GameObject _tipObj = UnityEngine.Object.Instantiate(Resources.Load("Component/Sprite_Tip")) as GameObject;
                    _tipObj.transform.parent = _stage.MainUI.transform;
                    _tipObj.transform.localScale = new Vector3(1f, 1f, 1f);
                    _tipObj.transform.localPosition = _position;
                    _tipObj.name = _tipID;

                    var _scriptTip = _tipObj.GetComponentInChildren<UISprite>();
                    // The sprite name is the first four characters of the tip code; a code shorter
                    // than four characters makes Substring throw.
                    _scriptTip.spriteName = _tipCode.Substring(0, 4);
                    _tip.Ui = _tipObj;

                    var _scriptMessage = _tipObj.GetComponent<UIButtonMessage>();
                    // Clicks on the tip are forwarded by UIButtonMessage to the FightStage object.
                    _scriptMessage.target = Stage.gameObject;
                    #endregion
                    break;
                // A C1A node is accepted but does nothing.
                case "C1A":
                    #region 添加卡牌
                    break;
                #endregion
                // From here on each record kind only queues a PlayBase through AddLog, and the
                // work happens when that action's Play runs. CA queues the card ID with its old
                // and new values from c and d.
                case "CA":
                    #region 卡牌属性变化
                    string _cardId1 = _node.Attributes["b"].Value;
                    int _originalValue = int.Parse(_node.Attributes["c"].Value);
                    int _newValue = int.Parse(_node.Attributes["d"].Value);
                    AddLog(new CardAttributeChange(_cardId1, _originalValue, _newValue));
                    #endregion
                    break;
                case "CB":
                    #region 卡牌增益
                    string _cardId2 = _node.Attributes["b"].Value;
                    string _bufferType = _node.Attributes["c"].Value;
                    string _buffName = _node.Attributes["d"].Value;
                    // A CB node with an empty buff name is dropped without queuing anything. A
                    // skill atlas is loaded only for buffer type "+" when it is not loaded yet;
                    // other buffer types load nothing.
                    if (_buffName != string.Empty)
                    {
                        if (_bufferType == "+" && !AltasManager.SkillAtlas.ContainsKey(_buffName))
                        {
                            Stage.LoadSkillAtlas(_buffName);
                        }
                        AddLog(new CardBuffer(_cardId2, _bufferType, _buffName));
                    }
                    #endregion
                    break;
                case "CE":
                    #region 卡牌出特技
                    string _cardId3 = _node.Attributes["b"].Value;
                    string _buffName2 = _node.Attributes["c"].Value;
                    string _effectName = _node.Attributes["d"].Value;
                    string _actionName = _node.Attributes["e"].Value;
                    string _effectPos = _node.Attributes["f"].Value;
                    List<string> _effectTargetIds = new List<string>();
                    // The atlas is loaded whenever it is missing, even if the node has no target
                    // children. The action itself is queued only when target children exist.
                    if (!AltasManager.SkillAtlas.ContainsKey(_buffName2))
                    {
                        Stage.LoadSkillAtlas(_buffName2);
                    }
                    if (_node.HasChildNodes)
                    {
                        // Target IDs come from the a attribute of each child of the first child
                        // node, in document order.
                        foreach (var _node2 in _node.ChildNodes[0])
                        {
                            _effectTargetIds.Add(((XmlNode)_node2).Attributes["a"].Value);
                        }
                        AddLog(new CardEffectDeal(_cardId3, _effectTargetIds, _buffName2, _effectName, _actionName, _effectPos));
                    }
                    #endregion
                    break;
                case "CI":
                    #region 出预备卡牌
                    // CI and CT both queue a card ID with an integer slot from attribute c.
                    string _cardId4 = _node.Attributes["b"].Value;
                    int _slot = int.Parse(_node.Attributes["c"].Value);
                    AddLog(new CardInWait(_cardId4, _slot));
                    #endregion
                    break;
                case "CM":
                    #region 卡牌转移
                    string _cardId5 = _node.Attributes["b"].Value;
                    string _superiorCardId = _node.Attributes["c"].Value;
                    string _targetCardId = _node.Attributes["d"].Value;
                    int _superiorIndex = int.Parse(_node.Attributes["e"].Value);
                    int _targetIndex = int.Parse(_node.Attributes["f"].Value);
                    // Queues the moving card, the two related card IDs and the two integer
                    // indexes, in the same order as attributes b to f.
                    AddLog(new CardMoveTo(_cardId5, _superiorCardId, _targetCardId, _superiorIndex, _targetIndex));
                    #endregion
                    break;
                case "CR":
                    AddLog(new CardRefresh());
                    break;
                case "CSC":
                    #region 卡牌召唤
                    string _code = _node.Attributes["b"].Value;
                    string _brokenActor = _node.Attributes["c"].Value;
                    // The constructor receives attribute c before attribute b.
                    AddLog(new CardSummonCard(_brokenActor, _code));
                    #endregion
                    break;
                case "CT":
                    #region 卡牌沉入备用区
                    string _cardId6 = _node.Attributes["b"].Value;
                    int _slot2 = int.Parse(_node.Attributes["c"].Value);
                    AddLog(new CardToWait(_cardId6, _slot2));
                    #endregion
                    break;
                case "E":
                    #region 战斗结束
                    // Ending is flagged twice, through the ref parameter for the caller and on
                    // Stage, before the FightEnd action carrying the winner ID is queued.
                    _isEnd = true;
                    Stage.IsEnd = true;
                    string _winnerId = _node.Attributes["b"].Value;
                    AddLog(new FightEnd(_winnerId));
                    #endregion
                    break;
                case "RE":
                    #region 回合结束
                    AddLog(new RoundEnd());
                    #endregion
                    break;
                case "RS":
                    // Current and maximum round numbers are queued together in one RoundStart.
                    int _currentRound = int.Parse(_node.Attributes["b"].Value);
                    int _maxRound = int.Parse(_node.Attributes["c"].Value);
                    AddLog(new RoundStart(_currentRound, _maxRound));
                    break;
                case "C2A":
                    #region 添加战技卡
                    string _tipId = _node.Attributes["b"].Value;
                    string _accountId = _node.Attributes["c"].Value;
                    string _slotIndex = _node.Attributes["d"].Value;
                    // The slot index is passed on as a string, unparsed.
                    AddLog(new TipsActive(_tipId, _accountId, _slotIndex));
                    #endregion
                    break;
                case "CS":
                    string _cardId7 = _node.Attributes["b"].Value;
                    string _status = _node.Attributes["c"].Value;
                    AddLog(new TipsChangeStatus(_cardId7, _status));
                    break;
                // Attributes b, c, d and e go in that order to FightDialogue's constructor, whose
                // parameters are player code, side, content and name. So c is parsed as the side,
                // and 1 selects the left dialogue voiced by the player.
                case "dialogue":
                    string _text = _node.Attributes["b"].Value;
                    int _widthI = int.Parse(_node.Attributes["c"].Value);
                    string _name = _node.Attributes["d"].Value;
                    var _name2 = _node.Attributes["e"].Value;
                    var _dialog = new FightDialogue(_text, _widthI, _name, _name2);
                    AddLog(_dialog);
                    break;
                case "getcard":
                    string _newID = _node.Attributes["b"].Value;
                    var _getCard = new GetCard(_newID);
                    AddLog(_getCard);
                    break;
                case "waitround":
                    string _code2 = _node.Attributes["b"].Value;
                    var _waitRoundAction = new WaitRound(_code2);
                    AddLog(_waitRoundAction);
                    break;
                case "attackintro":
                    string _id = _node.Attributes["b"].Value;
                    var _introAction = new AttackIntro(_id);
                    AddLog(_introAction);
                    break;
                case "waitregion":
                    // The region and click entries below queue actions that carry only a fixed
                    // keyword, which EmptyScript.Type later matches.
                    var _waitRegionIntro = new FightRegionIntro("wait");
                    AddLog(_waitRegionIntro);
                    break;
                case "fightregion":
                    var _fightRegionIntro = new FightRegionIntro("fight");
                    AddLog(_fightRegionIntro);
                    break;
                case "endround":
                    var _newerClickEndRound = new NewerClick("endround");
                    AddLog(_newerClickEndRound);
                    break;
                case "endfight":
                    var _newerClickEndFight = new NewerClick("endfight");
                    AddLog(_newerClickEndFight);
                    break;
                case "autofight":
                    var _newerClickAutoFight = new NewerClick("autofight");
                    AddLog(_newerClickAutoFight);
                    break;
                case "ontable":
                    #region 上场
                    string _newIdByOnTable = _node.Attributes["b"].Value;
                    var _cardOnTable = new CardOnTable(_newIdByOnTable);
                    AddLog(_cardOnTable);
                    #endregion
                    break;
                case "OUT":
                    #region 战斗胜负弹窗
                    string _nameOfHeroIsOut = _node.Attributes["b"].Value;
                    // Boolean.Parse accepts "True" or "False" in any case and throws on anything
                    // else, including "1".
                    bool _isTopOfHeroIsOut = System.Boolean.Parse(_node.Attributes["c"].Value);
                    string _contentOfHeroIsOut = _node.Attributes["d"].Value;
                    var _heroIsOut = new FightHeroOut(_nameOfHeroIsOut, _isTopOfHeroIsOut, _contentOfHeroIsOut);
                    AddLog(_heroIsOut);
                    #endregion
                    break;
                case "NEWEREND":
                    #region 结束新手引导
                    // Queues FightNewerEnd, whose Play empties all fight state through End.
                    var _newerEnd = new FightNewerEnd();
                    AddLog(_newerEnd);
                    #endregion
                    break;
            }
        }
    }

    #region 显示结束
    /// <summary>
    /// Assumes a GameObject named FightStage exists in the scene; every branch reads its result and
    /// prize fields.
    /// </summary>
    public static void ShowEnd()
    {
        // Cleared before any branch runs, including the early returns.
        GameSystem.Self.NewData = false;

        //强制执行主线战斗时，手动判断显示结算界面 
        FightStage fightStage = GameObject.Find("FightStage").GetComponent<FightStage>();
        // The result and both prize collections are read once. Except for Record, every branch
        // shows nothing when the result is null.
        GameFightResult _resultFight = fightStage.ResultOfFight;
        SystemGoldPrizeCollection _goldPrize = fightStage.GoldPrize;
        SystemCardPizeCollection _cardPrize = fightStage.CardPrize;

        // For these five fight types a missing result does not show a window. IsShowEndWindow is
        // set, Battle_Next is sent with an empty card list and auto battle "1", and the method
        // returns. The later Warpath, Elite, Trail, Maze and EventBattle branches therefore run
        // only with a non-null result.
        if ((FightStage.FightType == EnumFightType.Warpath || FightStage.FightType == EnumFightType.EventBattle
            || FightStage.FightType == EnumFightType.Maze || FightStage.FightType == EnumFightType.Trail
            || FightStage.FightType == EnumFightType.Elite)
            && _resultFight == null)
        {
            // Looks up the same FightStage object again; the server reply for Battle_Next goes to
            // it.
            FightStage _stage = GameObject.Find("FightStage").GetComponent<FightStage>();
            if (_stage != null)
            {
                fightStage.IsShowEndWindow = true;
                WCFManager.SendToServer(_stage, "Battle_Next"
                                                , "_loginKey", DataManager.LoginKey
                                                , "_cardIds", string.Empty
                                                , "_autoBattle", "1");
            }
            return;
        }

        // World boss settlements never chain a level-up window; a friend invite is attached only
        // when a FriendId is present and that player is not already a friend.
        if (FightStage.FightType == EnumFightType.WorldBoss)
        {
            if (_resultFight == null) return;
            Window_FightSettlement _windowSettlement = UIManager.ShowWindow<Window_FightSettlement>("Window_FightSettlement");
            _windowSettlement.ResultOfFight = _resultFight;
            _windowSettlement.GoldPrize = _goldPrize;
            _windowSettlement.CardPrize = _cardPrize;
            _windowSettlement.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            _windowSettlement.End(_resultFight.IsWin);
            if (!string.IsNullOrEmpty(_resultFight.FriendId) && !_resultFight.IsFriend)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowAddFriendWindow);
            }
        }
        else if (FightStage.FightType == EnumFightType.Maze || FightStage.FightType == EnumFightType.RebelBattle
            || FightStage.FightType == EnumFightType.Arena || FightStage.FightType == EnumFightType.Resist
            || FightStage.FightType == EnumFightType.Snatch || FightStage.FightType == EnumFightType.Slave
            || FightStage.FightType == EnumFightType.EventBattle)
        {
            if (_resultFight == null) return;
            Window_FightSettlement _windowSettlement = UIManager.ShowWindow<Window_FightSettlement>("Window_FightSettlement");
            _windowSettlement.ResultOfFight = _resultFight;
            _windowSettlement.GoldPrize = _goldPrize;
            _windowSettlement.CardPrize = _cardPrize;
            _windowSettlement.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            _windowSettlement.End(_resultFight.IsWin);
            // Level-up wins over the friend invite here; ShowLvUpWindow offers the invite
            // afterwards instead.
            if (_resultFight.LvUp)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowLvUpWindow);
            }
            else if (!string.IsNullOrEmpty(_resultFight.FriendId) && !_resultFight.IsFriend)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowAddFriendWindow);
            }
        }
        else if (FightStage.FightType == EnumFightType.Warpath)
        {
            if (_resultFight == null) return;
            Window_FightSettlement _windowSettlement = UIManager.ShowWindow<Window_FightSettlement>("Window_FightSettlement");
            _windowSettlement.ResultOfFight = _resultFight;
            _windowSettlement.GoldPrize = _goldPrize;
            _windowSettlement.CardPrize = _cardPrize;
            _windowSettlement.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            //现在是否战斗任务完成
            var _currentMapLevel = GameSystem.Self.mapLevels.CurrentMapLev;
            if (_currentMapLevel == null)
            {
                UnityEngine.Debug.Log("_currentMapLevel == null");
                return;
            }
            string _conditionText;
            // "1" picks the normal condition and "2" the hard one; "0" and any other value fall to
            // the easy condition.
            switch (_currentMapLevel.Complete)
            {
                case "0":
                default:
                    _conditionText = _currentMapLevel.EasyCondition;
                    break;
                case "1":
                    _conditionText = _currentMapLevel.NomarlCondition;
                    break;
                case "2":
                    _conditionText = _currentMapLevel.HardCondition;
                    break;
            }
            _windowSettlement.End(_resultFight.IsWin, _conditionText, _resultFight.IsRoundConditionCompleted);

            if (_resultFight.LvUp)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowLvUpWindow);
            }
            else if (!string.IsNullOrEmpty(_resultFight.FriendId) && !_resultFight.IsFriend)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowAddFriendWindow);
            }
        }
        else if (FightStage.FightType == EnumFightType.Elite)
        {
            if (_resultFight == null) return;
            // Clearing FriendId means ShowAddFriendWindow would return at once for this result,
            // and this branch attaches no invite handler anyway.
            _resultFight.FriendId = string.Empty;//精英战役没有召唤好友
            Window_FightSettlement _windowSettlement = UIManager.ShowWindow<Window_FightSettlement>("Window_FightSettlement");
            _windowSettlement.ResultOfFight = _resultFight;
            _windowSettlement.GoldPrize = _goldPrize;
            _windowSettlement.CardPrize = _cardPrize;
            _windowSettlement.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            _windowSettlement.End(_resultFight.IsWin, string.Empty, _resultFight.IsRoundConditionCompleted);

            if (_resultFight.LvUp)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowLvUpWindow);
            }
        }
        else if (FightStage.FightType == EnumFightType.Record)
        {
            //回放战斗过程
            UIManager.Back();
        }
        else if (FightStage.FightType == EnumFightType.Trail)
        {
            if (_resultFight == null) return;
            // The trail handler gets 1 for a win and -1 for a loss, before the settlement window
            // opens.
            GameSystem.trail.battleResultHandler((_resultFight.IsWin ? 1 : -1));

            Window_FightSettlement _windowSettlement = UIManager.ShowWindow<Window_FightSettlement>("Window_FightSettlement");
            _windowSettlement.ResultOfFight = _resultFight;
            _windowSettlement.GoldPrize = _goldPrize;
            _windowSettlement.CardPrize = _cardPrize;
            _windowSettlement.gameObject.transform.localPosition = new Vector3(0f, 0f, -300f);
            _windowSettlement.End(_resultFight.IsWin);
            if (_resultFight.LvUp)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowLvUpWindow);
            }
            else if (!string.IsNullOrEmpty(_resultFight.FriendId) && !_resultFight.IsFriend)
            {
                _windowSettlement.ButtonClick += new DelegateButtonSureClick(ShowAddFriendWindow);
            }

            // Reset only after the window and its handlers are set up.
            TrailController.IsFightPlay = false;
        }
    }
    /// <summary>
    /// Runs as the settlement window's button handler. It re-reads the result from FightStage, so
    /// that object must still exist when the button is clicked.
    /// </summary>
    private static void ShowLvUpWindow()
    {
        var _result = GameObject.Find("FightStage").GetComponent<FightStage>().ResultOfFight;
        Window_LevUpNew _windowLevUp = UIManager.ShowWindow<Window_LevUpNew>("Window_LevUpNew");
        _windowLevUp.transform.localPosition = new Vector3(0f, 0f, -200f);
        _windowLevUp.InitUI(_result);
        // The same friend test as ShowAddFriendWindow: with an invitable friend the level-up
        // button leads to the invite, otherwise it just goes back.
        if (!string.IsNullOrEmpty(_result.FriendId) && !_result.IsFriend)
        {
            _windowLevUp.ButtonClick += new DelegateButtonSureClick(ShowAddFriendWindow);
        }
        else
        {
            _windowLevUp.ButtonClick += new DelegateButtonSureClick(() => { UIManager.Back(); });
        }
    }

    /// <summary>
    /// Reached from the settlement or level-up window. The guard repeats the friend test, so a call
    /// for a result without an invitable friend shows nothing.
    /// </summary>
    private static void ShowAddFriendWindow()
    {
        var _fightResult = GameObject.Find("FightStage").GetComponent<FightStage>().ResultOfFight;
        if (string.IsNullOrEmpty(_fightResult.FriendId) || _fightResult.IsFriend) return;

        Window_FriendInvite _windowInvite = UIManager.ShowWindow<Window_FriendInvite>("Window_FriendRequest");
        _windowInvite.transform.localPosition = new Vector3(0f, 0f, -200f);
        // Each label text comes from a language key; the gained friend coins are shown as a fixed
        // 10.
        _windowInvite.Label_GetFriendCoin.text = LanguageManager.GetLanguage("100,088") + ":" + 10;
        _windowInvite.Label_CurrentFriendCoin.text = LanguageManager.GetLanguage("100,089") + ":" + GameSystem.Self.FriendShip;
        _windowInvite.Label_InviteFriend.text = string.Format(LanguageManager.GetLanguage("100,090"), _fightResult.FriendName);
        // Confirming sends Friend_Add for the result's FriendId with _battleHelped set to "1"; the
        // window is not closed here.
        _windowInvite.ButtonClick += new DelegateButtonSureClick(() =>
        {
            WCFManager.SendToServer(_windowInvite, "Friend_Add"
                                    , "_loginKey", GameSystem.Self.LoginKey
                                    , "_playerId", _fightResult.FriendId
                                    , "_battleHelped", "1");
        });
        // Returning hides the request window and then goes back one UI step.
        _windowInvite.ButtonReturnClick += new DelegateButtonSureClick(() =>
        {
            UIManager.HideWindow("Window_FriendRequest");
            UIManager.Back();
        });
    }
    #endregion
}

/// <summary>
/// Playback action for a guided intro to one card: it marks the card and pauses playback until the
/// player clicks the overlay.
/// </summary>
public class AttackIntro : PlayBase
{
    public readonly string Id;

    public AttackIntro(string _id)
    {
        Id = _id;
    }

    /// <summary>
    /// The EmptyScript overlay gets this card's ID and Type "card", so its click hides the same
    /// Newer marker set active below and sets Status back to PLAYING. GetFightUI must find the ID,
    /// or reading Card fails.
    /// </summary>
    public override void Play()
    {
        EmptyScript script = UIManager.InistateGameObject<EmptyScript>("Stages/Newer/EmptyObject", "EmptyObject", GameObject.Find("Camera"), new Vector3(0, 0, -30), Vector3.one);
        script.ParamId = Id;
        script.Type = "card"; 
        GameFight.Status = (int)EnumStatus.WAITING;
        FightUI _fightUI = GameFight.GetFightUI(Id);
        Item_WarMethodHero _script = _fightUI.Card.GetComponent<Item_WarMethodHero>();
        _script.Newer.SetActive(true);
    }
}

/// <summary>
/// Playback action that pauses playback and shows the click marker on a card's head object, found
/// by card ID.
/// </summary>
public class CardOnTable : PlayBase
{
    public readonly string Id;

    public CardOnTable(string _id)
    {
        Id = _id;
    }

    /// <summary>
    /// Only the head's Click object is shown here; nothing in this class sets Status back to
    /// PLAYING.
    /// </summary>
    public override void Play()
    {
        GameFight.Status = (int)EnumStatus.WAITING;
        FightUI _fightUI = GameFight.GetFightUI(Id);
        FightHeadScript _script = _fightUI.Head.GetComponent<FightHeadScript>();
        _script.Click.SetActive(true);
    }
}

/// <summary>
/// Dialogue prefab component created by FightDialogue.Play; a click on it resumes playback and
/// removes it.
/// </summary>
public class DialogueStage : StageBase
{
    public UILabel   Label_Name;
    public UILabel   Label_Content;
    public UITexture Texture_Person;
    public UISprite  Sprite_Three;           // 三级头
    public GameObject Sprite_Dialogue;
    private bool _finishInit = true;

    /// <summary>
    /// After the base handling, group 201 does nothing more. Group 1301 swaps two hero slots as
    /// shown below.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        _finishInit = true;
        base.OnReceive(_method, _result);

        if (UI.CurrentGroupID == 201)
        {
            return;
        }

        if (UI.CurrentGroupID == 1301)
        {
            PlayerHero _playerHero1 = null;
            PlayerHero _playerHero2 = null;
            int _heroIndex1 = -1;
            int _heroIndex2 = -1;
            // Finds the first non-null hero slot from the front of Heros.
            for (int i = 0; i <= GameSystem.Self.Heros.Length - 1; i++)
            {
                if (GameSystem.Self.Heros[i] != null)
                {
                    _playerHero1 = GameSystem.Self.Heros[i];
                    _heroIndex1 = i;
                    break;
                }
            }
            // Searches from the back for the last slot whose hero has the given code.
            for (int i = GameSystem.Self.Heros.Length - 1; i >= 0; i--)
            {
                if (GameSystem.Self.Heros[i] != null && GameSystem.Self.Heros[i].Code == "80019001")
                {
                    _playerHero2 = GameSystem.Self.Heros[i];
                    _heroIndex2 = i;
                    break;
                }
            }
            // The two heroes are swapped only when both were found. For example, with Heros = [A,
            // null, B, C] and B holding the code, indexes 0 and 2 swap, giving [B, null, A, C]. If
            // the first hero is the one with the code, both indexes match and nothing changes.
            if (_playerHero1!=null&&_playerHero2!=null)
            {
                GameSystem.Self.Heros[_heroIndex1] = _playerHero2;
                GameSystem.Self.Heros[_heroIndex2] = _playerHero1;
            }
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Resumes playback and destroys this dialogue object, so each dialogue is dismissed by one
    /// click.
    /// </summary>
    void OnClickFunction(GameObject obj)
    {
        GameFight.Status = (int)EnumStatus.PLAYING;        
        UnityEngine.Object.Destroy(gameObject);    
    }
}

/// <summary>
/// Click overlay used during guided fights. ParamId and Type are set by the action that creates it,
/// and one click undoes that action's marker and resumes playback.
/// </summary>
public class EmptyScript : MonoBehaviour
{
    public string ParamId;
    public string Type;
    void Start()
    {

    }
    void Update()
    {
    }
    /// <summary>
    /// Type picks which marker to hide: "head" and "card" hide the Newer marker of the card with
    /// ParamId, "wait" and "fight" hide the stage's region markers, and the three click types hide
    /// NewerClick. "endround" also resets the end-round button sprite.
    /// </summary>
    public void OnClickFunction(GameObject _obj)
    {
        switch (Type)
        {
            case "head":
                FightUI _fightUI = GameFight.GetFightUI(ParamId);
                FightHeadScript _script = _fightUI.Head.GetComponent<FightHeadScript>();
                _script.Newer.SetActive(false);
                break;
            case "card":
                FightUI _fightUI2 = GameFight.GetFightUI(ParamId);
                Item_WarMethodHero _script2 = _fightUI2.Card.GetComponent<Item_WarMethodHero>();
                _script2.Newer.SetActive(false);
                break;
            case "wait":
                GameFight.Stage.NewerOfWait.SetActive(false);
                break;
            case "fight":
                GameFight.Stage.NewerOfFight.SetActive(false);
                break;
            case "autofight":
                GameFight.Stage.NewerClick .SetActive(false);
                break;
            case "endfight":
                GameFight.Stage.NewerClick .SetActive(false);
                break;
            case "endround":
                GameFight.Stage.ButtonOverBGSprite.spriteName = "btnB-3";
                GameFight.Stage.NewerClick .SetActive(false);
                break;
        }
        // The object is destroyed and Status set to PLAYING for every Type, including values the
        // switch does not match.
        UnityEngine.Object.Destroy(gameObject);
        GameFight.Status = (int)EnumStatus.PLAYING;
    }
}

/// <summary>
/// Playback action that shows one guide dialogue line and pauses playback until the dialogue is
/// clicked.
/// </summary>
public class FightDialogue:PlayBase
{
    public  string DialoguePlayerCode;
    public readonly int Side;
    public readonly string DialogueContent;
    public string Name = string.Empty;

    public FightDialogue(string _dialoguePlayerCode,int _side, string _content,string _name)
    {
        DialoguePlayerCode = _dialoguePlayerCode;
        Side=_side;
        DialogueContent=_content;
        Name = _name;
    }
    /// <summary>
    /// 根据动作记录回放战斗
    /// </summary>
    public override void Play()
    {   
        // Side 1 uses the left prefab and replaces the stored name and portrait code with the
        // player's own nickname and a portrait chosen by the player's sex; any other side uses the
        // right prefab with the values given at construction. Because Play writes Name and
        // DialoguePlayerCode, those fields keep the player's values afterwards.
        GameFight.Status = (int)EnumStatus.WAITING;
        string name = string.Empty;
        if (Side==1)
        {
            name = "LeftDialogue";
            Name = GameSystem.Self.NickName;
            DialoguePlayerCode = GameSystem.Self.Sex == Sex.male ? "nanzhujiao" : "nvzhujiao";
        }else
        {
            name = "RightDialogue";
        }
        // The prefab is named "Stages/Newer/" plus the chosen side name, and the portrait is
        // loaded from Resources under "Texture/newer/" plus the portrait code.
        DialogueStage _dialogueStage = UIManager.InistateGameObject<DialogueStage>
            ("Stages/Newer/" + name, "Dialogue", GameObject.Find("Camera"), new Vector3(0, 0, -30), Vector3.one);
        _dialogueStage.Label_Content .text = DialogueContent;
        _dialogueStage.Label_Name .text = Name;
        _dialogueStage.Texture_Person.mainTexture = Resources.Load<UnityEngine.Texture>("Texture/newer/" + DialoguePlayerCode);
    }
}

/// <summary>
/// Playback action that shows the battle-outer window with a name, a top flag and content text,
/// then pauses playback.
/// </summary>
public class FightHeroOut : PlayBase
{
    private string _name;
    private bool _isTop;
    private string _content;
    public FightHeroOut(string name,bool isTop,string content)
    {
        _name = name;
        _isTop = isTop;
        _content = content;
    }

    private void Start()
    {
        
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public bool IsTop
    {
        get { return _isTop; }
        set { _isTop = value; }
    }

    public string Content
    {
        get { return _content; }
        set { _content = value; }
    }
    /// <summary>
    /// The window is placed at z -500 and started before Status is set to WAITING.
    /// </summary>
    public override void Play()
    {
        Window_BattleOuterStage _windowBattleOuterStage = UIManager.ShowWindow<Window_BattleOuterStage>("Window_BattleOuterStage");
        _windowBattleOuterStage.transform.localPosition = new Vector3(0f, 0f, -500f);
        _windowBattleOuterStage.Play(_name,_isTop,_content);
        GameFight.Status = (int)EnumStatus.WAITING;

    }
}

/// <summary>
/// Playback action that ends the guided fight: it wipes all fight state and shows the battle-outer
/// window with empty text.
/// </summary>
public class FightNewerEnd : PlayBase
{
    public FightNewerEnd()
    {
        
    }

    private void Start()
    {
        
    }
    /// <summary>
    /// End clears Logs, so IsPlaying becomes false while Play is still running. Status is not
    /// changed here.
    /// </summary>
    public override void Play()
    {
        GameFight.End();
        Window_BattleOuterStage _windowBattleOuterStage = UIManager.ShowWindow<Window_BattleOuterStage>("Window_BattleOuterStage");
        _windowBattleOuterStage.transform.localPosition = new Vector3(0f, 0f, -500f);
        _windowBattleOuterStage.Play(string.Empty,false,string.Empty);
    }
}
