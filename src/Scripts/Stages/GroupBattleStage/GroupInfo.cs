/// <summary>
/// 军团信息.
/// </summary>
public class GroupInfo
{
    /// <summary>
    /// 军团名字.
    /// </summary>
    private string _groupName;

    /// <summary>
    /// 军团ID.
    /// </summary>
    private string _groupID;

    /// <summary>
    /// 军团Icon.
    /// </summary>
    private string _groupIcon;

    /// <summary>
    /// 军团等级.
    /// </summary>
    private int _groupLevel;

    /// <summary>
    /// 总战力.
    /// </summary>
    private int _attackForce;

    /// <summary>
    /// 当前血量.
    /// </summary>
    private int _currentBlood;

    /// <summary>
    /// 总血量.
    /// </summary>
    private int _totalBlood;

    /// <summary>
    /// 队伍.
    /// </summary>
    public GroupPlayerCollection Collection = new GroupPlayerCollection();

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupInfo"/> class.
    /// </summary>
    public GroupInfo()
    {
    }

    /// <summary>
    /// 军团名称.
    /// </summary>
    public string GroupName
    {
        // InitGroupPlayer shows this in the side's name label.
        get
        {
            return _groupName;
        }

        set
        {
            _groupName = value;
        }
    }

    /// <summary>
    /// 军团ID.
    /// </summary>
    public string GroupID
    {
        get
        {
            return _groupID;
        }

        set
        {
            _groupID = value;
        }
    }

    /// <summary>
    /// 军团Icon.
    /// </summary>
    public string GroupIcon
    {
        // This is passed with GroupLevel to the side's legion logo.
        get
        {
            return _groupIcon;
        }

        set
        {
            _groupIcon = value;
        }
    }

    /// <summary>
    /// 军团等级.
    /// </summary>
    public int GroupLevel
    {
        get
        {
            return _groupLevel;
        }

        set
        {
            _groupLevel = value;
        }
    }

    /// <summary>
    /// 总战力.
    /// </summary>
    public int AttackForce
    {
        // This is shown as the side's force value.
        get
        {
            return _attackForce;
        }

        set
        {
            _attackForce = value;
        }
    }

    /// <summary>
    /// 当前血量.
    /// </summary>
    public int CurrentBlood
    {
        // This is queued once as the first bar delta, so the bar starts from zero and fills to
        // this value on the first tick.
        get
        {
            return _currentBlood;
        }

        set
        {
            _currentBlood = value;
        }
    }

    /// <summary>
    /// 总血量.
    /// </summary>
    public int TotalBlood
    {
        // This is the divisor for the bar ratio and must be nonzero.
        get
        {
            return _totalBlood;
        }

        set
        {
            _totalBlood = value;
        }
    }
}
