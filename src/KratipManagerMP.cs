/*
 * Drives a covered dice display: the cover switches between closed and open objects, and opening
 * scatters three dice objects around the cover's position. Separately it toggles a result text,
 * three current-result dice and rows of history dice. KratipSetup resets everything by closing the
 * cover and then hiding the result and every history row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KratipManagerMP : MonoBehaviour
{
    /// <summary>
    /// Holds the three dice objects of one result row; serializable so rows can be assigned in the
    /// Unity inspector.
    /// </summary>
    [Serializable]
    public class ResultDice
    {
        public GameObject rstDice1, rstDice2,rstDice3;
        public ResultDice(GameObject d1, GameObject d2, GameObject d3)
        {
            rstDice1 = d1;
            rstDice2 = d2;
            rstDice3 = d3;
        }
    }

    public GameObject goClose, goOpen, goDiceShow1, goDiceShow2, goDiceShow3, kratipObj;
    public TextMesh txtResult;
    public ResultDice currentResult;
    public ResultDice[] historyResults;

    private void Init()
    {
        CloseKratip();
        InitRstAndHistory();
    }

    public void InitRstAndHistory()
    {
        txtResult.GetComponent<MeshRenderer>().enabled = false;
        currentResult.rstDice1.SetActive(false);
        currentResult.rstDice2.SetActive(false);
        currentResult.rstDice3.SetActive(false);

        int length = historyResults.Length;
        for (int i = 0; i < length; i++)
        {
            historyResults[i].rstDice1.SetActive(false);
            historyResults[i].rstDice2.SetActive(false);
            historyResults[i].rstDice3.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike InitRstAndHistory, this leaves the history rows as they are.
    /// </summary>
    public void HideResult()
    {
        txtResult.GetComponent<MeshRenderer>().enabled = false;
        currentResult.rstDice1.SetActive(false);
        currentResult.rstDice2.SetActive(false);
        currentResult.rstDice3.SetActive(false);
    }

    public void ShowRstAndHistory(int count)
    {
        txtResult.GetComponent<MeshRenderer>().enabled = true;
        currentResult.rstDice1.SetActive(true);
        currentResult.rstDice2.SetActive(true);
        currentResult.rstDice3.SetActive(true);
        // count is 1-based, so count 3 reveals historyResults[2]. A count past the array length
        // shows only the current result. Earlier history rows are not hidden here, so they stay
        // visible from previous calls.
        if (count > historyResults.Length) return;

        int index = count - 1;
        historyResults[index].rstDice1.SetActive(true);
        historyResults[index].rstDice2.SetActive(true);
        historyResults[index].rstDice3.SetActive(true);
    }

    public void KratipSetup() { Init(); }
    public void CloseKratip()
    {
        goClose.SetActive(true);
        goOpen.SetActive(false);
        goDiceShow1.SetActive(false);
        goDiceShow2.SetActive(false);
        goDiceShow3.SetActive(false);
    }

    public void OpenKratip()
    {
        goClose.SetActive(false);
        goOpen.SetActive(true);

        Vector2 kratipPos = kratipObj.transform.position;
        // x is an absolute world coordinate from fixed ranges and is not offset by the cover's x,
        // while y is offset from the cover's y. Dice 1 lands left and low, dice 2 central and
        // high, dice 3 right and low.
        Vector2 dicePos1 = new Vector2(UnityEngine.Random.Range(-0.3f, -0.5f), kratipPos.y + UnityEngine.Random.Range(-0.24f, -0.04f));
        Vector2 dicePos2 = new Vector2(UnityEngine.Random.Range(-0.2f, 0.2f), kratipPos.y + UnityEngine.Random.Range(0.26f, 0.46f));
        Vector2 dicePos3 = new Vector2(UnityEngine.Random.Range(0.3f, 0.5f), kratipPos.y + UnityEngine.Random.Range(-0.24f, -0.04f));

        goDiceShow1.SetActive(true);
        goDiceShow1.transform.position = dicePos1;

        goDiceShow2.SetActive(true);
        goDiceShow2.transform.position = dicePos2;

        goDiceShow3.SetActive(true);
        goDiceShow3.transform.position = dicePos3;
    }
}
