/*
 * Holds the state of one maze: completion, current and maximum layer, current and maximum AF,
 * whether it can be reset, and the level, attack, HP and ID of a help card. Layers, AF and card
 * stats are stored as strings, so any comparison or arithmetic must convert them first.
 * HaveHelpCard starts true; every other member starts at its type's default.
 */
using System;

/// <summary>
/// 迷宫数据
/// </summary>
public class MazeData : GameItem
{
    private bool isComplete;
    /// <summary>
    /// 是否完成
    /// </summary>
    public bool IsComplete
    {
        get { return isComplete; }
        set { isComplete = value; }
    }

    /// <summary>
    /// For example "9" of "10" layers: compared as strings, "9" sorts after "10", so convert before
    /// comparing with MaxLayer.
    /// </summary>
    private string curLayer;
    /// <summary>
    /// 当前层数
    /// </summary>
    public string CurLayer
    {
        get { return curLayer; }
        set { curLayer = value; }
    }

    private string maxLayer;
    /// <summary>
    /// 最大的层数
    /// </summary>
    public string MaxLayer
    {
        get { return maxLayer; }
        set { maxLayer = value; }
    }

    private string curAf;
    /// <summary>
    /// 当前AF
    /// </summary>
    public string CurAf
    {
        get { return curAf; }
        set { curAf = value; }
    }

    private string maxAf;
    /// <summary>
    /// 最大的AF
    /// </summary>
    public string MaxAf
    {
        get { return maxAf; }
        set { maxAf = value; }
    }

    private Boolean canBeReset;
    /// <summary>
    /// 是否可以重置
    /// </summary>
    public Boolean CanBeReset
    {
        get { return canBeReset; }
        set { canBeReset = value; }
    }

    private string helpCard;
    /// <summary>
    /// 援助卡
    /// </summary>
    public string HelpCard
    {
        get { return helpCard; }
        set { helpCard = value; }
    }
    private string helpCardLv;
    /// <summary>
    /// 援助卡等级
    /// </summary>
    public string HelpCardLv
    {
        get { return helpCardLv; }
        set { helpCardLv = value; }
    }

    private string helpCardAT;
    /// <summary>
    /// 援助卡攻击
    /// </summary>
    public string HelpCardAT
    {
        get { return helpCardAT; }
        set { helpCardAT = value; }
    }

    private string helpCardHP;
    /// <summary>
    /// 援助卡生命值
    /// </summary>
    public string HelpCardHP
    {
        get { return helpCardHP; }
        set { helpCardHP = value; }
    }

    private string helpCardID;
    /// <summary>
    /// 援助卡id
    /// </summary>
    public string HelpCardID
    {
        get { return helpCardID; }
        set { helpCardID = value; }
    }
    /// <summary>
    /// Starts true, so a new instance reports a help card even while HelpCard and its stats are
    /// still null.
    /// </summary>
    private Boolean haveHelpCard = true;
    /// <summary>
    /// 是否有援助卡
    /// </summary>
    public Boolean HaveHelpCard
    {
        get { return haveHelpCard; }
        set { haveHelpCard = value; }
    }
}
