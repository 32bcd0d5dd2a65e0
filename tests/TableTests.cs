/*
 * Exercises the table BoardManagerMP, ChipMove flights, the KratipManagerMP bowl, start-up objects
 * and Program.Main in the scene TableScene builds. Own stakes go through AddChipsToChannel and fly
 * from the own seat; other players' stakes go through AddChipsToChannelMP with a seat id and fly
 * from that seat, whose position comes from its PS tag. CalculateResult settles own totals and
 * table totals separately, and ClearChipsFromChannel resets both. Flying chips are found with
 * FindObjectsOfType, so a chip counts as landed once it is destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The table board, chip flight and bowl, in the scene the example builds, with the own player in
/// seat 0 and another in seat 4.
/// </summary>
public class TableTests
{
    readonly TableScene scene = new TableScene();
    readonly BoardManagerMP board;

    public TableTests()
    {
        scene.Start();
        board = scene.board;
        scene.players.ownPlayer = new PlayerMP { id = 1, fbId = string.Empty, name = "Player", chips = 100000 };
        scene.players.Sit(0, 1);
        scene.players.AnotherSit(4, 2, new PlayerMP { id = 2, fbId = string.Empty, name = "Guest", chips = 50000 });
    }

    BoardManagerMP.ChannelBoard Field(int id) => board.findChannelById(id);

    /// <summary>
    /// FindObjectsOfType returns only live objects, so a destroyed chip no longer appears.
    /// </summary>
    static ChipMove[] Flying() => Object.FindObjectsOfType<ChipMove>();

    static Vector3 Seat(int sid) => GameObject.FindGameObjectWithTag("PS" + sid).transform.position;

    [Fact]
    public void StartUpCreatesTheGameManager()
    {
        // The instance is nulled first, so a non-null one afterwards must come from instantiating
        // the loader; it must be a clone rather than the prefab, and a sound manager clone must
        // exist.
        GameManagerMP.instance = null;
        Object.Instantiate(scene.loaderPrefab);

        Assert.NotNull(GameManagerMP.instance);
        Assert.NotSame(scene.gameManagerPrefab, GameManagerMP.instance.gameObject);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "soundManager(Clone)");
    }

    [Fact]
    public void TheExamplePlaysARoundOnItsArguments()
    {
        // With PlayerPrefs empty the player starts from the default 100000 chips. The arguments
        // are three dice and field:stake pairs: face 6 shows twice, so 1000 pays +2000; pair 12
        // lacks both faces and loses 500; the net +1500 ends at 101,500; faces 1 to 4 go dark.
        PlayerPrefs.DeleteAll();
        var output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        // Console output is captured while Main runs and restored before any assertion.
        System.Console.SetOut(output);
        int code = Program.Main(new[] { "6", "6", "5", "6:1000", "12:500" });
        System.Console.SetOut(console);

        Assert.Equal(0, code);
        Assert.Contains("Result: " + DataManager.textHigh, output.ToString());
        Assert.Contains("Field 6: own +2000 (green), table +2000 (green)", output.ToString());
        Assert.Contains("Field 12: own -500 (red), table -500 (red)", output.ToString());
        Assert.Contains("Dark face blocks: 1 2 3 4", output.ToString());
        Assert.Contains("Player: ได้ 1,500 (green), chips 101,500", output.ToString());
    }

    [Fact]
    public void LoadingFinishedOpensTheLobby()
    {
        // Finishing the load switches the active scene to lobbyScene.
        new GameObject("loading").AddComponent<LoadingManager>().LoadUserDataFinish();
        Assert.Equal("lobbyScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnOwnStakeShowsItsLabelAndAChipFliesFromTheOwnSeat()
    {
        Assert.All(board.channelBoard, f => Assert.False(f.channelObj.activeSelf || f.textChips.gameObject.activeSelf));

        // An own stake shows its label at once and launches one chip from seat 0; 25000 uses the
        // sprite of chip 3.
        board.AddChipsToChannel(12, 25000);

        Assert.Equal("25K", Field(12).textChips.text);
        Assert.True(Field(12).textChips.gameObject.activeSelf);
        ChipMove chip = Assert.Single(Flying());
        Assert.Equal(Seat(0), chip.transform.position);
        Assert.Same(GameManagerMP.instance.myChips[3].imageEffect, chip.GetComponent<SpriteRenderer>().sprite);

        TableScene.RunUntilLanded();
        Assert.Empty(Flying());
    }

    [Fact]
    public void TheChipSpriteIsTheLargestChipTheAmountReaches()
    {
        // The test expects sprites in staking order: 99, 200 and 999 map to chips 0, 1 and 2.
        board.AddChipsToChannel(1, 99);
        board.AddChipsToChannel(2, 200);
        board.AddChipsToChannel(3, 999);
        Sprite[] sprites = Flying().Select(c => c.GetComponent<SpriteRenderer>().sprite).ToArray();
        GameManagerMP.MyChip[] chips = GameManagerMP.instance.myChips;
        Assert.Equal(new[] { chips[0].imageEffect, chips[1].imageEffect, chips[2].imageEffect }, sprites);
    }

    [Fact]
    public void ATableStakeShowsTheFieldAndAChipFliesFromThatSeat()
    {
        // A table stake shows the field but not the own label; 300 + 1200000 = 1200300 reads
        // 1.2003M, and both chips start at seat 4.
        board.AddChipsToChannelMP(5, 300, 4);
        board.AddChipsToChannelMP(5, 1200000, 4);

        Assert.True(Field(5).channelObj.activeSelf);
        Assert.False(Field(5).textChips.gameObject.activeSelf);
        Assert.Equal("1.2003M", Field(5).textChipsAll.text);
        Assert.All(Flying(), c => Assert.Equal(Seat(4), c.transform.position));
        Assert.Equal(2, Flying().Length);
    }

    [Fact]
    public void RemovingStakesHidesTheirLabelsAtZero()
    {
        board.AddChipsToChannel(24, 25000);
        board.AddChipsToChannelMP(24, 25000, 0);

        // Unlike the single-player board, removal here shows the 15000 left as 15K on both labels.
        board.RemoveChipsFromChannel(24, 10000);
        board.RemoveChipsFromChannelMP(24, 10000);
        Assert.Equal("15K", Field(24).textChips.text);
        Assert.Equal("15K", Field(24).textChipsAll.text);

        // At zero both labels and the field hide; removing 100 more leaves the table total at 0.
        board.RemoveChipsFromChannel(24, 15000);
        board.RemoveChipsFromChannelMP(24, 15000);
        Assert.False(Field(24).textChips.gameObject.activeSelf);
        Assert.False(Field(24).channelObj.activeSelf);

        board.RemoveChipsFromChannelMP(24, 100);
        Assert.Equal(0, (int)Field(24).pChipsAll);
    }

    [Fact]
    public void ARollSettlesOwnAndTableStakes()
    {
        board.AddChipsToChannel(12, 1000);
        board.AddChipsToChannelMP(12, 1000, 0);
        board.AddChipsToChannelMP(12, 2000, 4);
        board.AddChipsToChannelMP(3, 500, 4);
        board.AddChipsToChannel(2, 700);

        // Rolling 1, 2, 2 (sum 5, low, call8) wins pair 12: own 1000 pays +5000 and table 3000
        // pays +15K. Face 3 loses: the own side shows -0 with no own stake, the table side -500 in
        // red. Own totals count only field 12: 1000 staked, 6000 back, 5000 profit. Table totals:
        // 3500 staked, 15000 + 3000 = 18000 back, profit 14500. Faces 1 and 2 stay light.
        board.CalculateResult(new[] { 1, 2, 2 });

        Assert.Equal(DataManager.textLow, board.resultText);
        Assert.Equal("call8", board.resultCallText);
        Assert.Equal(("+5000", "+15K"), (Field(12).textChips.text, Field(12).textChipsAll.text));
        Assert.Equal(Color.green, Field(12).textChipsAll.color);
        Assert.Equal(("-0", "-500"), (Field(3).textChips.text, Field(3).textChipsAll.text));
        Assert.Equal(Color.red, Field(3).textChipsAll.color);
        // A field without a table stake is not settled, even with an own stake on it.
        Assert.False(Field(2).isCorrect);
        Assert.Equal(1000, (int)board.allPayChips);
        Assert.Equal(6000, (int)board.winChips);
        Assert.Equal(5000, (int)board.profitChips);
        Assert.Equal(3500, (int)board.allPayChipsAll);
        Assert.Equal(18000, (int)board.winChipsAll);
        Assert.Equal(14500, (int)board.profitChipsAll);
        Assert.Equal(new[] { false, false, true, true, true, true }, board.spResultBlackBlocks.Select(b => b.activeSelf));

        // Clearing resets both labels to BChips, colours to black, table totals to 0 and every
        // face block.
        board.ClearChipsFromChannel();
        Assert.Equal(("BChips", "BChips"), (Field(12).textChips.text, Field(12).textChipsAll.text));
        Assert.Equal(Color.black, Field(3).textChipsAll.color);
        Assert.Equal(0, (int)Field(12).pChipsAll);
        Assert.All(board.spResultBlackBlocks, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void ASingleFacePaysForEachDieShowingIt()
    {
        board.AddChipsToChannelMP(6, 1000, 4);
        // Three sixes pay a 1000 face stake three times, +3000, and 4000 comes back with the
        // stake; the sum 18 is high.
        board.CalculateResult(new[] { 6, 6, 6 });
        Assert.Equal("+3000", Field(6).textChipsAll.text);
        Assert.Equal(4000, (int)board.winChipsAll);
        Assert.Equal(DataManager.textHigh, board.resultText);
    }

    [Fact]
    public void AWinningChipFliesFromTheFieldToTheSeat()
    {
        // A field's position is the 2D position of its chip picture; the chip starts there with
        // field 1's picture sprite and is gone once it lands at seat 4.
        Vector2 from = board.GetChannelBoardPosition(45);
        Assert.Equal((Vector2)Field(45).imageChips.transform.position, from);

        board.WinChipEffect(from, 4);

        ChipMove chip = Assert.Single(Flying());
        Assert.Equal((Vector3)from, chip.transform.position);
        Assert.Same(Field(1).imageChips.GetComponent<SpriteRenderer>().sprite, chip.GetComponent<SpriteRenderer>().sprite);
        TableScene.RunUntilLanded();
        Assert.Empty(Flying());
    }

    [Fact]
    public void AChipMovesAtFifteenUnitsASecondAndIsGoneOnArrival()
    {
        GameObject chip = Object.Instantiate(board.ChipMoveGO);
        Sprite sprite = TableScene.BlankSprite();
        // The chip starts at the origin, so (3, 4) lies 5 units away along (0.6, 0.8). At 15 units
        // a second, 0.1 s covers 1.5 units to (0.9, 1.2); after 0.3 s it has gone 4.5 and still
        // flies; at 0.4 s it reaches 5 and is destroyed.
        chip.GetComponent<ChipMove>().SetImageAndDirection(sprite, new Vector2(3f, 4f));
        Assert.Same(sprite, chip.GetComponent<SpriteRenderer>().sprite);

        EngineHost.RunFrame(0.1f);
        Assert.Equal(0.9f, chip.transform.position.x, 4);
        Assert.Equal(1.2f, chip.transform.position.y, 4);
        EngineHost.RunFrame(0.2f);
        Assert.Single(Flying());
        EngineHost.RunFrame(0.1f);
        Assert.Empty(Flying());
    }

    [Fact]
    public void AChipWithoutATargetStaysStill()
    {
        // Without SetImageAndDirection the chip neither moves nor is destroyed over 3 s.
        GameObject chip = Object.Instantiate(board.ChipMoveGO);
        chip.transform.position = new Vector3(1f, 1f, 0f);
        for (int i = 0; i < 30; i++)
            EngineHost.RunFrame(0.1f);
        Assert.Equal(new Vector3(1f, 1f, 0f), chip.transform.position);
        Assert.Single(Flying());
    }

    [Fact]
    public void TheTableBowlOpensShowsAndHides()
    {
        KratipManagerMP km = scene.kratip;
        // The scene's bowl starts closed, with shown dice, result rows and label all hidden.
        Assert.True(km.goClose.activeSelf);
        Assert.False(km.goOpen.activeSelf || km.goDiceShow1.activeSelf || km.currentResult.rstDice2.activeSelf || km.historyResults[9].rstDice3.activeSelf);
        Assert.False(km.txtResult.GetComponent<MeshRenderer>().enabled);

        km.OpenKratip();
        Assert.True(km.goOpen.activeSelf && km.goDiceShow1.activeSelf && km.goDiceShow3.activeSelf);
        // Each range surrounds a die's spot: die 2 near x 0, die 1 near y 1.86, die 3 near x 0.4,
        // all at z 0.
        Assert.InRange(km.goDiceShow2.transform.position.x, -0.2f, 0.2f);
        Assert.InRange(km.goDiceShow1.transform.position.y, 1.76f, 1.96f);
        Assert.InRange(km.goDiceShow3.transform.position.x, 0.3f, 0.5f);
        Assert.Equal(0f, km.goDiceShow3.transform.position.z);

        // With 1 the label, current row and history row 0 light; with 11 every history row after
        // the first stays dark.
        km.ShowRstAndHistory(1);
        Assert.True(km.txtResult.GetComponent<MeshRenderer>().enabled && km.currentResult.rstDice1.activeSelf && km.historyResults[0].rstDice3.activeSelf);
        km.ShowRstAndHistory(11);
        Assert.All(km.historyResults.Skip(1), h => Assert.False(h.rstDice1.activeSelf));

        // HideResult clears the label and current row but keeps history row 0; closing then hides
        // the open bowl and the dice.
        km.HideResult();
        Assert.False(km.txtResult.GetComponent<MeshRenderer>().enabled || km.currentResult.rstDice3.activeSelf);
        Assert.True(km.historyResults[0].rstDice1.activeSelf);
        km.CloseKratip();
        Assert.False(km.goOpen.activeSelf || km.goDiceShow2.activeSelf);
    }
}
