/*
 * Checks buying a card pack in the market, buying a shard with hero soul, and the recharge list
 * that grants nothing without payment. The pack test starts the host with Start and changes the
 * Card_My reply once Shop_List has been asked, then continues with Finish. The other two use one
 * Play and check the last screen of their stage.
 */
using System.Linq;
using System.Diagnostics;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheMarketAsksForAChoiceThenBuysAPackAndShowsTheNewCard()
    {
        using (Game game = new Game())
        {
            // Start stops on the market screen, so the Card_My reply can be set before the pack is
            // bought.
            Process host = game.Start(Game.ToMainCity.Concat(new[] { "click Button_Close", "wait 1", "click Image Button_04_Market", "wait 1", "click Texture_FrameMarket", "wait 2" }).ToArray());
            Assert.True(game.Logged("SOAP Shop_List(_loginKey=KEY1)"));
            // the card that the pack gives, as Card_My answers for its id
            game.Reply("Card_My.txt", "1,table%3A103%252C80020001%252C1%252C900%252C220%252C0%252C100%252C480%252C10%252C1.0%252C%2525E9%2525AD%25258F%252C3%252C%2525E5%2525BC%2525A0%2525E8%2525BE%2525BD%252C2%252C100%252C70000003%252C0%252C2%252C0%252C0");
            // Button_Buy is clicked first with nothing chosen, which gives the choice prompt.
            // After Btn_Sure, icon01 is chosen and bought, and a long wait comes before the final
            // show of the new card.
            string shown = game.Finish(host, "show", "click Button_Buy", "wait 1", "show", "click Btn_Sure", "wait 1",
                "click icon01 Button_OnClick_Item", "click Button_Buy", "wait 1", "click Btn_Sure", "wait 7", "show");
            Assert.Contains("Label_Title: 友情包", shown);
            Assert.Contains("Label_Content: 请先选择要购买的物品", shown);
            Assert.Contains("SOAP Shop_Buy(_loginKey=KEY1, _code=30000002, _noviceMode=0)", game.ServerLog);
            // The new card is fetched by its id, 103.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=103, _cardCodes=)", game.ServerLog);
            string result = shown.Substring(shown.LastIndexOf("GameBuyCardStage"));
            Assert.Contains("Label_Name: 张辽", result);
            Assert.Contains("Label_WingEdit: 元宝:190", result);
        }
    }

    [Fact]
    public void TheShardMarketListsItsGoodsAndBuysAShardWithHeroSoul()
    {
        using (Game game = new Game())
        {
            // sMarket0000 is the first shard in the list, and BuyBtn buys it with no wait between
            // the clicks.
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_03_HeiShi", "wait 2", "show",
                "click sMarket0000", "click BuyBtn", "wait 1", "show");
            Assert.Contains("SOAP Shard_Market(_loginKey=KEY1, _isRefresh=0)", game.ServerLog);
            Assert.Contains("Label_ItemName: 关羽碎片 * 5", shown);
            Assert.Contains("Label_DiscountPrice: 折扣价：40元宝", shown);
            Assert.Contains("SOAP Shard_Market_Buy(_loginKey=KEY1, _code=40000001)", game.ServerLog);
            // Hero soul is read on the last ShardMarketStage, after the buy.
            Assert.Contains("Label_HeroSoul: 英魂:400", shown.Substring(shown.LastIndexOf("ShardMarketStage")));
        }
    }

    [Fact]
    public void TheRechargeScreenListsTheOffersAndGrantsNothingWithoutPayment()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_ChongZhi", "wait 2", "show",
                "click ListItem_GameRecharge1 Button_OnClick_Item", "click Button_Buy ClickFunction", "wait 2", "show");
            Assert.Contains("GET rechargeandroid", game.ServerLog);
            Assert.Contains("SOAP VIP_Player_Info(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("Label_Name: 60元宝", shown);
            Assert.Contains("Label_Process: 0/100", shown);
            // Buying an offer must not send the recharge check, since no payment is made.
            Assert.DoesNotContain("Player_Recharge_Check", game.ServerLog);
            Assert.Contains("Label_Money: 元宝:200", shown.Substring(shown.LastIndexOf("GameRechargeStage")));
        }
    }
}
