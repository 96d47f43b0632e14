using System.Collections.Generic;

/// <summary>
/// 军团玩家信息.
/// </summary>
public class GroupPlayerCollection : List<GroupPlayerInfo>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GroupPlayerCollection"/> class.
    /// </summary>
    public GroupPlayerCollection()
    {
    }
}
