/*
 * Shows one candidate helper player in a fight-partner list and records the choice when the row is
 * clicked. InitUI copies the FightWithVO's identity and card stats into the public string fields,
 * fills the labels, and spawns a player head and a card head as children. Clicking the player head
 * opens a player info stage, and clicking the card head opens a card detail stage. Clicking the
 * row invokes DelegateCheckFriend, then writes the cached fields into game-wide state chosen by
 * FightStage.FightType. InitUI must run before the row is clicked, because the click handler reads
 * only these cached fields.
 */
using UnityEngine;

public class ListItem_OperateWith : ListItemBase
{
    // Sprite
    public UITexture Sprite_Icon;
    public GameObject Obj_Head;

    // Label
    public UILabel Label_Name;
    public UILabel Label_Lev;
    public UILabel Label_WinRate;
    public UILabel Label_FightNum;
    public UITexture Texture_FriendIcon;

    public GameObject Obj_FightWithStage;

    /// <summary>
    /// These strings cache what InitUI received; the card stats are stored as text so that a click
    /// can copy them straight into the current maze level's help-card fields.
    /// </summary>
    public string FriendCode;
    public string FriendName;
    public string FriendCardCode;
    public string FriendCardHp;
    public string FriendCardAt;
    public string FriendCardLv;
    public bool IsFriend;

    /// <summary>
    /// 选中好友回调事件
    /// </summary>
    public CheckIsFriend DelegateCheckFriend;

    #region 初始
    private void Start()
    {


    }

    /// <summary>
    /// 初始化列表的显示数据
    /// </summary>
    /// <param name="_fightWith"></param>
    public void InitUI(FightWithVO _fightWith)
    {
        FriendCode = _fightWith.Code;
        FriendName = _fightWith.NickName;
        IsFriend = _fightWith.IsFriend;

        FriendCardCode = _fightWith.CardCode;
        FriendCardHp = _fightWith.CardHp.ToString();
        FriendCardAt = _fightWith.CardAttack.ToString();
        FriendCardLv = _fightWith.CardLev.ToString();

        // 名称
        Label_Name.text = string.Format("{0}", _fightWith.NickName);
        // 等级
        Label_Lev.text = string.Format(LanguageManager.GetLanguage("300,018") + ": {0}", _fightWith.Level);
        // 胜率
        Label_WinRate.text = string.Format(LanguageManager.GetLanguage("300,019") + ": {0}%", _fightWith.WinRate);
        // 总战数
        Label_FightNum.text = string.Format(LanguageManager.GetLanguage("300,067") + ": {0}", _fightWith.FightNum);
        // 设置头像
        SetIcon(_fightWith.HeadCode, _fightWith.HeadFrameCode);

        // The card stats are copied onto the head because HeroItem_Click reads level, HP and
        // attack back from the clicked object's Item_CardBase component, and it returns early if
        // that component is missing.
        HeadScript _head = UIManager.InistateGameObject<HeadScript>("Component/Head", "IconItem", transform, new Vector3(263f, 149.68f, -60f), Vector3.one);
        // 显示卡牌头像
        _head.SetIconAndBorder(_fightWith.CardCode, -1, EnumHeadType.Head);
        _head.CardCode = _fightWith.CardCode;
        _head.CardLev = _fightWith.CardLev;
        _head.CardHp = _fightWith.CardHp;
        _head.CardAttack = _fightWith.CardAttack;
        _head.GameObjectClickEvent += HeroItem_Click;
        // 是否是好友表示
        Texture_FriendIcon.gameObject.SetActive(IsFriend);
    }

    /// <summary>
    /// 玩家信息事件
    /// </summary>
    private void ShowInfoWindow(GameObject _sender)
    {
        // This uses integer division, so any group ID from 800 to 899 gives 8 and the info stage
        // is not opened, while 900 gives 9 and the stage opens.
        if (UI.CurrentGroupID / 100 == 8)
        {
            return;
        }

        UnionInfoStage _stage = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage", Obj_FightWithStage, "Stages/");
        _stage.gameObject.transform.localPosition = new Vector3(0, 0, -300);

        // The stage is told which player to show through FriendCode, which InitUI stored.
        _stage.PlayerID = this.FriendCode;

        // The return handler hides the stage using the same name and parent that were used to show
        // it.
        _stage.ButtonReturnEvent += () =>
        {
            UIManager.HideWindow("UnionInfoStage", Obj_FightWithStage);
        };
    }

    /// <summary>
    /// 将领点击事件
    /// </summary>
    private void HeroItem_Click(GameObject _sender)
    {
        if (UI.CurrentGroupID / 100 == 8)
        {
            return;
        }

        // Nothing opens if the sender has no Item_CardBase or if its card code is null or empty.
        Item_CardBase _heroItem = _sender.GetComponent<Item_CardBase>();
        if (_heroItem == null)
        {
            return;
        }
        string _code = _heroItem.CardCode;
        if (!string.IsNullOrEmpty(_code))
        {
            // The clicked card's level, HP and attack are placed in CardInfoManager's static
            // fields, with IsChangeBigCardInfo raised, before CardStage is shown.
            CardInfoManager.IsChangeBigCardInfo = true;
            CardInfoManager.BigCardLev = _heroItem.CardLev;
            CardInfoManager.BigCardHp = _heroItem.CardHp;
            CardInfoManager.BigCardAttack = _heroItem.CardAttack;

            CardStage _stage = UIManager.ShowWindow<CardStage>("CardStage", Obj_FightWithStage, "Stages/");
            _stage.CardCode = _code;
            _stage.gameObject.transform.localPosition = new Vector3(0, 0, -300);

            _stage.ButtonReturnClick += () => { UIManager.HideWindow("CardStage", Obj_FightWithStage); };

        }
    }
    #endregion

    #region 重写基类方法

    /// <summary>
    /// Item点击事件
    /// </summary>
    public override void Button_OnClick_Item()
    {
        // The base click handling runs first, then the selection delegate receives whether this
        // row is a friend.
        base.Button_OnClick_Item();
        // 点击选中一个好友，保存在一个缓存中
        if (DelegateCheckFriend != null)
        {
            DelegateCheckFriend(IsFriend);
        }

        // In a maze fight the level entry is found by CurrentNo minus one, so CurrentNo "3" writes
        // into mapLevels[2]. int.Parse throws if CurrentNo is not a number, and the parse is
        // repeated for each of the five assignments.
        if (FightStage.FightType == EnumFightType.Maze)
        {
            // 把选择的好友ID保存
            GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardID = FriendCode;
            // 选择的帮助卡牌
            GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCard = FriendCardCode;
            GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardHP = FriendCardHp;
            GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardAT = FriendCardAt;
            GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardLv = FriendCardLv;

            // 拉帮好友ID
            GameSystem.Self.FightFriendId = FriendCode;
            GameSystem.Self.IsFriend = IsFriend;
            GameSystem.Self.FightFriendName = FriendName;
        }
        else if (FightStage.FightType == EnumFightType.Warpath)
        {
            // 拉帮好友ID
            GameSystem.Self.FightFriendId = FriendCode;
            GameSystem.Self.IsFriend = IsFriend;
            GameSystem.Self.FightFriendName = FriendName;
        }
        else
        {
            // For any other fight type, only the world boss's FightWithId is set, and that is
            // skipped when WorldBossInfo is null. The GameSystem.Self fight-friend fields are left
            // as they were.
            if (GameSystem.WorldBossInfo != null)
            {
                GameSystem.WorldBossInfo.FightWithId = FriendCode;
            }
        }
    }

    #endregion

    /// <summary>
    /// 设置头像
    /// </summary>
    /// <param name="headCode"></param>
    /// <param name="frameCode"></param>
    public void SetIcon(string headCode, string frameCode)
    {
        // The head is placed at a fixed local position and scale 0.9, and ShowInfoWindow is passed
        // as its click callback.
        Item_HeadIconFrame head = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", gameObject, new Vector3(-150f, 150f, -50f), new Vector3(0.9f, 0.9f, 1f));
        head.SetHeadIcon(headCode, frameCode, ShowInfoWindow);
    }

    private void Update()
    {
        // The animated frames from the base class are advanced every frame.
        base.UpdateGifFrames();
    }
}
