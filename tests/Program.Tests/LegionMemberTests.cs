/*
 * Drives the legion member screens as a leader and as a member. Each test first puts the canned
 * player refresh into a legion through MyLegionTests.InLegion. It then plays a script of clicks,
 * waits and shows from the main city. Finally it checks the text transcript that Play returns and
 * the SOAP calls recorded in the server log. Two helpers cut that transcript, so a check either
 * sees only what was shown after a given click or sees texts in an expected order.
 */
using System.IO;
using Xunit;

public class LegionMemberTests
{
    /// <summary>The part of the output from the first line holding the text on.</summary>
    private static string After(string shown, string text)
    {
        // If the text is missing, IndexOf gives -1, and the assert fails with the text as its
        // message before Substring can throw.
        int at = shown.IndexOf(text);
        Assert.True(at >= 0, text);
        return shown.Substring(at);
    }

    /// <summary>
    /// Asserts that each text is found at or after the place where the previous one was found. The
    /// search resumes at the start of the previous match, not its end. For example, with "abc" and
    /// the texts "a", "c", the finds are at 0 and then at 2.
    /// </summary>
    private static void InOrder(string shown, params string[] texts)
    {
        int at = 0;
        foreach (string text in texts)
        {
            int next = shown.IndexOf(text, at);
            Assert.True(next >= 0, text);
            at = next;
        }
    }

    [Fact]
    public void TheLeaderNominatesAMemberAdviser()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // The script selects member001 and nominates them, then shows once before and once
            // after the adviser checkbox is clicked, giving two snapshots.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionMember", "wait 1", "click member001", "click ButtonNominate", "wait 1", "show",
                "click CheckBox_Adviser", "wait 1", "show");
            Assert.Contains("Window_NominateMember", shown);
            // member001 is the entry sent as P2, and checking the adviser box sends _type=1.
            Assert.Contains("SOAP Guild_Group_Member_Appoint(_loginKey=KEY1, _passport=P2, _type=1)", game.ServerLog);
            string after = After(shown, "clicked CheckBox_Adviser");
            Assert.Contains("Label_Content: 任命成功", after);
            // After the appointment the list is drawn again: 关羽 must now carry the new post and
            // must still come before 赵云.
            InOrder(after, "Label_Name: 关羽", "Label_Position: [fee187]职位：[-]副军团长", "Label_Name: 赵云");
        }
    }

    [Fact]
    public void TheLeaderRemovesAMember()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionMember", "wait 1", "click member002", "click ButtonRemoveMember", "wait 1", "show",
                "click Btn_Sure", "wait 1", "show");
            Assert.Contains("Label_Content: 确定要将该成员移出军团吗？", shown);
            Assert.Contains("SOAP Guild_Group_Member_Fire(_loginKey=KEY1, _passport=P3)", game.ServerLog);
            // Nesting the cuts makes the Btn_Sure search start after the remove click, so only the
            // state after confirming is checked.
            string after = After(After(shown, "clicked ButtonRemoveMember"), "clicked Btn_Sure");
            Assert.Contains("Label_Content: 已将该成员移出军团", after);
            Assert.Contains("Label_Name: 关羽", after);
            // The removed member, sent as P3 when member002 was chosen, must be gone from the
            // redrawn list while 关羽 stays.
            Assert.DoesNotContain("Label_Name: 赵云", after);
        }
    }

    [Fact]
    public void TheMemberListIsSortedAndFilteredByLevelAndPost()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // An empty rank table and a fixed member list replace the canned replies, so the order
            // and filter checks below work on known data.
            game.Reply("Guild_GroupTop.txt", "1,table%3A");
            game.Reply("Guild_Group_Member.txt", "1,table%3AP1%252C01000001%252C%2525E5%2525BC%2525A0%2525E9%2525A3%25259E%252C20%252C0%252C2026-11-01%25252010%25253A00%252C500%252C2026-12-10%25252009%25253A00%252C0%252C1500%252C0%2CP2%252C01000002%252C%2525E5%252585%2525B3%2525E7%2525BE%2525BD%252C35%252C2%252C2026-11-02%25252011%25253A00%252C300%252C2026-12-09%25252020%25253A00%252C0%252C800%252C0%2CP3%252C01000003%252C%2525E8%2525B5%2525B5%2525E4%2525BA%252591%252C45%252C4%252C2026-11-05%25252008%25253A30%252C200%252C2026-12-08%25252018%25253A00%252C1%252C2000%252C0%2CP4%252C01000004%252C%2525E9%2525BB%252584%2525E5%2525BF%2525A0%252C32%252C4%252C2026-11-20%25252016%25253A45%252C100%252C2026-12-07%25252012%25253A00%252C0%252C600%252C0,1,5,0");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_juntuan", "wait 1",
                "click EnterLegionButton", "wait 1", "click LegionMemberButton", "wait 1", "show",
                "click SortButton", "wait 1", "show", "click LvDescendingButton", "wait 1", "show",
                "click LvFilterButton", "wait 1", "click 30to39Button", "wait 1", "show",
                "click PostFilterButton", "wait 1", "show", "click PawnButton", "wait 1", "show");
            Assert.Contains("SOAP Guild_Group_Member(_loginKey=KEY1)", game.ServerLog);
            // Each later cut starts from the one before it, so every check sees only output from
            // after its own click.
            string list = After(shown, "clicked LegionMemberButton");
            Assert.Contains("PresentCountLabel: 今日已赠送：1/10", list);
            Assert.Contains("PostLabel: 职位：士兵", list);
            string sort = After(list, "clicked SortButton");
            Assert.Contains("LvDescending: 等级从高到低", sort);
            string sorted = After(sort, "clicked LvDescendingButton");
            InOrder(sorted, "PlayerNameLabel: 赵云", "PlayerNameLabel: 关羽", "PlayerNameLabel: 黄忠", "PlayerNameLabel: 张飞");
            string byLevel = After(sorted, "clicked 30to39Button");
            // The level-filtered list ends where the post filter is opened. If that click text is
            // missing, IndexOf gives -1 and Substring throws.
            string byLevelList = byLevel.Substring(0, byLevel.IndexOf("clicked PostFilterButton"));
            InOrder(byLevelList, "PlayerNameLabel: 关羽", "PlayerNameLabel: 黄忠");
            Assert.DoesNotContain("PlayerNameLabel: 赵云", byLevelList);
            Assert.DoesNotContain("PlayerNameLabel: 张飞", byLevelList);
            string post = After(byLevel, "clicked PostFilterButton");
            Assert.Contains("PawnLabel: 士兵", post);
            string byPost = After(post, "clicked PawnButton");
            Assert.Contains("PlayerNameLabel: 黄忠", byPost);
            Assert.DoesNotContain("PlayerNameLabel: 关羽", byPost);
        }
    }

    [Fact]
    public void AMemberQuitsTheLegion()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // The first Btn_Sure confirms the quit and the second dismisses the result message.
            // The longer wait gives the stage change time to happen.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonQuitLegion", "wait 1", "show", "click Btn_Sure", "wait 1", "show", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("Label_Content: 确定要退出军团吗？", shown);
            Assert.Contains("SOAP Guild_Group_Exit(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Content: 你已退出军团", shown);
            Assert.Contains("NewLegionApplyForStage", After(shown, "Label_Content: 你已退出军团"));
            // After leaving, the apply stage asks for page 0 of legions with an empty _attr.
            Assert.Contains("SOAP Guild_Group(_loginKey=KEY1, _page=0, _attr=)", game.ServerLog);
        }
    }
}
