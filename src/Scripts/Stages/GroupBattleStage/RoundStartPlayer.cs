/// <summary>
/// 轮次开始类.
/// </summary>
public class RoundStartPlayer : AnimationPlayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoundStartPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public RoundStartPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Play.
    /// </summary>
    public override void Play()
    {
    }
}
