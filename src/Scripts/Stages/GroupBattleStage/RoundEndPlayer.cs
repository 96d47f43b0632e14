/// <summary>
/// 轮次结束类.
/// </summary>
public class RoundEndPlayer : AnimationPlayer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RoundEndPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public RoundEndPlayer(GroupBattleStage stage)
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
