/*
 * Switches the kratip between its closed and open objects, scattering three dice at random spots
 * near its height when opened, and reveals or hides result dice for the current throw and for
 * history rows. KratipSetup runs the private Init, which closes the kratip and then hides every
 * result and history die.
 */
using UnityEngine;
using UnityEngine.UI;


public class KratipManager : MonoBehaviour {

	[System.Serializable]
	public class ResultDice
	{
		public GameObject rstDice1;
		public GameObject rstDice2;
		public GameObject rstDice3;

		public ResultDice(GameObject d1, GameObject d2, GameObject d3)
		{
			rstDice1 = d1;
			rstDice2 = d2;
			rstDice3 = d3;
		}
	}

	public GameObject goClose;
	public GameObject goOpen;

	public GameObject goDiceShow1;
	public GameObject goDiceShow2;
	public GameObject goDiceShow3;

	public GameObject kratipObj;

	public TextMesh txtResult;

	public ResultDice currentResult;
	public ResultDice[] historyResults;

	void Init()
	{
		CloseKratip ();

		//ShowResult - History 
		InitRstAndHistory ();
	}

	public void InitRstAndHistory()
	{
		// Only the renderer is turned off, so the text object stays active but is not drawn.
		txtResult.GetComponent<MeshRenderer> ().enabled = false;

		//current result
		currentResult.rstDice1.SetActive (false);
		currentResult.rstDice2.SetActive (false);
		currentResult.rstDice3.SetActive (false);

		//history
		for (int i = 0, cnt = historyResults.Length; i < cnt; i++) 
		{
			historyResults [i].rstDice1.SetActive (false);
			historyResults [i].rstDice2.SetActive (false);
			historyResults [i].rstDice3.SetActive (false);
		}
	}

	public void HideResult()
	{
		//current result
		currentResult.rstDice1.SetActive (false);
		currentResult.rstDice2.SetActive (false);
		currentResult.rstDice3.SetActive (false);
	}

	public void ShowRstAndHistory(int count)
	{
		//current result
		currentResult.rstDice1.SetActive (true);
		currentResult.rstDice2.SetActive (true);
		currentResult.rstDice3.SetActive (true);

		// count is one-based: count 1 reveals history row 0, and a count above the array length
		// leaves history untouched after showing the current result.
		if (count > historyResults.Length)
			return;

		//history
		int index = count - 1;
		historyResults [index].rstDice1.SetActive (true);
		historyResults [index].rstDice2.SetActive (true);
		historyResults [index].rstDice3.SetActive (true);
	}

	public void KratipSetup()
	{
		Init ();
	}

	public void CloseKratip()
	{
		goClose.SetActive (true);
		goOpen.SetActive (false);

		goDiceShow1.SetActive (false);
		goDiceShow2.SetActive (false);
		goDiceShow3.SetActive (false);
	}

	public void OpenKratip()
	{
		//User Interface - Close/Open
		goClose.SetActive (false);
		goOpen.SetActive (true);

		// Only y follows the kratip object; the x ranges below are absolute world values, and
		// assigning a Vector2 to position sets z to 0. Example: with the object at y 1, die 2
		// lands between y 1.26 and 1.46.
		Vector2 kratipPos = kratipObj.transform.position;

		Vector2 dTarget1 = new Vector2 (Random.Range (-0.30f, -0.50f), kratipPos.y + Random.Range (-0.24f, -0.04f));
		Vector2 dTarget2 = new Vector2 (Random.Range (-0.20f, 0.2f), kratipPos.y + Random.Range (0.26f, 0.46f));
		Vector2 dTarget3 = new Vector2 (Random.Range (0.30f, 0.50f), kratipPos.y + Random.Range (-0.24f, -0.04f));

		//Show Gameobject Dice
		goDiceShow1.SetActive (true);
		goDiceShow1.transform.position = dTarget1;

		goDiceShow2.SetActive (true);
		goDiceShow2.transform.position = dTarget2;

		goDiceShow3.SetActive (true);
		goDiceShow3.transform.position = dTarget3;

	}
}
