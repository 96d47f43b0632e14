/// <summary>
/// Holds the display data of one hall entry: star, country, attack, soldier forces, skill, origin,
/// owned flag and the rebirth experience and toggle. It only stores values and has no logic.
/// </summary>
public class HallOfFrame : GameItem
{
    private int star;
    private string country;
    private int attack;
    private int soldierForces;
    private string skillName;
    private string heroFrom;
    private bool isGet;
    /// <summary>
    /// 获取武将转生所需要的总经验
    /// </summary>
    private int totalExp;
    /// <summary>
    /// 获取武将转生所需要的总经验
    /// </summary>
    public int TotalExp { get { return this.totalExp; } set { this.totalExp = value; } }
    private bool isOpen;

    /// <summary>
    /// 是否要转生
    /// </summary>
    public bool IsOpen { get { return this.isOpen; } set { this.isOpen = value; } }
    public int Star { get { return this.star; } set { this.star = value; } }
    public string Country { get { return this.country; } set { this.country = value; } }
    public int Attack { get { return this.attack; } set { this.attack = value; } }
    public int SoldierForces { get { return this.soldierForces; } set { this.soldierForces = value; } }
    public string SkillName { get { return this.skillName; } set { this.skillName = value; } }
    public string HeroFrom { get { return this.heroFrom; } set { this.heroFrom = value; } }
    public bool IsGet { get { return this.isGet; } set { this.isGet = value; } }
}
