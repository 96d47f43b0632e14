/*
 * Holds one side's player data for a fight: identity, level, HP, HP limit and a card collection
 * created with a limit of 10. HP reads never go below 0, and ShowHPfillAmount gives HP as a
 * fraction of the limit.
 */
#region using

using UnityEngine;

#endregion

/// <summary>
/// 战斗通信用队伍数据
/// </summary>
public class FightUnitData
{
    #region 变量
    public string Site;
    public string PlayerId;
    public string NickName;
    public string Face;
    public int Level;
    public int HPLimit;
    private int hp;
    public FightCardCollection Cards = new FightCardCollection(10);
    #endregion

    public int HP
    {
        set { hp = value; }
        get
        {
            // Negative stored values read back as 0, so -50 shows as 0.
            if (hp < 0)
                return 0;
            return hp;
        }
    }
    public float ShowHPfillAmount
    {
        get
        {
            // Divides HP by HPLimit as floats, so 750 of 1000 gives 0.75. An HPLimit of 0 gives
            // infinity, or NaN when HP is also 0.
            return float.Parse(HP.ToString()) / float.Parse(HPLimit.ToString());
        }
    }
    public void InitPlayer(string _site, string _playerId, string _nickname, string _face, int _level, int _hpLimit, int _hp)
    {
        Site = _site;
        PlayerId = _playerId;
        NickName = _nickname;
        Face = _face;
        Level = _level;
        HPLimit = _hpLimit;
        HP = _hp;
    }
}
