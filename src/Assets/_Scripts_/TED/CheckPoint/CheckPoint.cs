/// <summary>
/// Holds a checkpoint's star level, number string and status code on top of the code and name from
/// GameItem.
/// </summary>
public class CheckPoint : GameItem
{
    private int starLv;
    private string number;
    private int status;

    public int StarLv { get { return this.starLv; } set { this.starLv = value; } }
    public string Number { get { return this.number; } set { this.number = value; } }
    public int Status { get { return this.status; } set { this.status = value; } }
}
