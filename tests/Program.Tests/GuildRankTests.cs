/*
 * Covers the ranking screens reached from the main city through the guild button, its legion list
 * and the ranking button. GuildRanks.Way builds that shared way and also writes the Guild_GroupTop
 * reply. Because each test calls Way as the first argument of Play, the reply is written before
 * the host starts. Tests switch between the fans, legion and legion battle tabs, open the own-rank
 * views, and check the printed labels and the _self and _page arguments the server logged. Where
 * one run passes several stages, the printed text is cut at a stage name so later checks apply
 * only from there on.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Static and stateless; Way writes into whichever Game it is given, so each test changes only its
/// own reply folder.
/// </summary>
internal static class GuildRanks
{
    /// <summary>From the main city: the BJ guild button, its legion list, and the list's ranking button (the legion ranking).</summary>
    internal static string[] Way(Game game)
    {
        // Runs while Play's arguments are evaluated, so this overwrite is on disk before the host
        // process starts.
        game.Reply("Guild_GroupTop.txt", "1,table%3A");
        // Concat and ToArray build a new array on each call, leaving the shared static ToMainCity
        // unchanged.
        return Game.ToMainCity.Concat(new[] { "click Button_Close", "wait 1", "click Image Button_juntuan", "wait 1",
            "click EnterLegionButton", "wait 1", "click LegionRankButton", "wait 1" }).ToArray();
    }
}

public class GuildFansRankTests
{
    [Fact]
    public void TheFansTabListsThePlayersAndMyRankAsksForOnlyMine()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(GuildRanks.Way(game), "click Sprite_Fan", "wait 1", "show",
                "click Button_MyRank", "wait 1", "show", "click Button_Back", "wait 1", "show");
            // The full fans list is requested with _self=0 and the Button_MyRank view with
            // _self=1, both at page 0.
            Assert.Contains("SOAP Guild_MemberRank(_loginKey=KEY1, _self=0, _page=0)", game.ServerLog);
            Assert.Contains("SOAP Guild_MemberRank(_loginKey=KEY1, _self=1, _page=0)", game.ServerLog);
            // Cutting at the first GuildFansRankStage keeps these checks off the legion ranking
            // screen that Way lands on.
            string fans = shown.Substring(shown.IndexOf("GuildFansRankStage"));
            Assert.Contains("Label_FansRank: 粉丝排行", fans);
            Assert.Contains("Label_Name: [ffc100]关羽", fans);
            Assert.Contains("Label_Lev: 等级:30", fans);
            Assert.Contains("Label_FightPower: 战力:52000", fans);
            Assert.Contains("Label_RankNumber: 5", fans);
            // From the first GuildMyFanRankStage on, finding GuildFansRankStage again shows that
            // Button_Back returned to the fans tab.
            string mine = shown.Substring(shown.IndexOf("GuildMyFanRankStage"));
            Assert.Contains("Label_Name: [ffc100]张飞", mine);
            Assert.Contains("GuildFansRankStage", mine);
        }
    }

    [Fact]
    public void AFansHeadOpensThePlayersInfo()
    {
        using (Game game = new Game())
        {
            // The click names a path inside the first fans list item and raises its icon's
            // OnSelected event.
            string shown = game.Play(GuildRanks.Way(game), "click Sprite_Fan", "wait 1",
                "click ListItem_GuildFansRank1/Anchor/IconItem OnSelected", "wait 1", "show");
            Assert.Contains("SOAP Friend_Info(_playerId=P2)", game.ServerLog);
            // LastIndexOf takes the latest UnionInfoStage print, the one made after the icon was
            // selected.
            string info = shown.Substring(shown.LastIndexOf("UnionInfoStage"));
            Assert.Contains("Label_Code: P2", info);
        }
    }
}

public class GuildLegionRankTests
{
    [Fact]
    public void TheLegionRankingListsTheLegionsAndMyLegionNeedsALegion()
    {
        using (Game game = new Game())
        {
            // With no InLegion call, Button_MyLegion ends in the not-in-a-legion message, and the
            // run must send no _self=1 request.
            string shown = game.Play(GuildRanks.Way(game), "show", "click Button_MyLegion", "wait 1", "show");
            Assert.Contains("SOAP Guild_GroupRank(_loginKey=KEY1, _self=0, _page=0)", game.ServerLog);
            Assert.Contains("Label_LegionRank: 军团排行", shown);
            Assert.Contains("Label_Name: 蜀汉军", shown);
            Assert.Contains("Label_Prestige: 声望:1200", shown);
            Assert.Contains("Label_Head: 军团长:刘备", shown);
            Assert.Contains("Label_Lev: 军团等级:3", shown);
            Assert.Contains("Label_BjName: [ffc100]桃园", shown);
            Assert.Contains("Label_RankNumber: 4", shown);
            Assert.Contains("Label_Content: 您还没有加入军团", shown);
            Assert.DoesNotContain("_self=1", game.ServerLog);
        }
    }

    [Fact]
    public void AMemberSeesTheRankingOfHisLegion()
    {
        using (Game game = new Game())
        {
            // Compared with the test above, only this call is added, and the My legion request is
            // then sent with _self=1.
            MyLegionTests.InLegion(game);
            string shown = game.Play(GuildRanks.Way(game), "click Button_MyLegion", "wait 1", "show");
            Assert.Contains("SOAP Guild_GroupRank(_loginKey=KEY1, _self=1, _page=0)", game.ServerLog);
            // LastIndexOf keeps the checks on the last printed own-legion screen, which must
            // contain the Grid_My grid.
            string mine = shown.Substring(shown.LastIndexOf("GuildMyLegionRankStage"));
            Assert.Contains("Grid_My", mine);
            Assert.Contains("Label_Name: 蜀汉军", mine);
        }
    }
}

public class GuildBattleRankTests
{
    [Fact]
    public void TheBattleTabListsTheLegionsByBattleAndMyLegionShowsItUnranked()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // The two entries are split by the outer %2C. The second starts with -1 where the
            // first starts with 1, and the own-legion view of this run must print 未上榜 as its rank.
            game.Reply("BJ_Guild_Group_Battle_Rank.txt", "1,table%3A1%252C43012022%252C%2525E9%2525AD%25258F%2525E6%2525AD%2525A6%2525E5%252586%25259B%252C11%252C%2525E6%25259B%2525B9%2525E6%252593%25258D%252C2%252CG2%2C-1%252C43012021%252C%2525E8%25259C%252580%2525E6%2525B1%252589%2525E5%252586%25259B%252C0%252C%2525E5%252588%252598%2525E5%2525A4%252587%252C3%252CG1");
            string shown = game.Play(GuildRanks.Way(game), "click Sprite_LegionBattle", "wait 1", "show",
                "click Button_MyLegion", "wait 1", "show", "click Button_Back", "wait 1", "click Sprite_Legion", "wait 1", "show");
            Assert.Contains("SOAP BJ_Guild_Group_Battle_Rank(_loginKey=KEY1, _self=0, _page=0)", game.ServerLog);
            Assert.Contains("SOAP BJ_Guild_Group_Battle_Rank(_loginKey=KEY1, _self=1, _page=0)", game.ServerLog);
            string battle = shown.Substring(shown.IndexOf("GuildBattleLegionStage"));
            Assert.Contains("Label_LegionBattle: 军团战排行", battle);
            Assert.Contains("Label_Name: [ffc100]魏武军", battle);
            Assert.Contains("Label_Prestige: 声望:11", battle);
            string mine = shown.Substring(shown.IndexOf("GuildMyBattleLegionRankStage"));
            Assert.Contains("Label_RankNumber: 未上榜", mine);
            Assert.Contains("Label_Name: [ffc100]蜀汉军", mine);
            // Each cut moves further on: legions starts at the last legion stage within mine,
            // which is reached after Button_Back and Sprite_Legion.
            string legions = mine.Substring(mine.LastIndexOf("GuildLegionRankStage"));
            Assert.Contains("Label_BjName: [ffc100]桃园", legions);
        }
    }
}
