/*
 * Static template form of a card. It adds skills, advancement entries, an attack range, intro text
 * and a drawer string to PlayerCard, reports IsTemplate as true, and returns itself from
 * HeroTemplate, so callers reach template data the same way from any card.
 * PlayerCardTemplateCollection finds a template by Code with a linear scan, returning the first
 * match or null.
 */
using CommonTool.Xml;

/// <summary>
/// 类PlayerCardTemplate.cs的实现描述：卡牌模板
/// 为了使用方便，把所有角色卡使用的属性都放在了一起
/// 虽然有些是有卡牌实例-_-！ 显示的也用不到o(﹏)o
/// 但为了使用方便我觉得还是合并一下比较好 还方便后面改
/// </summary>
public class PlayerCardTemplate : PlayerCard
{
    public SkillCollection Skills = new SkillCollection(3);

    public CardAdvancedCollection Advanceds = new CardAdvancedCollection(5);

    private int round;//武将攻击范围，应该说不能放在这里，但是为了方便 搬到这了
    public int Round
    {
        get { return round; }
        set { round = value; }
    }

    private string intro;
    public string Intro
    {
        get { return intro; }
        set { intro = value; }
    }

    private string drawer;
    public string Drawer
    {
        get { return drawer; }
        set { drawer = value; }
    }

    public override bool IsTemplate
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// Returns itself, so a template never goes through the GameSystem.HeroTemplates lookup.
    /// </summary>
    public override PlayerCardTemplate HeroTemplate
    {
        get
        {
            return this;
        }
    }
}


public class PlayerCardTemplateCollection : Collection<PlayerCardTemplate>
{
    public PlayerCardTemplateCollection(int _limit) : base(_limit) { }

    public PlayerCardTemplate this[string _code]
    {
        get
        {
            foreach (PlayerCardTemplate item in this)
            {
                if (item.Code == _code)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
