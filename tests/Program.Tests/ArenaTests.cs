/*
 * Drives the arena screens from the main city through scripted clicks and waits, then checks the
 * dumped screens and the server log. Each test first gives Reply the answers it depends on. It
 * then reads the text that Play returns, cutting it at a stage name so that an assertion looks at
 * only one screen's dump.
 */
using Xunit;

public class ArenaTests
{
    // The fight that a challenge opens: the two players and the attacker's win (GameFight's IP and E rows).
    private const string SlaveFight = "1,1,20,50,0,300,1500,10,500,20,20,table%3AIP%252CA%252CP1%252C%2525E5%2525BC%2525A0%2525E9%2525A3%25259E%252C01000001%252C10%252C500%252C500%252C%2CIP%252CD%252CP3%252C%2525E5%2525AD%252599%2525E6%25259D%252583%252C80020001%252C15%252C600%252C600%252C09000001%2CE%252CP1,10";

    /// <summary>
    /// The price answer "1,20" is a success carrying 20, which the confirm prompt repeats as 20
    /// yuanbao. After Button_Sure, the Player_ClearCD call with _cdType=1 is expected and the
    /// cooldown label reads 00:00. The challenge then goes to P3, and the last FightStage dump must
    /// name that rival as the defender.
    /// </summary>
    [Fact]
    public void TheArenaListsItsRivalsClearsTheCooldownForMoneyAndChallengesTheFirst()
    {
        using (Game game = new Game())
        {
            game.Reply("Player_ClearCD_Price.txt", "1,20");
            game.Reply("Player_ClearCD.txt", "1");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Fight", "wait 2",
                "click TimerButton", "wait 1", "show", "click Button_Sure", "wait 1", "show", "click BattleButton", "wait 2", "show");
            Assert.Contains("SOAP Rank_List(_loginKey=KEY1, _index=-1)", game.ServerLog);
            Assert.Contains("NickLabel: 昵称:孙权", shown);
            Assert.Contains("Label_Content: 是否花费20元宝清除挑战冷却时间？", shown);
            Assert.Contains("SOAP Player_ClearCD(_loginKey=KEY1, _cdType=1)", game.ServerLog);
            Assert.Contains("CDLabel: 00:00", shown);
            Assert.Contains("SOAP Rank_Battle(_loginKey=KEY1, _targetPlayerId=P3, _battleId=)", game.ServerLog);
            string fight = shown.Substring(shown.LastIndexOf("FightStage"));
            Assert.Contains("D_Name: 孙权", fight);
        }
    }

    /// <summary>
    /// With rival times still left, AddTimesButton is expected only to say that nothing needs
    /// buying, and it must send no Player_Attr_Price request. The catch then asks to challenge the
    /// owner, and the confirmed Enslave_Conquest against P3 opens the fight that SlaveFight
    /// describes, whose attacker the last FightStage dump names.
    /// </summary>
    [Fact]
    public void TheSlaveArenaRefusesToSellTimesWhileSomeAreLeftAndCatchesThroughTheOwner()
    {
        using (Game game = new Game())
        {
            game.Reply("Enslave_Conquest.txt", SlaveFight);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Weiwoduzun", "wait 2",
                "click AddTimesButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click CatchButton", "wait 2", "show", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("OrderLabel: 3", shown);
            Assert.Contains("Label_Content: 还有剩余次数，无需购买", shown);
            Assert.DoesNotContain("Player_Attr_Price", game.ServerLog);
            Assert.Contains("Label_Content: 该玩家已是曹操的奴隶，是否向曹操发起挑战？", shown);
            Assert.Contains("SOAP Enslave_Conquest(_loginKey=KEY1, _targetPlayerId=P3, _battleId=)", game.ServerLog);
            Assert.Contains("A_Name: 张飞", shown.Substring(shown.LastIndexOf("FightStage")));
        }
    }

    [Fact]
    public void TheArenaRankingShowsTheTopThenMyPlaceAndTheWorldBossHallOfFameItsDamage()
    {
        using (Game game = new Game())
        {
            game.Reply("Boss_Info.txt", "1,B1,80030001,%E8%91%A3%E5%8D%93,3600,100000,60000,table%3A,table%3A,98000,0,1");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Fight", "wait 2",
                "click RankButton", "wait 2", "show", "click MyRankButton", "wait 2", "show",
                "click ReturnButton", "wait 1", "click ReturnButton", "wait 1",
                "click Image_Button_02_xiaoxiongbingqi", "wait 2", "click Button_FrameBank", "wait 2", "show");
            Assert.Contains("SOAP Rank_Top(_loginKey=KEY1)", game.ServerLog);
            string top = shown.Substring(shown.IndexOf("ArenaRankStage"));
            // The top list's part of the dump is cut off where its rank note begins, so the first
            // name is checked to sit inside the top list itself.
            Assert.Contains("NickLabel: 昵称:曹操", top.Substring(0, top.IndexOf("Label_RankNote")));
            // The search for a second ArenaRankStage starts one character past the first, so this
            // slice begins at the dump shown after MyRankButton.
            string mine = shown.Substring(shown.IndexOf("ArenaRankStage", shown.IndexOf("ArenaRankStage") + 1));
            Assert.Contains("NickLabel: 昵称:张飞", mine);
            Assert.Contains("Label_RankNote: 排行榜仅显示全服前3000名玩家", mine);
            Assert.Contains("SOAP Boss_Rank(_loginKey=KEY1, _self=0)", game.ServerLog);
            string hall = shown.Substring(shown.LastIndexOf("GameFramRankStage"));
            Assert.Contains("Label_Name: 昵称: 曹操", hall);
            Assert.Contains("Label_Frame: 伤害: 98000", hall);
        }
    }
}
