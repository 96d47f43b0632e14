/*
 * Checks two legion screens reached from the main city, with MyLegionTests.InLegion run on the
 * same Game first. The legion log is reached through Sprite_Juntuan, and the rankings through the
 * guild button and its legion list. Each test plays a single run and checks the printed labels
 * alongside the SOAP requests the server logged, including the _self and _page arguments of the
 * rank requests.
 */
using Xunit;

public class LegionLogTests
{
    [Fact]
    public void TheLogScreenListsTheLegionLogsAndGoesBack()
    {
        using (Game game = new Game())
        {
            // Called before Play like every reply change, so whatever it sets up is in place when
            // the host starts.
            MyLegionTests.InLegion(game);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionLog", "wait 1", "show", "click Button_Return", "wait 1", "show");
            Assert.Contains("SOAP Guild_Group_Log(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("LegionLogStage", shown);
            Assert.Contains("Label_Date: 2026-12-09,20:15:00", shown);
            Assert.Contains("Label_Content: 关羽对攻击强化进行了贡献，贡献100元宝", shown);
            Assert.Contains("Label_Content: 刘备加入了军团", shown);
            // The printed output names each click, so cutting at the last "clicked Button_Return"
            // proves NewMyLegionStage was printed after returning, not before.
            Assert.Contains("NewMyLegionStage", shown.Substring(shown.LastIndexOf("clicked Button_Return")));
        }
    }
}

public class LegionRankingTests
{
    [Fact]
    public void TheGuildTopListsTheLegionsAndTheRankingShowsMemberAndBattleRanks()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // rank, legion logo, legion level, BJ, legion, leader, prestige, leader's head: 桃园/蜀汉军/张飞, 许都/魏武军/曹操, 江东/吴越军/孙权
            game.Reply("Guild_GroupTop.txt", "1,table%3A1%252C1%252C3%252C%2525E6%2525A1%252583%2525E5%25259B%2525AD%252C%2525E8%25259C%252580%2525E6%2525B1%252589%2525E5%252586%25259B%252C%2525E5%2525BC%2525A0%2525E9%2525A3%25259E%252C1500%252C01010003%2C2%252C2%252C2%252C%2525E8%2525AE%2525B8%2525E9%252583%2525BD%252C%2525E9%2525AD%25258F%2525E6%2525AD%2525A6%2525E5%252586%25259B%252C%2525E6%25259B%2525B9%2525E6%252593%25258D%252C1200%252C01010004%2C5%252C3%252C1%252C%2525E6%2525B1%25259F%2525E4%2525B8%25259C%252C%2525E5%252590%2525B4%2525E8%2525B6%25258A%2525E5%252586%25259B%252C%2525E5%2525AD%252599%2525E6%25259D%252583%252C800%252C01010005");
            // One run passes the guild top list, the member ranking, the battle ranking and the
            // own battle rank, then returns twice. A show after each step puts every screen's
            // labels into the output.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_juntuan", "wait 1", "show",
                "click EnterLegionButton", "wait 1", "click MyLegionButton", "wait 1", "click MemberRankingButton", "wait 1", "show",
                "click GroupBattleRankingButton", "wait 1", "show", "click MyRankingButton", "wait 1",
                "click ReturnButton", "wait 1", "click ReturnButton", "wait 1", "show");
            Assert.Contains("SOAP Guild_GroupTop(_loginKey=KEY1, _page=0)", game.ServerLog);
            // These labels come from different rows of the reply above: the first row's BJ, the
            // second's legion and the third's leader. So all three rows must be printed.
            Assert.Contains("BJNameLabel: 主播：桃园", shown);
            Assert.Contains("LegionNameLabel: 军团：魏武军", shown);
            Assert.Contains("LegionMasterNameLabel: 军团长：孙权", shown);
            Assert.Contains("LegionPrestigeLabel: 声望:1500", shown);
            // The third row's rank field is 5, not 3, so the screen must print the rank as sent
            // rather than the row position.
            Assert.Contains("RankLabel: 5", shown);
            Assert.Contains("SOAP Guild_Group_Member_Rank(_loginKey=KEY1, _self=0, _page=0)", game.ServerLog);
            Assert.Contains("LegionMemberRankingButton: 成员排行", shown);
            Assert.Contains("GroupBattleRankingButton: 军团战排行", shown);
            Assert.Contains("PlayerNameLabel: 昵称：张飞", shown);
            Assert.Contains("PrestigeLabel: 贡献：1500", shown);
            Assert.Contains("PostLabel: 职位：副团长", shown);
            Assert.Contains("SOAP Guild_Group_Battle_Rank(_loginKey=KEY1, _self=0, _page=0)", game.ServerLog);
            Assert.Contains("PrestigeLabel: 贡献：3600", shown);
            // MyRankingButton asks with _self=1, after GroupBattleRankingButton's list request
            // with _self=0.
            Assert.Contains("SOAP Guild_Group_Battle_Rank(_loginKey=KEY1, _self=1, _page=0)", game.ServerLog);
            Assert.Contains("LegionTecButton: 军团科技", shown);
        }
    }
}
