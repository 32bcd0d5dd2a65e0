/*
 * Keeps a table of betting channels for a three-dice round, each with a stake, a payout multiplier
 * and a label, and settles them against the dice. During betting, callers add or remove chips by
 * channel id. They then pass the rolled faces to CalculateResult, which tallies each face and the
 * sum, blacks out result blocks for absent faces, sets the low, high or 11 text and pays every
 * staked channel. The face counts and sum are private state shared by CalculateResult,
 * CheckResultSprite and CheckResultCallText, so CheckResultCallText must run after CalculateResult
 * for the same roll. ClearChipsFromChannel resets the board for the next round.
 */
using UnityEngine;

public class BoardManager : MonoBehaviour
{
    [System.Serializable]
	public class ChannelBoard {
		public int id;
		public GameObject channelObj;
		public GameObject imageChips;
		public TextMesh textChips;
		/// <summary>
		/// Chips staked this round. Add and remove treat zero or less as an empty channel and hide
		/// its object.
		/// </summary>
		public int pChips;
		/// <summary>
		/// Payout per staked chip on a win; for single-face ids it is further multiplied by how
		/// many dice show that face.
		/// </summary>
		public int xMultiply;
        /// <summary>
        /// Set true only when CalculateResult pays this channel, and set false again only by
        /// ClearChipsFromChannel.
        /// </summary>
        public bool isCorrect;

		public ChannelBoard(int num, GameObject obj , GameObject img ,TextMesh txt, int multiply) {
			id = num;
			this.channelObj = obj;
			this.imageChips = img;
			this.textChips = txt;
			this.pChips = 0;
			this.xMultiply = multiply;
            this.isCorrect = false;
		}
	}

    /// <summary>
    /// Looked up by ChannelBoard.id, not by array position. The lookups return the first match, so
    /// each id should appear once.
    /// </summary>
    public ChannelBoard[] channelBoard;
    public MyDice[] allDice;
    /// <summary>
    /// Label written into every channel text when the board is cleared.
    /// </summary>
    public string defChannelChip = "BChips";

    /// <summary>
    /// Read once from DataManager's obscured statics when the component is created, through the
    /// implicit conversion to int, so later changes to those statics are not seen here. This bound
    /// and minHighPoint drive the low and high tests in CheckResultCallText.
    /// </summary>
    private int maxLowPoint = DataManager.maxLowPoints;
    private int minHighPoint = DataManager.minHighPoints;
    /// <summary>
    /// Sum that CheckResultCallText answers with the blank text before any other test.
    /// </summary>
    private int hiloPoint = 11;
    private int cutTos3Out2 = DataManager.cutTos3Out2;


    #region Public Variable
    /// <summary>
    /// Set by CalculateResult to DataManager's low, high or 11 text, chosen from the dice sum.
    /// </summary>
    public string resultText;
    /// <summary>
    /// CheckResultCallText reads fixed positions 0, 1, 2, 3, 6, 7, 8 and 10, so this needs at least
    /// eleven entries.
    /// </summary>
    public string[] resultCallTextList;
    public string resultCallText;
    /// <summary>
    /// Entry i stands for die face i + 1 and is switched on by CheckResultSprite when that face did
    /// not come up.
    /// </summary>
    public GameObject[] spResultBlackBlocks;
    #endregion

    #region Private Variable
    /// <summary>
    /// How many dice showed each face in the last CountDiceResult call.
    /// </summary>
    private int countD1 = 0, countD2 = 0, countD3 = 0, countD4 = 0, countD5 = 0, countD6 = 0;
    private int sumPoints = 0;

    /// <summary>
    /// Settlement totals from CalculateResult: allPayChips is the sum of all stakes, winChips is
    /// stake plus winnings of the winning channels, wrongChips is the stakes lost, and profitChips
    /// is winChips minus allPayChips.
    /// </summary>
    public int allPayChips = 0;
    public int winChips = 0;
    public int profitChips = 0;
    public int correctChips = 0;
    public int wrongChips = 0;

    #endregion

    #region Monobehaviour Methods

    /// <summary>
    /// Only hides channel objects; stakes, labels and colours stay as they were.
    /// ClearChipsFromChannel is the full reset.
    /// </summary>
    private void Initialise() {
        for (int i = 0, j = channelBoard.Length; i < j; i++) {
			channelBoard[i].channelObj.SetActive(false);
		}
    }
    #endregion

    #region Custom Methods

    /// <summary>
    /// Returns -1 when no channel has this id, and the callers' channelBoard[index] then throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int findChannelIndexById(int id){
		int index = System.Array.FindIndex<ChannelBoard>(channelBoard,c=> c.id == id);
		return index;
	}
	/// <summary>
	/// Returns null when no channel has this id.
	/// </summary>
	public ChannelBoard findChannelById(int id) {
		ChannelBoard ch = System.Array.Find<ChannelBoard>(channelBoard,c=> c.id == id);
		return ch;
	}

    private void BoardSetup() {

	}

    /// <summary>
    /// Runs BoardSetup and then Initialise, so the board starts with every channel hidden.
    /// </summary>
    public void SetupScene() {
		BoardSetup();
        Initialise();

    }

    /// <summary>
    /// cId must belong to a channel. If the channel is empty (stake zero or below), the first chips
    /// also make its object visible. Either way the stake grows by amount and the label shows the
    /// new total in short form, so 12000 chips read 12K.
    /// </summary>
    public void AddChipsToChannel(int cId, int amount) {

		int index = findChannelIndexById(cId);
		int _pChips = channelBoard[index].pChips;

		if(_pChips <= 0) {
			channelBoard[index].channelObj.SetActive(true);
			_pChips = channelBoard[index].pChips += amount;
			channelBoard[index].textChips.text = GetBoardStringFormat(_pChips);
		}
		else {
			_pChips = channelBoard[index].pChips += amount;
			channelBoard[index].textChips.text = GetBoardStringFormat(_pChips);
        }

      

    }
    
    /// <summary>
    /// Undoes a round: channels are hidden, stakes go back to zero, and the default label and black
    /// colour return. isCorrect is cleared and the result blocks that CheckResultSprite switched on
    /// are hidden again.
    /// </summary>
    public void ClearChipsFromChannel() {
        
        for (int i = 0, j = channelBoard.Length; i < j; i++) {
            channelBoard[i].channelObj.SetActive(false);
            channelBoard[i].pChips = 0;
            channelBoard[i].textChips.text = defChannelChip;
            channelBoard[i].isCorrect = false;
            channelBoard[i].textChips.color = Color.black;
        }

        for (int i = 0, j = spResultBlackBlocks.Length; i < j; i++) {
            spResultBlackBlocks[i].SetActive(false);
        }

    }

    /// <summary>
    /// Lowers the stake of channel cid by chips and shows the plain number without K or M
    /// shortening. A stake that reaches zero or below hides the channel. An already empty channel
    /// is just hidden, and its stake is left unchanged. The id must exist, as in AddChipsToChannel.
    /// </summary>
    public void RemoveChipsFromChannel(int cid, int chips) {

		int index = findChannelIndexById(cid);
		int _pChips = channelBoard[index].pChips;

		if(_pChips > 0) {
			_pChips = channelBoard[index].pChips -= chips;
			channelBoard[index].textChips.text = _pChips.ToString();

			if(_pChips <= 0) {
				channelBoard[index].channelObj.SetActive(false);
			}
			
		}
		else {
			channelBoard[index].channelObj.SetActive(false);
		}
	}

    #region DisplayString
    /// <summary>
    /// Shortens chip counts for labels. From 1000000 up it divides by a million and appends M; from
    /// 10000 up it divides by a thousand and appends K; below that it prints the number unchanged.
    /// For example, 9999 gives 9999, 15000 gives 15K and 1500000 gives 1.5M, because the float
    /// division keeps the fraction.
    /// </summary>
    private string GetBoardStringFormat(int val) 
    {
        string result = string.Empty;

        float valdiv = (float)val;
        float nval = 0;

        if(val >= 1000000)
        {
            nval = valdiv/1000000;
            result = nval.ToString() + "M";
        }
        else if(val >= 10000)
        {
            nval = valdiv/1000;
            result = nval.ToString() + "K";
        }
        else {
            result = val.ToString();
        }

        return result;
    }
    #endregion
    #endregion

    #region Resutl Handle
    /// <summary>
    /// Zeroes and refills countD1 to countD6, so each call reflects only vals; values outside 1 to
    /// 6 are skipped. Dice 2, 2, 5 give countD2 = 2, countD5 = 1 and zero for the rest.
    /// </summary>
    public void CountDiceResult(int[] vals) {

        //reset val;
        countD1 = 0;
        countD2 = 0;
        countD3 = 0;
        countD4 = 0;
        countD5 = 0;
        countD6 = 0;


        for (int i = 0, j = vals.Length; i < j; i++) {
            if(vals[i] == 1) {
                countD1 += 1;
            }
            else if (vals[i] == 2) {
                countD2 += 1;
            }
            else if (vals[i] == 3) {
                countD3 += 1;
            }
            else if (vals[i] == 4) {
                countD4 += 1;
            }
            else if (vals[i] == 5) {
                countD5 += 1;
            }
            else if (vals[i] == 6) {
                countD6 += 1;
            }
        }

    }

    /// <summary>
    /// Restarts the total each call; dice 2, 2, 5 give sumPoints 9.
    /// </summary>
    public void CountPointResult(int[] vals) {
        sumPoints = 0;
        for (int i = 0, j = vals.Length; i < j; i++) {
            sumPoints += vals[i];
        }

    }

    /// <summary>
    /// Settles a round from the rolled faces. The counts and sum must be filled before
    /// CheckResultSprite and the payout loop read them. With DataManager's bounds of 10 and 12,
    /// every sum falls in exactly one of low, high or 11.
    /// </summary>
    public void CalculateResult(int[] vals) {

        CountDiceResult(vals);
        CountPointResult(vals);
        CheckResultSprite();
        if (sumPoints <= DataManager.maxLowPoints) {
           resultText = DataManager.textLow;
        }
        else if (sumPoints >= DataManager.minHighPoints) {
            resultText = DataManager.textHigh;
        }
        else if (sumPoints == 11) {
            resultText = DataManager.textHilo;
        }

       
        #region "Calculate 3 Out 1"
        //Reset Points
        allPayChips = 0;
        profitChips = 0;
        winChips = 0;
		correctChips = 0;
		wrongChips = 0;

		// Only channels with a stake are settled, and each id selects at most one branch. A pair
		// id wins when both faces appear at least once and pays pChips * xMultiply once, however
		// often they appear. A winner adds stake plus win to winChips and shows +win in green.
		for (int i = 0, j = channelBoard.Length; i < j; i++) {
			if(channelBoard[i].pChips > 0) {
				allPayChips += channelBoard[i].pChips;
				
				if(channelBoard[i].id == 12 && (countD1 >= 1 && countD2 >= 1) ) {
                    channelBoard[i].isCorrect = true;
					// Worked example: a stake of 100 with xMultiply 5 wins 500 and adds 600 to
					// winChips.
					int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 23 && (countD2 >= 1 && countD3 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 45 && (countD4 >= 1 && countD5 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 56 && (countD5 >= 1 && countD6 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 14 && (countD1 >= 1 && countD4 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 25 && (countD2 >= 1 && countD5 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;


				}
				else if(channelBoard[i].id == 36 && (countD3 >= 1 && countD6 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 13 && (countD1 >= 1 && countD3 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 31 && (countD3 >= 1 && countD1 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 46 && (countD4 >= 1 && countD6 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 64 && (countD6 >= 1 && countD4 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 15 && (countD1 >= 1 && countD5 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 24 && (countD2 >= 1 && countD4 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 26 && (countD2 >= 1 && countD6 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 35 && (countD3 >= 1 && countD5 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 42 && (countD4 >= 1 && countD2 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 51 && (countD5 >= 1 && countD1 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 53 && (countD5 >= 1 && countD3 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 62 && (countD6 >= 1 && countD2 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 16 && (countD1 >= 1 && countD6 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 34 && (countD3 >= 1 && countD4 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 43 && (countD4 >= 1 && countD3 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 61 && (countD6 >= 1 && countD1 >= 1) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = channelBoard[i].pChips * channelBoard[i].xMultiply;
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 1 && (countD1 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD1);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 2 && (countD2 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD2);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 3 && (countD3 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD3);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 4 && (countD4 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD4);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;
				}
				else if(channelBoard[i].id == 5 && (countD5 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD5);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else if(channelBoard[i].id == 6 && (countD6 >= 1 ) ) {
                    channelBoard[i].isCorrect = true;
                    int winAmount = (channelBoard[i].pChips * channelBoard[i].xMultiply * countD6);
					winChips += (channelBoard[i].pChips + winAmount);
					channelBoard[i].textChips.text = "+"+GetBoardStringFormat(winAmount);
					channelBoard[i].textChips.color = Color.green;

				}
				else {
					// Reached by any staked channel whose id is not listed above or whose faces
					// did not come up; it shows the lost stake as -stake in red.
					wrongChips+=channelBoard[i].pChips;

					channelBoard[i].textChips.text = "-"+GetBoardStringFormat(channelBoard[i].pChips);
					channelBoard[i].textChips.color = Color.red;
				}
				
			}
			
		}

		// Net result of the round. Stakes of 100 and 200, where only the 100 wins 100, give
		// winChips 200, allPayChips 300 and profitChips -100.
		profitChips = winChips - allPayChips;

        #endregion

    }

    /// <summary>
    /// Picks one entry of resultCallTextList from the counts and sum left by the last
    /// CalculateResult; the first test that matches wins, and no match leaves blank. In the
    /// compound tests &amp;&amp; binds tighter than ||, so each pair of conditions reads as a unit.
    /// Dice 2, 5, 6 (sum 13) fail the 1-2-3, 3-4-5, 4-5-6 and 6-5-3 tests and match 6-5-2, giving
    /// entry 7. Dice 2, 2, 6 (sum 10) match nothing and stay blank.
    /// </summary>
    public void CheckResultCallText() {

        resultCallText = "blank";

        if(sumPoints == hiloPoint) {
            resultCallText = "blank";
        }
        else if(countD1 >= 1 && countD2 >= 1 && countD3 >= 1) {
            resultCallText = resultCallTextList[10];
        }
        else if(countD3 >= 1 && countD4 >= 1 && countD5 >= 1) {
            resultCallText = resultCallTextList[0];
        }
        else if (countD4 >= 1 && countD5 >= 1 && countD6 >= 1) {
            resultCallText = resultCallTextList[1];
        }
        else if(countD6 >= 1 && countD5 >= 1 && countD3 >= 1) {
            resultCallText = resultCallTextList[6];
        }
        else if(countD6 >= 1 && countD5 >= 1 && countD2 >= 1) {
            resultCallText = resultCallTextList[7];
        }
        else if(countD1 >= 1 && sumPoints <= maxLowPoint || countD4 >= 1 && sumPoints <= maxLowPoint) {
            resultCallText = resultCallTextList[8];
        }
        else if(countD3 >= 1 && countD1 >= 1 || countD2 >= 1 && countD3 >= 1
            || countD3 >= 1 && sumPoints <= maxLowPoint) {
            resultCallText = resultCallTextList[3];
        }
        else if (countD4 >= 1 && countD6 >= 1 || countD5 >= 1 && countD6 >= 1 
            || countD6 >= 1 && sumPoints >= minHighPoint 
            || countD4 >= 1 && sumPoints >= minHighPoint) {
            resultCallText = resultCallTextList[2];
        }
    }

    /// <summary>
    /// isCheck[k] records whether face k + 1 came up, and block i is switched on when face i + 1 is
    /// absent. Blocks are only switched on here, so ClearChipsFromChannel must hide them before the
    /// next round. Dice 1, 3, 3 switch on the blocks at positions 1, 3, 4 and 5.
    /// </summary>
    public void CheckResultSprite() {
        int len = spResultBlackBlocks.Length;

        bool[] isCheck = new bool[6];

        if (countD1 >= 1) { 
            isCheck[0] = true; 
        } else{ 
            isCheck[0] = false; 
        }
        if(countD2 >= 1) {
            isCheck[1] = true;
        }
        else {
            isCheck[1] = false;
        }

        if (countD3 >= 1) {
            isCheck[2] = true;
        }
        else {
            isCheck[2] = false;
        }

        if (countD4 >= 1) {
            isCheck[3] = true;
        }
        else {
            isCheck[3] = false;
        }

        if (countD6 >= 1) {
            isCheck[5] = true;
        }
        else {
            isCheck[5] = false;
        }

        if (countD5 >= 1) {
            isCheck[4] = true;
        }
        else {
            isCheck[4] = false;
        }
       
        for (int i = 0; i < len; i++) {
            if (!isCheck[i]) {
                spResultBlackBlocks[i].SetActive(true);
            }
        }
    }




    #endregion
}
