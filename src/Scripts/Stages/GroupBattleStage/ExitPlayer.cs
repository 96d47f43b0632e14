/// <summary>
/// 退场类.
/// </summary>
public class ExitPlayer : AnimationPlayer
{
    /// <summary>
    /// 方向.
    /// </summary>
    public EnumOrient Orient;

    /// <summary>
    /// 玩家ID.
    /// </summary>
    public string PlayerID;

    /// <summary>
    /// 玩家座位.
    /// </summary>
    public int Position;

    /// <summary>
    /// 被杀死退出.
    /// </summary>
    public bool IsKilled = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExitPlayer"/> class.
    /// </summary>
    /// <param name="stage">GroupBattleStage.</param>
    public ExitPlayer(GroupBattleStage stage)
        : base(stage)
    {
    }

    /// <summary>
    /// Play.
    /// </summary>
    public override void Play()
    {
        // Removes the leaving player from its own side, then credits a win to whoever holds the
        // same seat on the other side. The player is found by ID, and only the first match is
        // used. An unmatched ID removes nothing, but the remaining-count label is still rewritten.
        GroupInfo groupInfo = Orient == EnumOrient.Left ? battleStage.LeftGroupInfo : battleStage.RightGroupInfo;
        for (int i = 0; i < groupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = groupInfo.Collection[i];
            if (player.PlayerID == PlayerID)
            {
                if (IsKilled)
                {
                    groupInfo.Collection[i].BattlePlayerScript.KilledExit(Seconds);
                }
                else
                {
                    groupInfo.Collection[i].BattlePlayerScript.ContinueWinExit(Seconds);
                }

                // After removal from Collection, later action and pitch steps no longer reach this
                // player, and the remaining label below counts one fewer.
                groupInfo.Collection.RemoveAt(i);

                break;
            }
        }

        if (Orient == EnumOrient.Left)
        {
            battleStage.Label_LeftRemainValue.text = groupInfo.Collection.Count.ToString();
        }
        else 
        {
            battleStage.Label_RightRemainValue.text = groupInfo.Collection.Count.ToString();
        }

        // The opposing player is matched by the widget's live Position. Whoever sits on that seat
        // gets the streak increment, whether this exit was a kill or not.
        groupInfo = Orient == EnumOrient.Left ? battleStage.RightGroupInfo : battleStage.LeftGroupInfo;
        for (int i = 0; i < groupInfo.Collection.Count; i++)
        {
            GroupPlayerInfo player = groupInfo.Collection[i];
            if (player.BattlePlayerScript.Position == Position)
            {
                player.BattlePlayerScript.ContinueWinCount++;
                break;
            }
        }
    }
}
