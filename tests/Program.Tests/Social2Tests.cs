/*
 * Checks the boss watch list, a fight with a helper who is then invited as a friend, the invite
 * screen, the friend list with its notes and player search, and the opening dialogue of a new map.
 * FriendInviteTests runs three Plays in one Game, each starting again from the main city, with the
 * Battle_Next reply changed between the first and second. UnionListTests uses Start to wait for a
 * chat line before the friend-list steps, then continues with Finish. NpcChatTests replaces the
 * map list and clicks through the dialogue one line at a time.
 */
using Xunit;

public class FriendInviteTests
{
    /// <summary>
    /// Canned Battle_Next reply for the helper fight in the second run.
    /// </summary>
    private const string LostFight = "1,0,20,120,0,50,250,10,0,100,100,table%3ACA%252CP1%252C0%252C0%2CE%252CN1,table%3A,,,,,0,,,,,,,,,,table%3A,table%3A,5";

    /// <summary>
    /// Boss_Info reply, set before the first run, for the watch list.
    /// </summary>
    private const string BossInfo = "1,B1,80030001,%E8%91%A3%E5%8D%93,3600,100000,60000,table%3A,table%3A1%252C1%252C20000002%252C500%252C%2525E5%252585%252583%2525E5%2525AE%25259D%2C2%252C10%252C20000001%252C10000%252C%2525E9%252593%2525B6%2525E4%2525B8%2525A4,98000,0,7";

    [Fact]
    public void TheWatchListShowsTheBossPrizesAndAHelperWhoIsNoFriendIsInvitedAfterTheFight()
    {
        using (Game game = new Game())
        {
            game.Reply("Boss_Info.txt", BossInfo);
            // Button_WatchList opens the watch list from the boss screen.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image_Button_02_xiaoxiongbingqi", "wait 2",
                "click Button_WatchList", "wait 2", "show");
            string watch = shown.Substring(shown.IndexOf("GameWatchListStage"));
            Assert.Contains("Label_Rank: 排名:7", watch);
            Assert.Contains("Label_RankNumber: 第1名", watch);
            Assert.Contains("Label_Content: 元宝: [ffff00]500[-]", watch);
            Assert.Contains("Label_RankNumber: 第2-10名", watch);

            // Set after the first run, so only the second run's fight gets this answer.
            game.Reply("Battle_Next.txt", LostFight);
            // The helper is chosen with ListItem_OperateWith01 before Button_Fight. Auto fight
            // then runs, Panel moves on from the result, and Button_Sure answers the invite
            // question.
            shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Door", "wait 2", "click npc2 EnterFightReady", "wait 1",
                "click Image Button_Fight", "wait 2", "show", "click ListItem_OperateWith01 Button_OnClick_Item", "click Button_Fight", "wait 3",
                "click Button_AutoFight", "wait 6", "click Panel", "wait 2", "show", "click Button_Sure", "wait 1", "show");
            // The first GameOperateWithStage is the helper list.
            string helpers = shown.Substring(shown.IndexOf("GameOperateWithStage"));
            Assert.Contains("Label_Name: 关羽", helpers);
            Assert.Contains("Label_WinRate: 胜率: 75%", helpers);
            Assert.Contains("Label_FightNum: 总战数: 88", helpers);
            // The battle carries the chosen helper, P5, as _friendId.
            Assert.Contains("SOAP Map_NPC_Battle(_loginKey=KEY1, _mapId=1, _npcId=2, _npcLevel=1, _friendId=P5, _battleId=)", game.ServerLog);
            string request = shown.Substring(shown.IndexOf("clicked Panel"));
            Assert.Contains("Label_InviteFriend: 是否邀请吕布成为好友？", request);
            // Here _battleHelped is 1; the request from the player search in UnionListTests sends
            // 0.
            Assert.Contains("SOAP Friend_Add(_loginKey=KEY1, _playerId=P5, _battleHelped=1)", game.ServerLog);
            Assert.Contains("Label_Content: 好友申请已发送，请等待对方同意", shown.Substring(shown.LastIndexOf("clicked Button_Sure")));

            // A third run opens the invite screen from the activity menu.
            shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_05_HuoDong", "wait 2",
                "click InviteButton", "wait 2", "show");
            string invite = shown.Substring(shown.IndexOf("InviteStage"));
            Assert.Contains("ValidLabel: 3", invite);
            Assert.Contains("YourNumLabel: P1", invite);
            Assert.Contains("Label_CardName: 张辽", invite);
            // The invite prize hero is fetched by card code.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=, _cardCodes=80020001)", game.ServerLog);
        }
    }
}

public class UnionListTests
{
    [Fact]
    public void TheFriendListSendsANoteThatFindsItsFriendOffAndAPlayerFoundByNumberIsAskedToBeAFriend()
    {
        using (Game game = new Game())
        {
            // Start returns once the main city is reached, so the chat line can be checked before
            // Finish.
            System.Diagnostics.Process host = game.Start(Game.ToMainCity);
            // Logged checks the host log for this chat line.
            Assert.True(game.Logged("chat: 100,0,"));
            // The note is typed and sent, and the answer to it is closed. FindBgButton is then
            // clicked with an empty search, and again after typing P3; DelUnionButton is the last
            // step.
            string shown = game.Finish(host, "click Button_Close", "wait 1", "click Image Button_03_Allay", "wait 2",
                "click UnionListButton", "wait 2", "show", "click NoteButton", "wait 1", "show",
                "type Win_UnionNote/Anchor/Input 二弟何在", "click SendButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click FindBgButton", "wait 1", "show", "click Btn_Sure", "wait 1",
                "type Input P3", "click FindBgButton", "wait 1", "show", "click DelUnionButton", "wait 1", "show");
            string list = shown.Substring(shown.IndexOf("UnionListStage"));
            Assert.Contains("NickLabel: 昵称:关羽", list);
            Assert.Contains("UnionNumLabel: 好友: 1/20", list);
            Assert.Contains("LabelName: 对关羽说:", shown);
            // The sent note's chat line, ending in P2, must be in the host log.
            Assert.True(game.Logged("chat: 200,1,1,%E4%BA%8C%E5%BC%9F%E4%BD%95%E5%9C%A8,P2"));
            // Searched only before the first FindBgButton click, where the note's answer shows.
            Assert.Contains("Label_Content: 对方不在线", shown.Substring(0, shown.IndexOf("clicked FindBgButton")));
            string empty = shown.Substring(shown.IndexOf("clicked FindBgButton"));
            // The prompt for an empty number lies between the first FindBgButton click and the
            // next Btn_Sure.
            Assert.Contains("Label_Content: 请输入玩家编号", empty.Substring(0, empty.IndexOf("clicked Btn_Sure")));
            string found = shown.Substring(shown.LastIndexOf("clicked FindBgButton"));
            Assert.Contains("NickLabel: 昵称:赵云", found);
            // Friend_Info is sent without a login key.
            Assert.Contains("SOAP Friend_Info(_playerId=P3)", game.ServerLog);
            Assert.Contains("SOAP Friend_Add(_loginKey=KEY1, _playerId=P3, _battleHelped=0)", game.ServerLog);
            // Searched after the DelUnionButton click, the last step.
            Assert.Contains("Label_Content: 好友申请已发送", shown.Substring(shown.LastIndexOf("clicked DelUnionButton")));
        }
    }
}

public class NpcChatTests
{
    private const string MapList = "1,table%3A1%252C%2525E9%2525BB%252584%2525E5%2525B7%2525BE%2525E4%2525B9%25258B%2525E4%2525B9%2525B1%252C1%252C0%252C0%252C30%252C500%252C0%252C0%252C1%252C%2525E7%2525AC%2525AC%2525E4%2525B8%252580%2525E7%2525AB%2525A0%2C2%252C%2525E8%2525AE%2525A8%2525E4%2525BC%252590%2525E8%252591%2525A3%2525E5%25258D%252593%252C0%252C0%252C0%252C30%252C800%252C0%252C0%252C0%252C%2525E7%2525AC%2525AC%2525E4%2525BA%25258C%2525E7%2525AB%2525A0,1";

    [Fact]
    public void AMapNotYetPlayedOpensWithItsNpcDialogueLineByLine()
    {
        using (Game game = new Game())
        {
            // With this map list the first map counts as not yet played, so entering it starts the
            // dialogue.
            game.Reply("Map_List.txt", MapList);
            // Each "show" follows one step: entering the map, then npc, role, and npc again, which
            // ends the dialogue.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Door", "wait 2", "show",
                "click npc", "wait 1", "show", "click role", "wait 1", "show", "click npc", "wait 1", "show");
            // The dialogue comes from an XML file fetched with GET.
            Assert.Contains("GET MapConfig/mapNpcChat.xml", game.ServerLog);
            string first = shown.Substring(shown.IndexOf("NpcChatWindow"));
            Assert.Contains("NpcName: [ffdd80]朱雀", first);
            Assert.Contains("NpcContent: 黄巾作乱，百姓流离，主公可愿出兵平乱？", first);
            string second = shown.Substring(shown.IndexOf("clicked npc"));
            Assert.Contains("RoleName: [ffdd80]张飞", second);
            Assert.Contains("RoleContent: 义不容辞，愿为天下苍生一战！", second);
            string third = shown.Substring(shown.IndexOf("clicked role"));
            Assert.Contains("NpcName: [ffdd80]士兵", third);
            // After the last npc click the chat window is gone and the map screen is shown.
            Assert.DoesNotContain("NpcChatWindow", shown.Substring(shown.LastIndexOf("clicked npc")));
            Assert.Contains("MapStage", shown.Substring(shown.LastIndexOf("clicked npc")));
        }
    }
}
