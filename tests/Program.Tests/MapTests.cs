/*
 * Checks the map screens (elite levels and their sweep, a maze level, the rebels list and the
 * world boss) and holds MapWay, the helper the map tests share. MapWay.To builds the step list
 * that reaches the main city and closes its first window. MapWay.After cuts the transcript from
 * the last occurrence of a name, so asserts see only the latest screen. Each test runs one Play,
 * then checks the requests in ServerLog and the labels of the screens cut out of the transcript.
 */
using Xunit;

/// <summary>
/// Shared step and transcript helpers; both are static and keep no state.
/// </summary>
internal static class MapWay
{
    /// <summary>
    /// Copies Game.ToMainCity into a new list, so the shared array is never changed, then adds
    /// Button_Close, a one-second wait and the given steps. For example, To("show") gives the
    /// ToMainCity steps followed by "click Button_Close", "wait 1", "show".
    /// </summary>
    public static string[] To(params string[] lines)
    {
        System.Collections.Generic.List<string> way = new System.Collections.Generic.List<string>(Game.ToMainCity);
        way.Add("click Button_Close");
        way.Add("wait 1");
        way.AddRange(lines);
        return way.ToArray();
    }

    /// <summary>
    /// Returns the text from the last match of name to the end. If name is missing, LastIndexOf
    /// gives -1 and Substring throws ArgumentOutOfRangeException, which fails the test.
    /// </summary>
    public static string After(string shown, string name)
    {
        return shown.Substring(shown.LastIndexOf(name));
    }
}

public class EliteMapTests
{
    [Fact]
    public void TheEliteMapListsItsLevelsAndALevelsMissionSweepsItsRounds()
    {
        using (Game game = new Game())
        {
            // The first two "show" steps capture the elite map and then the chosen level's
            // mission; the last one captures the sweep result after SmashBtn.
            string shown = game.Play(MapWay.To("click Sprite_Door", "wait 2", "click EliteBtn", "wait 2", "show",
                "click elite0", "wait 2", "show", "click SmashBtn", "wait 2", "show"));
            Assert.Contains("SOAP Map_NPCElite_List(_loginKey=KEY1, _mapId=1)", game.ServerLog);
            // Cuts from the first EliteMapStage up to the click on elite0, so the map's labels are
            // not confused with those of the mission screen shown later. The length is the
            // distance between the two indexes.
            string map = shown.Substring(shown.IndexOf("EliteMapStage"), shown.IndexOf("clicked elite0") - shown.IndexOf("EliteMapStage"));
            Assert.Contains("Label_MapName: 黄巾之乱", map);
            Assert.Contains("Label_StarNum: 1/3", map);
            Assert.Contains("Label_EliteGain: 通关收益：10", map);
            Assert.Contains("Label_StageName: 张宝", map);
            Assert.Contains("Label_Rate: 1-2", map);
            Assert.Contains("SOAP Map_NPCElite_Info(_loginKey=KEY1, _mapId=1, _npcId=1)", game.ServerLog);
            // IndexOf takes the first EliteMissionStage, which comes before the sweep.
            string mission = shown.Substring(shown.IndexOf("EliteMissionStage"));
            Assert.Contains("Label_NPCName: 张角", mission);
            Assert.Contains("Label_FightCount: 剩余次数：[ffffff]3/3[-]", mission);
            Assert.Contains("Label_Name: 关羽碎片", mission);
            Assert.Contains("SOAP Map_NPCElite_Battle_Fierce(_loginKey=KEY1, _mapId=1, _npcId=1)", game.ServerLog);
            string sweep = MapWay.After(shown, "Window_SmashResult");
            Assert.Contains("Label_Title: 第1次扫荡", sweep);
            Assert.Contains("Label_Name: 关羽碎片*2", sweep);
        }
    }
}

public class MazeTests
{
    // The first map with a maze (a level of type 3) as its second level.
    private const string MazeLevels = "1,table%3A1%252C%2525E5%2525BC%2525A0%2525E8%2525A7%252592%252C1%252C0%252C2%252C2%252C%2525E5%252587%2525BB%2525E8%2525B4%2525A5%2525E6%252595%25258C%2525E5%252586%25259B%252C100%252C3%2525E5%25259B%25259E%2525E5%252590%252588%2525E5%252586%252585%2525E5%25258F%252596%2525E8%252583%25259C%252C200%252C%2525E6%252597%2525A0%2525E6%2525AD%2525A6%2525E5%2525B0%252586%2525E9%252598%2525B5%2525E4%2525BA%2525A1%252C300%252C1%2C2%252C%2525E5%252585%2525AB%2525E9%252598%2525B5%2525E5%25259B%2525BE%252C1%252C0%252C2%252C0%252C%2525E5%252587%2525BB%2525E8%2525B4%2525A5%2525E6%252595%25258C%2525E5%252586%25259B%252C100%252C3%2525E5%25259B%25259E%2525E5%252590%252588%2525E5%252586%252585%2525E5%25258F%252596%2525E8%252583%25259C%252C200%252C%2525E6%252597%2525A0%2525E6%2525AD%2525A6%2525E5%2525B0%252586%2525E9%252598%2525B5%2525E4%2525BA%2525A1%252C300%252C3";

    [Fact]
    public void TheMazeLevelShowsTheMazeInfoAndEntersTheMaze()
    {
        using (Game game = new Game())
        {
            // With this reply npc2 opens the maze info screen (MiGongStage) instead of a fight.
            game.Reply("Map_NPC_List.txt", MazeLevels);
            // Image Button_Normal enters the maze from its info screen, and each screen is
            // captured with a "show".
            string shown = game.Play(MapWay.To("click Sprite_Door", "wait 2", "click npc2 EnterFightReady", "wait 2", "show",
                "click Image Button_Normal", "wait 2", "show"));
            string info = shown.Substring(shown.IndexOf("MiGongStage"));
            Assert.Contains("Label_MazeName: [ffd145]八阵图", info);
            Assert.Contains("Label_CurrentLayer: (当前第1层)", info);
            Assert.Contains("Label_LuckForces: 30/100", info);
            Assert.Contains("Label_ResetInfo: 今日可免费重置", info);
            Assert.Contains("Label_Name: 张辽", info);
            Assert.Contains("Label_Nums: [00ff00]x2[-]", info);
            string maze = MapWay.After(shown, "MazeStage");
            Assert.Contains("MazeName: 八阵图", maze);
            // Steps read 3 of 20 on entry; the next test expects 4/20 after one move.
            Assert.Contains("Label_Layer: 第1层  步数：3/20", maze);
            Assert.Contains("layer_af: 3/20", maze);
            Assert.Contains("PlayerName: 张飞", maze);
            // Splitting on the request text gives one more part than there are matches, so Length
            // - 1 counts them: two requests give three parts. The run must ask for Map_Maze_Info
            // exactly twice.
            Assert.Equal(2, game.ServerLog.Split("SOAP Map_Maze_Info(_loginKey=KEY1, _mapId=1)").Length - 1);
        }
    }

    [Fact]
    public void TheMazeOpensItsWayWhenItsAnimationEndsAndASearchStepShowsItsPrizeAndCountsTheStep()
    {
        using (Game game = new Game())
        {
            game.Reply("Map_NPC_List.txt", MazeLevels);
            // Sprite_arrow moves forward, and the three-second wait covers the move and its search
            // result before "show".
            string shown = game.Play(MapWay.To("click Sprite_Door", "wait 2", "click npc2 EnterFightReady", "wait 2",
                "click Image Button_Normal", "wait 2", "click Sprite_arrow", "wait 3", "show"));
            Assert.Contains("SOAP Map_Maze_Forward(_loginKey=KEY1, _mapId=1)", game.ServerLog);
            // Both _friendId and _battleId are sent empty for this step.
            Assert.Contains("SOAP Map_Maze_Action(_loginKey=KEY1, _mapId=1, _friendId=, _battleId=)", game.ServerLog);
            string maze = MapWay.After(shown, "MazeStage");
            // The step count rises by one, from 3/20 on entry to 4/20.
            Assert.Contains("Label_Layer: 第1层  步数：4/20", maze);
            Assert.Contains("Label_Content: [ffc100] x 500[-]", maze);
        }
    }
}

public class RebelsExploreTests
{
    [Fact]
    public void TheRebelsListShowsEachRebelAndTheFirstIsFought()
    {
        using (Game game = new Game())
        {
            // Button_Fight fights the first rebel in the list.
            string shown = game.Play(MapWay.To("click Image_Button_05_panjuntuqi", "wait 2", "show", "click Button_Fight", "wait 3", "show"));
            Assert.Contains("SOAP Map_NPC_Robber_List(_loginKey=KEY1)", game.ServerLog);
            string list = shown.Substring(shown.IndexOf("GameRebelsExploreStage"));
            Assert.Contains("Label_Name: [c443ff]黄巾渠帅", list);
            // Only the ending of the escape text is matched.
            Assert.Contains("后逃跑", list);
            Assert.Contains("Label_FightValue: 叛军兵力:3000/5000", list);
            Assert.Contains("Label_Finder: 发现者:曹操", list);
            Assert.Contains("Label_RunTimeEdit: 已被剿灭", list);
            // The rebel battle sends the rebel id R1 and an empty _battleId.
            Assert.Contains("SOAP Map_NPC_Robber_Battle(_loginKey=KEY1, _robberId=R1, _battleId=)", game.ServerLog);
            string fight = MapWay.After(shown, "FightStage");
            Assert.Contains("D_Name: 黄巾渠帅", fight);
            Assert.Contains("Label_Round: 第1回合", fight);
        }
    }
}

public class WorldBossTests
{
    [Fact]
    public void TheWorldBossShowsItsHealthAndHeroesAndRefusesAFightBeforeTheCooldownEnds()
    {
        using (Game game = new Game())
        {
            // Button_Fight is clicked while the attack is still cooling down, so the second "show"
            // captures the refusal.
            string shown = game.Play(MapWay.To("click Image_Button_02_xiaoxiongbingqi", "wait 2", "show", "click Button_Fight", "wait 1", "show"));
            Assert.Contains("SOAP Boss_Info(_loginKey=KEY1)", game.ServerLog);
            string boss = shown.Substring(shown.IndexOf("GameWorldBossStage"));
            Assert.Contains("Label_BossName: 董卓", boss);
            Assert.Contains("Label_BossBlood: 60000/100000", boss);
            Assert.Contains("Label_MyFrame: 我的伤害:98000", boss);
            Assert.Contains("HeroName0: 关羽", boss);
            Assert.Contains("HeroName1: 张辽", boss);
            // The prompt is taken from the last Window_SystemPrompt.
            Assert.Contains("Label_Content: 攻击冷却时间未到", MapWay.After(shown, "Window_SystemPrompt"));
            // After the refused click, no helper-choice screen may appear; GameOperateWithStage is
            // the screen a map fight opens in FriendInviteTests.
            Assert.DoesNotContain("GameOperateWithStage", MapWay.After(shown, "clicked Button_Fight"));
        }
    }
}
