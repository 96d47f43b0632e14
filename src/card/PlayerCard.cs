/*
 * Describes a character card and typed collections of cards. SetInfo fills a card from one XML
 * node, one attribute per field, writing most values to the protected fields directly.
 * HeroTemplate then finds the matching static template through GameSystem.HeroTemplates by Code,
 * while PlayerCardTemplate short-circuits that lookup by returning itself. PlayerCardCollection<T>
 * adds lookup by Id and a Clone that builds a new collection around the same card objects, and the
 * non-generic PlayerCardCollection fixes T to PlayerCard.
 */
using System;
using CommonTool.Xml;

/// <summary>
/// 角色卡
/// </summary>
public class PlayerCard : GameItem
{
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="node">xml节点</param>
    public void SetInfo(XmlNode node)
    {
        // Reads single-letter attributes a to t, so the letter-to-field pairing must match how the
        // XML was written. Numeric values go through Convert, which throws FormatException on
        // non-numeric text.
        id = node.Attributes["a"].Value; //静态ID
        Code = node.Attributes["b"].Value; //卡牌编码
        level = Convert.ToInt32(node.Attributes["c"].Value);//等级
        HP = Convert.ToInt32(node.Attributes["d"].Value);//生命
        attack = Convert.ToInt32(node.Attributes["e"].Value);//攻击力
        exp = Convert.ToInt32(node.Attributes["f"].Value);//当前经验
        expNextLv = Convert.ToInt32(node.Attributes["g"].Value);//升级经验
        battlePower = Convert.ToInt32(node.Attributes["h"].Value);//战略力
        giveExp = Convert.ToInt32(node.Attributes["i"].Value);//战斗后获取的经验
        // Convert.ToSingle parses using the current culture's number format.
        goldStrengthPercent = Convert.ToSingle(node.Attributes["j"].Value);//金币强化倍数
        country = node.Attributes["k"].Value; //国别
        // Written to the field directly, so the StarLv setter's null-to-"1" rule does not apply
        // here.
        starLv = node.Attributes["l"].Value;//星级
        Name = node.Attributes["m"].Value;//武将名称
        orders = Convert.ToInt32(node.Attributes["n"].Value);//军令开销
        soldPrice = Convert.ToInt32(node.Attributes["o"].Value);//售卖金币
        countryCode = node.Attributes["p"].Value; //国别对应的code
        AdvancedLevel = Convert.ToInt32(node.Attributes["q"].Value);//进阶功能需要用到
        WaitRound = Convert.ToInt32(node.Attributes["r"].Value); //进阶需要用到的属性
        // Each Boolean is true only when the attribute text is exactly "1".
        CanEvolve = node.Attributes["s"].Value == "1" ? true : false;         
        CanDissolve = node.Attributes["t"].Value=="1"? true:false;
    }
    /// <summary>
    /// 静态数据的ID最多4位，所以用String类型
    /// </summary>
    protected string id;
    public string Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// 角色等级
    /// </summary>
    protected int level;
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    /// <summary>
    /// Starts empty, not "1"; only the StarLv setter turns null into "1".
    /// </summary>
    protected string starLv = string.Empty;
    public string StarLv
    {
        get { return starLv; }
        set
        {
            // Stores the value first and then replaces null: assigning null gives "1", while
            // assigning "" keeps "".
            starLv = value;
            if (value == null)
                starLv = "1";
        }
    }

    /// <summary>
    /// 国家
    /// </summary>
    protected string country;
    public string Country
    {
        get { return country; }
        set { country = value; }
    }

    /// <summary>
    /// 经验
    /// </summary>
    protected int exp;
    public int Exp
    {
        get { return exp; }
        set { exp = value; }
    }

    /// <summary>
    /// 下一级经验
    /// </summary>
    protected int expNextLv;
    public int ExpNextLv
    {
        get { return expNextLv; }
        set { expNextLv = value; }
    }

    /// <summary>
    /// 攻击力
    /// </summary>
    protected int attack;
    public int Attack
    {
        get { return attack; }
        set { attack = value; }
    }

    /// <summary>
    /// 战力
    /// </summary>
    protected int battlePower;
    public int BattlePower
    {
        get { return battlePower; }
        set { battlePower = value; }
    }

    /// <summary>
    /// 生命值
    /// </summary>
    protected int hp;
    public int HP
    {
        get { return hp; }
        set { hp = value; }
    }

    /// <summary>
    /// 战斗后获取的经验
    /// </summary>
    protected int giveExp;
    public int GiveExp
    {
        get { return giveExp; }
        set { giveExp = value; }
    }

    /// <summary>
    /// 强化1级需要的金币数量
    /// </summary>
    protected float goldStrengthPercent;
    public float GoldStrengthPercent
    {
        get { return goldStrengthPercent; }
        set { goldStrengthPercent = value; }
    }

    /// <summary>
    /// 军令开销
    /// </summary>
    protected int orders;
    public int Orders
    {
        get { return orders; }
        set { orders = value; }
    }

    /// <summary>
    /// 金钱
    /// </summary>
    protected int soldPrice;
    public int SoldPrice
    {
        get { return soldPrice; }
        set { soldPrice = value; }
    }

    /// <summary>
    /// 国家编码
    /// </summary>
    protected string countryCode;
    public string CountryCode
    {
        get { return countryCode; }
        set { countryCode = value; }
    }

    private int advancedLevel = 0;
    public int AdvancedLevel
    {
        get { return advancedLevel; }
        set { advancedLevel = value; }
    }

    /// <summary>
    /// 进阶需要的等待回合数
    /// </summary>
    private int waitRound = 0;
    public int WaitRound
    {
        get { return waitRound; }
        set { waitRound = value; }
    }

    /// <summary>
    /// 是否可以进化
    /// </summary>
    public Boolean CanEvolve;

    /// <summary>
    /// 是否可以分解
    /// </summary>
    public Boolean CanDissolve;

    /// <summary>
    /// 取得静态数据中对应的武将
    /// </summary>
    public virtual PlayerCardTemplate HeroTemplate
    {
        // Looks this card's Code up in GameSystem.HeroTemplates on every read; PlayerCardTemplate
        // overrides this to return itself.
        get { return GameSystem.HeroTemplates[Code]; }
    }

    public virtual Boolean IsTemplate
    {
        // False for ordinary cards; PlayerCardTemplate returns true.
        get { return false; }
    }
}

/// <summary>
/// T is constrained to PlayerCard so the indexer can read Id.
/// </summary>
public class PlayerCardCollection<T> : Collection<T> where T : PlayerCard
{
    private Boolean newData;

    /// <summary>
    /// 是否新数据
    /// </summary>
    public Boolean NewData
    {
        get { return newData; }
        set { newData = value; }
    }

    public PlayerCardCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// Matches on Id, not on Code: returns the first card with that Id, or null if there is none.
    /// </summary>
    public T this[string Id]
    {
        get
        {
            foreach (T heorro in this)
            {
                if (heorro.Id == Id)
                {
                    return heorro;
                }
            }

            return null;

        }
    }

    /// <summary>
    /// 拷贝当前集合
    /// </summary>
    /// <returns></returns>
    public virtual PlayerCardCollection<T> Clone()
    {
        // Passes the current Count as the new collection's constructor argument, then adds each
        // existing card object. No new cards are created, so both collections hold the same
        // objects.
        PlayerCardCollection<T> list = new PlayerCardCollection<T>(this.Count);

        foreach (T j in this)

        {
            list.Add(j);


        }
        return list;
    }
}

/// <summary>
/// Non-generic form with T fixed to PlayerCard.
/// </summary>
public class PlayerCardCollection : PlayerCardCollection<PlayerCard>
{
    public PlayerCardCollection(int _limit) : base(_limit) { }
}
