/// <summary>
/// Shows one legion log entry by copying its date and content strings into two labels.
/// </summary>
public class ListItem_LegionLog : StageBase
{
    public UILabel Label_Date;
    public UILabel Label_Content;

    public void InitUI(LegionLogVO _vo)
    {
        Label_Date.text = _vo.LogDate;
        Label_Content.text = _vo.LogContent;
    }
}
