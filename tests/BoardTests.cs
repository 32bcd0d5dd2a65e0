/*
 * Drives the single-player BoardManager and KratipManager through stakes, rolls and bowl states,
 * in scenes built by hand rather than by TableScene. The BoardTests constructor gives the board
 * one ChannelBoard per single and pair id, six face blocks and eleven call names, then calls
 * SetupScene and ClearChipsFromChannel, so every test starts with all fields hidden and no stakes.
 * Tests stake with AddChipsToChannel, roll with CalculateResult, then read labels, colours, totals
 * and which face blocks went dark. BowlTests steps one bowl through setup, open, result display,
 * hide and close, in that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The single-player board and bowl, built as the table scene builds its own.
/// </summary>
public class BoardTests
{
    readonly BoardManager board;

    public BoardTests()
    {
        // Each test starts on a new scene before it creates any GameObject, since xUnit builds a
        // new BoardTests instance for every test.
        EngineHost.NewScene();
        board = new GameObject("boardManager").AddComponent<BoardManager>();
        // Singles come first, then pairs; the pair ids used below (12, 35, 53, 36) have two
        // digits, one per face, and 35 and 53 both win on the same roll.
        board.channelBoard = TableScene.singleIds.Concat(TableScene.pairIds).Select(id =>
        {
            GameObject field = new GameObject("Field" + id);
            // The last argument is 1 for ids below 10 and 5 for the pair ids; a winning 1000 pair
            // stake reads +5000, while 100 on a single face shown twice reads +200.
            return new BoardManager.ChannelBoard(id, field, TableScene.Picture("imageChips", field), TableScene.Label("textChips", field), id < 10 ? 1 : 5);
        }).ToArray();
        // Block f sits at index f - 1, the order Dark relies on.
        board.spResultBlackBlocks = Enumerable.Range(1, 6).Select(f => new GameObject("Block" + f)).ToArray();
        // The names call0 to call10 let the theory compare resultCallText with a plain string.
        board.resultCallTextList = Enumerable.Range(0, 11).Select(i => "call" + i).ToArray();
        // SetupScene runs first and ClearChipsFromChannel second, leaving every field hidden with
        // no stake before a test begins.
        board.SetupScene();
        board.ClearChipsFromChannel();
    }

    BoardManager.ChannelBoard Field(int id) => board.findChannelById(id);

    /// <summary>
    /// Lists, as strings, the faces whose block is active; after rolling 1, 1, 2 it gives 3, 4, 5,
    /// 6.
    /// </summary>
    string[] Dark() => Enumerable.Range(1, 6).Where(f => board.spResultBlackBlocks[f - 1].activeSelf).Select(f => f.ToString()).ToArray();

    [Fact]
    public void AStakeShowsTheFieldWithItsLabel()
    {
        Assert.All(board.channelBoard, f => Assert.False(f.channelObj.activeSelf));

        board.AddChipsToChannel(4, 9999);
        Assert.True(Field(4).channelObj.activeSelf);
        Assert.Equal("9999", Field(4).textChips.text);

        // Totals accumulate: 9999 + 15001 = 25000 reads 25K, then + 1475000 = 1500000 reads 1.5M,
        // while pChips holds the exact sum.
        board.AddChipsToChannel(4, 15001);
        Assert.Equal("25K", Field(4).textChips.text);
        board.AddChipsToChannel(4, 1475000);
        Assert.Equal("1.5M", Field(4).textChips.text);
        Assert.Equal(1500000, Field(4).pChips);
    }

    [Fact]
    public void RemovingShowsTheRawNumberAndHidesAtZero()
    {
        board.AddChipsToChannel(12, 25000);
        // Removal writes the raw remainder: 25000 - 10000 shows 15000, not the 15K a stake of that
        // size shows.
        board.RemoveChipsFromChannel(12, 10000);
        Assert.Equal("15000", Field(12).textChips.text);
        Assert.True(Field(12).channelObj.activeSelf);

        board.RemoveChipsFromChannel(12, 15000);
        Assert.False(Field(12).channelObj.activeSelf);

        // Removing from a field with no stake hides it and leaves pChips at 0 rather than -100.
        Field(5).channelObj.SetActive(true);
        board.RemoveChipsFromChannel(5, 100);
        Assert.False(Field(5).channelObj.activeSelf);
        Assert.Equal(0, Field(5).pChips);
    }

    [Fact]
    public void ClearingResetsEveryFieldAndBlock()
    {
        board.AddChipsToChannel(3, 500);
        // Rolling first colours the label and darkens blocks, so the clear has something to reset.
        board.CalculateResult(new[] { 1, 1, 2 });

        board.ClearChipsFromChannel();

        Assert.Equal(0, Field(3).pChips);
        // A cleared label reads BChips in black.
        Assert.Equal("BChips", Field(3).textChips.text);
        Assert.Equal(Color.black, Field(3).textChips.color);
        Assert.False(Field(3).channelObj.activeSelf);
        Assert.Empty(Dark());
    }

    [Fact]
    public void ARollPaysWonFieldsAndMarksLostOnes()
    {
        board.AddChipsToChannel(1, 100);
        board.AddChipsToChannel(12, 100);
        board.AddChipsToChannel(6, 100);

        // Rolling 1, 1, 2 sums to 4. Face 1 shows twice, so 100 pays +200; pair 12 has both faces
        // and pays +500; face 6 loses its 100. Staked 300, back 900 (700 won plus the two winning
        // stakes), lost 100, profit 900 - 300 = 600; faces 3 to 6 were not rolled and go dark.
        board.CalculateResult(new[] { 1, 1, 2 });

        Assert.Equal(DataManager.textLow, board.resultText);
        Assert.Equal("+200", Field(1).textChips.text);
        Assert.Equal(Color.green, Field(1).textChips.color);
        Assert.Equal("+500", Field(12).textChips.text);
        Assert.True(Field(12).isCorrect);
        Assert.Equal("-100", Field(6).textChips.text);
        Assert.Equal(Color.red, Field(6).textChips.color);
        Assert.False(Field(6).isCorrect);
        Assert.Equal(300, board.allPayChips);
        Assert.Equal(900, board.winChips);
        Assert.Equal(100, board.wrongChips);
        Assert.Equal(600, board.profitChips);
        Assert.Equal(new[] { "3", "4", "5", "6" }, Dark());
    }

    [Fact]
    public void HighAndHiloTextsFollowTheSum()
    {
        // Sums 17, 11 and 10 give the high, hilo and low texts in turn, with no clear between the
        // rolls.
        board.CalculateResult(new[] { 6, 6, 5 });
        Assert.Equal(DataManager.textHigh, board.resultText);
        board.CalculateResult(new[] { 5, 5, 1 });
        Assert.Equal(DataManager.textHilo, board.resultText);
        board.CalculateResult(new[] { 4, 4, 2 });
        Assert.Equal(DataManager.textLow, board.resultText);
    }

    [Fact]
    public void APairNeedsBothFacesAndPaysOnceWhateverTheirCounts()
    {
        board.AddChipsToChannel(35, 1000);
        board.AddChipsToChannel(53, 1000);
        board.AddChipsToChannel(36, 1000);

        // Rolling 3, 3, 5 wins 35 and 53 at +5000 each even though 3 shows twice, while 36 lacks a
        // 6 and loses; profit is 10000 won + 2000 returned - 3000 staked = 9000.
        board.CalculateResult(new[] { 3, 3, 5 });

        Assert.Equal("+5000", Field(35).textChips.text);
        Assert.Equal("+5000", Field(53).textChips.text);
        Assert.Equal("-1000", Field(36).textChips.text);
        Assert.Equal(9000, board.profitChips);
    }

    /// <summary>
    /// Two rolls expect blank, a value outside the eleven names the constructor supplies.
    /// </summary>
    [Theory]
    [InlineData(new[] { 1, 2, 3 }, "call10")]
    [InlineData(new[] { 5, 5, 1 }, "blank")]
    [InlineData(new[] { 3, 4, 5 }, "call0")]
    [InlineData(new[] { 4, 5, 6 }, "call1")]
    [InlineData(new[] { 6, 5, 3 }, "call6")]
    [InlineData(new[] { 6, 5, 2 }, "call7")]
    [InlineData(new[] { 1, 1, 4 }, "call8")]
    [InlineData(new[] { 2, 3, 3 }, "call3")]
    [InlineData(new[] { 6, 6, 2 }, "call2")]
    [InlineData(new[] { 2, 2, 2 }, "blank")]
    public void TheCallTextIsTheFirstMatchingRule(int[] dice, string expected)
    {
        board.CalculateResult(dice);
        board.CheckResultCallText();
        Assert.Equal(expected, board.resultCallText);
    }
}

/// <summary>
/// Builds a bowl at (0, 2) with open and closed states, three shown dice, a result label, one
/// current row and three history rows, then checks each state change in sequence.
/// </summary>
public class BowlTests
{
    [Fact]
    public void TheSinglePlayerBowlOpensShowsAndHides()
    {
        EngineHost.NewScene();
        KratipManager km = new GameObject("kratipManager").AddComponent<KratipManager>();
        km.kratipObj = TableScene.Place(new GameObject("kratip"), 0f, 2f);
        km.goClose = new GameObject("goClose");
        km.goOpen = new GameObject("goOpen");
        km.goDiceShow1 = new GameObject("goDiceShow1");
        km.goDiceShow2 = new GameObject("goDiceShow2");
        km.goDiceShow3 = new GameObject("goDiceShow3");
        km.txtResult = TableScene.Label("txtResult", null);
        KratipManager.ResultDice Dice() => new KratipManager.ResultDice(new GameObject("d1"), new GameObject("d2"), new GameObject("d3"));
        km.currentResult = Dice();
        km.historyResults = new[] { Dice(), Dice(), Dice() };

        // After setup only the closed bowl shows; the shown dice, result rows and label renderer
        // are off.
        km.KratipSetup();
        Assert.True(km.goClose.activeSelf);
        Assert.False(km.goOpen.activeSelf || km.goDiceShow1.activeSelf || km.currentResult.rstDice1.activeSelf || km.historyResults[2].rstDice3.activeSelf);
        Assert.False(km.txtResult.GetComponent<MeshRenderer>().enabled);

        km.OpenKratip();
        Assert.True(km.goOpen.activeSelf && km.goDiceShow2.activeSelf);
        Assert.False(km.goClose.activeSelf);
        // Each range is 0.2 wide around a spot relative to the bowl at (0, 2): die 1 about 0.4
        // left, die 2 about 0.36 above and die 3 about 0.14 below.
        Assert.InRange(km.goDiceShow1.transform.position.x, -0.5f, -0.3f);
        Assert.InRange(km.goDiceShow2.transform.position.y, 2.26f, 2.46f);
        Assert.InRange(km.goDiceShow3.transform.position.y, 1.76f, 1.96f);

        // With 2 the current row and history row 1 light while history row 0 stays dark; with 4,
        // history row 2 stays dark.
        km.ShowRstAndHistory(2);
        Assert.True(km.currentResult.rstDice3.activeSelf && km.historyResults[1].rstDice1.activeSelf);
        Assert.False(km.historyResults[0].rstDice1.activeSelf);
        km.ShowRstAndHistory(4);
        Assert.False(km.historyResults[2].rstDice1.activeSelf);

        // Hiding and closing turn off the current row and the shown dice, but history rows stay
        // lit and the closed bowl shows again.
        km.HideResult();
        km.CloseKratip();
        Assert.False(km.currentResult.rstDice1.activeSelf || km.goDiceShow3.activeSelf);
        Assert.True(km.historyResults[1].rstDice1.activeSelf && km.goClose.activeSelf);
    }
}
