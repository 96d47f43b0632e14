/*
 * Runs the battle screen. Start loads the sound clips and the tip atlas, lays out the card-slot
 * backgrounds and registers this stage with GameFight. Two seconds later it sets GameFight.Status
 * to 1 so playback can begin. Each Update animates both HP bars and HP labels toward
 * GameFight.AttackData and DefenceData, driven by the Change_* fields. Every 0.1 s it also takes
 * the next entry from GameFight.Logs and plays it once the previous entry is no longer at
 * PlayStatus -1. The buttons send the selected card ids to the server as Battle_Next, and
 * OnReceive passes each reply to GameFight.LoadXml and fills the reward collections when the fight
 * ends. Setting IsNewerFight switches the buttons to guided single-step behaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main stage of the FightStage.
/// </summary>
public class FightStage : StageBase
{

    #region 成员变量

    /// <summary>
    /// 血量变化%数。永久常量。
    /// </summary>
    private const float changeHpPenct = 30f;

    /// <summary>
    /// 状态。
    /// 1(默认)：等待出牌；
    /// 2：战斗播放中，再次点击将结束战斗。
    /// </summary>
    private int status = 1;

    /// <summary>
    /// 战斗结果
    /// </summary>
    public GameFightResult ResultOfFight;

    /// <summary>
    /// 收尾的窗口是否显示
    /// </summary>
    public bool IsShowEndWindow = false;

    /// <summary>
    /// 主UI面板。
    /// </summary>
    public GameObject MainUI;

    /// <summary>
    /// 攻击者头像大图
    /// </summary>
    public UITexture A_Face;

    /// <summary>
    /// 防守者头像大图
    /// </summary>
    public UITexture D_Face;

    /// <summary>
    /// 攻击者名称
    /// </summary>
    public UILabel A_Name;

    /// <summary>
    /// 防守者名称
    /// </summary>
    public UILabel D_Name;

    /// <summary>
    /// 攻击者等级
    /// </summary>
    public UILabel A_Lv;

    /// <summary>
    /// 防守者等级
    /// </summary>
    public UILabel D_Lv;

    /// <summary>
    /// 攻击者生命值
    /// </summary>
    public UILabel A_HP;

    /// <summary>
    /// 防守者生命值
    /// </summary>
    public UILabel D_HP;

    /// <summary>
    /// 倒计时
    /// </summary>
    public UILabel Label_Time;

    /// <summary>
    /// 轮次
    /// </summary>
    public UILabel Label_Round;

    /// <summary>
    /// 攻击者血条
    /// </summary>
    public UISprite A_HP_Show;

    /// <summary>
    /// 防守者血条
    /// </summary>
    public UISprite D_HP_Show;

    /// <summary>
    /// 显示速度
    /// </summary>
    public UISprite SpriteSpeed;

    /// <summary>
    /// 结束按钮上的图片
    /// </summary>
    public UISprite OverSprite;

    /// <summary>
    /// 攻击者伤害数值
    /// </summary>
    public GameObject D_HarmHP;

    /// <summary>
    /// 防守者伤害数值
    /// </summary>
    public GameObject A_HarmHP;

    /// <summary>
    /// 主动技能头像
    /// </summary>
    public GameObject SkillWord;

    /// <summary>
    /// 副牌显示区域
    /// </summary>
    public GameObject FightCardObj;

    /// <summary>
    /// 出牌按钮（原结束战斗）
    /// </summary>
    public GameObject Button_Over;

    /// <summary>
    /// 出牌按钮贴图
    /// </summary>
    public UITexture Button_OverTexture;

    /// <summary>
    /// Background sprite of the action button. Its spriteName is set to "btnB-3" when IsNewerFight
    /// is set true and after cards are submitted.
    /// </summary>
    public UISprite ButtonOverBGSprite;

    /// <summary>
    /// 新手在等待出牌时触发的操作
    /// </summary>
    public GameObject NewerOfWait = null;

    /// <summary>
    /// 新手在战斗中触发的操作
    /// </summary>
    public GameObject NewerOfFight = null;

    /// <summary>
    /// 新手在点击触发的操作
    /// </summary>
    public GameObject NewerClick = null;

    /// <summary>
    /// 是否是菜鸟的战斗
    /// </summary>
    private bool isNewerFight = false;

    /// <summary>
    /// 新手点击的对象
    /// </summary>
    public string NewerClickType;

    /// <summary>
    /// Tween动画
    /// </summary>
    public TweenPosition FightTweenPosition;

    /// <summary>
    /// 结束战斗贴图
    /// </summary>
    public UITexture Texture_W_jieshuzhandou;

    /// <summary>
    /// 战斗开始标记
    /// </summary>
    public GameObject GameObject_StartBattle;

    /// <summary>
    /// 战斗是否结束的标记
    /// </summary>
    public bool IsEnd = false;

    /// <summary>
    /// a死亡的列表
    /// </summary>
    public List<GameObject> A_DeadHeadList;

    /// <summary>
    /// d死亡的列表
    /// </summary>
    public List<GameObject> D_DeadHeadList;

    /// <summary>
    /// 跳过按钮
    /// </summary>
    public GameObject Texture_Skip;

    /// <summary>
    /// 01.步枪射击
    /// </summary>
    public AudioClip Audio_06000001;

    /// <summary>
    /// 02.手榴弹爆炸
    /// </summary>
    public AudioClip Audio_06000002;

    /// <summary>
    /// 03.放火烧
    /// </summary>
    public AudioClip Audio_06000003;

    /// <summary>
    /// 04.飞机轰炸
    /// </summary>
    public AudioClip Audio_06000004;

    /// <summary>
    /// 05.放毒烟雾弹释放
    /// </summary>
    public AudioClip Audio_06000005;

    /// <summary>
    /// 06.加血（丁零）
    /// </summary>
    public AudioClip Audio_06000006;

    /// <summary>
    /// 07.子弹穿透肉体（主动攻击音效1）
    /// </summary>
    public AudioClip Audio_06000007;

    /// <summary>
    /// 08.拳头打人（主动攻击音效2）
    /// </summary>
    public AudioClip Audio_06000008;

    /// <summary>
    /// 09.低沉人声（主动攻击音效3）
    /// </summary>
    public AudioClip Audio_06000009;

    /// <summary>
    /// 10.僵尸
    /// </summary>
    public AudioClip Audio_06000010;

    /// <summary>
    /// 11.丧尸犬
    /// </summary>
    public AudioClip Audio_06000011;

    /// <summary>
    /// 12.狙击枪射击
    /// </summary>
    public AudioClip Audio_06000012;

    /// <summary>
    /// 13.气体爆炸
    /// </summary>
    public AudioClip Audio_06000013;

    public AudioClip Audio_06000014;

    public AudioClip Audio_06000015;//咆哮

    /// <summary>
    /// Like the clips above, PlayAudio picks each of these by the digits after the Audio_ prefix of
    /// the field name.
    /// </summary>
    public AudioClip Audio_06000016;

    public AudioClip Audio_06000017;

    public AudioClip Audio_06000018;

    public AudioClip Audio_06000019;

    public AudioClip Audio_06000020;

    public AudioClip Audio_06000021;

    public AudioClip Audio_06000022;

    public AudioClip Audio_06000023;

    public AudioClip Audio_06000024;

    public AudioClip Audio_06000025;

    public AudioClip Audio_06000026;

    public AudioClip Audio_06000027;

    public AudioClip Audio_06000028;

    public AudioClip Audio_06000029;

    public AudioClip Audio_06000030;

    public AudioClip Audio_06000031;

    public AudioClip Audio_06000032;

    public AudioClip Audio_06000033;

    public AudioClip Audio_06000034;

    public AudioClip Audio_06000035;

    /// <summary>
    /// Start overwrites this with the AudioSource on this GameObject. PlayAudio plays every clip
    /// through it with PlayOneShot, so several effects can sound at once without cutting each other
    /// off.
    /// </summary>
    public AudioSource FightAudio;

    /// <summary>
    /// Stays false until the intro fill in Update brings the defender bar to 1. While false, both
    /// bars grow by 0.05 per frame, so an empty bar fills in 20 frames.
    /// </summary>
    private bool InitHP = false;

    /// <summary>
    /// Signed HP amount still to animate on the attacker bar. Update moves fillAmount by
    /// value/HPLimit/30 each frame and resets this to 0 once fillAmount reaches
    /// AttackData.ShowHPfillAmount.
    /// </summary>
    public int Change_A_HPShow = 0;
    /// <summary>
    /// Signed HP change still to count on the attacker label. Update steps the shown number by
    /// value/30 per frame (at least 10) until it equals AttackData.HP, then sets this to 0.
    /// </summary>
    public int Change_A_HPValue = 0;
    /// <summary>
    /// Defender counterparts of the two fields above, consumed in the same way against
    /// GameFight.DefenceData.
    /// </summary>
    public int Change_D_HPShow = 0;
    public int Change_D_HPValue = 0;

    /// <summary>
    /// 背包界面中点击出战按钮时显示的系统货币界面
    /// </summary>
    public SystemGoldPrizeCollection GoldPrize = new SystemGoldPrizeCollection(1);

    /// <summary>
    /// 背包界面中点击出战按钮时显示的领取卡牌界面
    /// </summary>
    public SystemCardPizeCollection CardPrize = new SystemCardPizeCollection(1);

    public Dictionary<string, string[]> Skills = new Dictionary<string, string[]>();
    /// <summary>
    /// Looked up in ChangeBigTip by the clicked GameObject's name, so every clickable card needs an
    /// entry under its exact name or the lookup throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, FightTip> Tips = new Dictionary<string, FightTip>();

    /// <summary>
    /// 本回合战斗结果
    /// </summary>
    public FightResult Result = new FightResult();

    /// <summary>
    /// 当前关注点位置
    /// </summary>
    public string CurrentFightPosition = "1_5";

    //当前场战斗已经加载的技能动效编码，每场战斗取消时清空。
    private List<string> skillCodes = new List<string>();

    #endregion

    #region 属性和事件
    /// <summary>
    /// 奖励战斗炫耀类型
    /// </summary>
    public static EnumFightType FightType;

    /// <summary>
    /// The setter changes the button sprites only when the value is true; setting it back to false
    /// leaves them as they are.
    /// </summary>
    public bool IsNewerFight
    {
        get { return isNewerFight; }
        set
        {
            isNewerFight = value;
            if (isNewerFight)
            {
                this.ButtonOverBGSprite.spriteName = "btnB-3";
                this.OverSprite.spriteName = "btnB-3";
            }
        }
    }
    #endregion

    #region 方法
    /// <summary>
    /// 加载音效
    /// </summary>
    private void LoadAudioClip()
    {
        // Starts one loader coroutine per sound code, each given this stage as its target. All of
        // them run side by side, and this method returns before any clip has finished loading.
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000001"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000002"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000003"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000004"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000005"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000006"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000007"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000008"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000009"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000010"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000011"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000012"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000013"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000015"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000016"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000017"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000018"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000019"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000020"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000021"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000022"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000023"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000024"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000025"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000026"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000027"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000028"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000029"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000030"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000031"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000032"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000033"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000034"),this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000035"),this));
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="_audioCode">音效编码</param>
    public void PlayAudio(string _audioCode)
    {
        // When the audio option is off, the call is a silent no-op.
        if(!DataManager.AudioOption)
        {
            return;
        }
        
        // A code with no matching case falls through the switch and plays nothing.
        switch (_audioCode)
        {
            case "06000001":
                FightAudio.PlayOneShot(Audio_06000001);
                break;
            case "06000002":
                FightAudio.PlayOneShot(Audio_06000002);
                break;
            case "06000003":
                FightAudio.PlayOneShot(Audio_06000003);
                break;
            case "06000004":
                FightAudio.PlayOneShot(Audio_06000004);
                break;
            case "06000005":
                FightAudio.PlayOneShot(Audio_06000005);
                break;
            case "06000006":
                FightAudio.PlayOneShot(Audio_06000006);
                break;
            case "06000007":
                FightAudio.PlayOneShot(Audio_06000007);
                break;
            case "06000008":
                FightAudio.PlayOneShot(Audio_06000008);
                break;
            case "06000009":
                FightAudio.PlayOneShot(Audio_06000009);
                break;
            case "06000010":
                FightAudio.PlayOneShot(Audio_06000010);
                break;
            case "06000011":
                FightAudio.PlayOneShot(Audio_06000011);
                break;
            case "06000012":
                FightAudio.PlayOneShot(Audio_06000012);
                break;
            case "06000013":
                FightAudio.PlayOneShot(Audio_06000013);
                break;
            case "06000015":
                FightAudio.PlayOneShot(Audio_06000015);
                break;
            case "06000016":
                FightAudio.PlayOneShot(Audio_06000016);
                break;
            case "06000017":
                FightAudio.PlayOneShot(Audio_06000017);
                break;
            case "06000018":
                FightAudio.PlayOneShot(Audio_06000018);
                break;
            case "06000019":
                FightAudio.PlayOneShot(Audio_06000019);
                break;
            case "06000020":
                FightAudio.PlayOneShot(Audio_06000020);
                break;
            case "06000021":
                FightAudio.PlayOneShot(Audio_06000021);
                break;
            case "06000022":
                FightAudio.PlayOneShot(Audio_06000022);
                break;
            case "06000023":
                FightAudio.PlayOneShot(Audio_06000023);
                break;
            case "06000024":
                FightAudio.PlayOneShot(Audio_06000024);
                break;
            case "06000025":
                FightAudio.PlayOneShot(Audio_06000025);
                break;
            case "06000026":
                FightAudio.PlayOneShot(Audio_06000026);
                break;
            case "06000027":
                FightAudio.PlayOneShot(Audio_06000027);
                break;
            case "06000028":
                FightAudio.PlayOneShot(Audio_06000028);
                break;
            case "06000029":
                FightAudio.PlayOneShot(Audio_06000029);
                break;
            case "06000030":
                FightAudio.PlayOneShot(Audio_06000030);
                break;
            case "06000031":
                FightAudio.PlayOneShot(Audio_06000031);
                break;
            case "06000032":
                FightAudio.PlayOneShot(Audio_06000032);
                break;
            case "06000033":
                FightAudio.PlayOneShot(Audio_06000033);
                break;
            case "06000034":
                FightAudio.PlayOneShot(Audio_06000034);
                break;
            case "06000035":
                FightAudio.PlayOneShot(Audio_06000035);
                break;
        }
    }

    /// <summary>
    /// Status is set to 0 first so the log-playing block in Update, which needs Status 1, stays
    /// idle until PlayStartBattle runs.
    /// </summary>
    private void Start()
    {
        //战斗未开始标记
        GameFight.Status = 0;
        //加载音效
        LoadAudioClip();

        // The mask is closed right away because clip loading runs in coroutines and would
        // otherwise keep the mask up.
        GameMask.DestoryMask();//音效加载完之前先关闭遮罩层
        // For the Korean language setting, the button texture is resized and both button word
        // textures are moved to fixed positions.
        if (LanguageManager.IsKorea)
        {
            Button_OverTexture.MakePixelPerfect();
            Button_OverTexture.transform.localScale = new Vector3(81, 41, 1);
            Button_OverTexture.transform.localPosition = new Vector3(-1f, -0.5f, -1);
            Texture_W_jieshuzhandou.transform.localPosition = new Vector3(-2f, 0.5f, -1);
        }
        // Fresh lists are created each time the stage starts, so dead-head entries never carry
        // over from an earlier fight.
        A_DeadHeadList = new List<GameObject>();
        D_DeadHeadList = new List<GameObject>();
        FightAudio = gameObject.GetComponent<AudioSource>();

        InitNewerInfo();//初始化菜鸟信息

        LoadTipAtlas();

        // Lets the static GameFight code reach this stage and its labels. PlayStep restarts at 0
        // and Update increases it once for each log entry it consumes.
        GameFight.Stage = this;
        GameFight.PlayStep = 0;

        GameFight.Time = Label_Time;
        GameFight.Round = Label_Round;

        #region 加载战斗卡牌底图

        // Adds one "B_card" background sprite at each attacker slot position and then at each
        // defender slot position, all at z 7 under FightCardObj.
        foreach (var _a_CardVector3 in FightUI.A_CardVector3)
        {
            UISprite cardSprite = NGUITools.AddChild<UISprite>(this.FightCardObj);
            cardSprite.atlas = AltasManager.FightAtlas;
            cardSprite.spriteName = "B_card";
            cardSprite.MakePixelPerfect();
            cardSprite.transform.localPosition = new Vector3(_a_CardVector3.Value.x, _a_CardVector3.Value.y, 7);
        }
        foreach (var _d_CardVector3 in FightUI.D_CardVector3)
        {
            UISprite cardSprite = NGUITools.AddChild<UISprite>(this.FightCardObj);
            cardSprite.atlas = AltasManager.FightAtlas;
            cardSprite.spriteName = "B_card";
            cardSprite.MakePixelPerfect();
            cardSprite.transform.localPosition = new Vector3(_d_CardVector3.Value.x, _d_CardVector3.Value.y, 7);
        }

        #endregion

        // Speed 0.6 shows "x1" and any other value shows "x2". This matches the speed button,
        // which toggles between 0.6 and 0.3.
        if (GameFight.Speed == 0.6f)
        {
            SpriteSpeed.spriteName = "x1";
        }
        else
        {
            SpriteSpeed.spriteName = "x2";
        }

        // For any fight type outside these five, the button starts in status 2 with the end-battle
        // word. Its first click then ends the fight instead of sending cards.
        if (FightType != EnumFightType.Warpath && FightType != EnumFightType.Maze && FightType != EnumFightType.EventBattle && FightType != EnumFightType.Trail && FightType != EnumFightType.Elite)
        {
            Texture_W_jieshuzhandou.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "overbattle");
            status = 2;
        }
        // Playback is held back for two seconds while the start-battle marker is visible.
        Invoke("PlayStartBattle", 2);

    }

    /// <summary>
    /// 播放战斗开始标记
    /// </summary>
    public void PlayStartBattle()
    {
        // Releases the log queue in Update and hides the start marker.
        GameFight.Status = 1;//正式开始战斗
        GameObject_StartBattle.SetActive(false);
    }

    /// <summary>
    /// Queues each skill code at most once per stage through skillCodes. The download starts only
    /// if the shared SkillAtlas has no entry for the code. The code is recorded before the download
    /// begins, so a second call during the download does nothing.
    /// </summary>
    public void LoadSkillAtlas(string _code)
    {
        if (!skillCodes.Contains(_code))
        {
            skillCodes.Add(_code);
            string _skillCode = string.Empty;

            _skillCode = AssetServerAddressManager.Instance.GetSkillAssetsPath(_code);
            if (!AltasManager.SkillAtlas.ContainsKey(_code))
            {
                StartCoroutine(AltasManager.DownloadSkillAsset(_skillCode, _code));
            }
        }
    }

    public void LoadTipAtlas()
    {
        // The tip atlas is shared, so it is downloaded only when no earlier fight has loaded it.
        if (AltasManager.TipsAtlas == null)
        {
            StartCoroutine(AltasManager.DownloadTipAsset());
        }
    }

    /// <summary>
    /// Seconds gathered since the last log-queue check; Update resets it after each 0.1 s tick.
    /// </summary>
    float mSynchronous = 0.0f;

    /// <summary>
    /// All work in a frame sits inside one try. An exception, such as a label that does not parse,
    /// is logged and the rest of that frame's steps are skipped.
    /// </summary>
    private void Update()
    {
        //播放Gif动效
        base.UpdateGifFrames();

        try
        {
            if (!InitHP)
            {
                // Intro animation: both bars grow together, and only the defender bar decides when
                // the intro ends.
                A_HP_Show.fillAmount += 0.05f;
                D_HP_Show.fillAmount += 0.05f;
                if (D_HP_Show.fillAmount >= 1f)
                {
                    InitHP = true;
                }
            }
            if (Change_A_HPShow != 0)
            {
                // Per-frame step of the bar. For example, Change_A_HPShow -600 with HPLimit 2000
                // gives -600/2000/30 = -0.01 per frame, so a drop of 0.1 takes 10 frames. The
                // field itself is not reduced; it is cleared only when the fill crosses the
                // target.
                float _val = ((float)Change_A_HPShow) / GameFight.AttackData.HPLimit / changeHpPenct;
                A_HP_Show.fillAmount += _val;
                if (Change_A_HPShow < 0 && A_HP_Show.fillAmount <= GameFight.AttackData.ShowHPfillAmount)
                {
                    Change_A_HPShow = 0;
                }
                else if (Change_A_HPShow > 0 && A_HP_Show.fillAmount >= GameFight.AttackData.ShowHPfillAmount)
                {
                    Change_A_HPShow = 0;
                }
            }
            if (Change_A_HPValue != 0)
            {
                if (Change_A_HPValue < 0)
                {
                    // At 9999 HP or more the label jumps straight to "HP:9999+" and the countdown
                    // stops.
                    if (GameFight.AttackData.HP < 9999)
                    {
                        // "9999+" cannot be parsed, so it is turned back into 9999 before counting
                        // down.
                        if (A_HP.text == "HP:9999+")
                        {
                            A_HP.text = "HP:9999";
                        }
                        // Integer step of one thirtieth of the change. For example, -600 gives -20
                        // per frame. Any change smaller than 30 in size gives 0, which is replaced
                        // by -10 so the count still moves.
                        int _val = Change_A_HPValue / 30;
                        if (_val == 0)
                        {
                            _val = -10;
                        }
                        // Remove(0, 3) strips the "HP:" prefix. The label must hold "HP:" followed
                        // by an integer, otherwise int.Parse throws and the outer catch logs it.
                        int _a_hpValue = int.Parse(A_HP.text.Remove(0, 3)) + _val;
                        // Clamps at the real HP so the count never passes it, and this ends the
                        // animation.
                        if (_a_hpValue <= GameFight.AttackData.HP)
                        {
                            _a_hpValue = GameFight.AttackData.HP;
                            Change_A_HPValue = 0;
                        }
                        A_HP.text = "HP:" + _a_hpValue;
                    }
                    else
                    {
                        Change_A_HPValue = 0;
                        A_HP.text = "HP:9999+";
                    }
                }
                else if (!A_HP.text.Contains("+"))
                {
                    // Increases run only while the label has no "+"; once the label shows the
                    // capped form, this branch does not clear the counter.
                    int _val = Change_A_HPValue / 30;
                    if (_val == 0)
                    {
                        _val = 10;
                    }
                    int _a_hpValue = int.Parse(A_HP.text.Remove(0, 3)) + _val;
                    if (_a_hpValue >= GameFight.AttackData.HP)
                    {
                        _a_hpValue = GameFight.AttackData.HP;
                        Change_A_HPValue = 0;
                    }
                    // Values above 9999 are shown as "9999+".
                    A_HP.text = "HP:" + (_a_hpValue > 9999 ? "9999+" : _a_hpValue.ToString());
                }
            }
            // Defender bar, same formula and stop rule as the attacker bar above.
            if (Change_D_HPShow != 0)
            {
                float _val = ((float)Change_D_HPShow) / GameFight.DefenceData.HPLimit / changeHpPenct;
                D_HP_Show.fillAmount += _val;
                if (Change_D_HPShow < 0 && D_HP_Show.fillAmount <= GameFight.DefenceData.ShowHPfillAmount)
                {
                    Change_D_HPShow = 0;
                }
                else if (Change_D_HPShow > 0 && D_HP_Show.fillAmount >= GameFight.DefenceData.ShowHPfillAmount)
                {
                    Change_D_HPShow = 0;
                }
            }
            if (Change_D_HPValue != 0)
            {
                // Defender label decrease, following the attacker logic step for step.
                if (Change_D_HPValue < 0)
                {
                    if (GameFight.DefenceData.HP < 9999)
                    {
                        if (D_HP.text == "HP:9999+")
                        {
                            D_HP.text = "HP:9999";
                        }
                        int _val = Change_D_HPValue / 30;
                        if (_val == 0)
                        {
                            _val = -10;
                        }
                        int _d_hpValue = int.Parse(D_HP.text.Remove(0, 3)) + _val;
                        if (_d_hpValue <= GameFight.DefenceData.HP)
                        {
                            _d_hpValue = GameFight.DefenceData.HP;
                            Change_D_HPValue = 0;
                        }
                        D_HP.text = "HP:" + _d_hpValue;
                    }
                    else
                    {
                        Change_D_HPValue = 0;
                        D_HP.text = "HP:9999+";
                    }
                }
                else if (!D_HP.text.Contains("+"))
                {
                    // Defender label increase: step of value/30, or 10 when that is 0, clamped at
                    // DefenceData.HP.
                    int _val = Change_D_HPValue / 30;
                    if (_val == 0)
                    {
                        _val = 10;
                    }
                    int _d_hpValue = int.Parse(D_HP.text.Remove(0, 3)) + _val;
                    if (_d_hpValue >= GameFight.DefenceData.HP)
                    {
                        _d_hpValue = GameFight.DefenceData.HP;
                        Change_D_HPValue = 0;
                    }
                    D_HP.text = "HP:" + (_d_hpValue > 9999 ? "9999+" : _d_hpValue.ToString());
                }
            }

            // Throttles queue handling to about ten checks a second, whatever the frame rate.
            mSynchronous += Time.deltaTime;
            if (mSynchronous > 0.1f)
            {
                // GameFight.Logs is taken and shortened only while LogLocker is held, so it cannot
                // be changed by other code using the same lock in the middle of a step.
                lock (GameFight.LogLocker)
                {
                    // Any Status other than 1 pauses playback. The entries stay queued until it is
                    // 1 again.
                    if (GameFight.Logs.Count > 0 && GameFight.Status == 1)
                    {
                        try
                        {
                            // The first entry starts at once. After that, the next entry starts
                            // only when the previous entry's PlayStatus is no longer -1, so
                            // entries never overlap.
                            if (_play == null)
                            {
                                _play = GameFight.Logs[0];
                                _play.Play();
                                GameFight.Logs.Remove(_play);
                                GameFight.PlayStep++;
                            }
                            else if (_play.PlayStatus != -1)
                            {
                                _play = GameFight.Logs[0];
                                _play.Play();
                                GameFight.Logs.Remove(_play);
                                GameFight.PlayStep++;
                            }
                        }
                        catch (Exception)
                        {
                            // An entry that throws is dropped from the head of the queue so it
                            // cannot block every later entry. PlayStep still counts it.
                            if (GameFight.Logs.Count > 0)
                            {
                                GameFight.Logs.RemoveAt(0);
                                GameFight.PlayStep++;
                            }
                        }
                    }
                }

                // The timer resets on every tick, whether or not an entry was played.
                mSynchronous = 0.0f;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
    /// <summary>
    /// The log entry started most recently; Update checks its PlayStatus before starting the next
    /// one.
    /// </summary>
    private PlayBase _play = null;

    /// <summary>
    /// 显示小卡弹层
    /// </summary>
    /// <param name="_sender"></param>
    public void ChangeBigTip(GameObject _sender)
    {
        // Does nothing during the guided fight. Otherwise it hides this stage and opens
        // CardKitStage at z -500 with the tip stored under the sender's name. Its return button
        // destroys that window, shows this stage again and sets Status to 1 so playback resumes.
        if (isNewerFight)
        {
            return;
        }
        gameObject.SetActive(false);
        CardKitStage _cardStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", null, "Stages/");
        _cardStage.IsLoading = false;
        _cardStage.InitStage(Tips[_sender.name]);
        _cardStage.gameObject.transform.localPosition = new Vector3(0, 0, -500);
        _cardStage.ButtonReturnClick += () =>
        {
            DestroyImmediate(_cardStage.gameObject);//关闭
            gameObject.SetActive(true);
            GameFight.Status = 1;
        };

    }

    /// <summary>
    /// 替换状态点击事件
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        // In the guided fight only two actions exist: the skip button leaves for
        // CharacterCreateStage, and a click while the prompt expects "autofight" or "endfight"
        // hides the prompt, disables the clicked button's collider and resumes playback.
        if (IsNewerFight)
        {
            if (_sender.name == "Texture_Skip")
            {
                UIManager.Change("CharacterCreateStage", this.gameObject, false);
                return;
            }
            if (this.NewerClick.activeSelf)
            {
                if (NewerClickType == "autofight" || NewerClickType == "endfight")
                {
                    this.NewerClick.SetActive(false);
                    _sender.collider.enabled = false;
                    this.OverSprite.spriteName = "btnB-3";
                    GameFight.Status = 1;//继续战斗
                }
            }

        }
        else
        {
            switch (_sender.name)
            {
                case "Button_AutoFight":
                    // While UI.CurrentGroupID is 104, the click is ignored unless the guide's
                    // current step is 18.
                    if (UI.CurrentGroupID == 104 && UIManager.CurrentNewerUI.CurrentNewStep != 18)
                    {
                        return;
                    }
                    this.ButtonOverBGSprite.spriteName = "btnB-3";
                    // Two-step button: in status 1 it submits the selected cards and switches to
                    // status 2, and in status 2 it ends the fight.
                    if (status == 1)
                    {
                        status = 2;
                        Texture_W_jieshuzhandou.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "overbattle");
                        // For Warpath and Elite fights the button is disabled after the submit, so
                        // the end-fight click is not offered.
                        if (FightType == EnumFightType.Warpath || FightType == EnumFightType.Elite)
                        {
                            this.OverSprite.spriteName = "btnB-3";
                            _sender.collider.enabled = false;
                        }
                        //进行战局推演并播放
                        string _cardIds = string.Empty;

                        //乱战当前忽略出牌的合法性判断。如果出牌不合法服务端会返回“0003”的错误提示。
                        foreach (var _cardId in GameFight.SelectedCardIds)
                        {
                            // Joins the ids, each followed by a comma. For example, ids 5 and 9
                            // give "5,9,".
                            _cardIds += _cardId + ",";
                        }
                        _cardIds.TrimEnd(',');

                        // "_autoBattle" is "1" here; OnClick_Over sends the same call with "0".
                        WCFManager.SendToServer(this, "Battle_Next", "_loginKey", DataManager.LoginKey, "_cardIds", _cardIds, "_autoBattle", "1");

                        // Cleared after sending so the same cards are not submitted again.
                        GameFight.SelectedCardIds.Clear();
                    }
                    else
                    {
                        // The button is disabled before ending so a repeated click cannot call
                        // ShowEnd and End twice.
                        _sender.GetComponent<Collider>().enabled = false;
                        GameFight.ShowEnd();
                        GameFight.End();
                    }
                    break;
                case "Image Button_Speed":
                    // Toggles between exactly 0.6 and 0.3. Both are assigned from the same float
                    // literals, so the equality test matches.
                    if (GameFight.Speed == 0.6f)
                    {
                        GameFight.Speed = 0.3f;
                        this.SpriteSpeed.spriteName = "x2";
                    }
                    else
                    {
                        GameFight.Speed = 0.6f;
                        this.SpriteSpeed.spriteName = "x1";
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// 点击结束战斗
    /// </summary>
    /// <param name="_sender"></param>
    public void OnClick_Over(GameObject _sender)
    {
        // In the guided fight the button only answers an "endround" prompt: it hides the prompt
        // and sets Status back to 1.
        if (IsNewerFight)
        {
            if (this.NewerClick.activeSelf)
            {
                if (NewerClickType == "endround")
                {
                    this.NewerClick.SetActive(false);
                    this.ButtonOverBGSprite.spriteName = "btnB-3";
                    GameFight.Status = 1;//继续战斗
                }
            }
        }
        else
        {
            // Ignored while GameFight.IsPlaying is true, so cards are not submitted during
            // playback.
            if (!GameFight.IsPlaying)
            {
                string _cardIds = string.Empty;
                foreach (var _cardId in GameFight.SelectedCardIds)
                {
                    _cardIds += _cardId + ",";
                    // Each selected card's head gets its frame shown and background hidden, is
                    // then deactivated, and has WaitIndex reset to 0. An id with no FightUI is
                    // only added to the id list.
                    FightUI _fightUI = GameFight.GetFightUI(_cardId);
                    if (_fightUI == null)
                    {
                    }
                    else
                    {
                        UISprite[] _list_frame = _fightUI.Head.GetComponentsInChildren<UISprite>(true);
                        foreach (var _sprite in _list_frame)
                        {
                            if (_sprite.name == "Sprite_Frame")
                            {
                                _sprite.gameObject.SetActive(true);
                            }
                            if (_sprite.name == "BgSprite")
                            {
                                _sprite.gameObject.SetActive(false);
                            }
                        }

                        _fightUI.Head.SetActive(false);
                        _fightUI.WaitIndex = 0;
                    }
                }
                // Refills empty attacker head slots 1 to 30. For each empty index, the next head
                // is tweened over 0.1 s from its current x, y at z -10 to A_HeaderVector3 for that
                // index, and WaitIndex records the slot.
                for (int _index = 1; _index <= 30; _index++)
                {
                    if (!GameFight.AttackUI.ExistHeadByIndex(_index))
                    {
                        FightUI _fightUI = GameFight.AttackUI.GetNextHead(_index);
                        if (_fightUI != null)
                        {
                            TweenPosition _twPos = _fightUI.Head.AddComponent<TweenPosition>();
                            _twPos.duration = 0.1f;
                            _twPos.style = UITweener.Style.Once;
                            _twPos.from = _fightUI.Head.transform.localPosition;
                            _twPos.from = new Vector3(_twPos.from.x, _twPos.from.y, -10);
                            _twPos.to = FightUI.A_HeaderVector3[_index];
                            _twPos.delay = 0;
                            _twPos.Play(true);
                            _fightUI.WaitIndex = _index;
                        }
                    }
                }
                //进行战局推演并播放
                _cardIds.TrimEnd(',');
                // Attacker cards still waiting with WaitRound 0 or less get the same frame-on,
                // background-off look.
                foreach(var fightUI in GameFight.AttackUI)
                {
                    if(fightUI.CardStatus == EnumCardStatus.Waiting && fightUI.WaitRound <= 0){
                        UISprite[] _list_frame = fightUI.Head.GetComponentsInChildren<UISprite>(true);
                        foreach (var _sprite in _list_frame)
                        {
                            if (_sprite.name == "Sprite_Frame")
                            {
                                _sprite.gameObject.SetActive(true);
                            }
                            if (_sprite.name == "BgSprite")
                            {
                                _sprite.gameObject.SetActive(false);
                            }
                        }
                    }
                }

                GameFight.SelectedCardIds.Clear();
                this.ButtonOverBGSprite.spriteName = "btnB-3";
                // Submits manually chosen cards with "_autoBattle" set to "0"; the reply arrives
                // in OnReceive under "Battle_Next".
                WCFManager.SendToServer(this, "Battle_Next", "_loginKey", DataManager.LoginKey, "_cardIds", _cardIds, "_autoBattle", "0");
            }
        }


    }

    public void FillHeadTexture(string _code, UITexture _texture)
    {
        AssetBundleUntils.LoadHeadTexture(_code, _texture);
    }

    /// <summary>
    /// Builds an Item_HeadIconFrame under the given parent at a fixed local position and 0.98
    /// scale, then hands it the head and frame codes.
    /// </summary>
    public void FillHeadTexture(string _code, string frameCode, Transform parent)
    {
        var _head = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head",
                     parent, new Vector3(251, -2.2f, -1), new Vector3(0.98f, 0.98f, 1));
        _head.SetHeadIcon(_code, frameCode, null);
    }

    /// <summary>
    /// 修正正常的服务器返回错误代码数据为
    /// “BE” 不报错，继续原来的方法(主要是非当前显示的UI如果报错了会卡在服务端没有返回的地方)
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_errorDetail"></param>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        // For Battle_Next, the error detail "BE" is swallowed, so the screen continues as if no
        // error came back. Every other error, and every error from any other method, goes to the
        // base handler.
        if (_method.Equals("Battle_Next"))
        {
            if (!_errorDetail.Equals("BE"))
            {
                base.HandleErrorFromServer(_method, _errorDetail);
            }
        }
        else
        {
            base.HandleErrorFromServer(_method, _errorDetail);
        }
    }

    /// <summary>
    /// Server replies are dispatched by method name; names not listed here are ignored.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            // Table 0 holds the fight log. Status goes to 1 so Update starts playing it, and 2
            // action points are taken only when LoadXml sets _check.
            case "Map_NPC_Battle":
                bool _check = false;
                GameFight.LoadXml(_result.GetTable(0), this, ref _check);
                GameFight.Status = 1;
                if (_check)
                {
                    GameSystem.Self.ActionPoints -= 2;//扣除2点体力
                }
                break;
            case "Battle_Next":
                // The Battle_Next reply is used only for these five fight types and ignored for
                // all others.
                if (FightType != EnumFightType.Warpath && FightType != EnumFightType.EventBattle
                    && FightType != EnumFightType.Maze && FightType != EnumFightType.Trail
                    && FightType != EnumFightType.Elite)
                {                    
                    break;
                }

                // Removes the UIPanel component from every attacker card whose status is Table
                // before the new log is loaded.
                foreach (FightUI _fightUI in GameFight.AttackUI)
                {
                    if (_fightUI.CardStatus == EnumCardStatus.Table)
                    {
                        UIPanel _panel = _fightUI.Card.GetComponent<UIPanel>();
                        if (_panel != null)
                        {
                            UnityEngine.Object.Destroy(_panel);
                        }
                    }
                }

                bool _isEnd = false;
                // Table 10 carries the next part of the fight log, and LoadXml sets _isEnd when
                // the fight is finished.
                GameFight.LoadXml(_result.GetTable(10), this, ref _isEnd);
                Debug.Log("_isEnd    " + _isEnd);
                if (_isEnd)
                {
                    GameSystem.Self.ActionPoints -= 2;//扣除2点体力
                    // A first value of "1" marks the player's map levels as needing an update.
                    if (_result.GetValue(0) == "1")
                    {
                        GameSystem.Self.mapLevels.NeedUpdateFlg = true;
                    }
                    // Builds the fight result from the full reply and copies its exp and coin into
                    // GoldPrize. Card prizes come from tables 11 and 27.
                    this.ResultOfFight = new GameFightResult();
                    this.ResultOfFight.AddWarpathFightResult(_result);
                    Debug.Log(" this.ResultOfFight.IsRoundConditionCompleted.  " + this.ResultOfFight.IsRoundConditionCompleted);
                    this.GoldPrize.AddExp(this.ResultOfFight.GetExp);
                    this.GoldPrize.AddGold(this.ResultOfFight.GetCoin);
                    this.CardPrize.AddCardPrizes(_result.GetTable(11));
                    this.CardPrize.AddCardPrizes(_result.GetTable(27));
                    GameSystem.Self.NewData = false;

                    // If the end window was requested before this reply arrived, it is shown now
                    // and the flag is cleared so it opens only once.
                    if (IsShowEndWindow)
                    {
                        IsShowEndWindow = false;
                        GameFight.ShowEnd();
                    }
                }
                break;
        }
    }
    #endregion

}
