/*
 * Brings one player onto a seat and re-lays out the rest of that side's bench. The player whose ID
 * matches plays the pitch-on animation. Every other player whose widget is still at Position 0
 * gets a fresh bench index in Collection order. Indices above 15 move the widget out sideways, and
 * lower ones are made visible.
 */
using UnityEngine;

/// <summary>
/// 上阵队员类.
/// </summary>
public class PitchOnPlayer : AnimationPlayer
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
    /// Initializes a new instance of the <see cref="PitchOnPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public PitchOnPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Pitch.
    /// </summary>
    protected void Pitch()
    {  
        GroupInfo groupInfo = Orient == EnumOrient.Left ? battleStage.LeftGroupInfo : battleStage.RightGroupInfo;
        int index=0;
        // The loop has no break, so it always walks the whole side; seated players are skipped and
        // use up no index.
        for (int i = 0; i < groupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = groupInfo.Collection[i];
            if (player.PlayerID == PlayerID)
            {
                player.BattlePlayerScript.PitchOn(Position, Seconds);
                /////////////////////////////上场动画
            }
            else
            {
                if(player.BattlePlayerScript.Position == 0)
                {
                    // The pitched player is left out of the count even if its widget is still at
                    // Position 0, so the indices handed out stay contiguous from 0.
                    player.BattlePlayerScript.ChangeIndexList.Add(index);
                    if (index > 15)
                    {
                        if (Orient == EnumOrient.Left)
                        {
                            player.BattlePlayerScript.MoveLeft();
                        }
                        else
                        {
                            player.BattlePlayerScript.MoveRight();
                        }
                    }
                    else
                    {
                        player.BattlePlayerScript.gameObject.SetActive(true);
                    }

                    index++;
                }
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
