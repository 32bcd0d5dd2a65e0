using UnityEngine;

/// <summary>
/// One die on the board; BoardManager and BoardManagerMP hold them in allDice.
/// </summary>
public class MyDice : MonoBehaviour {
}
