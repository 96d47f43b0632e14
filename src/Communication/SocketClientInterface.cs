/// <summary>
/// 接收通信服务器数据包的界面
/// </summary>
public interface SocketClientInterface
{
    bool OnReceivedCommand(SocketClientPackage _package);
}
