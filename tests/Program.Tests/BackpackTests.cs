/*
 * Opens the backpack from the main city through ToShards and checks the shard and item lists, the
 * using, selling and merging of items and shards, and the way from a shard to a smash of its elite
 * stage. Each action's server request is read from the server log, and its result from the dumped
 * screens.
 */
using Xunit;

public class BackpackTests
{
    private static readonly string[] ToShards = { "click Button_Close", "wait 1", "click Sprite_Yinglindian", "wait 1" };

    [Fact]
    public void TheBackpackListsShardsAndItemsAndUsesTheItemChosen()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToShards[0], ToShards[1], ToShards[2], ToShards[3], "show",
                "click ItemBtn", "wait 1", "click UseBtn", "wait 1", "show",
                "click Btn_Sure", "wait 1", "click item0000", "click UseBtn", "wait 1", "show",
                "click Btn_Sure", "wait 1", "click item0001", "click UseBtn", "wait 1", "click Btn_Sure", "wait 1", "click UseBtn", "wait 1", "show");
            Assert.Contains("SOAP Shard_List(_loginKey=KEY1, _page=0)", game.ServerLog);
            Assert.Contains("Label_Shard: [ff0000]5/20[-]", shown);
            Assert.Contains("Label_SoulSlot: [ffff00]碎片栏：[-]2/50", shown);
            Assert.Contains("Label_SlotCount: [ffff00]道具栏：[-]2/30", shown);
            // The first UseBtn is pressed before any item is chosen, so it only prompts; the
            // Item_Use for 21000012 comes after item0000 is clicked.
            Assert.Contains("Label_Content: 请先选择要使用的道具", shown);
            Assert.Contains("SOAP Item_Use(_loginKey=KEY1, _code=21000012)", game.ServerLog);
            Assert.Contains("Label_ItemName: 行军丹 * 2", shown);
            Assert.Contains("Label_Content: 获得10个行动力", shown);
            // From item0001 on, that item is used once, which lowers the used item slots from 2 to
            // 1 of 30. The second UseBtn then finds nothing chosen and prompts again, without
            // sending the code a second time.
            string spent = shown.Substring(shown.IndexOf("clicked item0001"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.ServerLog, "_code=21000020"));
            Assert.Contains("Label_SlotCount: [ffff00]道具栏：[-]1/30", spent);
            Assert.Contains("Label_Content: 请先选择要使用的道具", spent);
        }
    }

    [Fact]
    public void ShardsAreSoldAndMergedIntoAHeroAndTheirEliteStageIsSmashed()
    {
        using (Game game = new Game())
        {
            game.Reply("VIP_Func_Condition.txt", "1,table%3A1%252C0");
            string shown = game.Play(Game.ToMainCity, ToShards[0], ToShards[1], ToShards[2], ToShards[3],
                "click shard0001", "click SellBtn", "wait 1", "click PlusBtn", "click OKBtn", "wait 1", "show",
                "click Btn_Sure", "wait 1", "click shard0000", "click SummonBtn", "wait 1", "click OKBtn", "wait 3", "show");
            // One PlusBtn click makes the quantity sold 2, so the shard count drops from 5 to 3 of
            // 20.
            Assert.Contains("SOAP Item_Sell(_loginKey=KEY1, _code=22020001, _quantity=2)", game.ServerLog);
            Assert.Contains("Label_Content: 出售成功", shown);
            Assert.Contains("Label_Shard: [ff0000]3/20[-]", shown);
            Assert.Contains("SOAP Shard_Merge(_loginKey=KEY1, _code=22010001)", game.ServerLog);
            // After the merge a Card_My request follows, and the last CardStage dump shows the
            // merged hero.
            Assert.Contains("SOAP Card_My(_loginKey=KEY1, _cards=103, _cardCodes=)", game.ServerLog);
            Assert.Contains("Label_Name_Edit: 关羽", shown.Substring(shown.LastIndexOf("CardStage")));

            shown = game.Play(Game.ToMainCity, ToShards[0], ToShards[1], ToShards[2], ToShards[3],
                "click shard0000", "click MethodBtn", "wait 1", "show", "click method0000", "wait 2", "click SmashBtn", "wait 2", "show");
            Assert.Contains("SOAP Shard_Method(_loginKey=KEY1, _code=80010001)", game.ServerLog);
            Assert.Contains("Label_ChapterName: 第一章(黄巾之乱)", shown);
            Assert.Contains("Label_ChapterName: 第四章(官渡之战)", shown);
            Assert.Contains("SOAP Map_NPCElite_Battle_Fierce(_loginKey=KEY1, _mapId=1, _npcId=3)", game.ServerLog);
            // The smash result's title counts the second sweep, and the result is expected to show
            // x 100 and two shards.
            string result = shown.Substring(shown.LastIndexOf("Window_SmashResult"));
            Assert.Contains("Label_Title: 第2次扫荡", result);
            Assert.Contains("Label_Content: [ffc100] x 100[-]", result);
            Assert.Contains("Label_Name: 关羽碎片*2", result);
        }
    }
}
