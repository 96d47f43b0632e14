/*
 * Checks hero and kit strengthening and hero evolution against the server calls they send and the
 * labels they show. The helpers build reply text in the nested escaped table form that the replies
 * use. Esc percent-escapes a string, and Table applies it per cell, per row and to the whole
 * value. Hero fills a 20-field row from fixed values plus the ones a test varies. One test
 * replaces Card_My during the run, so the card list refreshed after the upgrade differs from the
 * one used for choosing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class StrengthTests
{
    private static readonly string[] ToStrengthen = { "click Button_Close", "wait 1", "click Sprite_Qianghua", "wait 1" };

    private static string Esc(string text)
    {
        // EscapeDataString escapes everything outside the unreserved characters: a comma becomes
        // %2C and non-ASCII text becomes UTF-8 percent bytes.
        return Uri.EscapeDataString(text);
    }

    /// <summary>A QwString table value: each row's cells escaped and joined, the rows escaped and joined.</summary>
    private static string Table(params string[][] rows)
    {
        // Three levels of escaping. A comma inside a cell ends as %25252C, one between cells as
        // %252C and one between rows as %2C. For example, cells "a,b" and "c" give
        // "table%3Aa%25252Cb%252Cc".
        return Esc("table:" + string.Join(",", rows.Select(row => Esc(string.Join(",", row.Select(Esc))))));
    }

    /// <summary>A hero row of Card_My (attributes a..t).</summary>
    private static string[] Hero(string id, string level, string hp, string attack, string exp, string star, string canEvolve)
    {
        // The caller's values go to positions 0, 2, 3, 4, 5, 11 and 18 of the 20. Every other
        // field is the same for all rows.
        return new[] { id, "80010001", level, hp, attack, exp, "100", "900", "10", "1.0", "蜀", star, "关羽", "3", "200", "1", "0", "2", canEvolve, "1" };
    }

    [Fact]
    public void AHeroStrengthenedWithAnotherGoesUpALevel()
    {
        using (Game game = new Game())
        {
            // Start rather than Play, so that Card_My can be replaced after Card_Upgrade_Info is
            // logged and before the strengthen click.
            Process host = game.Start(Game.ToMainCity.Concat(ToStrengthen).Concat(new[] {
                "click Texture_FrameHeroStrengthen", "wait 2", "click ChooseWordSprite", "wait 2", "click OrderButton", "wait 1", "click Attack2Button", "wait 1", "show",
                "click icon0001 OnSelected", "wait 1", "click ConfirmButton", "wait 2",
                "click ChooseMaterialWordSprite", "wait 2", "click icon0000 OnSelected", "wait 1", "click ConfirmButton", "wait 2", "show" }).ToArray());
            Assert.True(game.Logged("Card_Upgrade_Info"));
            // The refreshed row for 101 has level 6 and exp 20, the values the change stage is
            // expected to show next to the old level 5.
            game.Reply("Card_My.txt", "1," + Table(Hero("101", "6", "1300", "280", "20", "3", "0")));
            string shown = game.Finish(host, "click StrengthButton", "wait 3", "show");
            string sorted = shown.Substring(shown.IndexOf("StrengthHeroStage"));
            // The attack sort chosen above must list the first name ahead of the second.
            Assert.True(sorted.IndexOf("Label_Name: 张辽") < sorted.IndexOf("Label_Name: 关羽"));
            string chosen = shown.Substring(shown.IndexOf("clicked ChooseMaterialWordSprite"));
            Assert.Contains("CardCountLabel: 1", chosen);
            Assert.Contains("ConsumeGoldLabel: 10", chosen);
            Assert.Contains("SOAP Card_Upgrade(_loginKey=KEY1, _card=101, _foods=102, _noviceMode=0)", game.ServerLog);
            // The refresh asks Card_My only for the upgraded card 101, with an empty code list.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=101, _cardCodes=)", game.ServerLog);
            // LastIndexOf picks the change stage shown after the strengthen click, not an earlier
            // one.
            string changed = shown.Substring(shown.LastIndexOf("ChangeStage"));
            Assert.Contains("Lv1Label: 5", changed);
            Assert.Contains("Lv2Label: [55ff19]6", changed);
            Assert.Contains("ExpShowLabel: 20/100", changed);
        }
    }

    [Fact]
    public void AKitStrengthenedWithAnotherKitSendsBoth()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity.Concat(ToStrengthen).Concat(new[] {
                "click Texture_FrameKitStengthen", "wait 2", "click ChooseWordSprite", "wait 2", "click icon0000 OnSelected", "wait 1", "click ConfirmButton", "wait 2",
                "click ChooseMaterialWordSprite", "wait 2", "click icon0000 OnSelected", "wait 1", "click ConfirmButton", "wait 2", "show",
                "click StrengthButton", "wait 3", "show" }).ToArray());
            string chosen = shown.Substring(shown.IndexOf("StrengthStage"));
            Assert.Contains("Label_Name: 青龙偃月刀", chosen);
            Assert.Contains("Label_Name: 倚天剑", chosen);
            Assert.Contains("SOAP Card_Upgrade(_loginKey=KEY1, _card=201, _foods=202, _noviceMode=0)", game.ServerLog);
            Assert.Contains("ChangeStage", shown.Substring(shown.LastIndexOf("clicked StrengthButton")));
        }
    }

    [Fact]
    public void StrengtheningWithNoHeroChosenAsksForOne()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity.Concat(ToStrengthen).Concat(new[] {
                "click Texture_FrameHeroStrengthen", "wait 2", "click StrengthButton", "wait 1", "show" }).ToArray());
            Assert.Contains("Label_Content: 请先选择要强化的武将", shown);
            // The prompt stands in for the call: with no hero chosen, no upgrade is sent.
            Assert.DoesNotContain("SOAP Card_Upgrade(", game.ServerLog);
        }
    }

    [Fact]
    public void AHeroPreviewedAndEvolvedWithItsTwinShowsTheGain()
    {
        using (Game game = new Game())
        {
            string cards = File.ReadAllText(Path.Combine(game.Replies, "Card_My.txt"));
            // Appends two rows to the existing table. Each row is escaped twice, as Table does at
            // row and outer level, and the leading %2C is the escaped row separator. 103 has the
            // evolve flag set and 104 does not.
            game.Reply("Card_My.txt", cards + "%2C" + Esc(Esc(string.Join(",", Hero("103", "10", "1800", "400", "0", "4", "1").Select(Esc))))
                + "%2C" + Esc(Esc(string.Join(",", Hero("104", "10", "1700", "380", "0", "4", "0").Select(Esc)))));
            string shown = game.Play(Game.ToMainCity.Concat(ToStrengthen).Concat(new[] {
                "click Texture_FrameHeroUpdate", "wait 2", "click LeftCardArea", "wait 2", "click icon0000 OnSelected", "wait 1",
                "click ConfirmButton", "wait 2", "show", "click Button_Preview", "wait 2", "show", "click Button_Update", "wait 3", "show" }).ToArray());
            Assert.Contains("Label_CostCoin: 300", shown);
            Assert.Contains("SOAP Card_Evolve_Preview(_loginKey=KEY1, _cardId=103)", game.ServerLog);
            Assert.Contains("Label_LevChangeAfter: [ffea00]11", shown);
            Assert.Contains("Label_OneDes: [ffea00]天赋一：攻击+10%", shown);
            // Only 103 is chosen in the steps, yet the call sends 104 as food, so the game pairs
            // the twin itself.
            Assert.Contains("SOAP Card_Evolve(_loginKey=KEY1, _cardId=103, _foodId=104)", game.ServerLog);
            // Checks only the success window shown last.
            string evolved = shown.Substring(shown.LastIndexOf("Window_EvolveSucess"));
            Assert.Contains("Label_ForcesAfter: [ffea00]2000", evolved);
            Assert.Contains("Label_EvolveNumsDes: 进化成功，关羽获得天赋：攻击+10%", evolved);
        }
    }
}
