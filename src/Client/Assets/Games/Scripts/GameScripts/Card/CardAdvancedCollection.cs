/// <summary>
/// Holds CardAdvanced entries, passing the limit and true to the base. GetCardAdvanced returns the
/// first entry whose Level matches, or null.
/// </summary>
public class CardAdvancedCollection : Collection<CardAdvanced>
{
    public CardAdvancedCollection(int _limit)
        : base(_limit, true)
    {

    }

    public CardAdvanced GetCardAdvanced(int _level)
    {
        foreach (CardAdvanced item in this)
        {
            if (item.Level == _level)
            {
                return item;
            }
        }
        return null;
    }
}
