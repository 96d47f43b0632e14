/// <summary>
/// 玩家信息.
/// </summary>
public class GroupPlayerInfo
{
    /// <summary>
    /// 玩家ID.
    /// </summary>
    private string _playerID;

    /// <summary>
    /// 玩家名字.
    /// </summary>
    private string _playerName;

    /// <summary>
    /// 玩家Icon.
    /// </summary>
    private string _playerIcon;

    /// <summary>
    /// 玩家等级.
    /// </summary>
    private int _playerLevel;

    /// <summary>
    /// 总血量.
    /// </summary>
    private int _totalBlood;

    /// <summary>
    /// 当前血量.
    /// </summary>
    private int _currentBlood;

    /// <summary>
    /// 性别.
    /// </summary>
    private string _sex = "1";

    /// <summary>
    /// 职业.
    /// </summary>
    private string _job = "1";

    /// <summary>
    /// 位置.
    /// </summary>
    private int _position;

    /// <summary>
    /// 连胜.
    /// </summary>
    private int _continueWin;

    /// <summary>
    /// BattlePlayerScript.
    /// </summary>
    public Item_BattlePlayer BattlePlayerScript;

    /// <summary>
    /// Initializes a new instance of the <see cref="GroupPlayerInfo"/> class.
    /// </summary>
    public GroupPlayerInfo()
    {
    }

    /// <summary>
    /// 玩家ID.
    /// </summary>
    public string PlayerID
    {
        // This is the key for seat, hide, entry and exit lookups. IO rows match the first player
        // with this ID.
        get
        {
            return _playerID;
        }

        set
        {
            _playerID = value;
        }
    }

    /// <summary>
    /// 玩家名字.
    /// </summary>
    public string PlayerName
    {
        get
        {
            return _playerName;
        }

        set
        {
            _playerName = value;
        }
    }

    /// <summary>
    /// 玩家Icon.
    /// </summary>
    public string PlayerIcon
    {
        get
        {
            return _playerIcon;
        }

        set
        {
            _playerIcon = value;
        }
    }

    /// <summary>
    /// 玩家等级.
    /// </summary>
    public int PlayerLevel
    {
        get
        {
            return _playerLevel;
        }

        set
        {
            _playerLevel = value;
        }
    }

    /// <summary>
    /// 总血量.
    /// </summary>
    public int TotalBlood
    {
        // This is passed with CurrentBlood to SetInfo for the player's own display.
        get
        {
            return _totalBlood;
        }

        set
        {
            _totalBlood = value;
        }
    }

    /// <summary>
    /// 当前血量.
    /// </summary>
    public int CurrentBlood
    {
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
    /// 性别.
    /// </summary>
    public string Sex
    {
        // The value is "0" for female and "1" otherwise, which is also the default.
        get
        {
            return _sex;
        }

        set
        {
            _sex = value;
        }
    }

    /// <summary>
    /// 职业.
    /// </summary>
    public string Job
    {
        // This is passed unchanged to SetInfo and defaults to "1".
        get
        {
            return _job;
        }

        set
        {
            _job = value;
        }
    }

    /// <summary>
    /// 位置.
    /// </summary>
    public int Position
    {
        // 0 means waiting in the reserve columns, and 1 to 3 means a seat. Only IO rows set it;
        // later steps read BattlePlayerScript.Position instead.
        get
        {
            return _position;
        }

        set
        {
            _position = value;
        }
    }

    /// <summary>
    /// 连胜.
    /// </summary>
    public int ContinueWin
    {
        // This is copied to ContinueWinCount only for players seated at the start.
        get
        {
            return _continueWin;
        }

        set
        {
            _continueWin = value;
        }
    }
}
