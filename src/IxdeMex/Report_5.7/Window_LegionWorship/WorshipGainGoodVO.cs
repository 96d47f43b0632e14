/// <summary>
/// Holds the coins and contribution that one worship grants, for the gain display.
/// </summary>
public class WorshipGainGoodVO
{
	public int CoinNum;

	public int ContributionNum;
}
