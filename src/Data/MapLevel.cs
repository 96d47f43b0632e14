/*
 * Describes one field level and a collection of levels. MapLevel holds open and completed flags,
 * an event flag, a stamina cost, a condition and a reward for each of three difficulties, a level
 * type and an attached MazeData, with numeric-looking values kept as strings. MapLevelCollection
 * looks levels up by Code with a linear scan and remembers the current level number. CurrentMapLev
 * resolves that number through the same indexer, so it yields null when the number is empty or
 * matches no level.
 */
using System;

/// <summary>
/// 野外关卡数据
/// </summary>
public class MapLevel : GameItem
{
    private bool completed;
    /// <summary>
    /// 是否已经通过该关卡
    /// </summary>
    public bool Completed
    {
        get { return completed; }
        set { completed = value; }
    }

    private string levelNumber;
    /// <summary>
    /// 关卡序号
    /// </summary>
    public string LevelNumber
    {
        get { return levelNumber; }
        set { levelNumber = value; }
    }

    private bool isOpen;
    /// <summary>
    /// 是否开放
    /// </summary>
    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    private bool isEvent;
    /// <summary>
    /// 是否存在事件
    /// </summary>
    public bool IsEvent
    {
        get { return isEvent; }
        set { isEvent = value; }
    }

    /// <summary>
    /// Stamina cost is stored as a string; this class never parses it.
    /// </summary>
    private string actionForce;
    /// <summary>
    /// 体力消耗
    /// </summary>
    public string ActionForce
    {
        get { return actionForce; }
        set { actionForce = value; }
    }

    private string complete;
    /// <summary>
    /// 完成度
    /// </summary>
    public string Complete
    {
        get { return complete; }
        set { complete = value; }
    }

    private string easyCondition;
    /// <summary>
    /// 简单难度达成条件
    /// </summary>
    public string EasyCondition
    {
        get { return easyCondition; }
        set { easyCondition = value; }
    }

    private string easyReward;
    /// <summary>
    /// 简单难度奖励
    /// </summary>
    public string EasyReward
    {
        get { return easyReward; }
        set { easyReward = value; }
    }

    /// <summary>
    /// NomarlCondition and NomarlReward pair with the Easy and Hard properties, giving one
    /// condition and one reward per difficulty.
    /// </summary>
    private string nomarlCondition;
    /// <summary>
    /// 普通难度达成条件
    /// </summary>
    public string NomarlCondition
    {
        get { return nomarlCondition; }
        set { nomarlCondition = value; }
    }

    private string nomarlReward;
    /// <summary>
    /// 普通难度奖励条件
    /// </summary>
    public string NomarlReward
    {
        get { return nomarlReward; }
        set { nomarlReward = value; }
    }

    private string hardCondition;
    /// <summary>
    /// 困难难度达成条件
    /// </summary>
    public string HardCondition
    {
        get { return hardCondition; }
        set { hardCondition = value; }
    }

    private string hardReward;

    /// <summary>
    /// 困难难度奖励条件
    /// </summary>
    public string HardReward
    {
        get { return hardReward; }
        set { hardReward = value; }
    }

    private String levelType;
    public String LevelType
    {
        get { return levelType; }
        set { levelType = value; }
    }
    /// <summary>
    /// Maze state attached to this level; null until assigned.
    /// </summary>
    private MazeData mazeDate;
    public MazeData MazeDate
    {
        get { return mazeDate; }
        set { mazeDate = value; }
    }
}


public class MapLevelCollection : Collection<MapLevel>
{
    public MapLevelCollection(int _limit) : base(_limit) { }

    private string currentNo;
    /// <summary>
    /// 当前层数
    /// </summary>
    public string CurrentNo
    {
        get { return currentNo; }
        set { currentNo = value; }
    }
    /// <summary>
    /// Plain field; CurrentMapLev ignores it and resolves only CurrentNo.
    /// </summary>
    public string CurrentEliteNo;

    /// <summary>
    /// 根据编号获取关卡数据
    /// </summary>
    /// <param name="_code"></param>
    /// <returns></returns>
    public MapLevel this[string _code]
    {
        get
        {
            // Linear scan by Code: the first match wins, and null means no level has that code.
            foreach (MapLevel item in this)
            {
                if (item.Code == _code)
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Starts true, so a new collection reports that it needs an update until the flag is cleared.
    /// </summary>
    private bool needUpdateFlg = true;
    public bool NeedUpdateFlg
    {
        get { return needUpdateFlg; }
        set { needUpdateFlg = value; }
    }
    /// <summary>
    /// 当前关卡
    /// </summary>
    public MapLevel CurrentMapLev
    {
        get
        {
            // Only an empty string returns null here; a null CurrentNo still goes through the
            // indexer, which returns a level whose Code is also null, or null.
            if (CurrentNo == string.Empty)
            {
                return null;
            }
            return this[CurrentNo];
        }
    }
}
