/*
 * Maps experience to levels on a geometric scale, 100 times 1.5 per level, and converts profit to
 * score.
 */
using UnityEngine;

public class LevelManager
{
    public static int GetLevel(long exp)
    {
        if (exp < 100L)
            return 1;

        // For exp 225, log base 1.5 of 2.25 is 2, giving level 4.
        int level = 2 + (int)Mathf.Floor(Mathf.Log10(exp / 100f) / Mathf.Log10(1.5f));
        if (level > 99)
            level = 99;

        return level;
    }

    public static long GetNextLevelExp(int lv)
    {
        float _lv = lv - 1f;
        return (long)(100f * Mathf.Pow(1.5f, _lv));
    }

    public static long GetLastLevelExp(int lv)
    {
        float _lv = lv - 2f;
        return (long)(100f * Mathf.Pow(1.5f, _lv));
    }

    public static int CalculateScore(int profit)
    {
        int score = profit / 1000;
        return score;
    }
}
