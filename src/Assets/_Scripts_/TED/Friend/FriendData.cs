/// <summary>
/// Carries the state of a friend challenge and decides from it whether the challenge may be
/// started.
/// </summary>
public class FriendData
{
    /// <summary>
    /// 所挑战的好友id，如果是非好友，这个字段为空，不可以挑战
    /// </summary>
    public string FriendId = string.Empty;
    /// <summary>
    /// 好友在主线上的迷宫
    /// </summary>
    public string CurrentMazeCode;
    /// <summary>
    /// 非好友关系，是不是可以挑战这个好友
    /// </summary>
    public bool IsConditionFriend;
    public bool IsFriendFight;

    /// <summary>
    /// True only when FriendId is empty, IsFriendFight is false and IsConditionFriend is true. For
    /// example, an empty FriendId with IsConditionFriend set gives true, while any non-empty
    /// FriendId gives false whatever the other flags are.
    /// </summary>
    public bool IsCanFright
    {
        get
        {
            if (this.FriendId != string.Empty)
            {
                return false;
            }
            if (this.IsFriendFight)
            {
                return false;
            }

            if (this.IsConditionFriend)
            {
                return true;
            }
            else
                return false;
        }
    }
}
