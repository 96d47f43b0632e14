/*
 * Checks the legion tech, worship, contribution and upgrade screens, plus the daily worship
 * reached from the main city. The legion tests enter a legion with MyLegionTests.InLegion, and
 * several of them follow the shared ToLegionTech steps. A test may override one canned reply with
 * Reply before it plays. Each then compares the shown transcript and the SOAP calls in the server
 * log. The refusal and top-level cases swap in a reply and check either that no request was sent
 * or that a different panel shows.
 */
using Xunit;

public class LegionWorshipTests
{
    /// <summary>
    /// Shared opening steps. Each test appends its own steps with Concat and ToArray, because Play
    /// takes a single string array.
    /// </summary>
    private static readonly string[] ToLegionTech = { "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1", "click ButtonLegionTech", "wait 1" };

    [Fact]
    public void TheLegionWorshipShowsItsCountsAndWorshipsWithGold()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // Item_Gold is picked before the second Btn_Worship, so the worship goes out with
            // _type=1 and an empty _code.
            string shown = game.Play(Game.ToMainCity, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToLegionTech, new[] {
                "click Btn_Worship", "wait 1", "show", "click Item_Gold", "click Btn_Worship", "wait 0.5", "show" })));
            Assert.Contains("SOAP Guild_Group_WorshipInfo(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_WorshipNums: 军团膜拜次数: [ffc100]5/30", shown);
            Assert.Contains("Label_FreeNum: 免费剩余次数：2", shown);
            Assert.Contains("Label_GoldEachTimeCostNum: 每次花费：20元宝", shown);
            Assert.Contains("Label_RightName: [ffc100]元宝膜拜", shown);
            Assert.Contains("SOAP Guild_Group_Worship(_loginKey=KEY1, _type=1, _code=)", game.ServerLog);
            Assert.Contains("Label_GainCoinNum: [ffc100]500", shown);
            Assert.Contains("Label_GainContributionNum: [ffc100]10", shown);
        }
    }

    [Fact]
    public void TheLegionWorshipRefusesWhenTheLegionHasWorshippedItsFill()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // With this reply the client refuses to worship. The assert below shows the refusal
            // happens before any request, since the log holds no Guild_Group_Worship call.
            game.Reply("Guild_Group_WorshipInfo.txt", "1,20,10,20,10,2,0,200,20");
            string shown = game.Play(Game.ToMainCity, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToLegionTech, new[] {
                "click Btn_Worship", "wait 1", "click Btn_Worship", "wait 1", "show" })));
            Assert.Contains("Label_Content: 今日军团膜拜次数已满,无法膜拜", shown);
            Assert.DoesNotContain("SOAP Guild_Group_Worship(", game.ServerLog);
        }
    }

    [Fact]
    public void TheDailyWorshipFromTheMainCityShowsItsPrizes()
    {
        using (Game game = new Game())
        {
            // This test needs no legion, because the daily worship is opened from the main city's
            // own button.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_02_Baisheng", "wait 1", "show",
                "click Btn_Worship", "wait 0.5", "show");
            Assert.Contains("Label_Times: 今日剩余祭拜次数：3/5", shown);
            Assert.Contains("Label_Cost: 每次祭拜花费10元宝", shown);
            Assert.Contains("Label_SelfCoin: 5000", shown);
            Assert.Contains("SOAP Worship_Action(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Item_WorshipGetPrize", shown);
            Assert.Contains("Label_Num: 1000", shown);
            Assert.Contains("Label_Num: 5", shown);
        }
    }

    [Fact]
    public void TheTechScreenListsTheTechsAsksForAChoiceAndAMemberContributesToTheChosenTech()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // Fields 11 and 12 after the leading value are set to 320 and 45, which must come back
            // as MyPrestige and MyContribution.
            string[] my = System.IO.File.ReadAllText(System.IO.Path.Combine(game.Replies, "Guild_Group_My.txt")).Trim().Split(',');
            my[1 + 11] = "320";
            my[1 + 12] = "45";
            game.Reply("Guild_Group_My.txt", string.Join(",", my));
            // Contributing with no tech chosen shows the choose-first message, and Btn_Sure
            // dismisses it. The second tech item is then chosen and the contribution window opens
            // for it. Item_SmallGold is picked before contributing.
            string shown = game.Play(Game.ToMainCity, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToLegionTech, new[] {
                "show", "click Btn_Contribution", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click ListItem_LegionTech2 Button_OnClick_Item", "click Btn_Contribution", "wait 1", "show",
                "click Item_SmallGold", "wait 0.5", "show", "click Btn_Contribute", "wait 1", "show" })));
            Assert.Contains("SOAP Guild_Group_Tech(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_MyPrestige: 320", shown);
            Assert.Contains("Label_MyContribution: 45", shown);
            Assert.Contains("Label_ContributionDes: 勾选科技后点击贡献，可为军团科技捐献", shown);
            Assert.Contains("Label_Name: [ffc100]军团仓库", shown);
            Assert.Contains("Label_Name: [ffc100]攻击强化", shown);
            Assert.Contains("Label_Process: 150/300", shown);
            Assert.Contains("Label_TechLeftCount: 今日军团贡献次数:3/10", shown);
            Assert.Contains("Label_Dummy: 科技等级:", shown);
            Assert.Contains("Label_Content: 请先选择要贡献的科技", shown);
            Assert.Contains("Window_LegionContribution", shown);
            // The chosen second item carries tech code 43013001, and the same code goes out in
            // both the info request and the contribute request.
            Assert.Contains("SOAP Guild_Group_ContribuitionInfo(_loginKey=KEY1, _techCode=43013001)", game.ServerLog);
            Assert.Contains("Label_CoinNum: 1000", shown);
            Assert.Contains("Label_CostSum: 1000", shown);
            Assert.Contains("Label_CostSum: 20", shown);
            Assert.Contains("Label_GainPrestige: 15", shown);
            // Picking Item_SmallGold leads to _type=1 in the contribute request.
            Assert.Contains("SOAP Guild_Group_Contribute(_loginKey=KEY1, _techCode=43013001, _type=1)", game.ServerLog);
            Assert.Contains("Label_Content: 贡献成功", shown);
        }
    }

    [Fact]
    public void TheLeaderUpgradesTheLegion()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionUpgrade", "wait 1", "show", "click UpgradeButton", "wait 1");
            Assert.Contains("SOAP Guild_Group_UpgradeInfo(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("CurrentLvLabel: 当前等级：3", shown);
            Assert.Contains("AfterLvLabel: [fee187]军团等级：[-][00ff00]4[-]", shown);
            Assert.Contains("AfterMaxMemberLabel: [fee187]成员上限：[-][00ff00]35[-]", shown);
            Assert.Contains("PrestigeDemandLabel: 2000", shown);
            Assert.Contains("UpgradeButton: 升级", shown);
            // Below the top level the regular upgrade panel shows, and FinalPanel must not appear.
            Assert.DoesNotContain("FinalPanel", shown);
            Assert.Contains("SOAP Guild_Group_Upgrade(_loginKey=KEY1)", game.ServerLog);
        }
    }

    [Fact]
    public void ALegionAtTheTopLevelShowsItsFinalPanel()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // With this reply the screen must show level 10 and the top-level message instead of
            // the regular current-level label.
            game.Reply("Guild_Group_UpgradeInfo.txt", "1,1,1,10,10,9000,0,50,50,0");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionUpgrade", "wait 1", "show");
            Assert.Contains("FinalLvLabel: [fee187]当前等级：[-]10", shown);
            Assert.Contains("FinalDummyLabel: 军团已达到最高等级", shown);
            Assert.Contains("LegionNameLabel: 蜀汉军", shown);
            Assert.DoesNotContain("CurrentLvLabel", shown);
        }
    }
}
