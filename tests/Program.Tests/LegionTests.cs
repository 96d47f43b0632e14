/*
 * Covers finding, joining, creating and running a legion: the legion list with its apply and
 * create flow, the player's own legion page, and a leader approving a join request.
 * MyLegionTests.InLegion rewrites the canned refresh reply so the player counts as a legion
 * member. The other legion test classes call it before they play their scripts.
 */
using System.IO;
using Xunit;

public class LegionListTests
{
    [Fact]
    public void TheLegionListAsksForAChoiceAppliesAndALevel20PlayerCreatesALegion()
    {
        using (Game game = new Game())
        {
            string info = File.ReadAllText(Path.Combine(game.Replies, "Player_Info.txt"));
            // Raises the number after the encoded name from 5 to 20 in the player info reply, so
            // the player reaches the level 20 that the test name gives for creating a legion.
            game.Reply("Player_Info.txt", info.Replace("1,%E5%BC%A0%E9%A3%9E,5,", "1,%E5%BC%A0%E9%A3%9E,20,"));
            // Applying with nothing chosen must raise the choose-first message. Then legion001 is
            // chosen and applied for, and afterwards the create form is filled in and confirmed.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonApplyFor", "wait 1", "show", "click Btn_Sure", "wait 1", "click legion001", "wait 1",
                "click ButtonApplyFor", "wait 1", "click Btn_Sure", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click ButtonCreateLegion", "wait 1", "type Input_LegionName 蜀汉忠义", "type Input_LegionIntro 兴复汉室",
                "click ConfirmButton", "wait 1", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("Label_LegionName: 魏武军", shown);
            Assert.Contains("Label_LegionMemberNum: [fee187]人数：[-]8/25", shown);
            Assert.Contains("Label_Content: 请先选择一个军团", shown);
            // Choosing legion001 sends it as G2.
            Assert.Contains("SOAP Guild_Group_Apply(_loginKey=KEY1, _groupId=G2)", game.ServerLog);
            Assert.Contains("Label_Content: 申请已发送，请等待军团审核", shown);
            Assert.Contains("SOAP Guild_Group_Create(_loginKey=KEY1, _name=蜀汉忠义, _badgeCode=1, _slogan=兴复汉室)", game.ServerLog);
            Assert.Contains("Label_Content: 军团创建成功", shown);
        }
    }
}

public class MyLegionTests
{
    /// <summary>
    /// Fields are counted after the leading value, hence the 1 + i offset. Field 22 becomes G1,
    /// field 23 becomes 0, and fields 24 to 28 become 1. Trim drops trailing whitespace so the last
    /// field keeps no newline. The reply must hold at least 30 values, or the writes throw.
    /// </summary>
    internal static void InLegion(Game game)
    {
        string[] values = File.ReadAllText(Path.Combine(game.Replies, "Player_Refresh.txt")).Trim().Split(',');
        values[1 + 22] = "G1";
        values[1 + 23] = "0";
        for (int i = 24; i <= 28; i++) values[1 + i] = "1";
        game.Reply("Player_Refresh.txt", string.Join(",", values));
    }

    [Fact]
    public void MyLegionShowsItsInfoChangesTheSloganAndListsTheMembers()
    {
        using (Game game = new Game())
        {
            InLegion(game);
            // ButtonNominate is clicked with no member chosen, which must show the choose-a-member
            // message.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1", "show",
                "click ButtonSlogan", "wait 1", "type InputSlogan 北伐中原", "click ButtonOK", "wait 1", "show",
                "click ButtonLegionMember", "wait 1", "click ButtonNominate", "wait 1", "show");
            Assert.Contains("LabelLegionMasterName: [fee187]军团长：[-]张飞", shown);
            Assert.Contains("SOAP Guild_Group_ChangeSlogan(_loginKey=KEY1, _slogan=北伐中原)", game.ServerLog);
            Assert.Contains("LabelSlogan: [fee187]军团口号[-]北伐中原", shown);
            Assert.Contains("SOAP Guild_Group_Member(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Name: 关羽", shown);
            Assert.Contains("LabelButtom2: 今日已发放1次", shown);
            Assert.Contains("Label_Content: 请先选择一名成员", shown);
        }
    }
}

public class MemberRequestTests
{
    [Fact]
    public void TheLeaderAgreesToARequest()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonApplication", "wait 1", "click player00", "click AgreeButton", "wait 1", "show");
            Assert.Contains("SOAP Guild_Group_Applied(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("SOAP Guild_Group_Approve(_loginKey=KEY1, _type=0, _passport=P5)", game.ServerLog);
            Assert.Contains("Label_Content: 已同意申请", shown);
        }
    }
}
