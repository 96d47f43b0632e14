/*
 * One chat message: its chat type, contents, nickname and play ID, plus a Receive flag that
 * defaults to true.
 */
using UnityEngine;

public class ChatInfo
{
    public EnumChatType ChatType;
    public string ChatContents;
    public string NickName;
    public string PlayID;
    public bool Receive = true;
}
