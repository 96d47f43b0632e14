/// <summary>
/// Card prize record holding an id string and a star count, plus an IsNew flag that starts false.
/// </summary>
public class CardPrize : GameItem
{
    string id;
    int star;
    public bool IsNew = false;
    
    #region 构造函数
    public CardPrize()
    {
    }
    #endregion

    #region 数据
    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    public int Star
    {
        get { return star; }
        set { star = value; }
    }
    #endregion
}
