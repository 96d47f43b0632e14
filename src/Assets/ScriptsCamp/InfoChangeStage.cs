/*
 * Shows the player's profile stats and lets the player pick a head icon and a border frame. Init
 * either fills the UI at once or waits for Player_Info, and it requests the frame list. The
 * Player_FaceFrame_List reply builds the border items and then requests Achvmts_Card1_List, whose
 * reply builds the icon items, so icons always come after borders. Border and icon clicks update
 * changeBorderName and changeIconName and redraw the shared head preview, and ChangeButton sends
 * both codes to the server. Update removes the loading mask once both the player info and the icon
 * list have arrived.
 */
using UnityEngine;
using CommonTool.Xml;

public class InfoChangeStage : StageBase
{
    public UILabel      Label_Name;
    public UILabel      Label_Exp;
    public UILabel      Label_HeroForces;
    public UILabel      Label_Orders;
    public UILabel      Label_GeneralLimit;
    public UILabel      Label_KitsLimit;
    public UILabel      Label_AlwaysFighting;
    public UITexture    Icon_Sprite;
    public UILabel      Label_LogoLv;
    public UIGrid       Grid_HeadIcon;
    public UIGrid       Grid_HeadBorder;
    public UIFilledSprite InnerExpSprite;
    public UILabel      Label_CurrentInGroup;

    public GameObject   Obj_Anchor;

    public UITexture    Texture_Line;

    public UITexture    Texture_Bg;
    
    /// <summary>
    /// Set by InitUI; together with completeListInfo it gates the mask removal in Update.
    /// </summary>
    private bool        completePlayerInfo;
    /// <summary>
    /// Set when the Achvmts_Card1_List reply arrives, the last step of the border-then-icon request
    /// chain.
    /// </summary>
    private bool        completeListInfo;
    /// <summary>
    /// Created on the first LoadHeadIcon call and reused for every later preview change.
    /// </summary>
    private Item_HeadIconFrame item_HeadFrame;

    /// <summary>
    /// Current icon and border choices. They stay empty until the player's current codes are
    /// matched or an item is clicked, and ChangeIconItem sends nothing while either is empty.
    /// </summary>
    private string changeIconName = string.Empty;
    private string changeBorderName = string.Empty;

    void Start()
    {

        // The background texture loads in a coroutine, independent of the server requests made in
        // Init.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_info3"), Texture_Bg));

        if (LanguageManager.IsKorea)
        {
            Label_CurrentInGroup.transform.localPosition = new Vector3(-309.31f, -219.8f, -10f);
        }

        Init();
    }

    public override void Init()
    {
        base.Init();

        // When SentToServerPlayInfo returns false the labels are filled from GameSystem.Self
        // immediately; otherwise InitUI runs from the Player_Info case in OnReceive.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitUI();
        }
        WCFManager.SendToServer(this, "Player_FaceFrame_List",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    void Update()
    {
        base.UpdateGifFrames();
        // Once both flags are set this check passes on every frame, so DestoryMask is called
        // repeatedly after loading.
        if (completePlayerInfo && completeListInfo)
        {
            GameMask.DestoryMask();
        }
    }

    #region 初始化界面UI
    private void InitUI()
    {
        completePlayerInfo = true;
        Label_Name.text = GameSystem.Self.NickName;
        Label_Exp.text = string.Format("{0}/{1}", GameSystem.Self.Exp, GameSystem.Self.NextLvExp);
        Label_HeroForces.text = GameSystem.Self.HeroBlood.ToString();
        Label_Orders.text = string.Format("{0}/{1}", GameSystem.Self.Orders, GameSystem.Self.OrdersLimit);
        Label_GeneralLimit.text = string.Format("{0}/{1}", GameSystem.Self.HeroCount, GameSystem.Self.HeroLimit);
        Label_KitsLimit.text = string.Format("{0}/{1}", GameSystem.Self.KitCount, GameSystem.Self.KitLimit);
        Label_AlwaysFighting.text = GameSystem.Self.TotalAttack.ToString();
        LoadHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode);
        // Fill is Exp divided by NextLvExp as a float; for example 30 of 120 gives 0.25.
        InnerExpSprite.fillAmount = GameSystem.Self.Exp * 1.0f / GameSystem.Self.NextLvExp;
        Label_LogoLv.text = GameSystem.Self.Level.ToString();
        Label_CurrentInGroup.text = GameSystem.Self.CurrentCardNumber.ToString();
        GameMask.DestoryMask();
    }
    #endregion

    private void LoadHeadIcon(string _iconCode,string _borderCode)
    {
        if (item_HeadFrame == null)
        {
            item_HeadFrame = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame",
                "Item_HeadIconFrame", Obj_Anchor, new Vector3(-130f, 237f, -1f), Vector3.one);
            item_HeadFrame.SetHeadIcon(_iconCode, _borderCode, null);
        }
        else
        {
            item_HeadFrame.GetComponent<Item_HeadIconFrame>().SetHeadIcon(_iconCode, _borderCode, null);
        }
    }

    #region CreateHeadBorder
    /// <summary>
    /// Border items are named from their index and the total count. Each click stores the border
    /// code and redraws the preview with the current icon choice.
    /// </summary>
    private void CreateHeadBordersUI(HeadBorderVOs _borderVOs)         
    {
        int i = 0;
        foreach (HeadBorderVO borderVO in _borderVOs)
        {
            Item_PlayerHeadBorder border = UIManager.InistateGameObject<Item_PlayerHeadBorder>("Component/Item_PlayerHeadBorder",
                CommonUntils.GetListItemNameByListCount("Item_PlayerHeadBorder", i, _borderVOs.Count),
                    Grid_HeadBorder, Vector3.zero, Vector3.one);
            border.InitUI(borderVO);
            border.StoreFaceBorderEvent += ((string _code) =>
                                               {
                                                   changeBorderName = _code;
                                                   LoadHeadIcon(changeIconName, _code);
                                               });
            // The player's current frame is preselected by calling the item's click handler, and
            // changeBorderName is set directly so it holds even without a click.
            if (borderVO.Code.Equals(GameSystem.Self.FrameCode))
            {
                changeBorderName = borderVO.Code;
                border.Button_OnClick_Item();
            }

            i++;
        }
        Grid_HeadBorder.repositionNow = true;

        // Moves the icon grid and divider down 110 for each row of five borders after the first.
        // Example: 7 borders give 7/5 = 1, so itemCount is -110, grid y -155 and line y -74. 10
        // borders also give -110 because a full last row is not counted twice. With 0 borders the
        // first branch gives +110.
        var itemCount = 0 - ((_borderVOs.Count % 5 == 0)
                                        ? ((_borderVOs.Count / 5 - 1) * 110)
                                        : (_borderVOs.Count / 5 * 110));
        Grid_HeadIcon.transform.localPosition = new Vector3(-144.9438f, -45 + itemCount, 0f);

        var lineCount = 0 - ((_borderVOs.Count % 5 == 0)
                                        ? ((_borderVOs.Count / 5 - 1) * 110)
                                        : (_borderVOs.Count / 5 * 110)) + 36;
        Texture_Line.transform.localPosition = new Vector3(85.5f, lineCount, 0f);

        //发送协议
        WCFManager.SendToServer(this, "Achvmts_Card1_List",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// Builds the two fixed default icons first, then one item for each node whose b and c
    /// attributes are both "1", using a as the icon code. Names use count = 2 + all child nodes, an
    /// upper bound when nodes are skipped. An item matching the player's HeadCode is marked
    /// selected and becomes changeIconName.
    /// </summary>
    private void AddIconItem(XmlNode node)
    {
        int i = 1;
        int count = 2 + node.ChildNodes.Count;
        bool bNeedReset = true;
        var gameObj = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
        gameObj.name = CommonUntils.GetListItemNameByListCount("IconItem", i, count);
        gameObj.transform.parent = Grid_HeadIcon.transform;
        gameObj.transform.localScale = Vector3.one;
        gameObj.transform.localPosition = Vector3.zero;
        i++;
        var item = gameObj.GetComponent<IconItem>();
        item.Code = "01010003";
        // Each icon click stores its code and redraws the preview with the current border choice.
        item.StoreFaceInfoEvent += ((string _iconCode) =>
        {
            changeIconName = _iconCode;
            LoadHeadIcon(_iconCode, changeBorderName);
        });
        if (item != null)
        {
			AssetBundleUntils.LoadHeadTexture("01010003", item.IconTexture);
        }
        if (GameSystem.Self.HeadCode.Equals("01010003"))
        {
            changeIconName = "01010003";
            item.RefreshSelectedState();
        }
        gameObj = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
        gameObj.name = CommonUntils.GetListItemNameByListCount("IconItem", i, count);
        gameObj.transform.parent = Grid_HeadIcon.transform;
        gameObj.transform.localScale = Vector3.one;
        gameObj.transform.localPosition = Vector3.zero;
        i++;
        item = gameObj.GetComponent<IconItem>();
        item.Code = "01010004";
        item.StoreFaceInfoEvent += ((string _iconCode) =>
        {
            changeIconName = _iconCode;
            LoadHeadIcon(_iconCode, changeBorderName);
        });
        if (item != null)
        {
			AssetBundleUntils.LoadHeadTexture("01010004", item.IconTexture);
        }
		if (GameSystem.Self.HeadCode.Equals("01010004"))
        {
            changeIconName = "01010004";
            item.RefreshSelectedState();
        }

        foreach (XmlNode node1 in node)
        {
            //如果图标已解锁开启添加到Grid_HeadIcon中
            if (node1.Attributes["b"].Value == "1" && node1.Attributes["c"].Value == "1")
            {
                gameObj = (GameObject)Instantiate(Resources.Load("Component/IconItem"));
                gameObj.name = CommonUntils.GetListItemNameByListCount("IconItem", i, count);
                gameObj.transform.parent = Grid_HeadIcon.transform;
                gameObj.transform.localScale = Vector3.one;
                gameObj.transform.localPosition = Vector3.zero;
                i++;
                item = gameObj.GetComponent<IconItem>();
                item.Code = node1.Attributes["a"].Value;
                item.StoreFaceInfoEvent += ((string _iconCode) =>
                {
                    changeIconName = _iconCode;
                    LoadHeadIcon(_iconCode, changeBorderName);
                });
                if (item != null)
                {
                    AssetBundleUntils.LoadHeadTexture(node1.Attributes["a"].Value, item.IconTexture);
                }
                if (GameSystem.Self.HeadCode.Equals(node1.Attributes["a"].Value))
                {
                    changeIconName = node1.Attributes["a"].Value;
                    item.RefreshSelectedState();
                }
                bNeedReset = true;
            }
        }
        if (bNeedReset)
        {
            Grid_HeadIcon.Reposition();
        }
    }

    #endregion

    #region Button Click
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "ChangeButton":
                ChangeIconItem();
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
        }
    }

    /// <summary>
    /// Uses only the first selected IconItem among this stage's children; its code replaces
    /// changeIconName, and Player_Face is sent only when both codes are non-empty. Returns true
    /// whenever a selected item exists, even if nothing was sent.
    /// </summary>
    private bool ChangeIconItem()
    {
        IconItem[] items = transform.GetComponentsInChildren<IconItem>();
        foreach (IconItem item in items)
        {
            if (item.IsSelected)
            {
                changeIconName = item.Code;

                if (!string.IsNullOrEmpty(changeIconName) && !string.IsNullOrEmpty(changeBorderName))
                {
                    WCFManager.SendToServer(this, "Player_Face",
                                            "_loginKey", GameSystem.Self.LoginKey,
                                                          "_face", changeIconName, "_frame", changeBorderName);
                }

                return true;
            }
        }

        return false;
    }
    #endregion

    #region Receive
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_FaceFrame_List":
                // In each row, a is the border code, b equal to "1" marks it open, and c is parsed
                // as the VIP level needed; a non-numeric c throws in int.Parse.
                XmlNode node = _result.GetTable(0);
                HeadBorderVOs borderVOs = new HeadBorderVOs();
                foreach (XmlNode node1 in node)
                {
                    HeadBorderVO borderVO = new HeadBorderVO();
                    borderVO.Code = node1.Attributes["a"].Value;
                    borderVO.IsOpen = (node1.Attributes["b"].Value == "1")?true:false;
                    borderVO.OpenVipLev = int.Parse(node1.Attributes["c"].Value);
                    borderVOs.Add(borderVO);
                }
                CreateHeadBordersUI(borderVOs);
                break;
            case "Player_Face":
                // The codes returned by the server, not the local choices, become the player's
                // head and frame.
                GameSystem.Self.HeadCode = _result.GetValue(0);
                GameSystem.Self.FrameCode = _result.GetValue(1);
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,013"));
                break;
            case "Achvmts_Card1_List":
                completeListInfo = true;
                AddIconItem(_result.GetTable(0));
                break;
            case "Player_Info":
                InitUI();
                break;
        }
    }
    #endregion
}
