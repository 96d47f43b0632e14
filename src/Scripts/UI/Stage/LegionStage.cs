/*
 * Shows the legion member list and lets the player act on one selected member. Start asks the
 * server for "Guild_Group_Member", and OnReceive builds one list item per returned row and stores
 * the reward counters and the caller's own position. Tapping an item runs ItemOnClick, which fills
 * the selected* fields; OnClickFunction checks those fields before it opens the reward, appoint or
 * fire flow, and each flow ends in a server call. Every reply passes through OnReceive, which
 * finds the affected item in Grid by selectedPlayerName, updates it, and then calls ResetButton to
 * show or hide the officer buttons.
 */
using UnityEngine;

/// <summary>
/// 军团工会列表中的成员界面
/// </summary>
public class NewLegionMemberStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public GameObject ButtonNominate;
    public GameObject ButtonRemoveMember;
    public UILabel LabelButtom1;
    public UILabel LabelButtom2;
    public UILabel LabelButtonMyLegion;
    public UILabel LabelButtonLegionMember;
    public UILabel LabelButtonLegionTech;
    public UILabel LabelButtonBlackmarket;

    public UITexture DropInNoticeIcon;
    public UITexture ApplyNotice;

    /// <summary>
    /// ItemOnClick fills these together. They stay empty until the player taps a list item, and
    /// every action in OnClickFunction checks them first.
    /// </summary>
    private string selectedPlayerId = string.Empty;
    private string selectedPlayerName = string.Empty;
    private string selectedPosition = string.Empty;

    /// <summary>
    /// True when the tapped item reported "0" as its third value. It is set back to false once a
    /// reward is sent to that member.
    /// </summary>
    private bool slectedPlayerIsAvailable;

    /// <summary>
    /// Holds the position code most recently sent with "Guild_Group_Member_Appoint", so the reply
    /// can relabel the selected item with it.
    /// </summary>
    private string currentPosition = string.Empty;

    /// <summary>
    /// The limit and the count of sent rewards both come from the member-list reply. Their
    /// difference decides whether the reward window or the VIP prompt opens.
    /// </summary>
    private int maxDropIn;

    private int currentDropIn;

    window_DropInMethod _windowDropIn;

    void Start()
    {
        LabelButtonMyLegion.text = LanguageManager.GetLanguage("200,126");
        LabelButtonLegionMember.text = LanguageManager.GetLanguage("200,127");
        LabelButtonLegionTech.text = LanguageManager.GetLanguage("200,128");
        LabelButtonBlackmarket.text = LanguageManager.GetLanguage("300,280");

        ApplyNotice.gameObject.SetActive(GameSystem.MainCityRefreshData.ApplyNotice);

        //军团Tips状态置为提醒刷新
        GameSystem.MainCityRefreshData.LegionMemberNotice = false;
        //如果有发放奖励提醒，则显示提醒图标
        if (GameSystem.MainCityRefreshData.DropInNotice)
        {
            // The icon is only switched on here; when the flag is false it keeps the state the
            // prefab gives it.
            DropInNoticeIcon.gameObject.SetActive(true);
        }

        DraggablePanel.specalType = 2;

        // The reply arrives in OnReceive under the same method name and fills the list.
        WCFManager.SendToServer(this, "Guild_Group_Member", "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// 点击函数
    /// </summary>
    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ButtonDropIn":
                // The checks run in order, and the first one that fails shows its prompt: no
                // selection, self selected, action points at 999, member not available, no reward
                // uses left.
                if (string.IsNullOrEmpty(selectedPlayerId))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));
                }
                else if (selectedPlayerId == GameSystem.Self.PlayerId)//自己
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,187"));
                }
                else if (GameSystem.Self.ActionPoints == 999)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,284"));
                }
                else if (!slectedPlayerIsAvailable)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,296"));
                }
                else if (maxDropIn - currentDropIn <= 0)
                {
                    Window_VIPPrompt windowVip = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");//弹出提示框
                    windowVip.Obj_CurrentStage = gameObject;
                    windowVip.GetPromoptInfo(VIPPromoptEnum.AddVisitNumber);
                }
                else
                {
                    _windowDropIn = UIManager.ShowWindow<window_DropInMethod>("window_DropInMethod");
                    _windowDropIn.SetData(selectedPlayerId);
                    // After the window's confirm button, OnSendResult marks the selected item as
                    // rewarded and increases currentDropIn.
                    _windowDropIn.OnSureClick += OnSendResult;
                }
                break;
            case "ButtonMyDropIn":
                UIManager.Change("LegionDropInStage", gameObject);
                break;
            case "ButtonNominate":
                if (string.IsNullOrEmpty(selectedPlayerId))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));
                }
                //检测军团权限
                else if (GameSystem.Self.LegionPosition > 1)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));
                }
                else if (selectedPlayerId == GameSystem.Self.PlayerId)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,201"));
                }
                else if (GameSystem.Self.LegionPosition >= int.Parse(selectedPosition))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,122"));
                }
                else if (!string.IsNullOrEmpty(selectedPlayerId))
                {
                    Window_NominateMember window = UIManager.ShowWindow<Window_NominateMember>("Window_NominateMember");
                    window.SetDate(GameSystem.Self.LegionPosition);
                    window.OnClickEvent += delegateNominateFunc;
                    // This stage is hidden while the appoint window is open, and
                    // delegateNominateFunc shows it again whatever the choice.
                    gameObject.SetActive(false);
                }
                break;
            case "ButtonRemoveMember":
                if (string.IsNullOrEmpty(selectedPlayerId))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,188"));
                }
                else if (!GameSystem.MainCityRefreshData.CanFireMembers)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));
                }
                else if (!string.IsNullOrEmpty(selectedPlayerId))
                {
                    // The fire request is sent only from the confirm callback of the two-button
                    // prompt, and its reply removes the item from the grid.
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,146"), ButtonNum.TwoButton, () => { WCFManager.SendToServer(this, "Guild_Group_Member_Fire", "_loginKey", GameSystem.Self.LoginKey, "_passport", selectedPlayerId); }, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"), false);
                }
                break;
            case "ButtonMyLegion":
                UIManager.Change("NewMyLegionStage", gameObject, false);
                break;
            case "ButtonLegionTech":
                UIManager.Change("LegionTechStage", gameObject, false);
                break;
            case "ButtonBlackMarket":
                UIManager.Change("LegionBlaketMarketStage", gameObject, false);
                break;
            case "ButtonBack":
                UIManager.Back();
                break;
        }
    }

    /// <summary>
    /// 委任职务列表点击回调函数
    /// </summary>
    private void delegateNominateFunc(params string[] param)
    {
        // param[0] carries the chosen position code. Code "0" asks for confirmation first and
        // sends the request only from the confirm callback. Any other non-negative code is sent at
        // once, and a negative code sends nothing.
        gameObject.SetActive(true);
        if (param[0] == "0")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,298"), ButtonNum.TwoButton,
            () =>
            {
                // currentPosition is set only when the request is actually sent, so a cancelled
                // confirmation leaves the previous value.
                currentPosition = param[0];
                WCFManager.SendToServer(this, "Guild_Group_Member_Appoint", "_loginKey", GameSystem.Self.LoginKey, "_passport", selectedPlayerId, "_type", param[0]);
            }
            , LanguageManager.GetLanguage("000,002"), LanguageManager.GetLanguage("200,093"), false);
            return;
        }
        else
        {
            if (int.Parse(param[0]) >= 0)//如果没有点击返回按钮
            {
                currentPosition = param[0];
                WCFManager.SendToServer(this, "Guild_Group_Member_Appoint", "_loginKey", GameSystem.Self.LoginKey, "_passport", selectedPlayerId, "_type", param[0]);
            }
        }
    }

    /// <summary>
    /// 接受WCF数据包
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        //军团成员列表
        if (_method == "Guild_Group_Member")
        {
            // Reply layout: table 0 holds the member rows, values 1 and 2 hold the sent and
            // maximum reward counts, and value 3 holds the caller's own position.
            InitItemList(_result.GetTable(0));
            currentDropIn = int.Parse(_result.GetValue(1));
            maxDropIn = int.Parse(_result.GetValue(2));
            LabelButtom2.text = string.Format(LanguageManager.GetLanguage("300,286"), currentDropIn.ToString());
            LabelButtom1.text = string.Format(LanguageManager.GetLanguage("300,285"), maxDropIn.ToString());

            // This is stored before ResetButton runs at the end of OnReceive, so the officer
            // buttons follow the server's value.
            GameSystem.Self.LegionPosition = int.Parse(_result.GetValue(3));
        }
        //军团移除成员
        else if (_method == "Guild_Group_Member_Fire")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,198"));

            // Find uses selectedPlayerName as the child name, so the name ItemOnClick received
            // must equal the item's object name, such as "member004".
            GameObject item = Grid.transform.Find(selectedPlayerName).gameObject;
            Destroy(item);
            // Destroy takes effect only at the end of the frame. Detaching the item first keeps
            // Grid.Reposition from laying out the item that is being removed.
            item.transform.parent = null;
            Grid.Reposition();
        }
        //发放奖励
        else if (_method == "Guild_Group_Member_SendReward")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,120"));
            // These are the same updates as OnSendResult: the item is flagged as rewarded, and the
            // member can no longer be picked for another reward.
            var item = Grid.transform.Find(selectedPlayerName).GetComponent<ListItem_NewLegionMember>();
            item.Texture_HasDropIn.gameObject.SetActive(true);
            item.HasSentReward = true;
            slectedPlayerIsAvailable = false;

            ++currentDropIn;
            LabelButtom2.text = string.Format(LanguageManager.GetLanguage("300,286"), currentDropIn.ToString());
        }
        //委任职位
        else if (_method == "Guild_Group_Member_Appoint")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,199"));
            ListItem_NewLegionMember item = Grid.transform.Find(selectedPlayerName).GetComponent<ListItem_NewLegionMember>();
            item.SetPosition(currentPosition);

            //如果操作的是自己，则修改自身的职位
            if (GameSystem.Self.LegionPosition != int.Parse(_result.GetValue(0)))
            {
                GameSystem.Self.LegionPosition = int.Parse(_result.GetValue(0));
                // 000.ToString() yields "0", which PadLeft turns into "000", the name InitItemList
                // gives the first row.
                item = Grid.transform.Find("member" + 000.ToString().PadLeft(3, '0')).GetComponent<ListItem_NewLegionMember>();
                item.SetPosition(GameSystem.Self.LegionPosition.ToString());
            }
        }
        // This runs after every reply, including method names not handled above.
        ResetButton();// 刷新军团成员上边的按钮状态
    }

    /// <summary>
    /// This is subscribed to the reward window's confirm event and mirrors the
    /// "Guild_Group_Member_SendReward" reply handling on the selected item.
    /// </summary>
    private void OnSendResult()
    {
        ListItem_NewLegionMember item = Grid.transform.Find(selectedPlayerName).GetComponent<ListItem_NewLegionMember>();
        item.Texture_HasDropIn.gameObject.SetActive(true);
        item.HasSentReward = true;
        slectedPlayerIsAvailable = false;

        ++currentDropIn;
        LabelButtom2.text = string.Format(LanguageManager.GetLanguage("300,286"), currentDropIn.ToString());
    }

    private void InitItemList(CommonTool.Xml.XmlNode xn)
    {
        // The row index gives the object names: 0 becomes "member000" and 7 becomes "member007".
        // From 1000 on, PadLeft no longer pads and names grow to four digits.
        int i = 0;

        foreach (CommonTool.Xml.XmlNode n in xn)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Component/ListItem_NewLegionMember"));
            item.name = "member" + i.ToString().PadLeft(3, '0');
            // Scale and position are reset after parenting, so every row starts at unit scale at
            // the grid origin before Reposition lays them out.
            item.transform.parent = Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            ListItem_NewLegionMember ug = item.GetComponent<ListItem_NewLegionMember>();
            ug.SetData(n);
            ug.OnClickEvent += ItemOnClick;
            i++;
        }
        // Reposition runs once, after all rows are added.
        Grid.Reposition();
    }

    //单个预设件回掉函数
    //获取选中的人物ID和名称
    private void ItemOnClick(params string[] param)
    {
        // Expected order of param: player id, the item name used for Grid lookups, the
        // availability flag ("0" means available), and the position code.
        selectedPlayerId = param[0];
        selectedPlayerName = param[1];
        slectedPlayerIsAvailable = param[2] == "0";
        selectedPosition = param[3];
    }

    private void ResetButton()
    {
        // Positions above 1 hide both the appoint and remove buttons, while 0 and 1 show them.
        if (GameSystem.Self.LegionPosition > 1)
        {
            ButtonNominate.SetActive(false);
            ButtonRemoveMember.SetActive(false);
        }
        else
        {
            ButtonNominate.SetActive(true);
            ButtonRemoveMember.SetActive(true);
        }
    }
}
