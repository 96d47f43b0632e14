/*
 * PlayerHero adds no members to PlayerCard; PlayerHeroCollection gains lookup by Id and a Clone
 * that returns a PlayerHeroCollection holding the same card objects.
 */
using System;
using System.Linq;

public class PlayerHero : PlayerCard
{

}

public class PlayerHeroCollection : PlayerCardCollection<PlayerHero>
{
    public PlayerHeroCollection(int _limit) : base(_limit) { }

    public PlayerHeroCollection Clone()
    {
        PlayerHeroCollection list = new PlayerHeroCollection(this.Count);

        foreach (PlayerHero j in this)

        {
            list.Add(j);


        }
        return list;
    }
}
