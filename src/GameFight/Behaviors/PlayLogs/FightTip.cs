/*
 * Holds the data for one skill tip on the fight screen. It ties a team and a card's id, code,
 * name, star and level to the skill's name, note, two name codes and type, all set by the
 * constructor. FightTipCollection finds a tip by Id.
 */
#region using

using UnityEngine;

#endregion

/// <summary>
/// 战斗界面上的技能数据
/// </summary>
public class FightTip : CollectionItem
{
    #region 变量
    public EnumFightTeam Team;
    public string Id;
    public string Code;
    public string Name;
    public string Type;
    public int StarLv;
    public int Level;
    public string Condition;
    public string SkillName;
    public string SkillNote;
    public string SkillNameCode1;
    public string SkillNameCode2;
    public string SkillType;
    /// <summary>
    /// The constructor leaves Index and Ui at their defaults, 0 and null, until they are assigned
    /// elsewhere.
    /// </summary>
    public int Index;
    public GameObject Ui;
    #endregion

    public FightTip(EnumFightTeam _team, string _id,string _code,string _name, string _type, int _starLv, int _level, string _condition, string _skillName, string _skillNote, string _skillNameCode1,string _skillNameCode2,string _skillType)
    {
        this.Team = _team;
        this.Id = _id;
        this.Code = _code;
        this.Name = _name;
        this.Type = _type;
        this.StarLv = _starLv;
        this.Level = _level;
        this.Condition = _condition;
        this.SkillName = _skillName;
        this.SkillNote = _skillNote;
        this.SkillNameCode1 = _skillNameCode1;
        this.SkillNameCode2 = _skillNameCode2;
        this.SkillType = _skillType;
    }
}
public class FightTipCollection : Collection<FightTip>
{
    public FightTipCollection(int _limit)
        : base(_limit)
    {
    }

    /// <summary>
    /// 按ID取得数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public FightTip this[string _id]
    {
        get
        {
            // The first tip with a matching Id wins; the result is null when no tip has the id.
            foreach (FightTip fightTip in this)
            {
                if (fightTip.Id == _id)
                    return fightTip;
            }
            return null;
        }
    }
}
