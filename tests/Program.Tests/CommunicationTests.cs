/*
 * Feeds WCFValue with envelopes built by GameServer.Envelope, and with one plain text, to check
 * how an answer's comma row is read into values, tables, nested tables and error codes.
 */
using Xunit;

public class CommunicationTests
{
    [Fact]
    public void WCFValueUnpacksTheGzippedQwStringOfTheEnvelope()
    {
        // The table field decodes once into rows split by commas, and each row decodes again into
        // cells named a, b and so on by position, here the rows a,b and c,d.
        WCFValue value = new WCFValue(true, GameServer.Envelope("Player_Info", "1,%E5%BC%A0%E9%A3%9E,table%3Aa%252Cb%2Cc%252Cd"));
        Assert.True(value.Success);
        Assert.Equal("张飞", value.GetValue(0));
        Assert.Equal("b", value.GetTable(1).ChildNodes[0].Attributes["b"].Value);
        Assert.Equal("c", value.GetTable(1).ChildNodes[1].Attributes["a"].Value);
    }

    [Fact]
    public void ATableCellThatIsATableBecomesANestedRow()
    {
        // Each level of table is escaped once more, so the cell a and a nested table sit together
        // in one row.
        string inner = System.Uri.EscapeDataString("table:" + System.Uri.EscapeDataString("x,y"));
        string row = System.Uri.EscapeDataString("a," + inner);
        WCFValue value = new WCFValue(true, GameServer.Envelope("Group_Battle", "1," + System.Uri.EscapeDataString("table:" + row)));
        CommonTool.Xml.XmlNode first = value.GetTable(0).ChildNodes[0];
        Assert.Equal("a", first.Attributes["a"].Value);
        Assert.Equal("y", first.ChildNodes[0].ChildNodes[0].Attributes["b"].Value);
    }

    [Fact]
    public void AFailureAnswerCarriesItsErrorCodeAndDetail()
    {
        WCFValue value = new WCFValue(true, GameServer.Envelope("Player_Info", "0,SYS_NO_REPLY,Player_Info"));
        Assert.False(value.Success);
        Assert.Equal("SYS_NO_REPLY", value.ErrorCode);
        Assert.Equal("Player_Info", value.ErrorDetail);
    }

    [Fact]
    public void AnAnswerThatIsNotAnEnvelopeIsAFormatError()
    {
        WCFValue value = new WCFValue(true, "<html>busy</html>");
        Assert.False(value.Success);
        Assert.Equal("WCF_FORMAT_ERROR", value.ErrorCode);
    }
}
