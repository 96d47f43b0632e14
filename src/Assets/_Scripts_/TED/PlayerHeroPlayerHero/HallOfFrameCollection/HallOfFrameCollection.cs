/// <summary>
/// 英灵殿集合类
/// </summary>
public class HeroOfFrameCollection : Collection<HallOfFrame>
{
    public HeroOfFrameCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// 是不是来自于服务器，并且没有显示过
    /// </summary>
    private bool newData;

    /// <summary>
    /// 是不是来自于服务器，并且没有显示过
    /// </summary>
    public bool NewData { get { return this.newData; } set { this.newData = value; } }

    /// <summary>
    /// Finds an entry by Code with a linear scan. It returns the first exact match and null when
    /// nothing matches or the collection is empty.
    /// </summary>
    public HallOfFrame this[string _code]
    {
        get
        {
            foreach (HallOfFrame _hallOfFrame in this)
            {
                if (_hallOfFrame.Code == _code)
                {
                    return _hallOfFrame;
                }
            }
            return null;
        }
    }
}
