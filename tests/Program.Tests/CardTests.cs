/*
 * Opens the hero and kit catalogues from the system menu and checks that a chosen entry opens its
 * card with the details that the Card_Info answer gives. It also checks that a refused kit list
 * shows the refusal's text.
 */
using Xunit;

public class CardDetailTests
{
    [Fact]
    public void AHeroOfTheHeadListShowsItsCardWithTheSkillsThatTheServerGave()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1",
                "click Button_wujiangtujian Button_OnClickFunction", "wait 2", "click 80010001", "wait 2", "show");
            Assert.Contains("SOAP Card_Info(_loginKey=KEY1, _cards=80010001)", game.ServerLog);
            string card = shown.Substring(shown.LastIndexOf("CardStage"));
            Assert.Contains("Label_Name_Edit: 关羽", card);
            Assert.Contains("Label_Author_Edit: 画师:张三", card);
            // The expected text holds a backslash followed by n, not a line break, between the
            // skill name and its description.
            Assert.Contains("[eaa831]武圣[-]\\n    攻击时对敌方造成120%伤害", card);
            Assert.Contains("[eaa831]威震华夏(10级开启)[-]", card);
        }
    }
}

public class KitTests
{
    private static readonly string[] ToKitList = { "click Button_Close", "wait 1", "click Image Button_01_System", "wait 1",
        "click Button_jinnangtujian Button_OnClickFunction", "wait 2" };

    [Fact]
    public void TheKitListShowsEveryKitAndAnOwnedKitOpensItsCard()
    {
        using (Game game = new Game())
        {
            string shown = game.Play(Game.ToMainCity, ToKitList[0], ToKitList[1], ToKitList[2], ToKitList[3], ToKitList[4], ToKitList[5],
                "show", "click 82010001 OnSelected", "wait 2", "show");
            Assert.Contains("SOAP Achvmts_Card2_List(_loginKey=KEY1)", game.ServerLog);
            Assert.Contains("SOAP Card_Info(_loginKey=KEY1, _cards=82010001)", game.ServerLog);
            string list = shown.Substring(shown.IndexOf("KitListStage"));
            // The leading spaces tie each code to a whole dumped line, indented as an entry of the
            // list.
            Assert.Contains("        82010001", list);
            Assert.Contains("        82030001", list);
            string card = shown.Substring(shown.LastIndexOf("CardKitStage"));
            Assert.Contains("Label_Name_Edit: 火攻锦囊", card);
            Assert.Contains("Label_Property_Edit: 属性:[ffe288]火[-]", card);
            Assert.Contains("SkillNameLabel: 火攻", card);
            Assert.Contains("Label_Condition: 发动条件", card);
        }
    }

    [Fact]
    public void AKitListThatTheServerRefusesShowsItsTextAndNoKits()
    {
        using (Game game = new Game())
        {
            // A leading 0 marks a failure: ACHVMTS_CLOSED is the error code, and the last field is
            // the detail that the prompt shows.
            game.Reply("Achvmts_Card2_List.txt", "0,ACHVMTS_CLOSED,%E9%94%A6%E5%9B%8A%E5%9B%BE%E9%89%B4%E7%BB%B4%E6%8A%A4%E4%B8%AD");
            string shown = game.Play(Game.ToMainCity, ToKitList[0], ToKitList[1], ToKitList[2], ToKitList[3], ToKitList[4], ToKitList[5], "show");
            Assert.Contains("Label_Content: 锦囊图鉴维护中", shown);
            // No kit code may appear anywhere in the output once the list is refused.
            Assert.DoesNotContain("82010001", shown);
        }
    }
}
