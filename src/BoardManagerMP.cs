/*
 * Tracks the chips bet on each channel of a dice board, keeping the local player's stake and the
 * stake of all players separately, and settles them against a dice roll. Bets come in through the
 * add and remove methods. These look up a channel by its id, update its counters and labels, and
 * spawn a chip animation between a player slot and the channel. CalculateResult first fills the
 * per-face counts and the sum; the call text, the black-block sprites and the payout loop all read
 * those fields, so the counts must come first. It leaves totals and profits in public fields.
 * ClearChipsFromChannel resets the board, labels and blocks before the next round.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Most counters are ObscuredInt from the anti-cheat package, which converts implicitly to and from
/// int; that is why the arithmetic below mixes the two types freely.
/// </summary>
public class BoardManagerMP : MonoBehaviour
{

    /// <summary>
    /// Serializable so Unity can show and edit the channelBoard array entries in the Inspector.
    /// </summary>
    [System.Serializable]
    public class ChannelBoard
    {
        /// <summary>
        /// CalculateResult reads this as the bet type: 1 to 6 is a single face, and a two-digit id
        /// such as 12 or 35 is a pair of faces. findChannelIndexById also uses it to turn an id
        /// into an array index.
        /// </summary>
        public int id;
        public GameObject channelObj;
        /// <summary>
        /// The local player's stake on this channel, shown in textChips.
        /// </summary>
        public ObscuredInt pChips = 0;
        /// <summary>
        /// The stake of every player on the table, shown in textChipsAll. CalculateResult skips a
        /// channel entirely unless this value is above zero.
        /// </summary>
        public ObscuredInt pChipsAll = 0;
        /// <summary>
        /// The transform position of this object is where bet animations fly to. WinChipEffect also
        /// reuses the sprite of channelBoard[0]'s imageChips.
        /// </summary>
        public GameObject imageChips;
        public TextMesh textChips;
        public TextMesh textChipsAll;
        /// <summary>
        /// Payout multiplier: a win returns the stake plus stake times this value, and for single
        /// faces it is multiplied again by how many dice show that face.
        /// </summary>
        public ObscuredInt xMultiply;
        /// <summary>
        /// Set to true by CalculateResult on a winning channel. Only ClearChipsFromChannel sets it
        /// back to false.
        /// </summary>
        public bool isCorrect;

        /// <summary>
        /// Builds a channel with both stakes at zero and isCorrect false.
        /// </summary>
        public ChannelBoard(int num, GameObject obj, GameObject img, TextMesh txt, TextMesh txtAll, int multiply)
        {
            id = num;
            channelObj = obj;
            imageChips = img;
            textChips = txt;
            pChips = 0;
            textChipsAll = txtAll;
            pChipsAll = 0;
            xMultiply = multiply;
            isCorrect = false;
        }

    }

    /// <summary>
    /// Methods that take a channel id convert it with findChannelIndexById. UpdateWinResultUI and
    /// UpdateLoseResultUI take the array index directly.
    /// </summary>
    public ChannelBoard[] channelBoard;
    public MyDice[] allDice;
    /// <summary>
    /// How many dice showed each face in the last CountDiceResult call. The values persist until
    /// the next call, and the call text, black-block and payout logic all read them.
    /// </summary>
    ObscuredInt countD1 = 0;
    ObscuredInt countD2 = 0;
    ObscuredInt countD3 = 0;
    ObscuredInt countD4 = 0;
    ObscuredInt countD5 = 0;
    ObscuredInt countD6 = 0;
    /// <summary>
    /// Total of all dice values from the last CountPointResult call.
    /// </summary>
    ObscuredInt sumPoints = 0;

    /// <summary>
    /// Copied from DataManager when the object is constructed. CheckResultCallText reads these
    /// copies, while CalculateResult reads DataManager directly.
    /// </summary>
    ObscuredInt maxLowPoint = DataManager.maxLowPoints;
    ObscuredInt minHighPoint = DataManager.minHighPoints;
    /// <summary>
    /// A sum equal to this value sets the hilo result text and forces a blank call text.
    /// </summary>
    ObscuredInt hiloPoint = 11;
    ObscuredInt cutTos3Out2 = DataManager.cutTos3Out2;

    /// <summary>
    /// Set by CalculateResult. If the sum is not low, not high and not equal to hiloPoint, the text
    /// from the previous round is kept.
    /// </summary>
    public string resultText;

    /// <summary>
    /// CheckResultCallText reads indices 0, 1, 2, 3, 6, 7, 8 and 10, so this list needs at least 11
    /// entries.
    /// </summary>
    public string[] resultCallTextList;
    public string resultCallText;

    /// <summary>
    /// One block per face, in face order from 1 to 6. CheckResultSprite activates the blocks for
    /// faces that did not appear.
    /// </summary>
    public GameObject[] spResultBlackBlocks;

    /// <summary>
    /// Prefab instantiated for each chip animation. It must carry a ChipMove component, because
    /// both effect methods call GetComponent&lt;ChipMove&gt;() on the clone without a null check.
    /// </summary>
    public GameObject ChipMoveGO;

    /// <summary>
    /// Local-player totals. CalculateResult sets them back to zero and recomputes them on every
    /// call.
    /// </summary>
    public ObscuredInt allPayChips = 0;
    public ObscuredInt winChips = 0;
    public ObscuredInt profitChips = 0;
    public ObscuredInt correctChips = 0;
    public ObscuredInt wrongChips = 0;

    /// <summary>
    /// The same totals for the stakes of all players combined.
    /// </summary>
    public ObscuredInt winChipsAll = 0;
    public ObscuredInt allPayChipsAll = 0;
    public ObscuredInt profitChipsAll = 0;

    /// <summary>
    /// Text written to both labels of every channel when the board is cleared.
    /// </summary>
    public string defChannelChip = "BChips";

    /// <summary>
    /// One tag per player slot, indexed by slot id. A slot id outside 0 to 8 throws
    /// IndexOutOfRangeException in the effect methods.
    /// </summary>
    string[] pSlotTags;

    /// <summary>
    /// Fills the tag table when Unity constructs the component, so it is ready before any effect
    /// method runs.
    /// </summary>
    public BoardManagerMP()
    {
        pSlotTags = new string[]{ "PS0", "PS1",
                                    "PS2", "PS3",
                                    "PS4", "PS5",
                                    "PS6", "PS7",
                                    "PS8" };

    }

    /// <summary>
    /// Hides the all-player object and the local stake label of every channel, so the board starts
    /// empty.
    /// </summary>
    void Initialise()
    {
        for (int i = 0, j = channelBoard.Length; i < j; i++)
        {
            channelBoard[i].channelObj.SetActive(false);
            channelBoard[i].textChips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the index of the first channel with this id, or -1 if none has it. Callers index
    /// channelBoard with the result without checking, so an unknown id throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int findChannelIndexById(int id)
    {
        int idx = System.Array.FindIndex(channelBoard, c => c.id == id);
        return idx;
    }

    /// <summary>
    /// Returns the first matching channel, or null if no channel has the id.
    /// </summary>
    public ChannelBoard findChannelById(int id)
    {
        ChannelBoard tempCB = System.Array.Find(channelBoard, c => c.id == id);
        return tempCB;
    }

    /// <summary>
    /// Has no body; SetupScene calls it before Initialise.
    /// </summary>
    void BoardSetup()
    {
    }

    /// <summary>
    /// Runs the board setup and then hides all channel visuals.
    /// </summary>
    public void SetupScene()
    {
        // Set up region
        BoardSetup();
        Initialise();
    }

    /// <summary>
    /// Records a bet by the local player. It animates a chip from the player's own slot and adds
    /// the amount to pChips. Example: 9500 already on the channel plus 1000 gives 10500, shown as
    /// "10.5K".
    /// </summary>
    public void AddChipsToChannel(int cId, int amount)
    {
        int chIdx = findChannelIndexById(cId);
        // The total from before the add decides whether the label is hidden now and needs
        // enabling.
        int xChips = channelBoard[chIdx].pChips;

        // Display the chip effect
        PayChipEffect(cId, amount, GameManagerMP.instance.playerScript.ownPlayerSlot.id);

        // Update Text
        if (xChips <= 0)
        {
            // The compound assignment stores the new stake in the channel and in xChips at once.
            // The label is enabled before its text is set.
            xChips = channelBoard[chIdx].pChips += amount;
            // Set enable
            channelBoard[chIdx].textChips.gameObject.SetActive(true);
            // Update Text
            channelBoard[chIdx].textChips.text = GetBoardStringFormat(xChips);
        }
        else
        {
            xChips = channelBoard[chIdx].pChips += amount;
            // Update Text
            channelBoard[chIdx].textChips.text = GetBoardStringFormat(xChips);
        }
    }

    /// <summary>
    /// Resets everything a round changes. CalculateResult does not reset isCorrect, the label
    /// colours or the black blocks, so this method must run between rounds.
    /// </summary>
    public void ClearChipsFromChannel()
    {
        for (int i = 0, j = channelBoard.Length; i < j; i++)
        {
            // Hides the all-player visual; AddChipsToChannelMP shows it again on the first chip.
            channelBoard[i].channelObj.SetActive(false);

            // Local players
            channelBoard[i].pChips = 0;
            // Text set
            channelBoard[i].textChips.text = defChannelChip;
            // Set disable
            channelBoard[i].textChips.gameObject.SetActive(false);

            // All players
            channelBoard[i].pChipsAll = 0;
            // Text set
            channelBoard[i].textChipsAll.text = defChannelChip;

            // Is Correct
            channelBoard[i].isCorrect = false;

            // Reset to black!
            channelBoard[i].textChips.color = Color.black;
            // Needed because the win and loss display methods recolour the labels green or red.
            channelBoard[i].textChipsAll.color = Color.black;
        }

        // CheckResultSprite only ever activates blocks, so this loop is the only place they are
        // hidden again.
        for (int i = 0, j = spResultBlackBlocks.Length; i < j; i++)
        {
            spResultBlackBlocks[i].SetActive(false);
        }
    }

    /// <summary>
    /// Removes part of the local stake. No clamp is applied: removing 700 from 500 leaves -200 and
    /// hides the label. If the stake is already zero or less, the method only hides the label.
    /// </summary>
    public void RemoveChipsFromChannel(int cid, int chips)
    {
        int chIdx = findChannelIndexById(cid);
        int xChips = channelBoard[chIdx].pChips;
        if (xChips > 0)
        {
            xChips = channelBoard[chIdx].pChips -= chips;
            channelBoard[chIdx].textChips.text = GetBoardStringFormat(xChips);
            if (xChips <= 0)
            {
                channelBoard[chIdx].textChips.gameObject.SetActive(false);
            }
        }
        else
        {
            channelBoard[chIdx].textChips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shortens a chip count for a label. Values from 1,000,000 are divided by a million and get
    /// "M", values from 10,000 are divided by a thousand and get "K", and anything smaller,
    /// including negative values, is printed as it is. Examples: 9999 gives "9999", 12345 gives
    /// "12.345K", 2500000 gives "2.5M". The float is not rounded, and its ToString follows the
    /// current culture.
    /// </summary>
    string GetBoardStringFormat(int val)
    {
        string resultString = string.Empty;

        float fChips = (float)val;
        float fResult = 0;

        if (val >= 1000000)
        {
            fResult = fChips / 1000000;
            resultString = fResult.ToString() + "M";
        }
        else if (val >= 10000)
        {
            fResult = fChips / 1000;
            resultString = fResult.ToString() + "K";
        }
        else
        {
            resultString = val.ToString();
        }

        return resultString;
    }

    /// <summary>
    /// Counts how many dice show each face. Values outside 1 to 6 are ignored, and an empty array
    /// leaves every count at zero.
    /// </summary>
    public void CountDiceResult(int[] vals)
    {
        // Initialise to 0
        countD1 = 0;
        countD2 = 0;
        countD3 = 0;
        countD4 = 0;
        countD5 = 0;
        countD6 = 0;

        // Count how many values
        for (int i = 0, j = vals.Length; i < j; i++)
        {
            if (vals[i] == 1)
            {
                countD1++;
            }
            else if (vals[i] == 2)
            {
                countD2++;
            }
            else if (vals[i] == 3)
            {
                countD3++;
            }
            else if (vals[i] == 4)
            {
                countD4++;
            }
            else if (vals[i] == 5)
            {
                countD5++;
            }
            else if (vals[i] == 6)
            {
                countD6++;
            }
        }
    }

    /// <summary>
    /// Adds up all dice values into sumPoints. An empty array gives a sum of zero.
    /// </summary>
    public void CountPointResult(int[] vals)
    {
        // Initialise to 0
        sumPoints = 0;

        // Add each dice values
        for (int i = 0, j = vals.Length; i < j; i++)
        {
            sumPoints += vals[i];
        }
    }

    /// <summary>
    /// Settles a roll. It fills the counts and the sum, sets the call text and the black blocks,
    /// and picks the result text. It then pays or loses each channel that has chips from any player
    /// and finally works out profits. The counting calls must come first, because every later step
    /// reads their fields.
    /// </summary>
    public void CalculateResult(int[] vals)
    {
        CountDiceResult(vals);
        CountPointResult(vals);

        CheckResultCallText();
        CheckResultSprite();

        // Low is tested before high and hilo. The hilo branch is reached only if hiloPoint lies
        // strictly between DataManager.maxLowPoints and DataManager.minHighPoints.
        if (sumPoints <= DataManager.maxLowPoints)
        {
            resultText = DataManager.textLow;
        }
        else if (sumPoints >= DataManager.minHighPoints)
        {
            resultText = DataManager.textHigh;
        }
        else if (sumPoints == hiloPoint)
        {
            resultText = DataManager.textHilo;
        }

        // Reinitialise to 0
        allPayChips = 0;
        profitChips = 0;
        winChips = 0;
        correctChips = 0;
        wrongChips = 0;

        winChipsAll = 0;
        allPayChipsAll = 0;
        profitChipsAll = 0;

        // Compute result
        for (int i = 0, j = channelBoard.Length; i < j; i++)
        {
            // Total bet chips
            if (channelBoard[i].pChipsAll > 0)
            {
                allPayChips += channelBoard[i].pChips;
                allPayChipsAll += channelBoard[i].pChipsAll;

                ////////////////////
                // Two (2) sums
                ////////////////////

                // 1 & 2
                if (channelBoard[i].id == 12 && countD1 >= 1 && countD2 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    // winChips counts the stake returned plus the winnings. The label shows only
                    // winAmount, without the stake.
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 1 & 3
                else if (channelBoard[i].id == 13 && countD1 >= 1 && countD3 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 1 & 4
                else if (channelBoard[i].id == 14 && countD1 >= 1 && countD4 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 1 & 5
                else if (channelBoard[i].id == 15 && countD1 >= 1 && countD5 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 1 & 6
                else if (channelBoard[i].id == 16 && countD1 >= 1 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 2 & 3
                else if (channelBoard[i].id == 23 && countD2 >= 1 && countD3 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 2 & 4
                else if (channelBoard[i].id == 24 && countD2 >= 1 && countD4 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 2 & 5
                else if (channelBoard[i].id == 25 && countD2 >= 1 && countD5 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 2 & 6
                else if (channelBoard[i].id == 26 && countD2 >= 1 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All                    
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 3 & 1
                else if (channelBoard[i].id == 31 && countD3 >= 1 && countD1 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 3 & 4
                else if (channelBoard[i].id == 34 && countD3 >= 1 && countD4 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 3 & 5
                else if (channelBoard[i].id == 35 && countD3 >= 1 && countD5 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 3 & 6
                else if (channelBoard[i].id == 36 && countD3 >= 1 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 4 & 2
                else if (channelBoard[i].id == 42 && countD4 >= 1 && countD2 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 4 & 3
                else if (channelBoard[i].id == 43 && countD4 >= 1 && countD3 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 4 & 5
                else if (channelBoard[i].id == 45 && countD4 >= 1 && countD5 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 4 & 6
                else if (channelBoard[i].id == 46 && countD4 >= 1 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 5 & 1
                else if (channelBoard[i].id == 51 && countD5 >= 1 && countD1 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 5 & 3
                else if (channelBoard[i].id == 53 && countD5 >= 1 && countD3 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 5 & 6
                else if (channelBoard[i].id == 56 && countD5 >= 1 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 6 & 1
                else if (channelBoard[i].id == 61 && countD6 >= 1 && countD1 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 6 & 2
                else if (channelBoard[i].id == 62 && countD6 >= 1 && countD2 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // 6 & 4
                else if (channelBoard[i].id == 64 && countD6 >= 1 && countD4 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = channelBoard[i].pChipsAll * channelBoard[i].xMultiply;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }

                ////////////////////
                // Single sums
                ////////////////////

                // Number 1 Won
                else if (channelBoard[i].id == 1 && countD1 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD1;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD1;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // Number 2 Won
                else if (channelBoard[i].id == 2 && countD2 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD2;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD2;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // Number 3 Won
                else if (channelBoard[i].id == 3 && countD3 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD3;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD3;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // Number 4 Won
                else if (channelBoard[i].id == 4 && countD4 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD4;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD4;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // Number 5 Won
                else if (channelBoard[i].id == 5 && countD5 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD5;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD5;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                // Number 6 Won
                else if (channelBoard[i].id == 6 && countD6 >= 1)
                {
                    // Is Correct
                    channelBoard[i].isCorrect = true;
                    // Total
                    ObscuredInt winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply) * countD6;
                    winChips += channelBoard[i].pChips + winAmount;
                    // Total All
                    ObscuredInt winAmountAll = (channelBoard[i].pChipsAll * channelBoard[i].xMultiply) * countD6;
                    winChipsAll += channelBoard[i].pChipsAll + winAmountAll;
                    // Update UI result
                    UpdateWinResultUI(i, winAmount, winAmountAll);
                }
                else
                {
                    // Total
                    wrongChips += channelBoard[i].pChips;
                    // Update UI result
                    UpdateLoseResultUI(i);
                }
            }
        }

        // Profits
        profitChips = winChips - allPayChips;
        profitChipsAll = winChipsAll - allPayChipsAll;
    }

    /// <summary>
    /// Picks the call text from the current counts and sum; the first rule that matches wins. A sum
    /// equal to hiloPoint always gives "blank", and a roll that matches no rule also stays "blank".
    /// Example: dice 1, 2, 3 with a sum other than hiloPoint gives entry 10.
    /// </summary>
    public void CheckResultCallText()
    {
        // Safe default
        resultCallText = "blank";

        if (sumPoints == hiloPoint)
        {
            resultCallText = "blank";
        }
        else if (countD1 >= 1 && countD2 >= 1 && countD3 >= 1)
        {
            resultCallText = resultCallTextList[10];
        }
        else if (countD3 >= 1 && countD4 >= 1 && countD5 >= 1)
        {
            resultCallText = resultCallTextList[0];
        }
        else if (countD4 >= 1 && countD5 >= 1 && countD6 >= 1)
        {
            resultCallText = resultCallTextList[1];
        }
        else if (countD6 >= 1 && countD5 >= 1 && countD3 >= 1)
        {
            resultCallText = resultCallTextList[6];
        }
        else if (countD6 >= 1 && countD5 >= 1 && countD2 >= 1)
        {
            resultCallText = resultCallTextList[7];
        }
        else if ((countD1 >= 1) && (sumPoints <= maxLowPoint) || ((countD4 >= 1) && (sumPoints <= maxLowPoint)))
        {
            resultCallText = resultCallTextList[8];
        }
        else if ((countD3 >= 1) && (countD1 >= 1)
            || ((countD2 >= 1) && (countD3 >= 1)
            || ((countD3 >= 1) && (sumPoints <= maxLowPoint))))
        {
            resultCallText = resultCallTextList[3];
        }
        else if ((countD4 >= 1) && (countD6 >= 1)
            || ((countD5 >= 1) && (countD6 >= 1))
            || ((countD6 >= 1) && (sumPoints >= minHighPoint))
            || ((countD4 >= 1) && (sumPoints >= minHighPoint)))
        {
            resultCallText = resultCallTextList[2];
        }
    }

    /// <summary>
    /// bListRes[k] is true when face k+1 appeared, and each missing face's block is activated. The
    /// loop runs over spResultBlackBlocks.Length, so at most six blocks are expected to match the
    /// six flags. Blocks are never hidden here; ClearChipsFromChannel does that.
    /// </summary>
    public void CheckResultSprite()
    {
        // Count spResultBlackBlocks
        int intCountSpBlocks = spResultBlackBlocks.Length;

        // Determine the count of sprite black blocks showing
        bool[] bListRes = new bool[]{ false, false, false, false, false, false };
        if (countD1 >= 1)
        {
            bListRes [0] = true;
        }
        else
        {
            bListRes [0] = false;
        }

        if (countD2 >= 1)
        {
            bListRes [1] = true;
        }
        else
        {
            bListRes [1] = false;
        }

        if (countD3 >= 1)
        {
            bListRes [2] = true;
        }
        else
        {
            bListRes [2] = false;
        }

        if (countD4 >= 1)
        {
            bListRes [3] = true;
        }
        else
        {
            bListRes [3] = false;
        }

        // Face 6 is checked before face 5, but each check writes only its own slot, so the order
        // has no effect.
        if (countD6 >= 1)
        {
            bListRes [5] = true;
        }
        else
        {
            bListRes [5] = false;
        }

        if (countD5 >= 1)
        {
            bListRes [4] = true;
        }
        else
        {
            bListRes [4] = false;
        }

        // Enable black blocks, if not yet
        for (int i = 0; i < intCountSpBlocks; i++)
        {
            if (!bListRes [i])
            {
                spResultBlackBlocks [i].SetActive (true);
            }
        }
    }

    /// <summary>
    /// Returns the world position of the channel's chip image. The Vector3 is cast to Vector2, so z
    /// is dropped.
    /// </summary>
    public Vector2 GetChannelBoardPosition(int cid)
    {
        int chIdx = findChannelIndexById(cid);
        Vector2 chBoardPos = channelBoard[chIdx].imageChips.transform.position;
        return chBoardPos;
    }
        
    /// <summary>
    /// Picks the highest chip sprite whose denomination the amount reaches, assuming myChips has at
    /// least four entries in ascending value. Example: an amount equal to myChips[2].value but
    /// below myChips[3].value uses the third sprite. The method then spawns a chip that moves from
    /// the slot tagged for slotId to the channel. If no object carries that tag, no animation is
    /// spawned.
    /// </summary>
    public void PayChipEffect(int cid, int chips, int slotId)
    {
        // Every branch below assigns cSprite again, so this value is only a placeholder for the
        // declaration.
        Sprite cSprite = GameManagerMP.instance.myChips[0].imageEffect; // default

        if (chips >= GameManagerMP.instance.myChips[3].value)
        {
            cSprite = GameManagerMP.instance.myChips[3].imageEffect;
        }
        else if (chips >= GameManagerMP.instance.myChips[2].value)
        {
            cSprite = GameManagerMP.instance.myChips[2].imageEffect;
        }
        else if (chips >= GameManagerMP.instance.myChips[1].value)
        {
            cSprite = GameManagerMP.instance.myChips[1].imageEffect;
        }
        else
        {
            cSprite = GameManagerMP.instance.myChips[0].imageEffect;
        }

        // Get general touch area
        GameObject pSlotTemp = GameObject.FindGameObjectWithTag (pSlotTags [slotId]);
        if (pSlotTemp != null)
        {
            // The clone starts at the player slot, and ChipMove is given the channel position as
            // its target.
            var chipMove = Instantiate(ChipMoveGO);
            chipMove.transform.position = pSlotTemp.transform.position;

            // Get the Chip board position
            Vector2 chBoardPos = GetChannelBoardPosition (cid);
            chipMove.GetComponent<ChipMove> ().SetImageAndDirection (cSprite, chBoardPos);
        }

    }

    /// <summary>
    /// Animates a chip in the opposite direction, from pos to the slot tagged for sid. It always
    /// uses the sprite of channelBoard[0], so that imageChips needs a SpriteRenderer.
    /// </summary>
    public void WinChipEffect(Vector2 pos, int sid)
    {
        // Get General Slot
        GameObject pSlotTemp = GameObject.FindGameObjectWithTag (pSlotTags [sid]);
        if (pSlotTemp != null)
        {
            var chipMove = Instantiate(ChipMoveGO);
            chipMove.transform.position = pos;

            // Get the Pslot position
            Vector2 genSlotPos = pSlotTemp.transform.position;
            Sprite cSprite = channelBoard[0].imageChips.GetComponent<SpriteRenderer> ().sprite;
            chipMove.GetComponent<ChipMove> ().SetImageAndDirection (cSprite, genSlotPos);
        }
    }

    /// <summary>
    /// Records a bet by any player in slot sid. It changes only pChipsAll; the local stake is
    /// tracked separately by AddChipsToChannel. The all-player object is shown when the channel
    /// goes from no chips to some.
    /// </summary>
    public void AddChipsToChannelMP(int cId, int amount, int sid)
    {
        int chIdx = findChannelIndexById(cId);
        int cpAll = channelBoard[chIdx].pChipsAll;

        // Display the chip effect
        PayChipEffect(cId, amount, sid);

        // Update Text
        if (cpAll <= 0)
        {
            cpAll = channelBoard[chIdx].pChipsAll += amount;
            // Set enable
            channelBoard[chIdx].channelObj.SetActive(true);
            // Update Text
            channelBoard[chIdx].textChipsAll.text = GetBoardStringFormat(cpAll);
        }
        else
        {
            cpAll = channelBoard[chIdx].pChipsAll += amount;
            // Update Text
            channelBoard[chIdx].textChipsAll.text = GetBoardStringFormat(cpAll);
        }
    }

    /// <summary>
    /// Mirrors RemoveChipsFromChannel for the all-player stake. The stake is not clamped, and the
    /// channel object is hidden once the total reaches zero or less.
    /// </summary>
    public void RemoveChipsFromChannelMP(int cid, int chips)
    {
        int chIdx = findChannelIndexById(cid);
        int xChips = channelBoard[chIdx].pChipsAll;
        if (xChips > 0)
        {
            xChips = channelBoard[chIdx].pChipsAll -= chips;
            channelBoard[chIdx].textChipsAll.text = GetBoardStringFormat(xChips);
            if (xChips <= 0)
            {
                channelBoard[chIdx].channelObj.SetActive(false);
            }
        }
        else
        {
            channelBoard[chIdx].channelObj.SetActive(false);
        }
    }

    /// <summary>
    /// The first parameter is an array index, not a channel id, because CalculateResult passes its
    /// loop index. Both labels turn green and show the winnings without the returned stake.
    /// </summary>
    void UpdateWinResultUI(int cid, int profit, int profitAll)
    {
        // Local
        channelBoard[cid].textChips.text = "+" + GetBoardStringFormat(profit);
        channelBoard[cid].textChips.color = Color.green;

        // Global
        channelBoard[cid].textChipsAll.text = "+" + GetBoardStringFormat(profitAll);
        channelBoard[cid].textChipsAll.color = Color.green;
    }

    /// <summary>
    /// Turns both labels red and shows the lost local and all-player stakes with a leading minus
    /// sign.
    /// </summary>
    void UpdateLoseResultUI(int cid)
    {
        // Show red
        channelBoard[cid].textChips.color = Color.red;

        // Local
        channelBoard[cid].textChips.text = "-" + GetBoardStringFormat(channelBoard[cid].pChips);

        // Show red
        channelBoard[cid].textChipsAll.color = Color.red;

        // Global
        channelBoard[cid].textChipsAll.text = "-" + GetBoardStringFormat(channelBoard[cid].pChipsAll);
    }
}
