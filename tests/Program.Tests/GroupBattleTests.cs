using Xunit;

public class GroupBattleSignupTests
{
    [Fact]
    public void ALegionSignsUpForTheGroupBattleAfterConfirmingTheFee()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2", "show",
                "click Button_Signup", "wait 1", "show", "click Btn_Sure", "wait 2", "show");
            // Play returns only after the host has been told to quit and has exited, so the server
            // log holds every request the run made before these checks read it.
            Assert.Contains("SOAP BattleGroup_Group(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("Label_GroupName: 白马义从", shown);
            Assert.Contains("Label_SignupMoney: 报名费用:     5000", shown);
            Assert.Contains("Label_Content: 报名需要消耗军团资金5000，确定报名吗？", shown);
            Assert.Contains("SOAP BattleGroup_Group_Signup(_loginKey=KEY1)", game.ServerLog);
            // This message appears only after Btn_Sure on the fee confirmation, which is why the
            // run ends with a third show.
            Assert.Contains("Label_Content: 报名成功", shown);
        }
    }
}

public class GroupBattleSixteenTests
{
    [Fact]
    public void TheSixteenShowTheTeamsAndABetWithoutAChosenTeamIsRefused()
    {
        using (Game game = new Game())
        {
            // Overwrites the copied status reply before the host starts. The signup test above
            // keeps the copied default, and all the later tests in this file set this same value
            // before entering the hall.
            game.Reply("BattleGroup_Status.txt", "1,1,1");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_Guess", "wait 2", "show", "click Button_Bet", "wait 1", "show");
            Assert.Contains("SOAP BattleGroup_Top(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("matchName: 八强赛", shown);
            Assert.Contains("Label_Team2: 白马义从", shown);
            Assert.Contains("Label_Bet1: 2元宝", shown);
            // Button_Bet with no team chosen shows this refusal. The next check proves by its
            // absence that no GuessInfo request followed.
            Assert.Contains("Label_Content: 请先选择竞猜的军团", shown);
            Assert.DoesNotContain("BattleGroup_GuessInfo", game.ServerLog);
        }
    }
}

public class GroupBattlePlaybackTests
{
    [Fact]
    public void TheOpponentViewLeadsToTheBattlePlaybackThatEndsWithThePrizes()
    {
        using (Game game = new Game())
        {
            game.Reply("BattleGroup_Status.txt", "1,1,1");
            // The long wait 12 lets the playback run on before the last show, and that show is
            // where the award window and its amount are printed.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_Signup", "wait 2", "show", "click Button_WatchBattle", "wait 1", "show", "wait 12", "show");
            Assert.Contains("SOAP BattleGroup_Result(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_GroupName2: 白马义从", shown);
            Assert.Contains("Label_PlayerForce: 战力：3000", shown);
            // From the opponent view, the battle log request carries an empty group id. In
            // AChosenGroupRecordPlaysThatGroupsBattle, picking a record sends that record's id
            // instead.
            Assert.Contains("SOAP BattleGroup_BattleLog(_loginKey=KEY1, _groupId=)", game.ServerLog);
            Assert.Contains("Label_LeftGroupName: 虎豹骑", shown);
            Assert.Contains("Label_RightRemainValue: 0", shown);
            Assert.Contains("Window_GroupBattleAward", shown);
            Assert.Contains("Label_AwardNum: X 1000", shown);
        }
    }
}

public class GroupBattleRecordTests
{
    [Fact]
    public void TheGroupRecordsAndTheOwnRecordShowWhatTheServerSent()
    {
        using (Game game = new Game())
        {
            game.Reply("BattleGroup_Status.txt", "1,1,1");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_BattleRecord", "wait 2", "show", "click ReturnButton", "wait 1", "click Button_MyGroupRecord", "wait 2", "show");
            Assert.Contains("SOAP BattleGroup_Self(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_GroupName: 青州兵", shown);
            Assert.Contains("Label_WinRate: 胜率:50%", shown);
            Assert.Contains("SOAP BattleGroup_My(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_WinRate: 胜率:60%", shown);
            Assert.Contains("Label_AwardNum: X 1000", shown);
        }
    }

    [Fact]
    public void AChosenGroupRecordPlaysThatGroupsBattle()
    {
        using (Game game = new Game())
        {
            game.Reply("BattleGroup_Status.txt", "1,1,1");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_BattleRecord", "wait 2", "click ListItem_GroupRecord2 Button_OnClick_Item", "click Button_FightRecord", "wait 1", "show");
            Assert.Contains("SOAP BattleGroup_BattleLog(_loginKey=KEY1, _groupId=13)", game.ServerLog);
            // Cutting at the first GroupBattleStage means the legion name must come from the
            // playback screen, not the record list. If that stage never printed, IndexOf gives -1
            // and Substring throws, failing the test.
            Assert.Contains("Label_LeftGroupName: 虎豹骑", shown.Substring(shown.IndexOf("GroupBattleStage")));
        }
    }
}

public class GroupBattleGuessTests
{
    [Fact]
    public void AGuessOnAChosenTeamCostsItsMoneyAndTheGuessesAreListed()
    {
        using (Game game = new Game())
        {
            game.Reply("BattleGroup_Status.txt", "1,1,1");
            // Button_Team_2 SelectButton picks a team before Button_Bet, and the GuessInfo and
            // Guess requests then both name group 12.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_Guess", "wait 2", "click Button_Team_2 SelectButton", "click Button_Bet", "wait 2", "show",
                "click Button_Sure", "wait 1", "show", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("SOAP BattleGroup_GuessInfo(_loginKey=KEY1, _groupId=12)", game.ServerLog);
            Assert.Contains("Label_Note: 竞猜白马义从获胜，请选择竞猜金额", shown);
            Assert.Contains("Label_Content: 确定花费100元宝竞猜白马义从获胜吗？", shown);
            Assert.Contains("SOAP BattleGroup_Guess(_loginKey=KEY1, _groupId=12)", game.ServerLog);
            Assert.Contains("Label_Content: 竞猜成功", shown);
            Assert.Contains("Label_CurrentMoney: 100", shown);
            // A second Play on the same Game starts a new host process against the same server and
            // replies, so it walks the first-start way again. ServerLog keeps the requests of both
            // runs.
            string listed = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_03_juntuanzhan", "wait 2",
                "click Button_Guess", "wait 2", "click Button_MyGuess", "wait 2", "show");
            Assert.Contains("SOAP BattleGroup_GuessList(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Content: 竞猜200元宝，赔率2.0", listed);
        }
    }
}
