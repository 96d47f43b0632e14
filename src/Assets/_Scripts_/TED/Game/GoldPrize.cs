/// <summary>
/// Adds an integer amount to a GameItem's code and name.
/// </summary>
public class GoldPrize : GameItem
{
    private int amount;

    public int Amount { get { return this.amount; } set { this.amount = value; } }
}
