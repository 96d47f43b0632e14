/*
 * Drives the main city screen: it loads the backgrounds and sprite atlases, asks the server for
 * player, refresh, card, VIP and chat data, and turns buildings, buttons and badges on or off from
 * the replies. Init starts one coroutine per request, and each reply comes back through OnReceive.
 * Where a send call returns false, the coroutine runs the reply's steps itself. Four completion
 * flags gate the loading mask: Update removes it once player info, refresh info, card info and
 * chat setup have all finished. System broadcasts are queued and scrolled across a banner one at a
 * time. Taps on the city are routed by object name in OnClickFunction.
 */
using System;
using System.Collections;
using CommonTool.Xml;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stage component for the main city. It shares state with other screens through GameSystem,
/// mainly the saved scroll offset MainCityX, the socket address and the VIP condition table.
/// </summary>
public class MainCityDynamic : StageBase
{
    
    #region Texture
    public UITexture Texture_VIP;
    public UITexture Texture_Activityness;
    public UITexture Texture_Box;
    public UITexture Texture_Treasure;
    public UIImageButton Btn_Treasure;
    public UIImageButton Btn_Activityness;
    public UIImageButton Image_Button_03_DuiHuanMa;

    public UITexture Texture_Bg_Left;
    public UITexture Texture_Bg_Right;
    public UIGrid LeftGrid;
    public UIGrid BottomGrid;
    public UIGrid RightGrid;
    public UIGrid RightTopGrid;
    /// <summary>
    /// True while a system broadcast is scrolling. New system messages only wait in the queue while
    /// this is set.
    /// </summary>
    private bool _isPlaying;
    /// <summary>
    /// Clipped panel that the city scrolls inside. SetScreen sizes its clip range to the screen's
    /// aspect ratio.
    /// </summary>
    public UIPanel ScreenDragPanel;
    /// <summary>
    /// Floating coin shown when slave income is collected. PlayAward moves it between a pair of
    /// entries in Positions.
    /// </summary>
    public GameObject SlaveAward;

    #endregion

    #region Label
    public UILabel Label_Name;
    public UILabel Label_Coin;
    public UILabel Label_Money;
    public UILabel Label_Lev;
    #endregion

    #region GameObject
    public GameObject QiYuan;
    public GameObject XiaoXiongQiYi;
    public GameObject JunTuanZhan;
    public GameObject WuDaoDaHui;
    public GameObject PanJunTuQi;
    public UITexture Texture_Icon;
    public UILabel Label_Biaoju;
    public UILabel Label_Daluandou;
    public UILabel Label_Jianghunzhengduo;
    public UILabel Label_Juntuan;
    public UILabel Label_Qianghuasuo;
    public UILabel Label_Tianjiyuan;
    public UILabel Label_Weiwoduzun;
    public UILabel Label_Xiongbatianxia;
    public UILabel Label_Xukongzhimen;
    public UILabel Label_Yamen;
    public UILabel Label_Yinyuan;
    public GameObject Sprite_Biaoju;
    public GameObject Sprite_Daluandou;
    public GameObject Sprite_Door;
    public GameObject Sprite_Fight;
    public GameObject Sprite_Jianghunzhengduo;
    public GameObject Sprite_Juntuan;
    public GameObject Sprite_MainCity;
    public GameObject Sprite_Qianghua;
    public GameObject Sprite_Tianjiyuan;
    public GameObject Sprite_Weiwoduzun;
    public GameObject Sprite_Weiwoduzun1;
    public GameObject Sprite_Weiwoduzun2;
    public GameObject Sprite_Weiwoduzun3;
    public GameObject Sprite_Weiwoduzun4;
    public GameObject Sprite_Weiwoduzun5;
    public GameObject Sprite_Xukongzhimen;
    public GameObject Sprite_Yamen;
    public GameObject Sprite_Yinglindian;
    public GameObject Sprite_Yinyuan;

    public GameObject Texture_Biaoju;
    public GameObject Texture_Daluandou;
    public GameObject Texture_Fight;
    public GameObject Texture_Jianghunzhengduo;
    public GameObject Texture_Juntuan;
    public GameObject Texture_Qianghua;
    public GameObject Texture_Tianjiyuan;
    public GameObject Texture_Weiwoduzun;
    public GameObject Texture_Xukongzhimen;
    public GameObject Texture_Yamen;
    public GameObject Texture_Yinyuan;

    /// <summary>
    /// Set up in the Inspector. Nothing else in this class reads it.
    /// </summary>
    public GameObject[] StrengthButtons = new GameObject[2];
    public GameObject Image_Button_03_BaoXiang;
    public GameObject StrengthGameObject;

    public GameObject Slave1;
    public GameObject Slave2;
    public GameObject Slave3;
    public GameObject Slave4;
    public GameObject Slave5;

    public GameObject SlaveCoin1;
    public GameObject SlaveCoin2;
    public GameObject SlaveCoin3;
    public GameObject SlaveCoin4;
    public GameObject SlaveCoin5;
    public UILabel Label_SlaveCoin;

    /// <summary>
    /// Scrollable city content. Its local x is saved to GameSystem.MainCityX when leaving, so
    /// SetScreen can restore the same scroll position on return.
    /// </summary>
    public GameObject DragObject;

    public BoxCollider FriendGameObject;
    public BoxCollider BattleGameObject;
    public GameObject FriendNotice;
    public GameObject BattleNotice;
    public GameObject LegionNotice;

    public UILabel Label_ChatNote;
    public UITexture Texture_Nuyi;
    #endregion

    #region GameObjectParent
    public GameObject LeftOther_Parent;
    #endregion

    #region Sprite

    public UISprite cavalry_Move1;
    public UISprite cavalry_Move2;
    public UISprite man01;
    public UISprite woman01;
    public UISprite civilian_Look;
    public UISprite american02_Stand;
    public UISprite dtworker;
    public UISprite Fightgenerals;
    public UISprite transferwork;
    public UISprite slave1;
    public UISprite slave2;
    public UISprite slave3;
    public UISprite slave4;
    public UISprite slave5;
    public UISprite monkes;
    public UISprite legionSodier;
    public UISprite Button_Chat_Sprite;

    #endregion

    #region Other

    public GameObject Obj_Other;
    /// <summary>
    /// The four Complete flags are set by separate request paths that finish in any order. Update
    /// checks all four together to decide when loading is over.
    /// </summary>
    private bool CompletePlayerInfo;
    private bool CompleteRefreshInfo;
    private bool CompleteCardInfo;
    private bool CompleteChatInfo;
    /// <summary>
    /// Starts at 0, so Update first reacts when UI.CurrentGroupID becomes non-zero. SetBaseUI also
    /// copies the current id in here.
    /// </summary>
    private int lastGroupID;
    private int buyActionPointsPrice;
    /// <summary>
    /// True when the bottom and left grids are shown in place. The Texture_Scrool click flips it.
    /// </summary>
    private bool isExpand = true;
    /// <summary>
    /// Stays -1 until the BattleGroup_Status reply. While it is -1, clicking the legion-battle
    /// button matches no case and does nothing.
    /// </summary>
    private int _groupStatus = -1;

    #endregion
    /// <summary>
    /// System broadcasts waiting to scroll. It is filled in OnLoadPublicInfo and drained in
    /// CheckPlayMsg.
    /// </summary>
    private Queue<ChatInfo> queue = new Queue<ChatInfo>();
    public GameObject Sprite_Public;
    public UILabel Label_Public;
    /// <summary>
    /// Five from/to pairs, one per slave slot. Slot i tweens from entry 2i to entry 2i+1, and in
    /// every pair the second point is 30 units higher in y.
    /// </summary>
    Vector3[] Positions = new Vector3[10] {
            new Vector3(1008,-35,-10),
            new Vector3(1008,-5,-10),
            new Vector3(822,-62,-10),
            new Vector3(822,-32,-10),
            new Vector3(887,19,-10),
            new Vector3(887,49,-10),
            new Vector3(940,-109,-10),
            new Vector3(940,-79,-10),
            new Vector3(702,-105,-10),
            new Vector3(702,-75,-10)
        };
    /// <summary>
    /// Slot index (0 to 4) of the last harvest click. The Enslave_Harvest reply uses it to index
    /// Slavers, so that reply only makes sense after a click has set it.
    /// </summary>
    private int slavePos = -1;

    void Start()
    {
        // The atlases are assigned before any request is sent, so the building sprites already
        // have their atlas when SetBaseUI later turns them on.
        InitNewerInfo();
        InitAtlas();
        
       // Both background halves load asynchronously into their UITextures while the rest of Start
       // carries on.
       StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath( "maincityall_left"),Texture_Bg_Left));
       StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("maincityall_right"), Texture_Bg_Right));
       // Positions the city at the saved MainCityX and sizes the clip range before the first
       // frame.
       SetScreen();
        // Registers for live chat. OnDestroy clears this static delegate so ChatInfoManager stops
        // calling into a destroyed stage.
        ChatInfoManager.OnLoadPublicInfoDelegate = OnLoadPublicInfo;

        // Walks the chat history from newest to oldest and puts only the most recent world message
        // in front of the note text, followed by a newline.
        for (int i = ChatInfoManager.ChatList.Count - 1; i >= 0; i--)
        {
            if (ChatInfoManager.ChatList[i].ChatType == EnumChatType.ChatWorld)
            {
                Label_ChatNote.text = string.Format("{0}:{1}\n", ChatInfoManager.ChatList[i].NickName, ChatInfoManager.ChatList[i].ChatContents) + Label_ChatNote.text;
                break;
            }
        }
        // Hides the shared background stage, if one is present in the scene, so it does not show
        // behind the city.
        var gb = GameObject.Find("GameBgStage");
        if (gb != null)
        {
            GameBgStage StageBg = gb.GetComponent<GameBgStage>();
            if (StageBg != null)
            {
                StageBg.Hidden();
            }
        }
        // Init starts the network requests and puts up the loading mask, which Update later
        // removes.
        Init();
    }
    /// <summary>
    /// Chooses the clip width from the aspect ratio. For example, 1024x768 gives 1.33 and width
    /// 1024, 960x640 gives 1.5 and width 1100, and 1136x640 gives 1.78 and width 1280. The clip
    /// centre x is -MainCityX, which matches the offset given to DragObject, so the visible window
    /// follows the saved scroll position.
    /// </summary>
    private void SetScreen()
    {
        float gap = Screen.width * 1f / Screen.height;
        DragObject.transform.localPosition = new Vector3(GameSystem.MainCityX,0,0);
        if (gap < 1.45f) //iPad
        {
            ScreenDragPanel.clipRange = new Vector4(-GameSystem.MainCityX, 0, 1024, 640);
        }
        else if (gap > 1.55) 
        {   ScreenDragPanel.clipRange = new Vector4(-GameSystem.MainCityX, 0, 1280, 640);      }
        else
        { ScreenDragPanel.clipRange = new Vector4(-GameSystem.MainCityX, 0, 1100, 640); }
    }
    /// <summary>
    /// Each atlas group is assigned only if that atlas has been loaded. The default hiding of
    /// building sprites happens only inside the first atlas branch.
    /// </summary>
    private void InitAtlas()
    {
        if (AltasManager.MainCityAtlas1 != null)
        {
            man01.atlas = AltasManager.MainCityAtlas1;
            woman01.atlas = AltasManager.MainCityAtlas1;
            civilian_Look.atlas = AltasManager.MainCityAtlas1;
            american02_Stand.atlas = AltasManager.MainCityAtlas1;
            dtworker.atlas = AltasManager.MainCityAtlas1;
            transferwork.atlas = AltasManager.MainCityAtlas1;
            slave1.atlas = AltasManager.MainCityAtlas1;
            slave2.atlas = AltasManager.MainCityAtlas1;
            slave3.atlas = AltasManager.MainCityAtlas1;
            slave4.atlas = AltasManager.MainCityAtlas1;
            slave5.atlas = AltasManager.MainCityAtlas1;
            monkes.atlas = AltasManager.MainCityAtlas1;
            
            legionSodier.atlas = AltasManager.MainCityAtlas4;

            Button_Chat_Sprite.atlas = AltasManager.MainCityAtlas1;
            // The buildings hold their UISprite on a child object, while the five
            // Sprite_Weiwoduzun1 to 5 coin markers hold it on themselves, hence GetComponent for
            // those.
            Sprite_Biaoju.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Daluandou.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Door.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Fight.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Jianghunzhengduo.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Juntuan.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_MainCity.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Qianghua.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Tianjiyuan.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun1.GetComponent<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun2.GetComponent<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun3.GetComponent<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun4.GetComponent<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Weiwoduzun5.GetComponent<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Xukongzhimen.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Yamen.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Yinglindian.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;
            Sprite_Yinyuan.GetComponentInChildren<UISprite>().atlas = AltasManager.MainCityAtlas1;

            //default

            Sprite_Biaoju.SetActive(false);
            // Buildings start hidden. SetBaseUI turns them on later according to player level, and
            // SlaveAwardActive turns on the coin markers.
            Sprite_Daluandou.SetActive(false);
            Sprite_Door.SetActive(false);
            Sprite_Jianghunzhengduo.SetActive(false);
            Sprite_Juntuan.SetActive(false);
            Sprite_Qianghua.SetActive(false);
            Sprite_Tianjiyuan.SetActive(false);
            Sprite_Weiwoduzun.SetActive(false);
            Sprite_Weiwoduzun1.SetActive(false);
            Sprite_Weiwoduzun2.SetActive(false);
            Sprite_Weiwoduzun3.SetActive(false);
            Sprite_Weiwoduzun4.SetActive(false);
            Sprite_Weiwoduzun5.SetActive(false);
            Sprite_Xukongzhimen.SetActive(false);
            Sprite_Yamen.SetActive(false);
            Sprite_Yinglindian.SetActive(false);
            Sprite_Yinyuan.SetActive(false);
        }

        // Atlas 2 is used only by the fighting generals sprite, and atlas 3 only by the two
        // cavalry sprites.
        if (AltasManager.MainCityAtlas2 != null)
        {
            Fightgenerals.atlas = AltasManager.MainCityAtlas2;
        }

        if (AltasManager.MainCityAtlas3 != null)
        {
            cavalry_Move1.atlas = AltasManager.MainCityAtlas3;
            cavalry_Move2.atlas = AltasManager.MainCityAtlas3;
        }
    }

    public override void OnDestroy()
    {
        ChatInfoManager.OnLoadPublicInfoDelegate = null;
    }

    void Update()
    {
        // Fires once per set of completions. Clearing the flags stops the mask from being
        // destroyed again on the next frame, and the 0.3 second Invoke lets the final UI changes
        // appear before the mask goes.
        if (CompletePlayerInfo && CompleteRefreshInfo && CompleteCardInfo && CompleteChatInfo)
        {
            CompletePlayerInfo = false;
            CompleteRefreshInfo = false;
            CompleteCardInfo = false;
            CompleteChatInfo = false;
            Invoke("CompleteLoading", 0.3f);
        }

        // Only reacts when the group id changes. In group 0 the draggable panel scale lets the
        // city drag horizontally, and any other group gets a zero scale, which stops dragging.
        if (lastGroupID != UI.CurrentGroupID)
        {
            lastGroupID = UI.CurrentGroupID;
            if (UI.CurrentGroupID == 0)
            {
                DragObject.GetComponent<UIDraggablePanel>().scale = new Vector3(1, 0, 0);
            }
            else
            {
                DragObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Removes the mask that Init created. It is called only through the Invoke in Update.
    /// </summary>
    private void CompleteLoading()
    {
        GameMask.DestoryMask();
    }

    /// <summary>
    /// Private messages are ignored. System messages are queued, and a new one starts playing only
    /// if nothing is scrolling. A world message replaces the whole note text.
    /// </summary>
    void OnLoadPublicInfo(ChatInfo chatInfo)
    {
        if (chatInfo.ChatType == EnumChatType.ChatPrivate)
        {
        }
        else if (chatInfo.ChatType == EnumChatType.ChatSystem)
        {
            queue.Enqueue(chatInfo);
            if (!_isPlaying)
            {
                _isPlaying = true;
                // The message just added is dequeued straight away. With nothing playing the queue
                // is otherwise empty, so the banner shows this message.
                chatInfo = queue.Dequeue();
                PlayMsg(chatInfo);
            }
        }
        else if (chatInfo.ChatType == EnumChatType.ChatWorld)
        {
            Label_ChatNote.text = string.Format("{0}:{1}", chatInfo.NickName, chatInfo.ChatContents);
        }
    }

    /// <summary>
    /// For content with a &lt;code='...'&gt; marker, the banner shows the text before the marker,
    /// then a colour tag, then the text after the closing "'&gt;" with any "&lt;/code&gt;" removed.
    /// The code between the quotes is not shown. The marker is expected to be followed by "'&gt;".
    /// </summary>
    void PlayMsg(ChatInfo chatInfo)
    {
        int i = chatInfo.ChatContents.IndexOf("<code='");
        if (i > -1)
        {
            string s1 = chatInfo.ChatContents.Substring(0, i);
            int index = chatInfo.ChatContents.IndexOf("'>");
            string s2 = chatInfo.ChatContents.Substring(i, index - i).Replace("<code='", string.Empty).Replace("'>", string.Empty);
            string s3 = chatInfo.ChatContents.Substring(index + 2).Replace("</code>", string.Empty);
            Label_Public.text = s1 + "[ff7800]" + s3;
        }
        else
        {
            Label_Public.text = chatInfo.ChatContents;
        }
        Sprite_Public.SetActive(true);
        TweenPosition tp = Label_Public.gameObject.GetComponent<TweenPosition>();
        tp.Reset();
        tp.from = new Vector3(242, 0, -1);
        // The scroll distance grows by 22 units per character of the raw content. A 10-character
        // message gives len 220, so the label tweens from x 242 to x -462 over 15 seconds after a
        // 1 second delay.
        int len = chatInfo.ChatContents.Length * 22;
        tp.to = new Vector3(-242 - len, 0, -1);
        tp.delay = 1f;
        tp.style = UITweener.Style.Once;
        tp.duration = 15f;
        tp.Play(true);
        // The finish callback is assigned each time, so whichever message ends hands control back
        // to CheckPlayMsg.
        tp.onFinished = CheckPlayMsg;
    }

    /// <summary>
    /// Plays the next queued broadcast if there is one. Otherwise it clears _isPlaying, disables
    /// the tween and hides the banner, so the next system message starts a new playback.
    /// </summary>
    void CheckPlayMsg(UITweener tween)
    {
        if (queue.Count > 0)
        {
            ChatInfo chatInfo = queue.Dequeue();
            PlayMsg(chatInfo);
        }
        else
        {
            _isPlaying = false;
            tween.enabled = false;
            Sprite_Public.SetActive(false);
        }
    }
    /// <summary>
    /// The mask is created before the requests start and is removed only when the four completion
    /// flags are set. Clearing both NewData flags marks the cached player and refresh data as
    /// consumed before new replies arrive.
    /// </summary>
    public override void Init()
    {
        GameMask.CreateMask();
        base.Init();
        GameSystem.Self.NewData = false;
        GameSystem.MainCityRefreshData.NewData = false;
        StartCoroutine(GetCodeResources());
        StartCoroutine(GetPlayerInfo());
        StartCoroutine(RefreshPlayerInfo());
        StartCoroutine(GetCardInfo());
        StartCoroutine(GetVipFuncCondition());
        GameSystem.HasEnterMainCity = true;
    }

    /// <summary>
    /// Requests the VIP function table only once. After the reply fills
    /// GameSystem.DicVipFuncCondition, later visits skip the request.
    /// </summary>
    public IEnumerator GetVipFuncCondition()
    {
        if(GameSystem.DicVipFuncCondition == null)
        {
            WCFManager.SendToServer(this, "VIP_Func_Condition",
                                "_loginKey", GameSystem.Self.LoginKey);
        }
        yield return true;
    }

    /// <summary>
    /// When the refresh send returns false, the coroutine starts chat setup and refreshes the UI
    /// itself, the same steps as the Player_Refresh reply except for the trail window.
    /// </summary>
    public IEnumerator RefreshPlayerInfo()
    {
        if(!WCFManager.SentToServerPlayerRefresh(this))
        {
            StartCoroutine(GetChatInfo());
            RefreashMainUI();
        }
        yield return true;
    }

    /// <summary>
    /// Follows the same chain as OnReceive: Card_My, then Card_My_Group, then the completion flag.
    /// At each step a false return moves straight on to the next step.
    /// </summary>
    public IEnumerator GetCardInfo()
    {
        if(!WCFManager.SentToCard_My(this))
            if(!WCFManager.SendToCard_My_Group(this))
                CompleteCardInfo = true;
        yield return true;
    }

    /// <summary>
    /// When the send returns false, the base UI is built at once and the legion-battle status is
    /// requested, the same as the Player_Info reply.
    /// </summary>
    IEnumerator GetPlayerInfo()
    {
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            SetBaseUI();
            StartCoroutine(GetGroupBattleInfo());
        }
        
        yield return true;
    }

    IEnumerator GetCodeResources()
    {
        WCFManager.SendToCardResources(this);
        yield return true;
    }

    /// <summary>
    /// Without a known socket address it asks the server for one, and the reply sets
    /// CompleteChatInfo. With an address already cached, chat counts as ready at once.
    /// </summary>
    public IEnumerator GetChatInfo()
    {
        if (string.IsNullOrEmpty(GameSystem.SocketServerAddress))
        {
            WCFManager.SendToServer(this, "Server_FunctionAddress");
            yield return true;
        }
        else
        {
            CompleteChatInfo = true;
        }
    }

    public IEnumerator GetGroupBattleInfo()
    {
        WCFManager.SendToServer(this, "BattleGroup_Status", "_loginKey", GameSystem.Self.LoginKey);
        yield return true;
    }

    /// <summary>
    /// Every reply passes through the base class first. Each case then updates the UI, sets a
    /// completion flag or starts the next request.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_Info":
                SetBaseUI();
                StartCoroutine(GetGroupBattleInfo());
                break;
            case "Card_My":
                if (!WCFManager.SendToCard_My_Group(this))
                    CompleteCardInfo = true;
                break;
            case "Card_My_Group":
                CompleteCardInfo = true;
                break;
            case "Server_FunctionAddress":
                CompleteChatInfo = true;
                // Value 0 is the socket host and value 1 the port. They are cached in GameSystem
                // so later visits to the city skip the address request in GetChatInfo.
                string address = _result.GetValue(0);
                int port = Convert.ToInt32(_result.GetValue(1));
                SocketClient.Connect(address, port);
                SocketClient.SendCommand(100, 0, GameSystem.Self.PlayerId,GameSystem.Self.NickName,GameSystem.MainCityRefreshData.LegionId);
                GameSystem.SocketServerAddress = address;
                GameSystem.SocketServerPort = port;
                break;
            case "Player_Refresh":
                StartCoroutine(GetChatInfo());
                RefreashMainUI();
                // After a refresh from the server a TrailController window is created at z -50 and
                // opened for the hero at the main city entry point.
                var heroTrail = ((GameObject)Instantiate(Resources.Load("Windows/TrailController")));
                heroTrail.name = "TrailController";
                heroTrail.transform.localPosition = new Vector3(0, 0, -50);
                heroTrail.transform.localScale = new Vector3(1,1,1);
                heroTrail.GetComponent<TrailController>().open(EnterPoint.MainCity, "HERO", false);
                break;
            case "Player_Attr_Price":
                int price = 0;
                int lestNum = 0;
                // Uses the row whose "a" column equals the ActionPoints wealth type. Price comes
                // from "b", and the remaining count is "d" minus "c", so d 10 and c 3 show 7. With
                // no matching row, both stay 0.
                foreach (XmlNode row in _result.GetTable(0))
                {
                    if (row.Attributes["a"].Value == ((int)EnumWealth.ActionPoints).ToString())
                    {
                        price = Convert.ToInt32(row.Attributes["b"].Value);
                        lestNum = (Convert.ToInt32(row.Attributes["d"].Value) -
                                            Convert.ToInt32(row.Attributes["c"].Value));
                    }
                }
                buyActionPointsPrice = price;

                Window_SystemMoneyPrompt win = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                win.gameObject.transform.localPosition = new Vector3(0, 0, -400);
                win.Label_Content.pivot = UIWidget.Pivot.Left;
                Window_SystemMoneyPrompt.Content =
                    string.Format(LanguageManager.GetLanguage("200,008") + "{0}" + LanguageManager.GetLanguage("200,009") + "？\n\n\n" + LanguageManager.GetLanguage("200,010") + ":{1}", price, lestNum);
                // The money button leads to recharge, and the sure button sends Player_Attr_Buy
                // for action points.
                win.DelegateButtonMoneyClickEvent += () => UIManager.EnterRechargeUIByPlatform(gameObject);
                win.DelegateButtonSureClickEvent += script_DelegateButtonSureClickTimesEvent;
                break;
            case "BattleGroup_Status":
                // The legion-battle button shows by default. It is hidden only when the status is
                // 4 and the second value is the string "0".
                _groupStatus = Convert.ToInt32(_result.GetValue(0));
                JunTuanZhan.SetActive(true);

                if (_groupStatus == 4 && _result.GetValue(1) == "0")
                {
                    JunTuanZhan.SetActive(false);
                }
                // Reposition the grid so the buttons close up around any button that was shown or
                // hidden.
                RightGrid.repositionNow = true;
                break;
            case "Enslave_Harvest":
                // slavePos comes from the click that sent this request. Clearing HasSlaverCoin
                // before SlaveAwardActive stops that slot's coin from showing again.
                PlayAward(slavePos);
                GameSystem.MainCityRefreshData.Slavers[slavePos].HasSlaverCoin = false;
                SlaveAwardActive();
                // The harvested amount is added to Gold locally, shown on the slave coin label and
                // pushed to the header through ChangePlayerTreasure.
                GameSystem.Self.Gold += Convert.ToInt32(_result.GetValue(0));
                Label_SlaveCoin.text = _result.GetValue(0);
                ChangePlayerTreasure();
                break;
            case "VIP_Func_Condition":
                XmlNode xnl = _result.GetTable(0);
                // Rebuilt from scratch on each reply. When the table repeats a key, the first
                // value is kept.
                GameSystem.DicVipFuncCondition = new Dictionary<int, int>();
                foreach (XmlNode row in xnl)
                {
                    int a = int.Parse(row.Attributes["a"].Value);
                    int b = int.Parse(row.Attributes["b"].Value);
                    if(!GameSystem.DicVipFuncCondition.ContainsKey(a))
                        GameSystem.DicVipFuncCondition.Add(a, b);
                }
                break;

        }
    }

    /// <summary>
    /// Runs when the purchase window's sure button is pressed. It asks the server to buy action
    /// points.
    /// </summary>
    void script_DelegateButtonSureClickTimesEvent()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy",
                              "_loginKey", GameSystem.Self.LoginKey,
                              "_type", ((int)EnumWealth.ActionPoints).ToString());
    }
    

    /// <summary>
    /// Sets the refresh flag first, so BtmFunctionUI can build the bottom bar if player info has
    /// already finished.
    /// </summary>
    void RefreashMainUI()
    {
        CompleteRefreshInfo = true;
        Image_Button_03_BaoXiang.SetActive(GameSystem.MainCityRefreshData.HavePrize);
        QiYuan.gameObject.SetActive(GameSystem.MainCityRefreshData.CluesState < 2);
        Texture_Activityness.gameObject.SetActive(GameSystem.MainCityRefreshData.HaveActivitinessGet);
        Texture_Treasure.gameObject.SetActive(GameSystem.MainCityRefreshData.IsTreasurePrizeGet);
        Texture_Box.gameObject.SetActive(GameSystem.MainCityRefreshData.HavePrize);
        // The world-boss button needs a non-empty boss name, level 6 or higher, and both the Kit
        // and FriendBattle guides finished.
        bool isHaveWorldBoss = GameSystem.MainCityRefreshData.WorldBossName != string.Empty &&
                               GameSystem.Self.Level >= 6 
                               && GameSystem.Self.IsFinishNewer(EnumNewerType.Kit)
                               && GameSystem.Self.IsFinishNewer(EnumNewerType.FriendBattle);
        PanJunTuQi.SetActive(GameSystem.MainCityRefreshData.HaveAttackRobbers);
        XiaoXiongQiYi.SetActive(isHaveWorldBoss);
        RightGrid.repositionNow = true;

        // These badges and colliders are only ever switched on here, never off, so a badge stays
        // visible for the rest of this stage's life.
        if (GameSystem.MainCityRefreshData.HaveSalaryGet)
        {
            FriendGameObject.enabled = true;
            FriendNotice.SetActive(true);
        }

        if (GameSystem.MainCityRefreshData.HasNewBattleReport)
        {
            BattleGameObject.enabled = true;
            BattleNotice.SetActive(true);
        }

        if (GameSystem.MainCityRefreshData.LegionNotice)
        {
            LegionNotice.gameObject.SetActive(true);
        }

        BtmFunctionUI();

        // Starts the staggered slave reveals and shows the coin markers for slots that have income
        // waiting.
        SlaveAwardActive();
    }

    /// <summary>
    /// Builds the header and building layout from the player data. It sets CompletePlayerInfo
    /// before calling BtmFunctionUI, so whichever of this and RefreashMainUI runs second builds the
    /// bottom bar.
    /// </summary>
    public void SetBaseUI()
    {
        if (UI.CurrentGroupID == 0)
        {
            // The public notice window opens only in group 0 and only once, because the flag is
            // cleared after it is shown.
            if (GameSystem.Self.IsFirstPublicNotice)
            {
                GameObject m = UIManager.ShowWindow("Window_SystemPublicPrompt");
                m.transform.localPosition = new Vector3(0, 0, -250);
                GameSystem.Self.IsFirstPublicNotice = false;
            }
        } 
        else
        {
            lastGroupID = UI.CurrentGroupID;
            DragObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
        }

        bool isChange = false;

        // An active newer guide moves the city to a fixed scroll offset. The checks run in order,
        // so with several guides active the Strength value 130 wins, since it is checked last.
        if (UI.IsNewer(EnumNewerType.Nature))
        {
            GameSystem.MainCityX = 447f;
            isChange = true;
        }

        if (UI.IsNewer(EnumNewerType.Arena) || UI.IsNewer(EnumNewerType.JiangHun) || UI.IsNewer(EnumNewerType.Arena2))
        {
            GameSystem.MainCityX = -824f;
            isChange = true;
        }

        if (UI.IsNewer(EnumNewerType.Strength))
        {
            GameSystem.MainCityX = 130f;
            isChange = true;
        }

        if(isChange)
        {
            SetScreen();
        }
        CompletePlayerInfo = true;
        // The head icon frame reports clicks back through OnClickFunction.
        var model = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", LeftOther_Parent, new Vector3(-170, 261, -1));
        model.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode, OnClickFunction);
        BtmFunctionUI();

        // Any existing VIP logo is destroyed first, so calling this again does not stack a second
        // logo.
        var item = GameObject.Find("Item_VipLogo");
        if(item != null)
        {
            GameObject.Destroy(item);
        }
        if (GameSystem.Self.VipLevel > 0)
        {
            var item_VipLogo = UIManager.InistateGameObject<Item_VipLogo>("Component/Item_VipLogo", "Item_VipLogo", Obj_Other, new Vector3(-122.1f, 70, -60), new Vector3(0.7f,0.7f,1));
            item_VipLogo.InitUI(GameSystem.Self.VipLevel, true, new Vector3(-112,62,0), new Vector3(0.7f, 0.7f, 0.7f));
        }

        Label_Name.text = GameSystem.Self.NickName;
        Label_Lev.text = GameSystem.Self.Level.ToString();
        Texture_Nuyi.gameObject.SetActive(GameSystem.Self.Leader != null && !string.IsNullOrEmpty(GameSystem.Self.Leader.NickName));
        Image_Button_03_DuiHuanMa.gameObject.SetActive(GameSystem.Self.OpenConversionCode);
        // Without the conversion-code button the top-right grid shifts 100 units right to close
        // the gap.
        RightTopGrid.transform.localPosition = new Vector3(GameSystem.Self.OpenConversionCode ? 0 : 100,0,0);
        RightTopGrid.repositionNow = true;
        RightTopGrid.gameObject.SetActive(true);

        Sprite_Biaoju.SetActive(false);
        Sprite_Daluandou.SetActive(false);
        Sprite_Yinyuan.SetActive(false);
        Sprite_Juntuan.SetActive(false);
        Sprite_Xukongzhimen.SetActive(false);
        Sprite_Yamen.SetActive(false);
        Sprite_Yinyuan.SetActive(false);

        Texture_Biaoju.SetActive(true);
        Texture_Daluandou.SetActive(true);
        Texture_Yinyuan.SetActive(true);
        Texture_Juntuan.SetActive(true);
        Texture_Xukongzhimen.SetActive(true);
        Texture_Yamen.SetActive(true);
        Texture_Yinyuan.SetActive(true);
        
        Sprite_Door.SetActive(true);
        Sprite_MainCity.SetActive(true);
        Sprite_Yinglindian.SetActive(true);

        // Level gates: strengthen at 6, arena at 11, the Weiwoduzun building at 14, the hero-soul
        // building at 17 and Tianjiyuan at 21.
        Sprite_Qianghua.SetActive(GameSystem.Self.Level >= 6);
        Sprite_Fight.SetActive(GameSystem.Self.Level >= 11);
        Sprite_Jianghunzhengduo.SetActive(GameSystem.Self.Level >= 17);
        Sprite_Weiwoduzun.SetActive(GameSystem.Self.Level >= 14);
        Sprite_Tianjiyuan.SetActive(GameSystem.Self.Level >= 21);

        // At each gate level the matching label is hidden. Below it, the matching Texture_ overlay
        // is turned on instead.
        if(GameSystem.Self.Level >= 11)
        {
            Label_Weiwoduzun.gameObject.SetActive(false);
        }
        else
        {
            Texture_Fight.SetActive(true);
        }
        if (GameSystem.Self.Level >= 14)
        {
            Label_Xiongbatianxia.gameObject.SetActive(false);
        }
        else
        {
            Texture_Weiwoduzun.SetActive(true);
        }
        if (GameSystem.Self.Level >= 17)
        {
            Label_Jianghunzhengduo.gameObject.SetActive(false);
        }
        else
        {
            Texture_Jianghunzhengduo.SetActive(true);
        }
        if (GameSystem.Self.Level >= 6)
        {
            Label_Qianghuasuo.gameObject.SetActive(false);
        }
        else
        {
            Texture_Qianghua.SetActive(true);
        }
        if (GameSystem.Self.Level >= 21)
        {
            Label_Tianjiyuan.gameObject.SetActive(false);
        }
        else
        {
            Texture_Tianjiyuan.SetActive(true);
        }
        // At level 25 the legion building and its soldier sprite appear, its lock label and
        // texture are hidden, and its notice badge shows when the refresh data flags one.
        if(GameSystem.Self.Level >= 25)
        {
            Sprite_Juntuan.SetActive(true);
            Label_Juntuan.gameObject.SetActive(false);
            Texture_Juntuan.SetActive(false);
            legionSodier.gameObject.SetActive(true);
            if (GameSystem.MainCityRefreshData.LegionNotice)
            {
                LegionNotice.gameObject.SetActive(true);
            }
        }

        ChangePlayerTreasure();

    }

    /// <summary>
    /// Builds the bottom function bar only once both refresh and player info have finished. The
    /// bar's grid then becomes BottomGrid for the collapse tween, and its buy callback refreshes
    /// the currency labels.
    /// </summary>
    private void BtmFunctionUI()
    {
        if (CompleteRefreshInfo && CompletePlayerInfo)
        {
            var func = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", gameObject, new Vector3(0f, 2.64f, 0));
            func.Init();
            func.DestroyStage = gameObject.GetComponent<MainCityDynamic>();
            func.ButtonBuyClick += ChangePlayerTreasure;
            BottomGrid = func.Grid;
        }
    }

    /// <summary>
    /// 刷新银两/元宝
    /// </summary>
    public void ChangePlayerTreasure()
    {
        // Values of 1000 or more show whole thousands with a K, cut down by integer division, so
        // 1999 shows as 1K and 999 shows as 999.
        Label_Coin.text = GameSystem.Self.Gold >= 1000 ? string.Format("{0}K", GameSystem.Self.Gold/1000) : GameSystem.Self.Gold.ToString();
        Label_Money.text = GameSystem.Self.Money >= 1000 ? string.Format("{0}K", GameSystem.Self.Money / 1000) : GameSystem.Self.Money.ToString();
    }
    
    /// <summary>
    /// Gives press feedback by swapping the VIP button texture while it is held. OnReleaseFunction
    /// puts the normal texture back.
    /// </summary>
    public void OnPressedFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Texture_VIP":
                Texture_VIP.mainTexture = Resources.Load("Texture/Btn_VipPressed", typeof(Texture)) as Texture;
                break;
        }
    }

    public void OnReleaseFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Texture_VIP":
                Texture_VIP.mainTexture = Resources.Load("Texture/Btn_VipNormal", typeof(Texture)) as Texture;
                break;
        }
    }

    /// <summary>
    /// Saves the current drag offset first, so the next visit to this stage restores the same
    /// scroll position through SetScreen. Taps are then routed by the name of the tapped object.
    /// </summary>
    public void OnClickFunction(GameObject obj)
    {
        GameSystem.MainCityX = DragObject.transform.localPosition.x;
        switch (obj.name)
        {
            case "american02_Stand":
                UIManager.Change("FightRecordStage", gameObject);
                break;
            case "civilian_Look":
                UIManager.Change("GameSalaryStage", gameObject);
                break;
            case "Button_Chat":
                GameObject win = UIManager.ShowWindow("Win_Chat");
                win.transform.localPosition = new Vector3(0, 0, 0);
                Win_Chat script_Win_Chat = win.GetComponent<Win_Chat>();
                script_Win_Chat.Init(EnumChatType.ChatWorld);
                break;
            case "Sprite_Weiwoduzun1":
                // Each of the five coin markers records its slot (0 to 4) before sending the
                // harvest request. The Enslave_Harvest reply reads that slot back from slavePos.
                slavePos = 0;
                WCFManager.SendToServer(this, "Enslave_Harvest", "_loginKey", GameSystem.Self.LoginKey, "_pos", slavePos);
                break;
            case "Sprite_Weiwoduzun2":
                slavePos = 1;
                WCFManager.SendToServer(this, "Enslave_Harvest", "_loginKey", GameSystem.Self.LoginKey, "_pos", slavePos);
                break;
            case "Sprite_Weiwoduzun3":
                slavePos = 2;
                WCFManager.SendToServer(this, "Enslave_Harvest", "_loginKey", GameSystem.Self.LoginKey, "_pos", slavePos);
                break;
            case "Sprite_Weiwoduzun4":
                slavePos = 3;
                WCFManager.SendToServer(this, "Enslave_Harvest", "_loginKey", GameSystem.Self.LoginKey, "_pos", slavePos);
                break;
            case "Sprite_Weiwoduzun5":
                slavePos = 4;
                WCFManager.SendToServer(this, "Enslave_Harvest", "_loginKey", GameSystem.Self.LoginKey, "_pos", slavePos);
                break;
            case "Texture_AddAction":
                // At 999 action points a prompt is shown and no request is sent. Otherwise the
                // price request is sent, and its reply opens the purchase window.
                if (GameSystem.Self.ActionPoints == 999)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,007"));
                    return;
                }

                WCFManager.SendToServer(this, "Player_Attr_Price",
                                     "_loginKey", GameSystem.Self.LoginKey,
                                     "_type", ((int)EnumWealth.ActionPoints).ToString());
                break;
            case "Sprite_Qianghua":
                UIManager.Change("GameStrengthenChoose", gameObject);
                break;
            case "Texture_Scrool":
                // Collapsing slides the bottom grid 510 units right and the left grid 130 units
                // down over 0.3 seconds and switches the icon. Expanding plays the reverse tweens.
                if (isExpand)
                {
                    UITexture uiText = obj.GetComponent<UITexture>();
                    uiText.mainTexture = Resources.Load("Texture/add_big", typeof(Texture)) as Texture;
                    TweenPosition pos1 = BottomGrid.GetComponent<TweenPosition>();
                    pos1.from = new Vector3(0,0,0);
                    pos1.to = new Vector3(510f, 0, 0);
                    pos1.duration = 0.3f;
                    pos1.Reset();
                    pos1.Play(true);
                    TweenPosition pos2 = LeftGrid.GetComponent<TweenPosition>();
                    pos2.from = new Vector3(0, 0, 0);
                    pos2.to = new Vector3(0f, -130f, 0);
                    pos2.duration = 0.3f;
                    pos2.Reset();
                    pos2.Play(true);
                    isExpand = false;
                }
                else
                {
                    UITexture uiText = obj.GetComponent<UITexture>();
                    uiText.mainTexture = Resources.Load("Texture/plus_big", typeof(Texture)) as Texture;
                    TweenPosition pos1 = BottomGrid.GetComponent<TweenPosition>();
                    pos1.to = new Vector3(0, 0, 0);
                    pos1.from = new Vector3(510f, 0, 0);
                    pos1.duration = 0.3f;
                    pos1.Reset();
                    pos1.Play(true);
                    TweenPosition pos2 = LeftGrid.GetComponent<TweenPosition>();
                    pos2.from = new Vector3(0, -130f, 0);
                    pos2.to = new Vector3(0, 0, 0);
                    pos2.duration = 0.3f;
                    pos2.Reset();
                    pos2.Play(true);
                    isExpand = true;
                }
                break;
            case "Texture_HeadIcon":
                UIManager.Change("InfoStage", gameObject);
                break;
            case "Image_Button_01_qiyuan":
                var newTrail = ((GameObject)Instantiate(Resources.Load("Windows/TrailController")));
                newTrail.name = "TrailController";
                newTrail.transform.localPosition = new Vector3(0, 0, -50);
                newTrail.transform.localScale = new Vector3(1,1,1);
                var script = newTrail.GetComponent<TrailController>();
                script.open(EnterPoint.MainCity, string.Empty, true);
                break;
            case "Image_Button_02_xiaoxiongbingqi":
                GameMask.CreateMask();
                UIManager.Change("GameWorldBossStage", gameObject);
                break;
            case "Image_Button_03_juntuanzhan":
                // Status 0 opens the group signup stage, and statuses 1 to 4 open the personal
                // signup stage. Any other value, including the initial -1, does nothing.
                switch (_groupStatus)
                {
                    case 0:
                        UIManager.Change("GroupBattleSignupStage", gameObject);
                        break;
                    case 1:
                        UIManager.Change("GroupBattlePersonSignupStage", gameObject);
                        break;
                    case 2:
                        UIManager.Change("GroupBattlePersonSignupStage", gameObject);
                        break;
                    case 3:
                        UIManager.Change("GroupBattlePersonSignupStage", gameObject);
                        break;
                    case 4:
                        UIManager.Change("GroupBattlePersonSignupStage", gameObject);
                        break;
                }
                break;
            case "Image_Button_04_wudaodahui":
                break;
            case "Image_Button_05_panjuntuqi":
                UIManager.Change("GameRebelsExploreStage", gameObject);
                break;
            case "Image Button_01_System":
                UIManager.Change("MenuSystemStage", gameObject);
                break;
            case "Image Button_03_Allay":
                UIManager.Change("UnionStage", gameObject);
                break;
            case "Image Button_04_Market":
                UIManager.Change("GameMarketChoose", gameObject);
                break;
            case "Image Button_05_WarMethod":
                UIManager.Change("GameWarMethodStage", gameObject);
                break;
            case "Image Button_01_CaiYun":
                if (GameSystem.Self.HaveFirstRechargeAward)
                {
                    UIManager.Change("FirstChargeRewardStage", gameObject);
                }
                else
                {
                    UIManager.Change("VIPPlanStage", gameObject);
                }
                break;
            case "Image Button_02_Baisheng":
                Window_WorshipNew worship = UIManager.ShowWindow<Window_WorshipNew>("Window_WorshipNew");
                worship.RefreshMainCityEvent += () => ChangePlayerTreasure();
                worship.Obj_Parent = gameObject;
                break;
            case "Image Button_03_HeiShi":
                UIManager.Change("ShardMarketStage", gameObject);
                break;
            case "Image Button_04_BaoXiang":
                UIManager.Change("GameAwardListStage", gameObject);
                break;
            case "Image Button_01_XiaoZhuShou":
                break;
            case "Image Button_01_ChongZhi":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;
            case "Image Button_02_Huoyuedu":
                UIManager.Change("GameActivitynessStage", gameObject);
                break;
            case "Image Button_03_DuiHuanMa":
                GameObject win2 = UIManager.ShowWindow("Window_ConversionCode");
                win2.transform.localPosition = new Vector3(0, 0, -300);
                break;
            case "Image Button_04_MingJiangTang":
                UIManager.Change("GameStarHallStage", gameObject);
                break;
            case "Image Button_05_HuoDong":
                UIManager.Change("ActivityStage", gameObject);
                break;
            case "Sprite_Jianghunzhengduo":
                UIManager.Change("HeroSoulStage", gameObject);
                break;
            case "Sprite_Door":
                UIManager.Change("MapStage", gameObject);
                break;
            case "Sprite_MainCity":
                UIManager.Change("GameSalaryStage", gameObject);
                break;
            case "Sprite_Tianjiyuan":
                UIManager.Change("NatureStage", gameObject);
                break;
            case "Sprite_Fight":
                UIManager.Change("ArenaStage", gameObject);
                break;
            case "Sprite_Weiwoduzun":
                UIManager.Change("Arena2Stage", gameObject);
                break;
            case "Sprite_Yinglindian":
                UIManager.Change("BackpackShardStage", gameObject);
                break;
            case "Sprite_Juntuan":
                // Players without a legion id go to the apply screen, and players with one go to
                // their legion screen.
                if (string.IsNullOrEmpty(GameSystem.MainCityRefreshData.LegionId))
                {
                    UIManager.Change("NewLegionApplyForStage", gameObject);
                }
                else
                {
                    UIManager.Change("NewMyLegionStage", gameObject);
                }
                break;
            case "Image Button_juntuan":
                UIManager.Change("BJGuildStage", gameObject);
                break;
            case "Image Button_Bj":
                UIManager.Change("BJGuildNewStage", gameObject);
                break;
            case "Activityness":
                UIManager.Change("GameActivitynessStage", gameObject);
                break;
            case "Texture_Recharge":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;
            case "Texture_VIP":
                UIManager.Change("VIPInfoStage", gameObject);
                break;
        }
    }

    /// <summary>
    /// Hides the clicked slot's coin and marker, then floats the award coin up between that slot's
    /// pair in Positions. For index 2, it moves from entry 4 (887, 19) to entry 5 (887, 49). The
    /// index must be 0 to 4, or Positions is read out of range.
    /// </summary>
    public void PlayAward(int index)
    {
        SlaveAward.SetActive(true);
        if(index == 0)
        {
            SlaveCoin1.SetActive(false);
            Sprite_Weiwoduzun1.SetActive(false);
        }
        else if (index == 1)
        {
            SlaveCoin2.SetActive(false);
            Sprite_Weiwoduzun2.SetActive(false);
        }
        else if (index == 2)
        {
            SlaveCoin3.SetActive(false);
            Sprite_Weiwoduzun3.SetActive(false);
        }
        else if (index == 3)
        {
            SlaveCoin4.SetActive(false);
            Sprite_Weiwoduzun4.SetActive(false);
        }
        else if (index == 4)
        {
            SlaveCoin5.SetActive(false);
            Sprite_Weiwoduzun5.SetActive(false);
        }
        TweenPosition tp = SlaveAward.GetComponent<TweenPosition>();
        tp.Reset();
        tp.from = Positions[index * 2];
        tp.to = Positions[index * 2 + 1];
        // The finish callback hides the award coin again once the tween ends.
        tp.onFinished = OnFinished;
        tp.Play(true);
    }

    /// <summary>
    /// Tween finish handler that hides the tweened object itself.
    /// </summary>
    public void HidenFinished(UITweener tween)
    {
        tween.gameObject.SetActive(false);
    }

    private void OnFinished(UITweener tween)
    {
        SlaveAward.SetActive(false);
    }

    /// <summary>
    /// Each HasSlave method shows its slave figure only if that slot has a slave. They are called
    /// by name through Invoke in SlaveAwardActive.
    /// </summary>
    private void HasSlave0()
    {
        if (GameSystem.MainCityRefreshData.Slavers[0].HasSlaver)
        {
            Slave1.SetActive(true);
        }
                
    }
    private void HasSlave1()
    {
       if(GameSystem.MainCityRefreshData.Slavers[1].HasSlaver)
        {
            Slave2.SetActive(true);
        }
    }
    private void HasSlave2()
    {
        if (GameSystem.MainCityRefreshData.Slavers[2].HasSlaver)
        {
            Slave3.SetActive(true);
        }
    }
    private void HasSlave3()
    {
        if (GameSystem.MainCityRefreshData.Slavers[3].HasSlaver)
        {
            Slave4.SetActive(true);
        }
    }
    private void HasSlave4()
    {
        if (GameSystem.MainCityRefreshData.Slavers[4].HasSlaver)
        {
            Slave5.SetActive(true);
        }
    }

    /// <summary>
    /// The slave figures appear one per second, slot 0 after 1 second through slot 4 after 5
    /// seconds, while coin markers show at once. It reads indexes 0 to 4 of Slavers, so the refresh
    /// data must hold at least five entries.
    /// </summary>
    private void SlaveAwardActive()
    {
        Invoke("HasSlave0", 1f);
        Invoke("HasSlave1", 2f);
        Invoke("HasSlave2", 3f);
        Invoke("HasSlave3", 4f);
        Invoke("HasSlave4", 5f);
        
        if (GameSystem.MainCityRefreshData.Slavers[0].HasSlaverCoin)
        {
            Sprite_Weiwoduzun1.SetActive(true);
            SlaveCoin1.SetActive(true);
        }
        if (GameSystem.MainCityRefreshData.Slavers[1].HasSlaverCoin)
        {
            Sprite_Weiwoduzun2.SetActive(true);
            SlaveCoin2.SetActive(true);
        }
        if (GameSystem.MainCityRefreshData.Slavers[2].HasSlaverCoin)
        {
            Sprite_Weiwoduzun3.SetActive(true);
            SlaveCoin3.SetActive(true);
        }
        if (GameSystem.MainCityRefreshData.Slavers[3].HasSlaverCoin)
        {
            Sprite_Weiwoduzun4.SetActive(true);
            SlaveCoin4.SetActive(true);
        }
        if (GameSystem.MainCityRefreshData.Slavers[4].HasSlaverCoin)
        {
            Sprite_Weiwoduzun5.SetActive(true);
            SlaveCoin5.SetActive(true);
        }
    }
}
