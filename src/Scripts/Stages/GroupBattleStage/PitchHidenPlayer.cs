using UnityEngine;

/// <summary>
/// 隐藏队员类.
/// </summary>
public class PitchHidenPlayer : AnimationPlayer
{
    /// <summary>
    /// 玩家ID.
    /// </summary>
    public string PlayerID;

    /// <summary>
    /// 方向.
    /// </summary>
    public EnumOrient Orient;

    /// <summary>
    /// 位置.
    /// </summary>
    public int Position;

    /// <summary>
    /// Initializes a new instance of the <see cref="PitchHidenPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public PitchHidenPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Pitch.
    /// </summary>
    protected void Pitch()
    {
        GroupInfo groupInfo = Orient == EnumOrient.Left ? battleStage.LeftGroupInfo : battleStage.RightGroupInfo;
        for (int i = 0; i < groupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = groupInfo.Collection[i];
            if (player.PlayerID == PlayerID)
            {
                // CurrentIndex -1 takes the player out of the reserve order before the hide at its
                // seat. Nothing happens if the ID is no longer in the collection, as after an
                // exit.
                player.BattlePlayerScript.CurrentIndex = -1;
                player.BattlePlayerScript.PitchHiden(Position, Seconds);
                break;
            }
        }
    }

    /// <summary>
    /// 播放动画.
    /// </summary>
    public override void Play()
    {
        this.Pitch();
    }
}
