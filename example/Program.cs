/*
 * Plays one round of the dice table from the command line and prints what the table ends up
 * showing. The three dice and the bets are parsed from the arguments, and a TableScene is built
 * and started. Two players are then seated, and each bet is placed as a click plus its echoed
 * table message. After the chips land, the bowl opens and the result is computed from the dice.
 * Win effects, profit and the new chip count are applied, and frames run again. Finally the
 * result, call text, field labels, dark face blocks and the own seat are read back and printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays one round at the table, doing Unity's part: builds the scene, runs frames, and makes the
/// calls that the players' clicks and the table's messages would.
/// Arguments: three dice, then bets as fieldId:chips, e.g. 1 2 3 12:1000 5:500
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Fewer than three arguments means the dice are missing, so usage goes to standard error
        // and the exit code is 2.
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: dice1 dice2 dice3 [fieldId:chips ...]");
            return 2;
        }
        // The first three arguments become the dice; int.Parse throws on anything that is not a
        // whole number.
        int[] dice = args.Take(3).Select(int.Parse).ToArray();
        // Each later argument is split at ':', so "12:1000" becomes id 12 and 1000 chips; an
        // argument without ':' makes p[1] throw.
        var bets = args.Skip(3).Select(a => a.Split(':')).Select(p => (id: int.Parse(p[0]), chips: int.Parse(p[1]))).ToList();

        TableScene scene = new TableScene();
        scene.Start();

        // The own player takes seat 0 and another player seat 4.
        PlayerMP own = new PlayerMP { id = 1, fbId = string.Empty, name = "Player", chips = DataManager.GetPlayerCoin(), experience = 120 };
        scene.players.ownPlayer = own;
        scene.players.Sit(0, own.id);
        PlayerMP other = new PlayerMP { id = 2, fbId = string.Empty, name = "Guest", chips = 50000, experience = 400 };
        scene.players.AnotherSit(4, other.id, other);

        // Each bet is the own click and the table's message that echoes it back.
        foreach (var bet in bets)
        {
            // The click and the echoed message are made in this order for every bet, and the
            // message carries the own seat's id.
            scene.board.AddChipsToChannel(bet.id, bet.chips);
            scene.board.AddChipsToChannelMP(bet.id, bet.chips, scene.players.ownPlayerSlot.id);
        }
        // Frames run here so that every chip sent to the board has landed before the bowl opens.
        TableScene.RunUntilLanded();

        scene.kratip.OpenKratip();
        // resultText, resultCallText and profitChips are only read after this call.
        scene.board.CalculateResult(dice);
        scene.kratip.txtResult.text = scene.board.resultText;
        scene.kratip.ShowRstAndHistory(1);
        // Win effects are made only for correct fields where the own player has chips.
        foreach (BoardManagerMP.ChannelBoard field in scene.board.channelBoard.Where(f => f.isCorrect && f.pChips > 0))
            scene.board.WinChipEffect(scene.board.GetChannelBoardPosition(field.id), scene.players.ownPlayerSlot.id);
        scene.players.ShowResult(scene.players.ownPlayerSlot.id, scene.board.profitChips);
        // The profit is added to the own player's chips before the seat label is updated with the
        // new total.
        own.chips = own.chips + scene.board.profitChips;
        scene.players.UpdatePlayerChip(scene.players.ownPlayerSlot.id, own.chips);
        TableScene.RunUntilLanded();

        Console.WriteLine("Dice: " + string.Join(" ", dice));
        Console.WriteLine("Result: " + scene.kratip.txtResult.text);
        Console.WriteLine("Call text: " + scene.board.resultCallText);
        foreach (BoardManagerMP.ChannelBoard field in scene.board.channelBoard.Where(f => f.pChipsAll > 0))
        {
            Console.WriteLine("Field " + field.id + ": own " + field.textChips.text + " (" + ColorName(field.textChips.color) + "), table "
                + field.textChipsAll.text + " (" + ColorName(field.textChipsAll.color) + ")");
        }
        // Faces 1 to 6 map to blocks 0 to 5, so the list names each face whose block is active.
        var dark = Enumerable.Range(1, 6).Where(f => scene.board.spResultBlackBlocks[f - 1].activeSelf);
        Console.WriteLine("Dark face blocks: " + string.Join(" ", dark));
        PlayerManagerMP.PlayerSlot seat = scene.players.ownPlayerSlot;
        Console.WriteLine("Seat " + seat.id + " " + seat.txtPName.text + ": " + seat.txtProfit.text + " (" + ColorName(seat.txtProfit.color) + "), chips " + seat.txtPChips.text);
        return 0;
    }

    static string ColorName(Color c)
    {
        // Color is a record struct, so a colour equal by value to one of these four finds its
        // name; any other falls back to ToString.
        var names = new Dictionary<Color, string> { { Color.black, "black" }, { Color.white, "white" }, { Color.red, "red" }, { Color.green, "green" } };
        return names.TryGetValue(c, out string name) ? name : c.ToString();
    }
}
