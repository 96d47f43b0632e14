/// <summary>
/// 军团集合
/// </summary>
public class GuildLegionVOs : Collection<GuildLegionVO>
{
	/// <summary>
	/// Every caller in these stages passes 1, and it is handed unchanged to Collection.
	/// </summary>
	public GuildLegionVOs(int _limit) : base(_limit)
	{
		
	}
}
