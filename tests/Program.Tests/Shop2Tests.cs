/*
 * Checks the VIP information, the VIP prompt when the shard market cannot be refreshed, the
 * first-recharge screen, the action-point restore and selling a hero in the market. Most tests use
 * a single Play. ActionRestoreTests instead starts the host with Start, waits on its log, changes
 * a reply mid-run and ends with Finish, because the claim's answer must differ from the earlier
 * ones. Replies are changed with Reply before they are needed, either as whole literals or by
 * editing one field of a canned file read from Replies.
 */
using System.Linq;
using System.Diagnostics;
using System.IO;
using Xunit;

public class VipTests
{
    [Fact]
    public void TheVipButtonOfTheRechargeScreenShowsTheOwnLevelAndEachLevelsPrivileges()
    {
        using (Game game = new Game())
        {
            // Texture_Right moves to the next VIP level's page, and a "show" is taken before and
            // after it.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_ChongZhi", "wait 2",
                "click Button_Vip ClickFunction", "wait 2", "show", "click Texture_Right", "wait 1", "show");
            Assert.Contains("SOAP VIP_Level_Info(_loginKey=KEY1)", game.ServerLog);
            // The first VIPInfoStage is the player's own level; the last one is the page after
            // Texture_Right.
            string first = shown.Substring(shown.IndexOf("VIPInfoStage"));
            Assert.Contains("Label_CurrentVipLevel: 您还不是VIP", first);
            Assert.Contains("Label_Content: 充值任意金额即可成为VIP1", first);
            string next = shown.Substring(shown.LastIndexOf("VIPInfoStage"));
            Assert.Contains("Label_LeftClick: VIP 0", next);
            // The two privileges are joined by a literal backslash-n in the label text.
            Assert.Contains("Label_Content: 每日可购买行动力2次\\n竞技场挑战次数+2", next);
        }
    }

    [Fact]
    public void ARefreshOfTheShardMarketBelowItsVipLevelShowsTheVipPromptThatLeadsToTheRechargeScreen()
    {
        using (Game game = new Game())
        {
            // the refresh is free from VIP 3 (condition 2); it costs 20 and no refresh is left today
            game.Reply("VIP_Func_Condition.txt", "1,table%3A1%252C0%2C2%252C3");
            game.Reply("Player_Attr_Price.txt", "1,table%3A3%252C10%252C2%252C2%2C5%252C20%252C1%252C3");
            // Button_Sure confirms the paid refresh. With none left the VIP prompt opens, and
            // Btn_VipUpdate on it leads to the recharge screen.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_03_HeiShi", "wait 2",
                "click RefreshBtn", "wait 1", "click Button_Sure", "wait 1", "show", "click Btn_VipUpdate", "wait 2", "show");
            Assert.Contains("SOAP Player_Attr_Price(_loginKey=KEY1, _type=5)", game.ServerLog);
            Assert.Contains("SOAP VIP_Prompt_Info(_loginKey=KEY1, _type=5)", game.ServerLog);
            string prompt = shown.Substring(shown.IndexOf("Window_VIPPrompt"));
            Assert.Contains("Label_Content: 今日次数已用完\\n提升VIP等级可获得更多次数", prompt);
            Assert.Contains("Label_VipDes: [ff0000]VIP3起可免费刷新黑市[-]", prompt);
            // No buy request may be sent, since the refresh was refused.
            Assert.DoesNotContain("Player_Attr_Buy", game.ServerLog);
            // The recharge screen opened from the prompt still shows 200.
            Assert.Contains("Label_Money: 元宝:200", shown.Substring(shown.LastIndexOf("GameRechargeStage")));
        }
    }
}

public class FirstRechargeTests
{
    [Fact]
    public void TheFirstRechargeScreenListsTheDoubledOffersAndShowsItsHero()
    {
        using (Game game = new Game())
        {
            // the player has not made the first recharge yet: its prize is open (Player_Info value 57)
            string[] info = File.ReadAllText(Path.Combine(game.Replies, "Player_Info.txt")).Split(',');
            // The split keeps the reply's first field, so this index is one above the value number
            // in the comment above. Join puts the fields back with the same commas.
            info[58] = "1";
            game.Reply("Player_Info.txt", string.Join(",", info));
            // BigCard is clicked after the first "show" to open the hero's card.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_CaiYun", "wait 3", "show",
                "click BigCard", "wait 1", "show");
            Assert.Contains("SOAP Wealth_Recharge(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=, _cardCodes=80010001)", game.ServerLog);
            string screen = shown.Substring(shown.IndexOf("FirstChargeRewardStage"));
            Assert.Contains("Label_Tips: 首次充值任意金额即可获得该武将", screen);
            Assert.Contains("Label_RechargeContent: 30", screen);
            Assert.Contains("Label_GoldNums: 300", screen);
            Assert.Contains("Label_Beishu: [00ff00]2[-]", screen);
            // Only the part before the BigCard click is searched, and the offers there must show
            // no Texture_State.
            Assert.DoesNotContain("Texture_State", screen.Substring(0, screen.IndexOf("clicked BigCard")));
            Assert.Contains("Label_Name_Edit: 关羽", shown.Substring(shown.LastIndexOf("CardStage")));
        }
    }
}

public class ActionRestoreTests
{
    [Fact]
    public void TheVipPlanLeadsToTheActionRestoreWhichGivesTheActionPoints()
    {
        using (Game game = new Game())
        {
            // Start runs the steps up to the restore screen and returns the running host, so the
            // test can wait and change a reply before Finish runs the rest.
            Process host = game.Start(Game.ToMainCity.Concat(new[] { "click Button_Close", "wait 1", "click Image Button_01_CaiYun", "wait 2", "click Obj_ActionRestore/Button_05_ActionRestore OnClickFucntion", "wait 2" }).ToArray());
            // Logged checks the host log for these requests; the first restore request has
            // _isReceive=0.
            Assert.True(game.Logged("SOAP Wealth_Card(_loginKey=KEY1)"));
            Assert.True(game.Logged("SOAP Wealth_MPRestore(_loginKey=KEY1, _isReceive=0)"));
            // the VIP plan's title, the restore screen and its title ask whether there is a claim: all answered before the claim
            Stopwatch watch = Stopwatch.StartNew();
            while (game.HostLog.Split("Wealth_MPRestore   True").Length < 4 && watch.Elapsed.TotalSeconds < 60) System.Threading.Thread.Sleep(50);
            // what the server answers to the claim: 20 points restored, nothing more to claim
            game.Reply("Wealth_MPRestore.txt", "1,20,0");
            // The loop above waits until three "Wealth_MPRestore   True" lines appear (Split then
            // gives four parts) or 60 seconds pass, and goes on either way. Only then is the
            // claim's reply set, so the claim Finish sends with _isReceive=1 gets the 20-point
            // answer.
            string shown = game.Finish(host, "show", "click Button_Rest OnClickFuntion", "wait 1", "show");
            string screen = shown.Substring(shown.IndexOf("ActionRestoreStage"));
            Assert.Contains("Label_OneTime: 每天12:00-14:00可领取一次行动力", screen);
            Assert.Contains("SOAP Wealth_MPRestore(_loginKey=KEY1, _isReceive=1)", game.ServerLog);
            // The success text is searched only after the Button_Rest click.
            Assert.Contains("Label_Content: 成功领取20点行动力", shown.Substring(shown.IndexOf("clicked Button_Rest")));
        }
    }
}

public class MarketSellTests
{
    /// <summary>
    /// Shared by both sale tests. It opens the market's sell tab, chooses icon0001 in the hero
    /// chooser and confirms, then shows the sell screen, sells, and shows it again.
    /// </summary>
    private static readonly string[] ToSellZhangLiao = { "click Button_Close", "wait 1", "click Image Button_04_Market", "wait 1",
        "click Texture_FrameSell", "wait 2", "click ChooseHeroButton", "wait 2", "click icon0001 OnSelected", "wait 1",
        "click ConfirmButton", "wait 2", "show", "click SellButton", "wait 2", "show" };

    [Fact]
    public void TheSellScreenSellsTheChosenHeroForItsPrice()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToSellZhangLiao);
            // The first MarketSellStage is before the sale, the last after it.
            string chosen = shown.Substring(shown.IndexOf("MarketSellStage"));
            Assert.Contains("NameLabelEdit: 张辽", chosen);
            Assert.Contains("GoldSellLabel: 100", chosen);
            Assert.Contains("SOAP Card_Sell(_loginKey=KEY1, _cards=102)", game.ServerLog);
            string sold = shown.Substring(shown.LastIndexOf("MarketSellStage"));
            // Silver rises by the sale price, 1000 plus 100 giving 1100, and the hero is no longer
            // listed.
            Assert.Contains("GoldLabel: 1100", sold);
            Assert.DoesNotContain("张辽", sold);
        }
    }

    [Fact]
    public void ARefusedSaleShowsTheServersReasonAndKeepsTheSilver()
    {
        using (Game game = new Game())
        {
            // The reply starts with 0 and carries a code and a reason. EscapeDataString
            // percent-encodes the UTF-8 reason, and the screen shows it plain.
            game.Reply("Card_Sell.txt", "0,CARD_IN_GROUP," + System.Uri.EscapeDataString("上阵中的武将不能出售"));
            string shown = game.Play(Game.ToMainCity, ToSellZhangLiao);
            string after = shown.Substring(shown.LastIndexOf("MarketSellStage"));
            Assert.Contains("Label_Content: 上阵中的武将不能出售", after);
            // Silver stays at 1000 and the hero is still listed.
            Assert.Contains("GoldLabel: 1000", after);
            Assert.Contains("NameLabelEdit: 张辽", after);
        }
    }
}
