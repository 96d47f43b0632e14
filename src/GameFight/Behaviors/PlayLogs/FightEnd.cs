/*
 * Replays the end-of-fight entry: records the play time, sets the fight status to None, then calls
 * GameFight.ShowEnd and GameFight.End in that order.
 */
#region using

using System;

#endregion

/// <summary>
/// 战斗结束
/// </summary>
public class FightEnd : PlayBase
{
    #region 变量
    public readonly string WinnerId;
    #endregion

    public FightEnd(string _winnerId)
    {
        WinnerId = _winnerId;
    }

    public override void Play()
    {
        this.PlayTime = DateTime.Now;
        GameFight.Status = EnumFightStatus.None;
        GameFight.ShowEnd();
        GameFight.End();
    }
}
