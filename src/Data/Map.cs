/// <summary>
/// 野外地图类
/// </summary>
public class Map : GameItem
{
    private string mapName;
    /// <summary>
    /// 名称
    /// </summary>
    public string MapName
    {
        get { return mapName; }
        set { mapName = value; }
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

    private bool haveRandomEvent;
    public bool HaveRandomEvent
    {
        get { return haveRandomEvent; }
        set { haveRandomEvent = value; }
    }

    /// <summary>
    /// Completion is kept as a string, like CompleteLimit and Profit, so any comparison between
    /// them needs a numeric conversion first.
    /// </summary>
    private string complete;
    /// <summary>
    /// 关卡完成度
    /// </summary>
    public string Complete
    {
        get { return complete; }
        set { complete = value; }
    }

    private string completeLimit;
    /// <summary>
    /// 关卡完成度上限
    /// </summary>
    public string CompleteLimit
    {
        get { return completeLimit; }
        set { completeLimit = value; }
    }

    private string profit;
    /// <summary>
    /// 收益
    /// </summary>
    public string Profit
    {
        get { return profit; }
        set { profit = value; }
    }

    private string mazeBG;
    public string MazeBG
    {
        get { return mazeBG; }
        set { mazeBG = value; }
    }

    /// <summary>
    /// Starts true, so a new Map reports that its maze background needs changing until something
    /// sets it to false.
    /// </summary>
    private bool needChangeMazeBgFlg = true;
    public bool NeedChangeMazeBgFlg
    {
        get { return needChangeMazeBgFlg; }
        set { needChangeMazeBgFlg = value; }
    }

    private bool eliteMapIsEnable;
    public bool EliteMapIsEnable
    {
        get { return eliteMapIsEnable; }
        set { eliteMapIsEnable = value; }
    }
}


public class MapCollection : Collection<Map>
{
    public MapCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// Backing value for CurrentMap; null or empty means the value has not been derived yet.
    /// </summary>
    private string currentMap;
    public string CurrentMap 
    {
        get
        {
            // Derives the current map once. It starts at "1", walks the maps in order, takes the
            // Code of each open one and stops at the first closed one. For maps 1, 2 and 3 with
            // IsOpen true, true, false the result is "2"; if the first map is closed it stays "1".
            // The result is then cached, so later IsOpen changes do not move it.
            if (string.IsNullOrEmpty(currentMap))
            {
                currentMap = "1";
                foreach (Map map in this)
                {
                    // Null slots are skipped and do not end the walk.
                    if (map != null)
                    {
                        if (map.IsOpen)
                        {
                            currentMap = map.Code;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return currentMap;
            }
            return currentMap; 
        }
        // Assigning null or an empty string makes the next read derive the value again.
        set { currentMap = value; } 
    }
    /// <summary>
    /// Plain field with no derived fallback, unlike CurrentMap.
    /// </summary>
    public string CurrentEliteMap;

    /// <summary>
    /// 根据编号获取关卡数据
    /// </summary>
    /// <param name="_no">关卡编号</param>
    /// <returns></returns>
    public Map this[string _no]
    {
        get
        {
            // Returns the first map whose Code equals the argument, or null when none does.
            foreach (Map item in this)
            {
                if (item.Code == _no)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
