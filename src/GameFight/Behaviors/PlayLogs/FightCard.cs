/*
 * Holds one card's fight data, set in a single call to InitCard. That call also records starting
 * HP and attack, which later changes to HP and Attack do not touch. FightCardCollection adds a
 * lookup by Id.
 */
#region using

using UnityEngine;

#endregion

/// <summary>
/// 战斗界面上的卡牌数据
/// </summary>
public class FightCard : CollectionItem
{
    #region 变量

    public string Id;
    public string Code;
    public string Name;
    public string Country;
    public int StarLv;
    public int Level;
    public int HP;
    private int initHP;
    private int initAtk; 
    public string CountryCode;
    /// <summary>
    /// Starts as an empty collection created with a limit of 3. CardSummonCard replaces it with
    /// another card's collection object.
    /// </summary>
    public FightSkillCollection Skills = new FightSkillCollection(3);
    public int Attack;
    public int Order;
    public int WaitRound;
    public bool IsHideHP;
    public bool IsAssist;
    public string Painter;
    public int AdvancedLevel;
    #endregion

    /// <summary>
    /// InitHP and InitAtk keep the values given to InitCard, while HP and Attack are public and can
    /// change afterwards.
    /// </summary>
    public int InitHP
    {
        get { return initHP; }
    }

    public int InitAtk
    {
        get { return initAtk; }
    }

    public void InitCard(string _id, string _code, string _name, string _country, int _starLv, int _level, int _hp, int _attack, int _order, int _waitRound,
        bool _isHideHP, bool _isAssist, string _painter,int _advancedLevel, string _countryCode)
    {
        Id = _id;
        Code = _code;
        Name = _name;
        Country = _country;
        CountryCode =_countryCode ;
        StarLv = _starLv;
        Level = _level;
        HP = _hp;
        initHP = _hp;
        Attack = _attack;
        initAtk = _attack;
        Order = _order;
        WaitRound = _waitRound;
        IsHideHP = _isHideHP;
        IsAssist = _isAssist;
        Painter = _painter;
        AdvancedLevel = _advancedLevel;
    }
}

public class FightCardCollection : Collection<FightCard>
{
    public FightCardCollection(int _limit) : base(_limit)
    {
    }

    /// <summary>
    /// 按ID取得数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public FightCard this[string _id]
    {
        get
        {
            // Linear search that returns the first card with a matching Id, or null when none
            // matches.
            foreach (FightCard fightCard in this)
            {
                if (fightCard.Id == _id)
                    return fightCard;
            }
            return null;
        }
    }

}
