/*
 * Tests main city features: the action point timer, system options, help, appeals, player info,
 * the head list and detail windows. Tests that open the system menu share the ToMenu steps. They
 * pass those steps one by one, because more steps follow in the same argument list. Each test
 * plays from the main city, then checks the shown transcript and the requests in the server log.
 */
using Xunit;

public class MainCityTests
{
    private static readonly string[] ToMenu = { "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1" };

    [Fact]
    public void TheMainCityCountsDownToTheNextActionPointThatTheRefreshGave()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "show");
            Assert.Contains("SOAP Player_Refresh(_loginKey=KEY1)", game.ServerLog);
            // The pattern accepts 00:01:30 through 00:01:49, so the seconds that pass while the
            // script plays do not break the check.
            Assert.Matches("Label_Timer: 00:01:[34][0-9]", shown);
            Assert.Contains("Label_ActionForce: 20/50", shown);
        }
    }

    [Fact]
    public void TheOptionsSendThePushSettingToTheServer()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToMenu[0], ToMenu[1], ToMenu[2], ToMenu[3], "show",
                "click Button_xitongshezhi Button_OnClickFunction", "wait 1", "show", "click Button_PushClose Button_OnClickFunction", "wait 1");
            Assert.Contains("MenuSystemStage", shown);
            Assert.Contains("SystemOptionStage", shown);
            Assert.Contains("Button_SoundOpen: 开", shown);
            // Clicking the push-close button sends _type=0.
            Assert.Contains("SOAP Player_Set(_loginKey=KEY1, _type=0)", game.ServerLog);
        }
    }

    [Fact]
    public void HelpListsItsTopicsFromTheAssetServerAndShowsOne()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToMenu[0], ToMenu[1], ToMenu[2], ToMenu[3],
                "click Button_bangzhu Button_OnClickFunction", "wait 1", "show", "click 2", "wait 1", "show");
            // Help topics come from a GET to the asset server rather than from SOAP.
            Assert.Contains("GET HelpConfig/cn/HelpConfig_android.xml", game.ServerLog);
            Assert.Contains("1: 行动力", shown);
            Assert.Contains("UILabel_Text: 军令用于竞技场挑战。", shown);
        }
    }

    [Fact]
    public void AnAppealTooShortIsRefusedAndALongerOneIsSent()
    {
        using (Game game = new Game())
        {
            // There are three sends. The short content is refused, then the long content is sent,
            // and then a title containing & is sent and must reach the log as typed.
            string shown = game.Play(Game.ToMainCity, ToMenu[0], ToMenu[1], ToMenu[2], ToMenu[3],
                "click Button_shenshu Button_OnClickFunction", "wait 1", "show", "click Button_Comment", "wait 1",
                "type UIInput_Title 充值", "type UIInput_Content 太短", "click Button_Send Button_OnClickSend", "wait 1", "show",
                "click Btn_Sure", "type UIInput_Content 昨日充值六元未到账，订单号一二三四五六七八九十，请客服查看", "click Button_Send Button_OnClickSend", "wait 1", "show",
                "click Btn_Sure", "type UIInput_Title 充值&礼包", "type UIInput_Content 昨日充值六元未到账，订单号一二三四五六七八九十，请客服查看", "click Button_Send Button_OnClickSend", "wait 1");
            Assert.Contains("Label_Title: 充值未到账", shown);
            Assert.Contains("Label_Content: 内容不能少于20个字", shown);
            Assert.Contains("SOAP Mail_Demands(_loginKey=KEY1, _title=充值, _content=昨日充值六元未到账", game.ServerLog);
            Assert.Contains("Label_Content: 留言已发送，请等待客服回复", shown);
            Assert.Contains("SOAP Mail_Demands(_loginKey=KEY1, _title=充值&礼包, _content=昨日充值六元未到账", game.ServerLog);
        }
    }

    [Fact]
    public void ThePlayerInfoAndTheHeadListShowWhatTheServerGave()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Texture_HeadIcon", "wait 1", "show",
                "click ReturnButton", "wait 1", "click Image Button_01_System", "wait 1", "click Button_wujiangtujian Button_OnClickFunction", "wait 2", "show");
            Assert.Contains("Label_Exp: 30/100", shown);
            Assert.Contains("Label_Code: P1", shown);
            // Only output from the last head list on is checked. The six leading spaces tie each
            // entry to its indentation in the transcript.
            string heads = shown.Substring(shown.LastIndexOf("SmallHeadListStage"));
            Assert.Contains("      80010001", heads);
            Assert.Contains("      Empty", heads);
        }
    }

    [Fact]
    public void TheDetailWindowsShowAnItemAndTheArenaRules()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Yinglindian", "wait 1", "click ItemBtn", "wait 1",
                "click item0000 HeadClicked", "wait 1", "show", "click Btn_Sure", "wait 1");
            Assert.Contains("SOAP Item_Info(_loginKey=KEY1, _code=21000012)", game.ServerLog);
            // The cut starts at the item window, so labels from the screen behind it cannot
            // satisfy the checks.
            string item = shown.Substring(shown.IndexOf("Window_ItemInfo"));
            Assert.Contains("Label_Name: 行军丹", item);
            Assert.Contains("Label_Cost: 售价:50", item);
            Assert.Contains("Label_Description: 使用后恢复10点行动力", item);

            // A second Play on the same Game starts again from the main city and opens the arena
            // rules.
            string rules = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Fight", "wait 2", "click Button_Detail", "wait 1", "show");
            Assert.Contains("Label_Content: 每天可挑战15次，排名越高奖励越多。", rules.Substring(rules.IndexOf("Window_Detail")));
        }
    }
}
