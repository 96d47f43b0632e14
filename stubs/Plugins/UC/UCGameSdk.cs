// Stand-in for the UC game SDK (UCGameSdk): no UC platform is here. Calls do nothing: login never signs anyone in
// (LoginByEmailForUC is never called back), logout and exit have nobody to act on, pay answers nothing, so nothing is paid.
public class UCGameSdk
{
    public static void setLogLevel(int logLevel) { }

    public static void setOrientation(int orientation) { }

    public static void setLoginUISwitch(int loginUISwitch) { }

    // The SDK's init callback (which sets UCConfig.initedReturn) never comes.
    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName,
        bool enablePayHistory, bool enableLogout) { }

    public static void login(bool enableGameAccount, string gameAccountTitle) { }

    public static void logout() { }

    public static void exitSDK() { }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName,
        string grade, string customInfo, string notifyUrl) { }
}
