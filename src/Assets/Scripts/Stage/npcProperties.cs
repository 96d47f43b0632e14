/*
 * Shows one level node on the map and starts that level when it is clicked. setProperties shows or
 * hides the node, writes its number and name, shows zero to three stars, toggles the boss, tower
 * and flag markers by type, and records whether it is an event battle. EnterFightReady takes the
 * level number from the object name and calls checkNpcChat. If checkNpcChat opens a dialogue
 * window, readyFight runs when the window is clicked; otherwise readyFight runs at once.
 * readyFight opens the maze stage, sends an event-battle request, or opens the fight-ready stage.
 * OnReceive handles the event-battle reply by loading the fight into GameFight and opening
 * FightStage.
 */
using System.Collections.Generic;
using CommonTool.Xml;
using UnityEngine;

public class NpcProperties : StageBase
{

    #region

    //关卡的编号text

    public UILabel Label_npcNo;

    //关卡的名字text
    public UILabel Label_npcName;
    //关卡的星级图片
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;

    //npc的boss的图片
    public UISprite boss;
    //npc的塔粉图片
    public UISprite tower;
    //npc的本国图片
    public UITexture flag;
    //比试图片
    public UISprite randomEvent;

    public UISprite bg;
    public UISprite mazebg;

  
    private bool isEvent;
    public string type = string.Empty;
    #endregion

    private event DelegateButtonSureClick ButtonOnClick;
    /// <summary>
    /// This static field is evaluated once, when the class is initialized, so it keeps the language
    /// folder that was current at that moment.
    /// </summary>
    private static string npcConfig = string.Format("Config/{0}/mapNpcChat", LanguageManager.LanguageDirName);
    /// <summary>
    /// 设置关卡的UI属性.
    /// </summary>
    public void setProperties(bool _isOpen, string no, string name, string _star, string _type, bool _event)
    {
        type = _type;
        // The node is enabled or disabled by _isOpen, and the remaining fields are still set
        // either way.
        gameObject.SetActive(_isOpen);
        //关卡编号.
        Label_npcNo.text = no;
        //关卡名.
        Label_npcName.text = name;
        //关卡星级.
        switch (_star)
        {
            case "0":
                {
                    star1.gameObject.SetActive(false);
                    star2.gameObject.SetActive(false);
                    star3.gameObject.SetActive(false);
                    break;
                }
            case "1":
                {
                    star1.gameObject.SetActive(true);
                    star2.gameObject.SetActive(false);
                    star3.gameObject.SetActive(false);
                    break;
                }
            case "2":
                {
                    star1.gameObject.SetActive(true);
                    star2.gameObject.SetActive(true);
                    star3.gameObject.SetActive(false);
                    break;
                }
            case "3":
                {
                    star1.gameObject.SetActive(true);
                    star2.gameObject.SetActive(true);
                    star3.gameObject.SetActive(true);
                    break;
                }
            default:
                {
                    star1.gameObject.SetActive(false);
                    star2.gameObject.SetActive(false);
                    star3.gameObject.SetActive(false);
                    break;
                }
        }
        // Only type "3" touches bg and mazebg, hiding one and showing the other. The other types
        // leave those two objects in whatever state they already had.
        switch (_type)
        {
            case "1"://普通关卡.
                {
                    boss.gameObject.SetActive(false);
                    tower.gameObject.SetActive(false);
                    flag.gameObject.SetActive(false);
                    break;
                }
            case "2"://送宝物关卡.
                {
                    boss.gameObject.SetActive(true);
                    tower.gameObject.SetActive(false);
                    flag.gameObject.SetActive(false);
                    break;
                }
            case "3":
                {
                    boss.gameObject.SetActive(false);
                    tower.gameObject.SetActive(true);
                    flag.gameObject.SetActive(false);
                    bg.gameObject.SetActive(false);
                    mazebg.gameObject.SetActive(true);
                    break;
                }
            case "4": //送将领关卡.
                {
                    boss.gameObject.SetActive(false);
                    tower.gameObject.SetActive(false);
                    flag.gameObject.SetActive(true);
                    break;
                }
            default:
                {
                    boss.gameObject.SetActive(false);
                    tower.gameObject.SetActive(false);
                    flag.gameObject.SetActive(false);
                    break;
                }
        }
        // isEvent is kept for readyFight, which uses it to choose the server request over the
        // fight-ready stage.
        isEvent = _event;
        randomEvent.gameObject.SetActive(_event);
    }

    /// <summary>
    /// 点击npcPro事件.
    /// </summary>
    /// <param name="_send">Send.</param>
    private void EnterFightReady(GameObject _send)
    {
        // The text after "npc" in the object name becomes the current level number, so "npc12"
        // gives "12". This must happen before checkNpcChat, which indexes the dialogue by that
        // number.
        GameSystem.Self.mapLevels.CurrentNo = _send.name.Substring("npc".Length);
        if (checkNpcChat())
            return;
        readyFight();
    }

    private void readyFight()
    {
        // Type "3" goes to the maze stage even when the node is an event.
        if (type.Equals("3"))
        {
            UIManager.Change("MiGongStage", GameObject.Find("MapStage"), true);
        }
        else
        {
            if (isEvent)
            {
                // OnReceive handles the reply in its "Map_Event_Battle" case.
                WCFManager.SendToServer(this, "Map_Event_Battle", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_npcId", GameSystem.Self.mapLevels.CurrentNo, "_battleId", GameSystem.Self.FightBattleId });
            }
            else
            {
                UIManager.Change("FightReadyStage", GameObject.Find("MapStage"), true);
            }
        }
    }

    private bool checkNpcChat()
    {
        // The chat is skipped when the first star is showing. It is also skipped when this node's
        // number equals GameSystem.Self.npcChat, which stores only the last node whose chat was
        // shown.
        if (star1.gameObject.activeSelf)
            return false;
        if (Label_npcNo.text.Equals(GameSystem.Self.npcChat))
        {
            return false;
        }
        try
        {
            Debug.Log("GameSystem.MapNpcChatDocument == null" + (GameSystem.MapNpcChatDocument == null));
            // The dialogue XML is loaded from Resources on first use and kept in a static
            // GameSystem field shared by every node.
            if (GameSystem.MapNpcChatDocument == null)
            {
                TextAsset _textAsset = (TextAsset)Resources.Load(npcConfig, typeof(TextAsset));
                GameSystem.MapNpcChatDocument = new XmlDocument();
                GameSystem.MapNpcChatDocument.LoadXml(_textAsset.text);
            }
            XmlNode _mapNode = new XmlDocument();
            // The map index subtracts one, but the level index does not, so map "2" with level "5"
            // reads map node 1 and its child 5. A null child means this level has no dialogue.
            _mapNode = GameSystem.MapNpcChatDocument.FirstChild.ChildNodes[int.Parse(GameSystem.Self.maps.CurrentMap) - 1];
            if (_mapNode.ChildNodes[int.Parse(GameSystem.Self.mapLevels.CurrentNo)] == null)
            {
                return false;
            }
            // For type "3", the chat is skipped once IsFinishNewer(EnumNewerType.MazeBegin) is
            // true.
            if (type.Equals("3"))
            {
                if ((GameSystem.Self.IsFinishNewer(EnumNewerType.MazeBegin)))
                    return false;
            }
            XmlNode _npcNode = new XmlDocument();
            _npcNode = _mapNode.ChildNodes[int.Parse(GameSystem.Self.mapLevels.CurrentNo)];

            System.Collections.Generic.Queue<string[]> _queue = new System.Collections.Generic.Queue<string[]>();
            // Each child adds its "code", "name" and "Dialogue" attributes to the queue in
            // document order. A missing attribute throws before any window is shown.
            foreach (XmlNode _node in _npcNode)
            {
                string[] _chatLog = new string[]
                                       {
                                            _node.Attributes["code"].Value,
                                            _node.Attributes["name"].Value,
                                            _node.Attributes["Dialogue"].Value
                                       };
                _queue.Enqueue(_chatLog);
            }
            NpcChat _spriteDuiHua = UIManager.ShowWindow<NpcChat>("NpcChatWindow");
            _spriteDuiHua.chatData = _queue;
            // readyFight is chained to the dialogue, so the fight continues after the chat. The
            // node number is then recorded so the chat is not repeated on the next click.
            _spriteDuiHua.onClick += readyFight;
            GameSystem.Self.npcChat = Label_npcNo.text;
            return true;
        }
        catch
        {

        }
        return false;
    }

    /// <summary>
    /// Raises the receive event.
    /// </summary>
    /// <param name="_method">Method.</param>
    /// <param name="_result">Result.</param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Map_Event_Battle":
                {
                    FightStage.FightType = EnumFightType.EventBattle;
                    XmlNode _info = _result.GetTable(0);
                    // The previous fight log and battle ID are cleared before the new fight is
                    // loaded.
                    GameFight.Logs.Clear();
                    GameSystem.Self.FightBattleId = string.Empty;
                    GameObject _menu = GameObject.Find("MapStage");
                    FightStage _stage = UIManager.Change<FightStage>("FightStage", _menu, true);
                    bool _isWin = false;
                    GameFight.Stage = _stage;
                    // LoadXml reports through _isWin whether the battle was won, and only a win
                    // reduces ActionPoints by 2.
                    GameFight.LoadXml(_info, _stage, ref _isWin);
                    if (_isWin)
                    {
                        GameSystem.Self.ActionPoints -= 2;
                    }
                    // Status is set to 1 only after the log and stage are in place.
                    GameFight.Status = 1;
                    break;
                }
        }
    }
}
