/*
 * Tests the legion black market and the member reward screens, both reached from the main city
 * through Sprite_Juntuan after MyLegionTests.InLegion. Each run clicks list items, buy or send
 * buttons and confirm dialogs, with a show after each step. It checks the printed labels and the
 * SOAP requests the server logged. Refused actions are checked twice: by the message shown and by
 * the absence of the request that would have followed.
 */
using Xunit;

public class LegionBlackMarketTests
{
    [Fact]
    public void TheBlackMarketListsItsGoodsRefusesTooDearAGoodAndBuysAnother()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // Each list item click selects that good before Button_Buy. The second good is tried
            // first and refused for its contribution cost, then the first is bought.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonBlackMarket", "wait 2", "show",
                "click ListItem_BlackMarket2 Button_OnClick_Item", "click Button_Buy", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click ListItem_BlackMarket1 Button_OnClick_Item", "click Button_Buy", "wait 1", "show", "click Btn_Sure", "wait 1", "show");
            Assert.Contains("SOAP Guild_Group_BlackMarket(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Lev: 3", shown);
            Assert.Contains("Label_MyCon: 3000", shown);
            Assert.Contains("Label_Blackmarket: 军团黑市", shown);
            Assert.Contains("Label_Name: [ffc100]关羽", shown);
            Assert.Contains("Label_Contri: 所需贡献：5000点", shown);
            Assert.Contains("Label_Content: 军团贡献不足", shown);
            Assert.Contains("Label_Content: 确定兑换该物品吗？", shown);
            Assert.Contains("SOAP Guild_Group_BlackMarket_Buy(_loginKey=KEY1, _itemCode=01000002)", game.ServerLog);
            // The good that was refused must never reach the server as a buy request.
            Assert.DoesNotContain("_itemCode=01000003", game.ServerLog);
            Assert.Contains("Window_GetPrizeNormal", shown);
        }
    }

    [Fact]
    public void WhileTheExchangeCoolsDownBuyingIsRefusedUntilTheCooldownIsCleared()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            // Replaces the market reply with a single good and extra trailing fields, so the first
            // Button_Buy in this run meets the exchange cooldown.
            game.Reply("Guild_Group_BlackMarket.txt", "1,table%3A01000002%252C%2525E5%252585%2525B3%2525E7%2525BE%2525BD%252C1000%252C3,3,3000,7200,600");
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonBlackMarket", "wait 2", "click Button_Buy", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click Sprite_Time", "wait 1", "show", "click Button_Sure", "wait 1", "show");
            // Only a prefix is matched, up to the tens of seconds, so the check holds while the
            // countdown ticks between fetch and show. After the clear, the same label reads zero
            // without color tags.
            Assert.Contains("Label_ExchangeTime: [fee187]兑换冷却: [-]00:09:5", shown);
            Assert.Contains("Label_Content: 兑换冷却中，请稍后再来", shown);
            // The same _cdType=8 goes with both the price question and the clear itself.
            Assert.Contains("SOAP Player_ClearCD_Price(_loginKey=KEY1, _cdType=8)", game.ServerLog);
            Assert.Contains("Label_Content: 是否花费10元宝清除攻击冷却时间？", shown);
            Assert.Contains("SOAP Player_ClearCD(_loginKey=KEY1, _cdType=8)", game.ServerLog);
            Assert.Contains("Label_ExchangeTime: 兑换冷却: 00:00:00", shown);
            // Button_Buy is never pressed again after the clear, so no buy request is sent in this
            // run.
            Assert.DoesNotContain("Guild_Group_BlackMarket_Buy", game.ServerLog);
        }
    }
}

public class LegionDropInTests
{
    [Fact]
    public void TheLeaderSendsAMemberARewardByAChosenMethodAndTheMemberCollectsHisRewards()
    {
        using (Game game = new Game())
        {
            MyLegionTests.InLegion(game);
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Sprite_Juntuan", "wait 1",
                "click ButtonLegionMember", "wait 1", "click member001", "click ButtonDropIn", "wait 1", "show",
                "click DropInMethod1", "click Button_Sure", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click ButtonMyDropIn", "wait 2", "show", "click ButtonGetPrize", "wait 1", "show");
            Assert.Contains("SOAP Guild_Group_Member_SendRewardList(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("LabelCost: 免费", shown);
            Assert.Contains("LabelCost: 消耗20", shown);
            Assert.Contains("LabelGet: 获得20点体力", shown);
            Assert.Contains("SOAP Guild_Group_Member_SendReward(_loginKey=KEY1, _passport=P2, _type=2)", game.ServerLog);
            Assert.Contains("Label_Content: 发放奖励成功", shown);
            Assert.Contains("LabelButtom2: 今日已发放2次", shown);
            Assert.Contains("SOAP Guild_Group_Member_GetRewardList(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Description: 为你发放了10点体力", shown);
            // This is also a prefix match, since the remaining time counts down between the reply
            // and the show.
            Assert.Contains("Label_Time: [00ff00]00:59:5", shown);
            Assert.Contains("SOAP Guild_Group_Member_GetReward(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Content: 领取成功", shown);
        }
    }
}
