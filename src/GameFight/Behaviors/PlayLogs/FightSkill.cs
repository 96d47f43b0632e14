/*
 * Describes a card skill by name, intro text, opening level and type, all set together through
 * Init. FightSkillCollection holds these skills and is created with a given limit.
 */
#region using

using System;
using UnityEngine;

#endregion

public class FightSkill : CollectionItem
{
    public string Name;
    public string Intro;
    public int OpenLevel;
    public int Type;

    public void Init(string _name, string _intro, int _openLevel, int _type)
    {
        this.Name = _name;
        this.Intro = _intro;
        this.OpenLevel = _openLevel;
        this.Type = _type;
    }
}

public class FightSkillCollection : Collection<FightSkill>
{
    public FightSkillCollection(int _limit):base(_limit)
    {
    }
}
