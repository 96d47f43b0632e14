/*
 * Checks the fight record list with its war method filter and replay, and the line-up screens that
 * show, switch and save groups of cards. Each test drives the game from the main city into one
 * menu. It then slices the dump between "clicked" markers so each assertion sees one screen.
 * Groups is a reply with three line-ups in the same nested escaping that the strength tests build
 * with Table. Way puts the steps that reach the war method screen in front of a test's own steps.
 */
using Xunit;

public class FightRecordTests
{
    [Fact]
    public void TheRecordsListTheOpponentsFilterByWarMethodAndReplayTheChosenFight()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1",
                "click Button_duizhanjilu Button_OnClickFunction", "wait 2", "show",
                "click Button_Select", "wait 1", "show", "click Star2Button", "wait 1", "show",
                "click FightRecordList1", "click Button_FightRecord", "wait 3", "show", "wait 8", "show");
            Assert.Contains("SOAP Player_BattleLog(_loginKey=KEY1)", game.ServerLog);
            // The slice from the record stage up to the filter click holds the unfiltered list.
            string records = shown.Substring(shown.IndexOf("FightRecordStage"), shown.IndexOf("clicked Button_Select") - shown.IndexOf("FightRecordStage"));
            Assert.Contains("Title: 对战记录", records);
            Assert.Contains("Name: 曹操", records);
            Assert.Contains("WinPercent: 60%", records);
            Assert.Contains("Name: 孙权", records);
            string select = shown.Substring(shown.IndexOf("SelectFightRecordList"));
            Assert.Contains("Label: 唯我独尊", select);
            // Between the Star2Button click and the row click only the filtered list is shown. It
            // must keep one opponent and drop the other.
            string filtered = shown.Substring(shown.IndexOf("clicked Star2Button"), shown.IndexOf("clicked FightRecordList1") - shown.IndexOf("clicked Star2Button"));
            Assert.Contains("Name: 孙权", filtered);
            Assert.DoesNotContain("曹操", filtered);
            Assert.Contains("SOAP Player_BattleLog_Review(_loginKey=KEY1, _battleId=7002)", game.ServerLog);
            string replay = shown.Substring(shown.IndexOf("FightStage"));
            Assert.Contains("A_Name: 张飞", replay);
            Assert.Contains("D_Name: 孙权", replay);
            Assert.Contains("Label_Round: 第1回合", replay);
            // Eight seconds after the replay starts, the dump from the last background stage must
            // show the record stage again. The Replace drops carriage returns so that
            // "FightStage\n" matches the stage name at a line end under either line ending.
            string after = shown.Substring(shown.LastIndexOf("GameBgStage"));
            Assert.Contains("FightRecordStage", after);
            Assert.DoesNotContain("FightStage\n", after.Replace("\r", ""));
        }
    }
}

public class WarMethodTests
{
    private static readonly string[] ToWarMethod = { "click Button_Close", "wait 1", "click Image Button_05_WarMethod", "wait 2" };

    // Three line-ups: the first (current) with 关羽, 张辽 and the kit 201, the second with 张辽, the third with 关羽.
    private const string Groups = "1,0,table%3A0%252Ctable%25253A101%25252C102%252Ctable%25253A201%2C1%252Ctable%25253A102%252Ctable%25253A%2C2%252Ctable%25253A101%252Ctable%25253A";

    private static string[] Way(params string[] lines)
    {
        // Copies ToMainCity into a new list, so the shared array is left unchanged.
        System.Collections.Generic.List<string> way = new System.Collections.Generic.List<string>(Game.ToMainCity);
        way.AddRange(ToWarMethod);
        way.AddRange(lines);
        return way.ToArray();
    }

    [Fact]
    public void TheWarMethodShowsTheCurrentLineUpAndSwitchesToAnother()
    {
        using (Game game = new Game())
        {
            game.Reply("Card_My_Group.txt", Groups);
            string shown = game.Play(Way("wait 2", "show", "click Button_Change", "wait 1", "show", "click 1/Button_Select", "wait 2", "show"));
            // Covers the war method screen from its first display up to the Button_Change click.
            string first = shown.Substring(shown.IndexOf("GameWarMethodStage"), shown.IndexOf("clicked Button_Change") - shown.IndexOf("GameWarMethodStage"));
            Assert.Contains("SOAP Card_View(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_CurrentInGroup: 1", first);
            Assert.Contains("Label_Name: 关羽", first);
            Assert.Contains("Label_Name: 张辽", first);
            Assert.Contains("Label_KitDes0: 青龙偃月刀", first);
            Assert.Contains("Label_Content: 七位将领", first);
            Assert.Contains("Label_Tips: 每天中午和傍晚都可领取一次行动力", first);
            string select = shown.Substring(shown.IndexOf("GameSelectWarMethodStage"));
            Assert.Contains("Label_Content: 第3套阵容", select);
            // Selecting "1/Button_Select" sends index 1, and the screen then shows
            // "Label_CurrentInGroup: 2", one more than the index.
            Assert.Contains("SOAP Card_My_Group_Select(_loginKey=KEY1, _index=1)", game.ServerLog);
            string second = shown.Substring(shown.LastIndexOf("GameWarMethodStage"));
            Assert.Contains("Label_CurrentInGroup: 2", second);
            Assert.Contains("Label_Name: 张辽", second);
            Assert.DoesNotContain("关羽", second);
        }
    }

    [Fact]
    public void ALineUpWithNoHeroIsNotSavedAndOneWithAHeroIs()
    {
        using (Game game = new Game())
        {
            game.Reply("Card_My_Group.txt", Groups);
            string shown = game.Play(Way("click Button_SetHeros", "wait 2",
                "click Item_WarMethodHero0000 OnSelected", "click Item_WarMethodHero0001 OnSelected", "click Button_Store", "wait 1", "show",
                "click Btn_Sure", "wait 1", "click Item_WarMethodHero0001 OnSelected", "click Button_Store", "wait 2", "show"));
            // The refused slice runs from the configure screen to the Btn_Sure click that
            // dismisses the prompt.
            string refused = shown.Substring(shown.IndexOf("GameConfigureHeroAndTip"), shown.LastIndexOf("clicked Btn_Sure") - shown.IndexOf("GameConfigureHeroAndTip"));
            Assert.Contains("Label_Detail: 详情", refused);
            Assert.Contains("Label_Orders: 0/10", refused);
            Assert.Contains("Label_Content: 阵容中至少要有一名武将", refused);
            // The first two clicks are expected to leave line-up 0 with no hero. Clicking the
            // second item again leaves 102, which is saved with kit 201.
            Assert.Contains("SOAP Card_My_Group_Set(_loginKey=KEY1, _index=0, _card1s=102, _card2s=201)", game.ServerLog);
            // Checks only the last prompt, the one after the second store.
            string saved = shown.Substring(shown.LastIndexOf("Window_SystemPrompt"));
            Assert.Contains("Label_Content: 阵容保存成功", saved);
        }
    }
}
