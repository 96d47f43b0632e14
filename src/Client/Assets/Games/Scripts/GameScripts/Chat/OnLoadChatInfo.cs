/// <summary>
/// Callback that takes one ChatInfo and returns nothing.
/// </summary>
public delegate void OnLoadChatInfo(ChatInfo _chatInfo);
