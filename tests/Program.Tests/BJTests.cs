/*
 * Each test plays a scripted session through Game.Play: the route to the main city, then click,
 * wait and show steps. Play returns the captured screen text, with "clicked" markers, while the
 * Game collects the SOAP and GET requests it answered in ServerLog. Assertions check that text,
 * often a slice starting after a marker so only a later screen is tested, and check the logged
 * requests. The device ranking test deletes reply files under Game.Replies and plays again in the
 * same session, so the second run gets 404 answers.
 */
using System.IO;
using Xunit;

/// <summary>The BJ guild page of the main city: the server's legion ranking and the BJ member ranking.</summary>
public class BJGuildStageTests
{
    [Fact]
    public void TheBJGuildPageListsTheLegionsAndSwitchesToTheBJRanking()
    {
        using (Game game = new Game())
        {
            // The three show steps capture the guild page, the BJ member ranking, and the legion
            // ranking after switching back. The invitation click comes last with no show after it,
            // so it is checked only through ServerLog.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_juntuan", "wait 2", "show",
                "click BJMemberRankButton", "wait 2", "show", "click ServerLegionRankButton", "wait 2", "show", "click SendInvitationButton", "wait 2");
            Assert.Contains("SOAP Guild_GroupTop(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("SOAP BJ_Rank(_loginKey=KEY1, _type=1, _page=0)", game.ServerLog);
            Assert.Contains("DummyLabel: 加入主播军团，与主播并肩作战！", shown);
            Assert.Contains("ServerLegionRankButton: 全服军团排行", shown);
            Assert.Contains("BJNameLabel: 主播：主播小乔", shown);
            Assert.Contains("LegionMasterNameLabel: 军团长：刘备", shown);
            Assert.Contains("LegionPrestigeLabel: 声望:1200", shown);
            Assert.Contains("Label_Name: [ffc100]貂蝉军团", shown);
            Assert.Contains("Label_FansFight: 粉丝总数 : 150", shown);
            // Slicing from the last ServerLegionRankButton click keeps only the screen after
            // switching back. The fans label, expected somewhere in the whole text, must be absent
            // from that screen.
            string last = shown.Substring(shown.LastIndexOf("clicked ServerLegionRankButton"));
            Assert.Contains("BJNameLabel: 主播：主播貂蝉", last);
            Assert.DoesNotContain("Label_FansFight", last);
            Assert.Contains("SOAP BJ_SendInvite(_loginKey=KEY1, _sendCompleted=0)", game.ServerLog);
        }
    }
}

/// <summary>The BJ's page of the legions that apply to join: agree or refuse.</summary>
public class BJLegionApplicationStageTests
{
    /// <summary>
    /// These steps lead from the main city to the application page. Each test passes the six
    /// entries one by one after Game.ToMainCity.
    /// </summary>
    private static readonly string[] ToApplications = { "click Button_Close", "wait 1", "click Image Button_juntuan", "wait 2", "click ApplicationButton", "wait 2" };

    [Fact]
    public void TheBJAgreesToTheChosenApplication()
    {
        using (Game game = new Game())
        {
            // The first AgreeButton click comes before any applicant is chosen. Only after
            // player01 is clicked does the second agree and confirm reach the server.
            string shown = game.Play(Game.ToMainCity, ToApplications[0], ToApplications[1], ToApplications[2], ToApplications[3], ToApplications[4], ToApplications[5],
                "show", "click AgreeButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click player01", "wait 1", "click AgreeButton", "wait 1", "show", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("SOAP BJ_Guild_Group_Applies(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("LegionNameLabel: 蜀汉军", shown);
            Assert.Contains("LegionIntroLabel: 挟天子以令诸侯", shown);
            // Limiting the check to text before the player01 click ties this prompt to the attempt
            // made with nothing chosen.
            Assert.Contains("Label_Content: 请先选择一个申请", shown.Substring(0, shown.IndexOf("clicked player01")));
            Assert.Contains("Label_Content: 确定同意所选军团的申请吗？", shown);
            // Exactly one approve request shows that confirming the first, unchosen attempt sent
            // nothing.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerLog, "BJ_Guild_Group_Approve"));
            // The chosen player01 is sent as passport PP2 with _type=0; in the refusal test
            // player00 goes out as PP1 with _type=1.
            Assert.Contains("SOAP BJ_Guild_Group_Approve(_loginKey=KEY1, _type=0, _passport=PP2)", game.ServerLog);
            string last = shown.Substring(shown.LastIndexOf("clicked Btn_Sure"));
            Assert.Contains("Label_Content: 已同意申请", last);
            // On the last screen one legion must be gone and the two others still listed.
            Assert.DoesNotContain("魏武军", last);
            Assert.Contains("蜀汉军", last);
            Assert.Contains("东吴军", last);
        }
    }

    [Fact]
    public void TheBJRefusesAllApplications()
    {
        using (Game game = new Game())
        {
            // Only player00 is chosen before DelAllButton, and the refusal request asserted below
            // carries just that applicant's passport.
            string shown = game.Play(Game.ToMainCity, ToApplications[0], ToApplications[1], ToApplications[2], ToApplications[3], ToApplications[4], ToApplications[5],
                "click player00", "wait 1", "click DelAllButton", "wait 1", "show", "click Btn_Sure", "wait 2", "show");
            Assert.Contains("Label_Content: 确定拒绝所选军团的申请吗？", shown);
            Assert.Contains("SOAP BJ_Guild_Group_UnApprove(_loginKey=KEY1, _type=1, _passport=PP1)", game.ServerLog);
            Assert.Contains("Label_Content: 已拒绝申请", shown.Substring(shown.LastIndexOf("clicked Btn_Sure")));
        }
    }
}

/// <summary>The new BJ guild page, its rank page (BJRankType: fans or total fight), whose rankings come from the Fenrolin SDK
/// on the device, which is not here; the BJ players' fans ranking, and my own ("BjMyRankStage", script BjMyStage).</summary>
public class BJGuildNewStageTests
{
    [Fact]
    public void TheNewBJGuildPageLeadsToTheRankPageThePlayerRankingAndMyRanking()
    {
        using (Game game = new Game())
        {
            // Some click steps add a second word after the object name, as Button_MyRank
            // ClickFunction does; the test passes them exactly as written.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_Bj", "wait 2", "show",
                "click ButtonTwo", "wait 2", "show", "click Button_PlayerBank", "wait 2", "show",
                "click Button_MyRank ClickFunction", "wait 2", "show", "click Button_Back ClickFunction", "wait 1", "show");
            Assert.Contains("ButtonOneLabel: 本周主播个人世界排名", shown);
            Assert.Contains("ButtonTwoLabel: 排名查询", shown);
            // The slice starts at the first appearance of BJRankStage, so labels from the earlier
            // guild page cannot satisfy the next check.
            string rank = shown.Substring(shown.IndexOf("BJRankStage"));
            Assert.Contains("Label_TotalFight: 排名查询", rank);
            // The rank page requests the fans rank with _type=0, and the player page below
            // requests it with _type=1.
            Assert.Contains("SOAP BJ_Fans_Rank(_loginKey=KEY1, _type=0, _page=0)", game.ServerLog);
            string page = shown.Substring(shown.IndexOf("BjPlayerStage"));
            Assert.Contains("Label_BjHeros: 等级 : 30", page);
            Assert.Contains("Label_BjTotalPower: 总战力 : 48000", page);
            Assert.Contains("Label_RankNumber: 5", page);
            Assert.Contains("SOAP BJ_Fans_Rank(_loginKey=KEY1, _type=1, _page=0)", game.ServerLog);
            string mine = shown.Substring(shown.IndexOf("BjMyRankStage"));
            Assert.Contains("Label_BjTotalPower: 总战力 : 52000", mine);
            // After Back, the player stage must show again.
            Assert.Contains("BjPlayerStage", shown.Substring(shown.LastIndexOf("clicked Button_Back")));
        }
    }

    [Fact]
    public void TheDeviceRankingsListTheirEntriesAndWithoutThemTheLoadingGoes()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_Bj", "wait 2", "show", "click ButtonTwo", "wait 2", "show",
                "click ListItem_GuildPower3/Anchor/IconItem OnSelected", "wait 2");
            Assert.Contains("SOAP Friend_Info(_playerId=U3)", game.ServerLog);
            Assert.Contains("GET GetClanRanking?page=1&size=10", game.ServerLog);
            Assert.Contains("GET GetTopRanking?page=1&size=10", game.ServerLog);
            // Substring takes a start and a length, so subtracting the two indexes yields exactly
            // the text between the Button_Bj and ButtonTwo clicks.
            string clans = shown.Substring(shown.IndexOf("clicked Image Button_Bj"), shown.IndexOf("clicked ButtonTwo") - shown.IndexOf("clicked Image Button_Bj"));
            Assert.Contains("NickNameLabel: 昵称：主播大乔", clans.Substring(clans.IndexOf("player03")));
            string top = shown.Substring(shown.IndexOf("clicked ButtonTwo"));
            Assert.Contains("Label_PlayerName: 玩家:  周瑜", top.Substring(top.IndexOf("ListItem_GuildPower3")));
            Assert.DoesNotContain("Window_Loading", shown);
            // With both reply files removed, the server answers these requests with 404, as
            // checked below.
            File.Delete(Path.Combine(game.Replies, "GetClanRanking?page=1&size=10"));
            File.Delete(Path.Combine(game.Replies, "GetTopRanking?page=1&size=10"));
            // The second play reuses the same Game, so its requests are checked in the same
            // ServerLog.
            string none = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_Bj", "wait 2", "show", "click ButtonTwo", "wait 2", "show");
            Assert.Contains("GET GetClanRanking?page=1&size=10 (404)", game.ServerLog);
            Assert.Contains("GET GetTopRanking?page=1&size=10 (404)", game.ServerLog);
            Assert.DoesNotContain("Window_Loading", none);
            Assert.DoesNotContain("player01", none);
            // Even with both rankings missing, HostLog must not contain the "has no receiver"
            // text.
            Assert.DoesNotContain("has no receiver", game.HostLog);
        }
    }
}
