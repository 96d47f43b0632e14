/// <summary>
/// 卡牌技能列表
/// </summary>
public class SkillCollection : Collection<Skill>
{
    public SkillCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// Linear search in enumeration order: the first skill whose Code equals _code by string
    /// equality is returned, else null.
    /// </summary>
    public Skill this[string _code]
    {
        get
        {
            foreach (Skill skill in this)
            {
                if (skill.Code == _code)
                {
                    return skill;
                }
            }
            return null;
        }
    }
}
