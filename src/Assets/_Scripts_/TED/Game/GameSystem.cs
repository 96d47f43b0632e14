/*
 * Holds the client's global state in static fields: the asset versions read by GameAssestsLoad,
 * the server connection and time sync, the current player and several caches. ClearCache returns
 * most of this state to its defaults and shuts down the socket, chat, trail and fight subsystems
 * so that a fresh session can start.
 */
using System.Collections.Generic;
using CommonTool.Xml;

public class GameSystem
{
    /// <summary>
    /// 资源文件版本
    /// </summary>
    public static Dictionary<string, string> AssetFilesVersion = new Dictionary<string, string>();

    /// <summary>
    /// 是不是已经从服务器校正了时间
    /// </summary>
    public static bool GetTimeFromServer = false;

    /// <summary>
    /// 服务器时间与本地时间同步
    /// </summary>
    public static long Server_TimSync = 0;

    /// <summary>
    /// 当前服务器socket地址
    /// </summary>
    public static string SocketServerAddress = string.Empty;
    /// <summary>
    /// 当前服务器socket端口
    /// </summary>
    public static int SocketServerPort = 0;

    public static Player Self = new Player();

    //当前拥有的武将模板
    public static PlayerCardTemplateCollection HeroTemplates = new PlayerCardTemplateCollection(10);

    /// <summary>
    /// 世界boss探索战报
    /// </summary>
    public static WorldBossInfo WorldBossInfo = null;
    /// <summary>
    /// 主城刷新信息
    /// </summary>
    public static MainCityRefreshData MainCityRefreshData = new MainCityRefreshData();
    /// <summary>
    /// 征战天下信息
    /// </summary>
    public static TrailData trail = new TrailData();
    /// <summary>
    /// 推送消息
    /// </summary>
    public static string PushUsername = string.Empty;
    /// <summary>
    /// 主城的x坐标
    /// </summary>
    public static float MainCityX = 0;

    /// <summary>
    /// 是否已经进入过主城地图0101
    /// </summary>
    public static bool HasEnterMainCity = false;
    /// <summary>
    /// 存储聊天记录
    /// </summary>
    public static CommonTool.Xml.XmlDocument MapNpcChatDocument = null;

    public static CommonTool.Xml.XmlDocument MapConfig = null;

    public static Dictionary<int, int> DicVipFuncCondition = null;

    /// <summary>
    /// Replaces Self and MainCityRefreshData with new objects, so code still holding the old
    /// references keeps the old data. AssetFilesVersion, HeroTemplates, PushUsername,
    /// MapNpcChatDocument, MapConfig and DicVipFuncCondition are not reset here and carry over.
    /// </summary>
    public static void ClearCache()
    {
        UI.CurrentGroupID = 0;
        MainCityX = 0;
        GetTimeFromServer = false;
        Server_TimSync = 0;
        SocketServerAddress = string.Empty;
        SocketServerPort = 0;
        Self = new Player();
        WorldBossInfo = null;
        MainCityRefreshData = new MainCityRefreshData();
        ChatInfoManager.Init();
        // Closes the socket before clearing its queued packages.
        SocketClient.Close();
        SocketClient.ClearPackage();
        trail = new TrailData();
        TrailController.HasInit = false;
        GetTimeFromServer = false;
        Server_TimSync = 0;
        GameFight.End();
        HasEnterMainCity = false;
    }
}
