/// <summary>
/// 动画播放器基类.
/// </summary>
public abstract class AnimationPlayer
{
    /// <summary>
    /// battleStage.
    /// </summary>
    protected GroupBattleStage battleStage;

    /// <summary>
    /// 动画时刻.
    /// </summary>
    public float TotalSeconds;

    /// <summary>
    /// 动画停留秒数.
    /// </summary>
    public float Seconds;

    /// <summary>
    /// 初始化AnimationPlayer.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public AnimationPlayer(GroupBattleStage stage)
    {
        // TotalSeconds is the stage clock time at which Play fires. Seconds is the duration handed
        // to the animation.
        this.battleStage = stage;
    }

    /// <summary>
    /// 派生类抽象播放方法.
    /// </summary>
    public abstract void Play();
}
