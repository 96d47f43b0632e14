/// <summary>
/// Holds one labelled value change, with before and after numbers both defaulting to -1.
/// </summary>
public class LevUpItemVO
{
    public string Title = string.Empty;
    public int ChangeBefore = -1;
    public int ChangeAfter = -1;
    public LevUpItemVO(string _title, int _ChangeBefore, int _ChangeAfter)
    {
        Title = _title;
        ChangeBefore = _ChangeBefore;
        ChangeAfter = _ChangeAfter;
    }
}
