/*
 * Tests three hero screens of the main city: the soul hall with its merge, the nature house, and
 * the sacrifice hall. Level21 raises the player's level in the copied Player_Info reply before the
 * host starts. The merge test uses Start so the host keeps running while the test waits in the
 * host log for the first merge answer. It then rewrites the Soul_List and Soul_Merge replies
 * before Finish types the rest. The other tests run in a single Play and check printed labels and
 * logged SOAP calls.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Common start for every test here: ToMainCity plus closing the popup. Concat builds a new
    /// array, so ToMainCity is not changed.
    /// </summary>
    private static readonly string[] ToCity = Game.ToMainCity.Concat(new[] { "click Button_Close", "wait 1" }).ToArray();

    /// <summary>The hero soul hall opens at level 17 and the nature house at 21: the player is made level 21.</summary>
    private static void Level21(Game game)
    {
        // Reads the Game's copied reply, not the build output, so earlier Reply calls on this Game
        // are kept.
        string info = File.ReadAllText(Path.Combine(game.Replies, "Player_Info.txt"));
        // Only the number after the encoded name changes, from 5 to 21. If that exact text is
        // absent, the reply is written back unchanged.
        game.Reply("Player_Info.txt", info.Replace("1,%E5%BC%A0%E9%A3%9E,5,", "1,%E5%BC%A0%E9%A3%9E,21,"));
    }

    [Fact]
    public void AHeroSoulNotAllGatheredIsRefusedAndAGatheredOneStartsItsMerge()
    {
        using (Game game = new Game())
        {
            Level21(game);
            game.Reply("Card_Info.txt", "1,table%3A80010001%252C1000%252C200%252C3%252C%252C%252Ctable%25253A%252Ctable%25253A");
            game.Reply("Soul_Merge.txt", "0,Soul.NotFull,%E5%B0%86%E9%AD%82%E5%B0%9A%E6%9C%AA%E9%9B%86%E9%BD%90%EF%BC%8C%E4%B8%8D%E8%83%BD%E5%90%88%E6%88%90");
            // The host stays running here, and Finish later types the remaining lines and quit.
            Process host = game.Start(ToCity.Concat(new[] { "click Sprite_Jianghunzhengduo", "wait 2", "click CombineButton", "wait 1", "show" }).ToArray());
            Stopwatch watch = Stopwatch.StartNew();
            while (!game.HostLog.Contains("Soul_Merge   False") && watch.Elapsed.TotalSeconds < 60) System.Threading.Thread.Sleep(50);
            // the server merges the gathered souls: 张辽's merge ends 30 minutes after the server time
            string souls = File.ReadAllText(Path.Combine(game.Replies, "Soul_List.txt"));
            // Only the fourth field of the 80020001 entry changes, from 0 to a nonzero value.
            game.Reply("Soul_List.txt", souls.Replace("80020001%252C0%252C3%252C0%252C", "80020001%252C0%252C3%252C1765401800000%252C"));
            game.Reply("Soul_Merge.txt", "1");
            string shown = game.Finish(host, "click Btn_Sure", "wait 1", "click 01_2_80020001", "wait 1", "click CombineButton", "wait 2", "show");
            Assert.Contains("00_1_80010001: 关羽", shown);
            Assert.Contains("ChangeRemainLabel: 2/3", shown);
            Assert.Contains("Label: 将魂B\\n首领掉落", shown);
            Assert.Contains("Label_Content: 将魂尚未集齐，不能合成", shown);
            Assert.Contains("SOAP Soul_Merge(_loginKey=KEY1, _soulGroupId=1)", game.ServerLog);
            // The refused merge sends soul group 1; the one after clicking 01_2_80020001 sends
            // group 2.
            Assert.Contains("SOAP Soul_Merge(_loginKey=KEY1, _soulGroupId=2)", game.ServerLog);
            string merging = shown.Substring(shown.LastIndexOf("HeroSoulStage"));
            Assert.Contains("Label_CardName: 张辽", merging);
            // The seconds are left open because time passes between the server's clock and the
            // final show. Minute 29 holds only while that gap stays under a minute.
            Assert.Matches("CombineTimeLabel: 00:29:[0-5][0-9]", merging);
        }
    }

    [Fact]
    public void NatureRefusesToCollectNothingThenPraysAndCollects()
    {
        using (Game game = new Game())
        {
            Level21(game);
            string shown = game.Play(ToCity, "click Sprite_Tianjiyuan", "wait 2", "click GiveButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click GivenButton", "wait 1", "click GiveButton", "wait 1", "show");
            Assert.Contains("Label_Content: 还没有可收取的天机", shown);
            Assert.Contains("SOAP Card_Scrap(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("SOAP Card_Scrap_Make(_loginKey=KEY1)", game.ServerLog);
            // The first GiveButton, before GivenButton, is refused. This then requires exactly one
            // Card_Scrap_Process request across the whole log.
            Assert.Single(Regex.Matches(game.ServerLog, "SOAP Card_Scrap_Process"));
            Assert.Contains("Label: 寒冰之魄", shown);
            Assert.Contains("coin: 1200", shown);
            Assert.Contains("getCoin: 300", shown);
            Assert.Contains("item1: 寒冰之魄  x1", shown);
            Assert.Contains("item2: 初级天机残片  x2", shown);
        }
    }

    [Fact]
    public void SacrificeAsksForAHeroThenSacrificesTheChosenOne()
    {
        using (Game game = new Game())
        {
            game.Reply("Shard_List.txt", "1,table%3A,0,50");
            // SacrificeBtn is pressed twice before any hero is chosen, and the second press gives
            // the choose-a-hero message. Only after card0001 is selected do SacrificeBtn and OkBtn
            // lead to Shard_Sacrifice.
            string shown = game.Play(ToCity, "click Sprite_Yinglindian", "wait 2", "click SacrificeBtn", "wait 2", "click SacrificeBtn", "wait 1", "show",
                "click Btn_Sure", "wait 1", "click card0001 OnSelected", "wait 1", "click SacrificeBtn", "wait 1", "show", "click OkBtn", "wait 3", "show");
            Assert.Contains("Label_Content: 请选择要献祭的武将", shown);
            Assert.Contains("Window_SacrificeConfirm", shown);
            Assert.Contains("SOAP Shard_Sacrifice(_loginKey=KEY1, _cardIds=102)", game.ServerLog);
            // The last SacrificeStage print is the list after the sacrifice.
            string after = shown.Substring(shown.LastIndexOf("SacrificeStage"));
            Assert.Contains("Label_Name: 关羽", after);
            Assert.DoesNotContain("Label_Name: 张辽", after);
            Assert.Contains("Label_SoulGet: 20", after);
            Assert.Contains("Label_GoldGet: 3000", after);
        }
    }
}
