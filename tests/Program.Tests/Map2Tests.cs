/*
 * Drives the game through scripted steps and checks both what it asks the server and what it
 * shows, for the clue hero trial, the star hall, soul snatching, slaves and the free-battle shop.
 * Each test opens its own Game in a using block and may first swap one canned server reply with
 * Reply. It then passes "click", "wait", "type" and "show" steps to Play, which returns the
 * transcript the asserts search. Requests are checked in ServerLog. Screens are checked by cutting
 * the transcript from a stage or window name, so only that part is searched.
 */
using System.IO;
using Xunit;

public class TrialTests
{
    /// <summary>A clue hero under way, which the main city shows when it enters (closed by the first Button_Close).</summary>
    private const string Hero = "1,3,80010001,%E5%85%B3%E7%BE%BD,%E7%BE%8E%E9%AB%AF%E5%85%AC,%E5%BF%A0%E4%B9%89%E6%97%A0%E5%8F%8C%E7%9A%84%E5%90%8D%E5%B0%86,1%2F3,%E5%9C%A8%E7%AC%AC3%E5%85%B3%E6%8E%A2%E7%B4%A2%E5%8F%AF%E5%8F%91%E7%8E%B0%E5%85%B3%E7%BE%BD%E7%9A%84%E7%BA%BF%E7%B4%A2,2,5000,3,20";

    [Fact]
    public void TheMainCityShowsTheClueHeroThatTheServerAnnounces()
    {
        using (Game game = new Game())
        {
            // Reply is called before Play so that the announced hero is already in place when the
            // main city asks for Clue_Info on entry.
            game.Reply("Clue_Info.txt", Hero);
            // Only a "show" step follows the way to the main city, so the transcript holds the
            // screen right after entry, while the hero window is still open.
            string shown = game.Play(Game.ToMainCity, "show");
            Assert.Contains("SOAP Clue_Info(_loginKey=KEY1)", game.ServerLog);
            // If the window name is absent, IndexOf gives -1 and Substring throws
            // ArgumentOutOfRangeException, so a missing window fails the test here rather than at
            // an assert.
            string hero = shown.Substring(shown.IndexOf("Windows_TrailHero"));
            Assert.Contains("CardNameLabel: [FFEE00]关羽", hero);
            Assert.Contains("NickNameLabel: 美髯公", hero);
        }
    }

    [Fact]
    public void TheTrialFromTheMainCityShowsTheHerosClueProgressAndRewardsAndClosesOnSure()
    {
        using (Game game = new Game())
        {
            game.Reply("Clue_Info.txt", Hero);
            // The first Button_Close dismisses the clue hero window that opens on entry, and the
            // second closes the window the other tests close after reaching the main city. The
            // first "show" comes after opening the trial, the second after Button_Sure.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Button_Close", "wait 1", "click Image_Button_01_qiyuan", "wait 2", "show",
                "click Button_Sure", "wait 1", "show");
            Assert.Contains("SOAP Clue_Info(_loginKey=KEY1)", game.ServerLog);
            string trail = shown.Substring(shown.IndexOf("Windows_Trail"));
            // The double backslash matches a literal backslash-n in the transcript, not a line
            // break.
            Assert.Contains("TrailLabel: [FFEE00][线索进度：1/3][-]\\n在第3关探索可发现关羽的线索", trail);
            Assert.Contains("ItemLabel1: 5000", trail);
            Assert.Contains("PromptLabel: 集齐线索即可招募该武将", trail);
            // Only the text after the last Button_Sure click is searched, so the window shown
            // before it does not count. No "Windows_Trail" there also rules out Windows_TrailHero,
            // which starts with the same name.
            Assert.DoesNotContain("Windows_Trail", shown.Substring(shown.LastIndexOf("clicked Button_Sure")));
        }
    }

    [Fact]
    public void ASearchThatFindsAClueShowsItsPrizeThenTheClueAndFightsForIt()
    {
        using (Game game = new Game())
        {
            game.Reply("Clue_Info.txt", Hero);
            // MapWay.To prepends the way to the main city and one Button_Close. The search then
            // gets six seconds before "show", and the steps after it move on from the prize to the
            // clue and its fight.
            string shown = game.Play(MapWay.To("click Button_Close", "wait 1", "click Sprite_Door", "wait 2", "click npc1 EnterFightReady", "wait 2",
                "click Image Button_Search", "wait 6", "show", "click Panel", "wait 2", "click Button_Sure", "wait 3", "show"));
            Assert.Contains("SOAP Map_NPC_Explore(_loginKey=KEY1, _mapId=1, _npcId=1)", game.ServerLog);
            Assert.Contains("Label_Content: [ffc100] x 100[-]", shown);
            Assert.Contains("SOAP Clue_Info(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("SOAP Clue_Battle(_loginKey=KEY1)", game.ServerLog);
            // After cuts from the last FightStage, so the round label is checked on the final
            // fight screen.
            Assert.Contains("Label_Round: 第1回合", MapWay.After(shown, "FightStage"));
        }
    }
}

public class StarHallTests
{
    [Fact]
    public void TheStarHallListsTheFamousHeroesAndCountsThoseOwned()
    {
        using (Game game = new Game())
        {
            // Button_04_MingJiangTang opens the hall, which asks for Card_HallofFame; one "show"
            // then captures the list.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_04_MingJiangTang", "wait 2", "show");
            Assert.Contains("SOAP Card_HallofFame(_loginKey=KEY1)", game.ServerLog);
            string hall = shown.Substring(shown.LastIndexOf("GameStarHallStage"));
            Assert.Contains("Label_Name: [ffc100]董卓", hall);
            Assert.Contains("Label_SkillsName: 技能：暴虐", hall);
            // The expected text has two spaces after the colon, and Contains compares exactly, so
            // the spacing must match.
            Assert.Contains("Label_HerosOwn:  1/3", hall);
            Assert.Contains("Label_StarHallTitle: 名将堂", hall);
        }
    }
}

public class SnatchTests
{
    [Fact]
    public void AMissingSoulPieceOpensTheSnatchListAndTheSnatchFightWinsThePiece()
    {
        using (Game game = new Game())
        {
            // Reads the canned Soul_List reply from the Replies directory so that only one part of
            // it is changed below.
            string souls = File.ReadAllText(Path.Combine(game.Replies, "Soul_List.txt"));
            // The two literals differ only in one digit, 1 to 0, before 70020001. string.Replace
            // returns the text unchanged when the first literal is not found, so in that case the
            // reply would stay as it was.
            game.Reply("Soul_List.txt", souls.Replace("1%2525252C1%2525252C70020001%25252C2%2525252C0%2525252C70020002", "1%2525252C0%2525252C70020001%25252C2%2525252C0%2525252C70020002"));
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Jianghunzhengduo", "wait 2",
                "click Item_SoulMask0", "wait 2", "show", "click SnatchButton", "wait 3", "show");
            // The snatch list is asked for soul group 1, soul 1 and page 0.
            Assert.Contains("SOAP Soul_Fight_List(_loginKey=KEY1, _soulGroupId=1, _soulId=1, _page=0)", game.ServerLog);
            string snatch = shown.Substring(shown.IndexOf("SnatchStage"));
            Assert.Contains("NickLabel: 昵称:刘备", snatch);
            // SnatchButton fights the listed player P3 for the same group and soul.
            Assert.Contains("SOAP Soul_Fight_Battle(_loginKey=KEY1, _targetPlayerId=P3, _soulGroupId=1, _soulId=1)", game.ServerLog);
            // LastIndexOf takes the final fight screen, where the won piece's name is checked.
            string fight = shown.Substring(shown.LastIndexOf("FightStage"));
            Assert.Contains("D_Name: 孙权", fight);
            Assert.Contains("Label_Name: 关羽将魂", fight);
        }
    }
}

public class SlaveTests
{
    [Fact]
    public void MySlavesRefuseToFreeWithoutAChoiceAndFreeTheChosenOne()
    {
        using (Game game = new Game())
        {
            // FreeButton is clicked once with no slave chosen and the prompt is closed with
            // Btn_Sure. Then icon00 is chosen and FreeButton is clicked again.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Weiwoduzun", "wait 2",
                "click SlaveButton", "wait 2", "click FreeButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click icon00", "click FreeButton", "wait 1", "show");
            Assert.Contains("SOAP Enslave_Info(_loginKey=KEY1)", game.ServerLog);
            // The first SlaveStage screen is the one shown after the refused free, with two of
            // five slaves.
            string first = shown.Substring(shown.IndexOf("SlaveStage"));
            Assert.Contains("SlaveCountLabel: 奴隶: 2/5", first);
            Assert.Contains("NickLabel: 昵称:曹操", first);
            Assert.Contains("Label_Content: 请先选择要释放的奴隶", first);
            Assert.Contains("SOAP Enslave_Free(_loginKey=KEY1, _playerId=P3)", game.ServerLog);
            // Regex.Matches finds every occurrence and Assert.Single requires exactly one, so the
            // first click with no choice must send no Enslave_Free.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerLog, "Enslave_Free"));
            // The last SlaveStage screen follows the free: the count drops from 2/5 to 1/5 and one
            // name no longer appears.
            string freed = shown.Substring(shown.LastIndexOf("SlaveStage"));
            Assert.Contains("SlaveCountLabel: 奴隶: 1/5", freed);
            Assert.DoesNotContain("孙权", freed);
            Assert.Contains("Label_Content: 已释放该奴隶", freed);
        }
    }
}

public class FreeBattleTests
{
    [Fact]
    public void TheFreeBattleShopListsItsTokensAndBuysTheChosenOne()
    {
        using (Game game = new Game())
        {
            // The item is chosen with item01 and bought with no wait between the two clicks.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Jianghunzhengduo", "wait 2",
                "click FreeBattleButton", "wait 2", "click item01 Button_OnClick_Item", "click BuyButton", "wait 1", "show");
            Assert.Contains("SOAP Soul_ImmuneWar_List(_loginKey=KEY1)", game.ServerLog);
            string shop = shown.Substring(shown.LastIndexOf("FreeBattleStage"));
            Assert.Contains("Label_Content: 24小时内不被抢夺将魂", shop);
            Assert.Contains("Label_Title: 50元宝", shop);
            // The buy request carries the code of the chosen item.
            Assert.Contains("SOAP Soul_ImmuneWar_Buy(_loginKey=KEY1, _immuneCode=60010002)", game.ServerLog);
            // Label_Content is searched in the last FreeBattleStage part, which holds the purchase
            // result.
            Assert.Contains("Label_Content: 扩充成功", shop);
        }
    }
}
