/*
 * Static store of chat messages shared across screens. Add appends a message to one list, caps how
 * many messages of each chat type are kept, and then notifies both registered listeners. Init
 * clears the list and the per-type counters.
 */
using System.Collections.Generic;

public class ChatInfoManager
{
    private static List<ChatInfo> _chatList = new List<ChatInfo>();
    private static Dictionary<EnumChatType , int> _dicChatCount = new Dictionary<EnumChatType,int>();
    private static int _limitChatCount = 50;

    public static OnLoadChatInfo OnLoadChatInfoDelegate;
    public static OnLoadChatInfo OnLoadPublicInfoDelegate;

    public static void Init()
    {
        _chatList.Clear();
        _dicChatCount.Clear();
    }

    public static List<ChatInfo> ChatList
    {
        get { return _chatList; }
    }

    public static void Add(ChatInfo chatInfo)
    {
        int count = 0;
        // The per-type counter starts at 1 and grows until it exceeds _limitChatCount. From then
        // on, the oldest message of that type is removed before each add. Traced: messages 1 to 51
        // raise the counter to 51, and message 52 removes the oldest, so each type keeps at most
        // 51 entries.
        if (_dicChatCount.TryGetValue(chatInfo.ChatType , out count))
        {
            if (count > _limitChatCount)
            {
                for (int i = 0; i < _chatList.Count; i++)
                {
                    if (_chatList[i].ChatType == chatInfo.ChatType)
                    {
                        _chatList.RemoveAt(i);
                        break;
                    } 
                }
            }
            else
            {
                _dicChatCount[chatInfo.ChatType]++;
            }
        }
        else
        {
            _dicChatCount.Add(chatInfo.ChatType, 1);
        }
        _chatList.Add(chatInfo);

        // Both delegates receive every message, only after it is already in ChatList.
        if (OnLoadChatInfoDelegate != null)
        {
            OnLoadChatInfoDelegate(chatInfo);
        }

        if (OnLoadPublicInfoDelegate != null)
        {
            OnLoadPublicInfoDelegate(chatInfo);
        }
    }
}
