using System;

/// <summary>
/// 服务器信息(用来服务器选区 - 分类)
/// </summary>
public class ServerItem:GameItem
{
    private string host;
    public string Host
    {
        get { return host; }
        set { host = value; }
    }

    /// <summary>
    /// Port is text. Parse it before opening a connection.
    /// </summary>
    private string port;
    public string Port
    {
        get { return port; }
        set { port = value; }
    }

    /// <summary>
    /// 服务器类型(1：流畅  2：繁忙  3：爆满)
    /// </summary>
    private int type;
    /// <summary>
    /// The setter does not check the range, so values outside 1 to 3 are stored as given.
    /// </summary>
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// 服务器等级(1：初级  2：中级  3：高级)
    /// </summary>
    private int rank;
    public int Rank
    {
        get { return rank; }
        set { rank = value; }
    }

    /// <summary>
    /// 是否推荐
    /// </summary>
    private bool isRecommend;
    public bool IsRecommend
    {
        get { return isRecommend; }
        set { isRecommend = value; }
    }

    /// <summary>
    /// PP助手Key
    /// </summary>
    private String ppKey;
    /// <summary>
    /// These keys are stored exactly as assigned, with no checking.
    /// </summary>
    public String PpKey
    {
        get { return ppKey; }
        set { ppKey = value; }
    }

    /// <summary>
    /// 友盟分析Key
    /// </summary>
    private String umenKey;
    public String UmenKey
    {
        get { return umenKey; }
        set { umenKey = value; }
    }
}
