/// <summary>
/// Holds the worship counts, cooldown seconds, free uses and gold cost per worship.
/// </summary>
public class WorshipInfo
{
	public int CurrentNum;

	public int TotalNum;

	public long NextWorshipTime;

	public int FreeLeftNum;

	public int GoldCostEachTime;
}
