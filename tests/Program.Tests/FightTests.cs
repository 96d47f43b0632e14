/*
 * Plays the campaign from the main city: the map and its levels, a level's fight-ready screen, a
 * refused battle, the fight log round by round, and the settlement of a lost and a won fight. Way
 * joins Game.ToMainCity with the given step groups. After cuts the output at the last dump of a
 * named screen, so the assertions read the final state. Each test's server requests are checked in
 * the server log.
 */
using Xunit;

public class FightTests
{
    private static readonly string[] ToMap = { "click Button_Close", "wait 1", "click Sprite_Door", "wait 2" };

    private static readonly string[] ToFightReady = { "click Button_Close", "wait 1", "click Sprite_Door", "wait 2", "click npc1 EnterFightReady", "wait 1" };

    /// <summary>
    /// The way starts with Game.ToMainCity and appends each group in order, so Way(ToMap) is the
    /// main city way followed by the four map steps.
    /// </summary>
    private static string[] Way(params string[][] parts)
    {
        System.Collections.Generic.List<string> way = new System.Collections.Generic.List<string>(Game.ToMainCity);
        foreach (string[] part in parts) way.AddRange(part);
        return way.ToArray();
    }

    private static string After(string shown, string name)
    {
        // LastIndexOf picks the latest dump of the name; if the name is absent it returns -1 and
        // Substring throws, which fails the test.
        return shown.Substring(shown.LastIndexOf(name));
    }

    [Fact]
    public void TheCampaignMapShowsItsMapsAndTheOpenLevelsOfTheCurrentMap()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Way(ToMap), "show");
            Assert.Contains("SOAP Map_List(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("SOAP Map_NPC_List(_loginKey=KEY1, _mapId=1)", game.ServerLog);
            string map = After(shown, "MapStage");
            Assert.Contains("Label_mapName: 黄巾之乱", map);
            Assert.Contains("Label_GetStarNumber: 已获星数 2/30", map);
            Assert.Contains("Label_GetMapCoin: 通关金币 500", map);
            Assert.Contains("1: 第一章", map);
            Assert.Contains("2: 第二章", map);
            Assert.Contains("Label_npcNo: 1-2", map);
            Assert.Contains("Label_npcName: 张宝", map);
            // Only the open levels are listed, so a later level's leader must be missing from the
            // map dump.
            Assert.DoesNotContain("张梁", map);
        }
    }

    [Fact]
    public void ALevelOpensItsFightReadyScreenAndARefusedBattleShowsTheServersText()
    {
        using (Game game = new Game())
        {
            // A 0 answer with code NPC_LIMIT refuses the battle, and its detail is the text that
            // the system prompt is expected to show.
            game.Reply("Map_NPC_Battle.txt", "0,NPC_LIMIT,%E4%BB%8A%E6%97%A5%E6%8C%91%E6%88%98%E6%AC%A1%E6%95%B0%E5%B7%B2%E7%94%A8%E5%AE%8C");
            string shown = game.Play(Way(ToFightReady), "show", "click Image Button_Fight", "wait 2", "show");
            string ready = shown.Substring(shown.IndexOf("FightReadyStage"));
            Assert.Contains("Label_Name: 张角", ready);
            Assert.Contains("Label_Easy: 击败敌军", ready);
            Assert.Contains("Label_Hard: 无武将阵亡", ready);
            Assert.Contains("Label_ActionDes: 每次挑战消耗2点行动力", ready);
            Assert.Contains("SOAP Map_NPC_Battle(_loginKey=KEY1, _mapId=1, _npcId=1, _npcLevel=3, _friendId=, _battleId=)", game.ServerLog);
            Assert.Contains("Label_Content: 今日挑战次数已用完", After(shown, "Window_SystemPrompt"));
        }
    }

    [Fact]
    public void TheFightPlaysTheServersLogRoundByRound()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Way(ToFightReady), "click Image Button_Fight", "wait 3", "show");
            string fight = After(shown, "FightStage");
            Assert.Contains("A_Name: 张飞", fight);
            Assert.Contains("D_Name: 张角", fight);
            Assert.Contains("D_HP: HP:800", fight);
            Assert.Contains("Label_Round: 第1回合", fight);
            Assert.Contains("Label_Name: 关羽", fight);
            Assert.Contains("Label_Name: 黄巾力士", fight);

            // A second run adds auto fight, which asks Battle_Next with _autoBattle=1; the round
            // label then moves to 2 and the defender's HP to 0.
            shown = game.Play(Way(ToFightReady), "click Image Button_Fight", "wait 3", "click Button_AutoFight", "wait 6", "show");
            Assert.Contains("SOAP Battle_Next(_loginKey=KEY1, _cardIds=, _autoBattle=1)", game.ServerLog);
            fight = After(shown, "FightStage");
            Assert.Contains("D_HP: HP:0", fight);
            Assert.Contains("Label_Round: 第2回合", fight);
        }
    }

    [Fact]
    public void ALostFightSettlesWithItsSmallAwardAndLeavesTheFight()
    {
        using (Game game = new Game())
        {
            // This Battle_Next answer makes the fight a loss: the settlement shows its 20 and 50,
            // with no stars and no special item.
            game.Reply("Battle_Next.txt", "1,0,20,120,0,50,250,10,0,100,100,table%3ACA%252CP1%252C0%252C0%2CE%252CN1,table%3A,,,,,0,,,,,,,,,,table%3A,table%3A,5");
            string shown = game.Play(Way(ToFightReady), "click Image Button_Fight", "wait 3", "click Button_AutoFight", "wait 6", "show",
                "click Panel", "wait 2", "show");
            string settlement = shown.Substring(shown.IndexOf("Window_FightSettlement"));
            Assert.Contains("A_HP: HP:0", shown.Substring(0, shown.IndexOf("Window_FightSettlement")));
            Assert.Contains("Label_Content: [ffc100] x 20[-]", settlement);
            Assert.Contains("Label_Content: [ffc100] x 50[-]", settlement);
            Assert.Contains("Label_Content: 无武将阵亡", settlement);
            Assert.DoesNotContain("StarAnimation", settlement);
            Assert.DoesNotContain("Item_GetFightSpecial", settlement);
            // After the Panel click nothing of the settlement or of a level-up remains, and no
            // level tip is asked for.
            string after = shown.Substring(shown.LastIndexOf("clicked Panel"));
            Assert.DoesNotContain("Window_FightSettlement", after);
            Assert.DoesNotContain("Window_LevUpNew", after);
            Assert.DoesNotContain("Player_LevelTip", game.ServerLog);
        }
    }

    [Fact]
    public void AWonFightSettlesAndShowsTheLevelUpWithWhatItUnlocks()
    {
        using (Game game = new Game())
        {
            // Without a Reply the fight is won, and the longer wait after Panel lets the
            // Player_LevelTip answer open the level-up window.
            string shown = game.Play(Way(ToFightReady), "click Image Button_Fight", "wait 3", "click Button_AutoFight", "wait 6", "show",
                "click Panel", "wait 4", "show");
            string settlement = shown.Substring(shown.IndexOf("Window_FightSettlement"));
            Assert.Contains("Label_Content: [ffc100] x 120[-]", settlement);
            Assert.Contains("Label_Content: [ffc100] x 300[-]", settlement);
            Assert.Contains("Label_Name: 关羽碎片", settlement);
            Assert.Contains("StarAnimation", settlement);
            Assert.Contains("SOAP Player_LevelTip(_loginKey=KEY1)", game.ServerLog);
            string levelUp = After(shown, "Window_LevUpNew");
            Assert.Contains("Label_Close: 点击屏幕继续", levelUp);
            // The carriage returns are dropped so that this multi-line match, with ten spaces of
            // indent before Label_Before, holds whether lines end in CRLF or LF; it expects level
            // 5 before and 6 after.
            Assert.Contains("Label_Title: [ffc100]主公等级:[-]\n          Label_Before: 5\n          Label_After: 6", levelUp.Replace("\r", ""));
            Assert.Contains("Label_Title: [ffc100]主公兵力:[-]", levelUp);
            Assert.Contains("Label_After: 1100", levelUp);
            Assert.Contains("Label_Des: [ffc100]开启精英副本[-]", levelUp);
        }
    }
}
