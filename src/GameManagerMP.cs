using UnityEngine;

/// <summary>
/// Table-wide state: the one instance, the seats and the chips a player bets with.
/// </summary>
public class GameManagerMP : MonoBehaviour
{
    /// <summary>
    /// One chip to bet with: its value and the sprite that flies to the board.
    /// </summary>
    [System.Serializable]
    public class MyChip
    {
        public int value;
        public Sprite imageEffect;
    }

    public static GameManagerMP instance = null;

    public PlayerManagerMP playerScript;
    /// <summary>
    /// Four chips in rising value; BoardManagerMP.PayChipEffect picks the sprite by them.
    /// </summary>
    public MyChip[] myChips;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The seated player with this id, or null when nobody at the table has it.
    /// </summary>
    public static PlayerMP GetPlayerData(long id)
    {
        PlayerManagerMP.PlayerSlot slot = System.Array.Find(instance.playerScript.players, s => s.spData != null && s.spData.id == id);
        return slot == null ? null : slot.spData;
    }
}
