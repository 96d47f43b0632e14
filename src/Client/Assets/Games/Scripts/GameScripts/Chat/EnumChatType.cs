/// <summary>
/// 聊天频道（服务端：0 世界，1 私聊，2 军团，3 系统）
/// </summary>
public enum EnumChatType
{
    ChatWorld,
    ChatPrivate,
    ChatLegion,
    ChatSystem
}
