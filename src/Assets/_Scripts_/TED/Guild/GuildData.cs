public class GuildData
{
    private GuildData()
    { }
    private static GuildData _instance;
    /// <summary>
    /// Created on the first call; the same instance is returned after that and never reset here.
    /// </summary>
    public static GuildData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuildData();
        }
        return _instance;
    }

    /// <summary>
    /// 军团资金
    /// </summary>
    public int LegionCreateFund;
    /// <summary>
    /// 军团名称 
    /// </summary>
    public string LegionName;
    /// <summary>
    /// 军团logo
    /// </summary>
    public string[] LegionLogo = new string[4];
    /// <summary>
    /// 是否是连江战区的士兵
    /// </summary>
    public int IsBJ;
    /// <summary>
    /// BJ服务器的公会名称
    /// </summary>
    public string BJGuildName;
    /// <summary>
    /// BJ自己战绩的编号
    /// </summary>
    public const string BJ_INVITATION_CODE = "50190038";
    /// <summary>
    /// BJ自己战绩的编号
    /// </summary>
    public const string BJ_PRESENT_CODE = "50199039";
    /// <summary>
    /// BJ玩家自己战绩的编号
    /// </summary>
    public const string PLAYER_PRESENT_CODE = "50199040";
    /// <summary>
    /// Texts that go with the three code constants above; empty until something sets them.
    /// </summary>
    public string BJInvitationLanguage = string.Empty;
    public string BJPresentLanguage = string.Empty;
    public string PlayerPresentLanguage = string.Empty;

    /// <summary>
    /// 副军团长上限
    /// </summary>
    public static int MAX_VICECHIEF_NUM = 2;
    /// <summary>
    /// 参将上限
    /// </summary>
    public static int MAX_ADVISER_NUM = 4;
    /// <summary>
    /// 大将上限
    /// </summary>
    public static int MAX_GENERAL_NUM = 8;
}
