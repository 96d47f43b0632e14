/// <summary>
/// 动作类.
/// </summary>
public class ActionPlayer : AnimationPlayer
{
    /// <summary>
    /// 左边变化血量.
    /// </summary>
    public int LeftChangeBlood;

    /// <summary>
    /// 左边当前血量.
    /// </summary>
    public int LeftCurrentBlood;

    /// <summary>
    /// 右边变化血量.
    /// </summary>
    public int RightChangeBlood;

    /// <summary>
    /// 右边当前血量.
    /// </summary>
    public int RightCurrentBlood;

    /// <summary>
    /// 位置.
    /// </summary>
    public int Position;

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public ActionPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Play.
    /// </summary>
    public override void Play()
    {
        // This hits the first player on each side whose battle script sits at this seat, and
        // queues the same delta for that side's bar. A side with nobody at the seat gets neither
        // an attack nor a bar change. It needs BattlePlayerScript, which InitPlayPlayer sets at
        // time 0.
        for (int i = 0; i < battleStage.LeftGroupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = battleStage.LeftGroupInfo.Collection[i];
            if (player.BattlePlayerScript.Position == Position)
            {
                player.BattlePlayerScript.Attack(LeftChangeBlood, LeftCurrentBlood, Seconds);
                battleStage.ChangeBloodQueue1.Enqueue(LeftChangeBlood);
                break;
            }
        }

        for (int i = 0; i < battleStage.RightGroupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = battleStage.RightGroupInfo.Collection[i];
            if (player.BattlePlayerScript.Position == Position)
            {
                player.BattlePlayerScript.Attack(RightChangeBlood, RightCurrentBlood, Seconds);
                battleStage.ChangeBloodQueue2.Enqueue(RightChangeBlood);
                break;
            }
        }
    }
}
