/// <summary>
/// Holds a single description string, empty unless the constructor sets it.
/// </summary>
public class LevUpUnlockVO
{
    public string Des = string.Empty;

    public LevUpUnlockVO(string _des)
    {
        Des = _des;
    }
}
