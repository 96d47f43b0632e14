/// <summary>
/// 军团粉丝集合
/// </summary>
public class GuildFanVOs : Collection<GuildFanVO>
{
	/// <summary>
	/// Every caller in these stages passes 1, and it is handed unchanged to Collection.
	/// </summary>
	public GuildFanVOs(int _limit) : base(_limit)
	{
		
	}
}
