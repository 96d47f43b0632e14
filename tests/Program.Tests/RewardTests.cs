/*
 * Checks the reward screens reached from the main city: daily sign-in, activityness chests, the
 * award list with salary and achievements, and conversion codes. Each test joins Game.ToMainCity,
 * the two ToCity steps and its own clicks in one Play. It then checks requests in ServerLog and
 * labels in the transcript.
 */
using Xunit;

public class RewardTests
{
    /// <summary>
    /// The steps that close the first main-city window; each test passes them one by one, ahead of
    /// its own steps.
    /// </summary>
    private static readonly string[] ToCity = { "click Button_Close", "wait 1" };

    [Fact]
    public void TheSignInShowsTheDaysPrizesTheLastDaysHeroAndTheMonthPrize()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToCity[0], ToCity[1], "click Image Button_05_HuoDong", "wait 2", "show",
                "click SignButton", "wait 2", "show");
            // The sign screen is loaded as an asset bundle fetched with GET.
            Assert.Contains("GET Activity/act_sign.assetbundle", game.ServerLog);
            Assert.Contains("Pic0_1act_sign.jpg", shown);
            Assert.Contains("SOAP Event_Sign(_loginKey=KEY1)", game.ServerLog);
            // Card_My is asked by card code, with no card ids, for the hero of the last day.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=, _cardCodes=80010001)", game.ServerLog);
            // The leading newline matches only a line that starts with SignStage, so a longer name
            // ending in SignStage cannot match. LastIndexOf takes the screen shown after
            // SignButton.
            string sign = shown.Substring(shown.LastIndexOf("\nSignStage"));
            Assert.Contains("Label_Days: 第3天", sign);
            Assert.Contains("Label_GoodsName: 金币[ffe288]×1000[-]", sign);
            Assert.Contains("Label_CardName: 关羽", sign);
            Assert.Contains("Label_CurrentDay: 本月已累计签到3天", sign);
            Assert.Contains("Logo_Sign3", sign);
        }
    }

    [Fact]
    public void TheActivitynessListsTheTasksAndItsChestsGiveGoldAndFriendship()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToCity[0], ToCity[1], "click Image Button_02_Huoyuedu", "wait 2",
                "click Button_Details ClickFunction", "wait 1", "show", "click Button_AllGet ClickFunction", "wait 2", "show");
            // These are searched in the whole transcript, because the details window is shown
            // before the claim.
            Assert.Contains("Label_MyValue: 60", shown);
            Assert.Contains("Label_Progress: 完成进度 3/5", shown);
            Assert.Contains("Label_Content1: 活跃度达到25，可领取第一个宝箱", shown);
            Assert.Contains("SOAP Activity_Get(_loginKey=KEY1)", game.ServerLog);
            // Both amounts, 300 and 50, must be in the last prize window, one per kind of prize.
            string prize = shown.Substring(shown.LastIndexOf("Window_GetPrizeNormal"));
            Assert.Contains("Label_Content: [ffc100] x 300[-]", prize);
            Assert.Contains("Label_Content: [ffc100] x 50[-]", prize);
        }
    }

    [Fact]
    public void TheAwardListTheSalaryAndTheAchievementsShowAndGiveWhatTheServerGave()
    {
        using (Game game = new Game())
        {
            // The path claims the award list, closes its prompt, returns to the main city and
            // claims the salary. It then leaves, goes back and opens the achievements from the
            // system menu, with a "show" after each claim and after the achievements.
            string shown = game.Play(Game.ToMainCity, ToCity[0], ToCity[1], "click Image Button_04_BaoXiang", "wait 2",
                "click Button_AllGet ClickFunction", "wait 2", "show", "click Btn_Sure", "wait 2",
                "click Sprite_MainCity", "wait 2", "click Button_AllGet ClickFunction", "wait 2", "show",
                "click Sprite_Mask", "wait 1", "click Button_Back ClickFunction", "wait 2",
                "click Image Button_01_System", "wait 1", "click Button_chengjiu Button_OnClickFunction", "wait 2", "show");
            Assert.Contains("Label_Content: 登录七日奖励: [ff7800]张辽[-]", shown);
            // The award list gives a card known by id 103, which is then fetched with Card_My.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=103, _cardCodes=)", game.ServerLog);
            Assert.Contains("Label_Content: 奖励领取成功", shown);
            Assert.Contains("Label_Progress: 进度：3/5", shown);
            Assert.Contains("SOAP Salary_Get(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Content: [ffc100] x 500[-]", shown);
            string achievements = shown.Substring(shown.LastIndexOf("AchievementListStage"));
            Assert.Contains("Label_Schedule: 37/100", achievements);
            Assert.Contains("AchieveText: 已完成成就 1/2", achievements);
        }
    }

    [Fact]
    public void AConversionCodeWithOtherThanLettersAndDigitsIsRefusedAndAGoodOneGivesItsPrizes()
    {
        using (Game game = new Game())
        {
            // The same input is used twice: first for a code with a hyphen, then for one made of
            // letters and digits.
            string shown = game.Play(Game.ToMainCity, ToCity[0], ToCity[1], "click Image Button_03_DuiHuanMa", "wait 1",
                "type Input_Code ab-12", "click Button_Sure", "wait 1", "show", "click Btn_Sure", "wait 1",
                "type Input_Code VIP888", "click Button_Sure", "wait 2", "show");
            Assert.Contains("Label_Content: 兑换码只能由字母和数字组成", shown);
            // The refused code must never reach the server, so the check is made before any
            // request.
            Assert.DoesNotContain("_code=ab-12", game.ServerLog);
            Assert.Contains("SOAP Player_ActiveCode(_loginKey=KEY1, _code=VIP888)", game.ServerLog);
            // The last MainCityDynamic screen follows the accepted code.
            string after = shown.Substring(shown.LastIndexOf("MainCityDynamic"));
            Assert.Contains("Label_Money: 250", after);
            Assert.Contains("Label_Content: [ffc100] x 888[-]", after);
        }
    }
}
