/*
 * Lists the short string codes that name each kind of fight-log entry, from round start and end
 * through card moves, attribute and buff changes, summons and refreshes to the end markers. The
 * summon and to-wait codes share their names with the play classes in this folder.
 */
#region using

using UnityEngine;

#endregion

/// <summary>
/// 日志类型常量
/// </summary>
public class FightLog
{
    #region 变量
    public const string RoundStart = "RS";
    public const string TipsChangeStatus = "CS";
    public const string TipsActive = "C2A";
    public const string CardToWait = "CT";
    public const string CardInWait = "CI";
    public const string CardActive = "C1A";
    public const string CardAttribChange = "CA";
    public const string CardBuffChange = "CB";
    public const string CardMove = "CM";
    public const string CardEffect = "CE";
    public const string CardSummonCard = "CSC";
    public const string CardRefresh = "CR";
    public const string RoundEnd = "RE";
    public const string End = "E";
    public const string Out = "OUT";
    public const string NewerEnd = "NEWEREND";
    #endregion
}
