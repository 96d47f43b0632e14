/*
 * Shows the player's activity points, five milestone boxes and a list of activity tasks, all
 * filled from server replies. Init sends "Activity_List", and OnReceive parses the reply into an
 * ActivitynessVos. InitBaseUI turns its point total and claimed flags into the progress bar, box
 * icons, glows and claim-all button, and InitActivitynessList turns its items into list rows. The
 * claim-all button sends "Activity_Get". Its reply is summed into one prize window, and the list
 * is then requested again so the boxes and button match what was claimed. ActivityVo and
 * ActivitynessVos only carry the parsed data.
 */
using System;
using UnityEngine;
using CommonTool.Xml;
/// <summary>
/// 游戏活跃度界面
/// </summary>
public class GameActivitynessStage : StageBase
{
    /// <summary>
    /// 列表组建
    /// </summary>
    public UIGrid Grid_Activitiness;
    /// <summary>
    /// 拖拽面板
    /// </summary>
    public UIDraggablePanel DragPanel;
    /// <summary>
    /// 活跃度值
    /// </summary>
    public UISprite Sprite_ActivitynessValue;
    /// <summary>
    /// 我的活跃度值
    /// </summary>
    public UILabel Label_MyValue;
    /// <summary>
    /// 5个宝箱的
    /// </summary>
    public UISprite[] BoxSprites;
    /// <summary>
    /// 一键领取按钮
    /// </summary>
    public UIImageButton Button_AllGet;
    /// <summary>
    /// 详情按钮
    /// </summary>
    public UIImageButton Button_Detail;
    /// <summary>
    /// 可领取光
    /// </summary>
    public UISprite Sprite_LightOne;
    /// <summary>
    /// The glows for boxes two to five, like the first one above, are each shown by InitBaseUI only
    /// while that box's points are reached and it is still unclaimed.
    /// </summary>
    public UISprite Sprite_LightTwo;
    public UISprite Sprite_LightThree;
    public UISprite Sprite_LightFour;
    public UISprite Sprite_LightFive;

    /// <summary>
    /// These three textures are resized with MakePixelPerfect in Init only when the Korean language
    /// is active.
    /// </summary>
    public UITexture Texture_Title;
    public UITexture Texture_Detail;
    public UITexture Texture_AllGet;
	#region 方法
	//==================================
    // Use this for initialization
    void Start()
    {
        // Start calls Init itself, so the list request goes out as soon as the component starts.
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        GetActivitynessList();

        // The title label is found by scene name rather than through a field, so the object must
        // keep the name Label_ActivityValueTitle for this line to find it.
        UnityEngine.GameObject.Find("Label_ActivityValueTitle").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,043");
        if (LanguageManager.IsKorea)
        {
            Texture_Title.MakePixelPerfect();
            Texture_Detail.MakePixelPerfect();
            Texture_AllGet.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 获取活跃度列表
    /// </summary>
    private void GetActivitynessList()
    {
        // The reply comes back through OnReceive under the same method name, "Activity_List",
        // which then builds the whole screen.
        WCFManager.SendToServer(this, "Activity_List",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    ///  获取全部奖励列表
    /// </summary>
    public void GetActivityPrizeList()
    {
        // The reply is handled in the "Activity_Get" case of OnReceive, which shows the prizes and
        // then asks for the list again.
        WCFManager.SendToServer(this, "Activity_Get",
            "_loginKey", GameSystem.Self.LoginKey);
    }
    #endregion
	#region 回调
	//===================================

    private void ClickFunction(GameObject _sender)
    {
        // Buttons are told apart by their GameObject name, so renaming a button in the scene
        // silently disconnects it from its case.
        switch (_sender.name)
        {
            case "Button_Back":
                UIManager.Back();
                break;
            case "Button_Details":
                UIManager.ShowWindow("Window_ActivinessDetail");
                break;
            case "Button_AllGet":
                GetActivityPrizeList();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Activity_List":
                //解析
                ActivitynessVos activityVos = new ActivitynessVos(1);
                // Reply values are positional: 0 is the current points, 1 the limit, and 2 to 6
                // the claimed flags for boxes one to five. Only the exact string "1" counts as
                // claimed; any other value leaves the box unclaimed.
                activityVos.CurrentPoint = Convert.ToInt32(_result.GetValue(0));
                activityVos.ActivityLimit = Convert.ToInt32(_result.GetValue(1));
                activityVos.GetOne = _result.GetValue(2) == "1" ? true : false;
                activityVos.GetTwo = _result.GetValue(3) == "1" ? true : false;
                activityVos.GetThree = _result.GetValue(4) == "1" ? true : false;
                activityVos.GetFour = _result.GetValue(5) == "1" ? true : false;
                activityVos.GetFive = _result.GetValue(6) == "1" ? true : false;
                // Table 7 holds one child per task. Attribute a is the name, b the completed
                // amount, c the needed amount and d the points it gives. A non-numeric b, c or d
                // makes Convert.ToInt32 throw.
                XmlNode node = _result.GetTable(7);

                ActivityVo activityVo = null;
                foreach (XmlNode child in node)
                {
                    activityVo = new ActivityVo();
                    activityVo.Name = child.Attributes["a"].Value;
                    activityVo.CompleteAmount = Convert.ToInt32(child.Attributes["b"].Value);
                    activityVo.NeedAmount = Convert.ToInt32(child.Attributes["c"].Value);
                    activityVo.ActivityPoint = Convert.ToInt32(child.Attributes["d"].Value);
                    activityVos.Add(activityVo);
                }

                // The screen is built before the mask is removed, so the loading mask lifts only
                // once the data is shown.
                InitUI(activityVos);

                GameMask.DestoryMask();

                break;

            case "Activity_Get":
                GameSystem.Self.NewData = false;
                XmlNode prizeNode = _result.GetTable(0);
                // Every prize row adds its attribute a to the gold total and its b to the
                // friendship money total. For example, rows (10,5) and (20,0) give 30 gold and 5,
                // shown together in one window.
                int goldSum = 0, softistrySum = 0;
                foreach (XmlNode child in prizeNode)
                {
                    goldSum += Convert.ToInt32(child.Attributes["a"].Value);
                    softistrySum += Convert.ToInt32(child.Attributes["b"].Value);
                }

                SystemGoldPrizeCollection goldPrize = new SystemGoldPrizeCollection(1);
                SystemCardPizeCollection cardPrize = new SystemCardPizeCollection(1);
                goldPrize.AddGold(goldSum);
                goldPrize.AddFriendShipMoney(softistrySum);
                //奖励窗口
                Window_GetPrizeNormal window_GetPrize = UIManager.ShowWindow<Window_GetPrizeNormal>("Window_GetPrizeNormal");
                window_GetPrize.GoldPrizes = goldPrize;
                // The prize window stays centred and is set to a local z of -300.
                window_GetPrize.gameObject.transform.localPosition = new Vector3(0, 0, -300);
                // Requesting the list again refreshes the box icons, glows and claim-all button
                // after the claim.
                GetActivitynessList();
                break;
        }
    }
    #endregion

    /// <summary>
    /// 初始化界面
    /// </summary>
    /// <param name="_activityVos"></param>
    private void InitUI(ActivitynessVos _activityVos)
    {
        InitBaseUI(_activityVos);
        InitActivitynessList(_activityVos);
    }

    /// <summary>
    /// 初始化基本界面
    /// </summary>
    private void InitBaseUI(ActivitynessVos _activityVos)
    {
        int currentPoint = _activityVos.CurrentPoint;
        Label_MyValue.text = currentPoint.ToString();
        // The bar treats 125 points as full. For example, 50 points gives 50/125 = 0.4 of the bar.
        Sprite_ActivitynessValue.fillAmount = (float)_activityVos.CurrentPoint / 125;
        // Box k is reached at 25×k points, and a reached box uses Icon_Box1. With 60 points, boxes
        // one and two show Icon_Box1 and boxes three to five show Icon_Box2. BoxSprites needs at
        // least five entries.
        BoxSprites[0].spriteName = _activityVos.CurrentPoint >= 25 ? "Icon_Box1" : "Icon_Box2";
        BoxSprites[1].spriteName = _activityVos.CurrentPoint >= 50 ? "Icon_Box1" : "Icon_Box2";
        BoxSprites[2].spriteName = _activityVos.CurrentPoint >= 75 ? "Icon_Box1" : "Icon_Box2";
        BoxSprites[3].spriteName = _activityVos.CurrentPoint >= 100 ? "Icon_Box1" : "Icon_Box2";
        BoxSprites[4].spriteName = _activityVos.CurrentPoint >= 125 ? "Icon_Box1" : "Icon_Box2";
        //全局领按钮状态
        if ((!_activityVos.GetOne && currentPoint >= 25)
            || (!_activityVos.GetTwo && currentPoint >= 50)
            || (!_activityVos.GetThree && currentPoint >= 75)
            || (!_activityVos.GetFour && currentPoint >= 100)
            || (!_activityVos.GetFive && currentPoint >= 125))
        {
            Button_AllGet.gameObject.SetActive(true);
        }
        else
        {
            Button_AllGet.gameObject.SetActive(false);
        }
        // Each glow uses the same per-box test as the button condition above, so the claim-all
        // button is visible exactly when at least one glow is.
        Sprite_LightOne.gameObject.SetActive(!_activityVos.GetOne && currentPoint >= 25);
        Sprite_LightTwo.gameObject.SetActive(!_activityVos.GetTwo && currentPoint >= 50);
        Sprite_LightThree.gameObject.SetActive(!_activityVos.GetThree && currentPoint >= 75);
        Sprite_LightFour.gameObject.SetActive(!_activityVos.GetFour && currentPoint >= 100);
        Sprite_LightFive.gameObject.SetActive(!_activityVos.GetFive && currentPoint >= 125);
    }

    /// <summary>
    /// 初始化UI界面
    /// </summary>
    /// <param name="_activityVos"></param>
    private void InitActivitynessList(ActivitynessVos _activityVos)
    {
        // Old rows are cleared first because this runs again after every claim; without it, rows
        // would pile up.
        UIManager.ClearChildren(Grid_Activitiness);
        int i = 0;
        foreach (ActivityVo item in _activityVos)
        {
            // Row names are zero-padded below 10, so i = 3 gives "ActivitynessList03" and i = 12
            // gives "ActivitynessList12". This keeps name order equal to list order up to 100
            // rows.
            GameActivitynessListItem listItems = UIManager.InistateGameObject<GameActivitynessListItem>(
                "Component/ListItem_GameActivitiness",
                i < 10 ? "ActivitynessList0" + i : "ActivitynessList" + i,
                Grid_Activitiness,
                Vector3.zero,
                Vector3.one);
            listItems.InitUI(item);
            i++;
        }
        // The grid lays out the new children on its next update, and the drag panel is scrolled
        // back to its start.
        Grid_Activitiness.repositionNow = true;
        DragPanel.ResetPosition();
    }

}

/// <summary>
/// 活动值项
/// </summary>
public class ActivityVo : GameItem
{
    /// <summary>
    /// 已完成量
    /// </summary>
    public int CompleteAmount;
    /// <summary>
    /// 需要量
    /// </summary>
    public int NeedAmount;
    /// <summary>
    /// 活跃度
    /// </summary>
    public int ActivityPoint;
}

/// <summary>
/// 活动值集合
/// </summary>
public class ActivitynessVos : Collection<ActivityVo>
{
    /// <summary>
    /// 当前活跃度
    /// </summary>
    public int CurrentPoint;
    /// <summary>
    /// 活跃度上限
    /// </summary>
    public int ActivityLimit;
    /// <summary>
    /// 是否领取了第一个
    /// </summary>
    public bool GetOne;
    /// <summary>
    /// 是否领取了第二个
    /// </summary>
    public bool GetTwo;
    /// <summary>
    /// 是否领取了第三个
    /// </summary>
    public bool GetThree;
    /// <summary>
    /// 是否领取了第四个
    /// </summary>
    public bool GetFour;
    /// <summary>
    /// 是否领取了第五个
    /// </summary>
    public bool GetFive;

    /// <summary>
    /// 活跃度集合构造函
    /// </summary>
    public ActivitynessVos(int _limit)
        : base(_limit)
    {

    }

}
