/// <summary>
/// 通信服务器的一级命令
/// </summary>
public enum CommandFunctionType
{
    SocketChatServer = 100,
}

/// <summary>
/// 通信服务器聊天服务的二级命令
/// </summary>
public enum EnumSocketChat
{
    ChangeLegion = 1,
}
