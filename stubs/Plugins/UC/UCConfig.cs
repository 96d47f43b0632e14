// Stand-in for the UC game SDK's UCConfig: the game's UC settings. No UC account exists here, so the ids are 0 and
// initedReturn (set by the SDK's init callback on a device) stays false: the game never asks UC to log in.
public class UCConfig
{
    public static readonly bool debugMode = false;
    public static readonly int logLevel = 0;
    public static readonly int orientation = 0;
    public static readonly int loginUISwitch = 0;
    public static readonly int cpid = 0;
    public static readonly int gameid = 0;
    public static readonly int serverid = 0;
    public static readonly string servername = string.Empty;
    public static readonly bool enablePayHistory = false;
    public static readonly bool enableLogout = false;
    public static readonly string payurl = string.Empty;
    public static readonly bool initedReturn = false;
}
