/// <summary>
/// BattleOverPlayer.
/// </summary>
public class BattleOverPlayer : AnimationPlayer
{
    /// <summary>
    /// 玩家是否胜利.
    /// </summary>
    public bool IsWin;

    /// <summary>
    /// GroupPrizeCollection.
    /// </summary>
    public SystemGoldPrizeCollection GroupPrizeCollection = new SystemGoldPrizeCollection(3);

    /// <summary>
    /// PersonPrizeCollection.
    /// </summary>
    public SystemGoldPrizeCollection PersonPrizeCollection = new SystemGoldPrizeCollection(3);

    /// <summary>
    /// Initializes a new instance of the <see cref="BattleOverPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public BattleOverPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Play.
    /// </summary>
    public override void Play()
    {
        // This opens the award window at a fixed local position and fills it with both prize lists
        // and the result. It plays once, 1.5 s after the slowest seat's timeline ends.
        Window_GroupBattleAward window = UIManager.ShowWindow<Window_GroupBattleAward>("Window_GroupBattleAward");
        window.gameObject.transform.localPosition = new UnityEngine.Vector3(56.37f, 0f, -300f);
        window.CreatePrizeItems(GroupPrizeCollection, PersonPrizeCollection, IsWin);
    }
}
