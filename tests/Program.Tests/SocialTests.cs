/*
 * Drives the game through scripted click, wait, type and show steps, then checks the chat, mail
 * and friend screens against what the game shows and what it sends. Each test builds a Game and
 * may first replace a server reply. It then runs the steps and searches the returned screen dump
 * and the server log for expected lines. Slicing the dump between two "clicked" markers ties a
 * check to the screen that follows one click. The chat test also writes lines through a second TCP
 * connection to the game's chat port, between starting the host and finishing its steps.
 */
using Xunit;

public class SocialTests
{
    /// <summary>
    /// Shared steps that the mail tests pass one by one after Game.ToMainCity, so their own steps
    /// begin from the system menu.
    /// </summary>
    private static readonly string[] ToMenu = { "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1" };

    [Fact]
    public void TheChatShowsWorldAndSystemLinesAndSendsAPrivateLineToThePlayerClicked()
    {
        // The second client connects on game.ChatPort before the host starts, and the using block
        // disposes it together with the Game.
        using (Game game = new Game())
        using (System.Net.Sockets.TcpClient other = new System.Net.Sockets.TcpClient("127.0.0.1", game.ChatPort))
        {
            System.Diagnostics.Process host = game.Start(Game.ToMainCity);
            // Blocks until the host's own "100,0," chat line is logged, so the lines written below
            // arrive after the host has joined.
            Assert.True(game.Logged("chat: 100,0,"));
            // Three newline-ended lines with escaped text fields. The assertions expect the
            // "200,1,0" line in the world tab and the "200,1,3" line only in the system tab.
            byte[] lines = System.Text.Encoding.UTF8.GetBytes(
                "100,0,P2,%E5%85%B3%E7%BE%BD,\n200,1,0,%E4%BD%A0%E5%A5%BD,\n200,1,3,%E5%85%A8%E6%9C%8D%E7%BB%B4%E6%8A%A4,\n");
            other.GetStream().Write(lines, 0, lines.Length);
            // Proves the server relayed the written lines on to P1 before any screen step runs.
            Assert.True(game.Logged("chat to P1: 200,2,%E5%85%A8"));
            // The 200 ms pause gives the host time to take in the relayed lines before Finish runs
            // the steps.
            System.Threading.Thread.Sleep(200);
            string shown = game.Finish(host, "click Button_Close", "wait 1", "click Button_Chat", "wait 1", "show",
                "click PublicButton", "wait 1", "show", "click WorldButton", "wait 1", "click chatLabel", "wait 1",
                "type SendInput 二弟安好", "click SendButton", "wait 1", "show");
            Assert.Contains("Label_Word: [FFFFFF][世界]关羽:你好", shown);
            // Covers only the dump from the PublicButton click up to the WorldButton click, the
            // public tab as shown. A missing marker makes IndexOf return -1, and Substring then
            // throws.
            string system = shown.Substring(shown.IndexOf("clicked PublicButton"), shown.IndexOf("clicked WorldButton") - shown.IndexOf("clicked PublicButton"));
            Assert.Contains("Label_Word: [ffe288][系统]全服维护", system);
            Assert.DoesNotContain("[世界]关羽:你好", system);
            Assert.Contains("LabelName: 对关羽说:", shown);
            Assert.Contains("Label_Word: [917fff][私聊]你对关羽说:二弟安好", shown);
            // The line sent to P2 carries the typed text (escaped), then 1, another escaped field
            // and the sender id P1.
            Assert.Contains("chat to P2: 200,2,%E4%BA%8C%E5%BC%9F%E5%AE%89%E5%A5%BD,1,%E5%BC%A0%E9%A3%9E,P1", game.ServerLog);
        }
    }

    [Fact]
    public void AnUnreadMailIsMarkedReadWhenOpenedAndDeletedAfterConfirming()
    {
        using (Game game = new Game())
        {
            // The Mail_All reply is status 1 and then a table of two mails escaped at several
            // levels. M1 has second field 1 and M2 has 0. The steps open list item 2, and the
            // asserts expect read and delete calls only for M2.
            game.Reply("Mail_All.txt", "1,table%3AM1%252C1%252C2026-12-01%25252010%25253A00%252C%2525E5%252585%252585%2525E5%252580%2525BC%2525E6%25259C%2525AA%2525E5%252588%2525B0%2525E8%2525B4%2525A6%252C%2525E5%2525B7%2525B2%2525E4%2525B8%2525BA%2525E4%2525B8%2525BB%2525E5%252585%2525AC%2525E8%2525A1%2525A5%2525E5%25258F%252591%2525E5%252585%252583%2525E5%2525AE%25259D%2525E3%252580%252582%2CM2%252C0%252C2026-12-02%25252009%25253A30%252C%2525E7%2525B3%2525BB%2525E7%2525BB%25259F%2525E8%2525A1%2525A5%2525E5%252581%2525BF%252C%2525E7%2525BB%2525B4%2525E6%25258A%2525A4%2525E8%2525A1%2525A5%2525E5%252581%2525BF%2525E5%252585%252583%2525E5%2525AE%25259D50%2525EF%2525BC%25258C%2525E5%2525B7%2525B2%2525E5%25258F%252591%2525E6%252594%2525BE%2525E3%252580%252582");
            string shown = game.Play(Game.ToMainCity, ToMenu[0], ToMenu[1], ToMenu[2], ToMenu[3],
                "click Button_shenshu Button_OnClickFunction", "wait 1", "show", "click MailListItem2 Button_OnClick_Item", "wait 1", "show",
                "click Button_Delete", "wait 1", "show", "click Btn_Sure", "wait 1");
            Assert.Contains("Label_Title: 系统补偿", shown);
            Assert.Contains("Label_Content: 维护补偿元宝50，已发放。", shown);
            Assert.Contains("Label_Content: 确定删除这封邮件吗？", shown);
            Assert.Contains("SOAP Mail_Read(_loginKey=KEY1, _mailId=M2)", game.ServerLog);
            Assert.Contains("SOAP Mail_Del(_loginKey=KEY1, _mailId=M2)", game.ServerLog);
            // No call names M1, so listing the mails alone sends nothing for it.
            Assert.DoesNotContain("_mailId=M1", game.ServerLog);
        }
    }

    [Fact]
    public void AMailThatTheServerNoLongerHasCannotBeDeleted()
    {
        using (Game game = new Game())
        {
            // The delete reply starts with 0 and an error code. The test expects its escaped
            // message to appear in a prompt.
            game.Reply("Mail_Del.txt", "0,MAIL_NOT_FOUND,%E9%82%AE%E4%BB%B6%E4%B8%8D%E5%AD%98%E5%9C%A8");
            string shown = game.Play(Game.ToMainCity, ToMenu[0], ToMenu[1], ToMenu[2], ToMenu[3],
                "click Button_shenshu Button_OnClickFunction", "wait 1", "click MailListItem1 Button_OnClick_Item", "wait 1",
                "click Button_Delete", "wait 1", "click Btn_Sure", "wait 1", "show");
            Assert.Contains("SOAP Mail_Del(_loginKey=KEY1, _mailId=M1)", game.ServerLog);
            Assert.Contains("Label_Content: 邮件不存在", shown);
            // The content stage is still listed after the last Btn_Sure click, so a failed delete
            // does not close the mail.
            Assert.Contains("MailContentStage", shown.Substring(shown.LastIndexOf("clicked Btn_Sure")));
        }
    }

    [Fact]
    public void AFriendRequestIsAcceptedAndTheNextApplicantsInfoShown()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_03_Allay", "wait 2", "show",
                "click AgreeButton", "wait 1", "show", "click Texture_HeadIcon", "wait 1", "show");
            Assert.Contains("NickLabel: 昵称:关羽", shown);
            Assert.Contains("NickLabel: 昵称:赵云", shown);
            Assert.Contains("SOAP Friend_WaitApprove(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("SOAP Friend_Accept(_loginKey=KEY1, _playerId=P2)", game.ServerLog);
            // The slice between accepting and the head icon click must not contain the accepted
            // applicant's name, so the shown request has moved on.
            string accepted = shown.Substring(shown.IndexOf("clicked AgreeButton"), shown.IndexOf("clicked Texture_HeadIcon") - shown.IndexOf("clicked AgreeButton"));
            Assert.DoesNotContain("关羽", accepted);
            // The head icon click asks Friend_Info for P3, the next applicant, not the accepted
            // P2.
            Assert.Contains("SOAP Friend_Info(_playerId=P3)", game.ServerLog);
            Assert.Contains("Label_Name: 赵云", shown);
            Assert.Contains("Label_WinRate: 55%", shown);
        }
    }
}
