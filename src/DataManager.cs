/*
 * Holds game-wide constants as statics, such as dice-sum bounds, result texts, chip denominations
 * and challenge rewards and fees. It also wraps PlayerPrefs with a get and save pair for each
 * stored setting. ObscuredInt, ObscuredLong and ObscuredString come from the imported anti-cheat
 * library, which keeps values masked in memory and converts implicitly to and from plain values.
 * PlayerPrefs.GetInt returns 0 for a missing key unless given a default, so GetPlayerCoin,
 * GetOpenTimer and GetChipLevel supply their own starting values.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class DataManager : MonoBehaviour
{
    public static float timeToOpenKT = 5;
    public static float timeToCloseKT = 10;


    #region LowHigh
    /// <summary>
    /// Sum bounds read by BoardManager: totals up to maxLowPoints are low, totals from
    /// minHighPoints up are high, and the sum between them is the 11 case.
    /// </summary>
    public static ObscuredInt maxLowPoints = 10;
    public static ObscuredInt minHighPoints = 12;
    public static ObscuredInt cutTos3Out2 = 4;

    /// <summary>
    /// Labels BoardManager copies into resultText for the high, low and 11 outcomes.
    /// </summary>
    public static string textHigh = "สูง";
    public static string textLow = "ต่ำ";
    public static string textHilo = "11 ไฮโล";

    #endregion

    #region PlayerPref
    /// <summary>
    /// PlayerPrefs key names; renaming a key leaves values saved under the old name unread.
    /// </summary>
    public static string keyPrefHighScore = "HighScore";
    public static string keyPrefPlayerCoin = "PlayerCoin";
    public static string keyPrefGameCount = "GameCount";
    #endregion

    #region UnityAds
    public static string unityAdsId = "YOUR_UNITY_ADS_GAME_ID";
    public static string unityDefaultZone = "video";
    public static string unityRewardVideoZone = "rewardedVideo";
    #endregion
    #region Setting
    public static string keyPrefIsManual = "IsManual";
    public static string keyPrefOpenTimer = "OpenTimer";
    public static string keyPrefIsRate = "IsRate";
    #endregion

    #region Filial
    public static ObscuredString easy2payServiceId = "YOUR_EASY2PAY_SERVICE_ID";
    public static ObscuredString easy2paySecretKey = "YOUR_EASY2PAY_SECRET_KEY";
    #endregion

    #region FishPrawnCrab
    public static string keyPrefIsGetFPC = "IsGetFishPrawnCrab";
    #endregion

    #region FB & Guest
    public static string keyPrefIsRegisterFB = "IsRegisterFacebook";
    public static string keyPrefIsRegisterGuest = "IsRegisterGuest";
    #endregion
    #region GameVersion
    public static string keyPrefChipLevel = "ChipLevel";
    public static ObscuredString gameVersion = "2.3.3";
    /// <summary>
    /// Static initialisers run in text order, so gameVersionCheck starts equal to gameVersion.
    /// </summary>
    public static ObscuredString gameVersionCheck = gameVersion;
    public static ObscuredString updatingVersion = "0.0.0";
    public static ObscuredString photonUsingSetting = "1.0";
    /// <summary>
    /// Display labels that pair index by index with the valChipLv arrays below, as "1K" with 1000
    /// in level 1.
    /// </summary>
    public static string[] chipLv1Arr = { "100", "200", "500", "1K" };
    public static string[] chipLv2Arr = { "1K", "2K", "5K", "10K" };
    public static string[] chipLv3Arr = { "10K", "20K", "50K", "100K" };
    public static string[] chipLv4Arr = { "100K", "200K", "500K", "1M" };

    public static ObscuredInt[] valChipLv1Arr = { 100, 200, 500, 1000 };
    public static ObscuredInt[] valChipLv2Arr = { 1000, 2000, 5000, 10000 };
    public static ObscuredInt[] valChipLv3Arr = { 10000, 20000, 50000, 100000 };
    public static ObscuredInt[] valChipLv4Arr = { 100000, 200000, 500000, 1000000 };
    #endregion

    #region LeaderBoard
    public static string[] leaderboardIds = { "1", "2" };
    #endregion

    #region ChallengeContest
    public static ObscuredLong actChipsKey = 845214;
    public static ObscuredInt actChipsKey2 = 35421;

    public static ObscuredInt defChip = 20000;
    public static ObscuredInt startChip = 500000;

    public static ObscuredInt[] rewardChallenge1 = { 300000, 0 };
    public static ObscuredInt[] rewardChallenge2 = { 500000, 0 };
    public static ObscuredInt[] rewardChallenge3 = { 800000, 0 };

    /// <summary>
    /// Fees are stored as negative amounts.
    /// </summary>
    public static ObscuredInt feeChallenge1 = -110000;
    public static ObscuredInt feeChallenge2 = -110000;
    public static ObscuredInt feeChallenge3 = -110000;

    public static ObscuredInt[] rewardLeaderBoard = { 5000000, 2000000, 1000000 };
    #endregion
    #region HighScore
    /// <summary>
    /// Returns 0 when no high score has been saved.
    /// </summary>
    public static int GetHighScore(){
        int highScore = PlayerPrefs.GetInt(keyPrefHighScore);
        return highScore;
    }

    public static void SaveHighScore(int score) {
        PlayerPrefs.SetInt(keyPrefHighScore,score);
    }
    #endregion

    #region PlayerCoin

    public static int GetPlayerCoin() {
        // Falls back to 100000 when no coin count has been saved.
        int coin = PlayerPrefs.GetInt(keyPrefPlayerCoin,100000);
        return coin;
    }

    public static void SavePlayerCoin(int coin) {
        PlayerPrefs.SetInt(keyPrefPlayerCoin, coin);
    }
    #endregion

    #region CheckNil

    public static int GetGameCount() {
        int num = PlayerPrefs.GetInt(keyPrefGameCount);
        return num;
    }

    public static void SaveGameCount(int num) {
        PlayerPrefs.SetInt(keyPrefGameCount, num);
    }



	#endregion

	#region IsManual
	/// <summary>
	/// Flags like this are kept as ints, and a missing key reads as 0.
	/// </summary>
	public static int GetIsManual() {
		int val = PlayerPrefs.GetInt(keyPrefIsManual);
		return val;
	}

	public static void SaveIsManual(int val) {
		PlayerPrefs.SetInt(keyPrefIsManual, val);
	}
	#endregion

	#region OpentTimer
	public static int GetOpenTimer() {
		int val = PlayerPrefs.GetInt(keyPrefOpenTimer);
		// A stored 0 and a missing key both read as 15, so 0 cannot be kept as a timer value.
		if(val == 0) {
			val = 15;
		}
		return val;
	}

	public static void SaveOpenTimer(int val) {
		PlayerPrefs.SetInt(keyPrefOpenTimer, val);

	}
	#endregion

	#region IsRate
	public static int GetIsRate() {
		int _val = PlayerPrefs.GetInt(keyPrefIsRate);
		return _val;
	}

	public static void SaveIsRate(int val) {
		PlayerPrefs.SetInt(keyPrefIsRate, val);
	}
    #endregion

    #region ChipLevel
    public static int GetChipLevel() {
        int lvVal = PlayerPrefs.GetInt(keyPrefChipLevel);
        // A missing key or a stored 0 reads as level 1.
        if (lvVal == 0) {
            lvVal = 1;
        }
        return lvVal;
    }

    public static void SaveChipLevel(int val) {
        PlayerPrefs.SetInt(keyPrefChipLevel, val);
    }
    #endregion

    #region FishPrawnCrab
    public static int GetIsGetFPC() {
        int val = PlayerPrefs.GetInt(keyPrefIsGetFPC);
        return val;
    }

    public static void SaveIsGetFPC(int val) {
        PlayerPrefs.SetInt(keyPrefIsGetFPC, val);
    }
    #endregion

    #region Registeration
    public static int GetIsRegisterFB() {
        int val = PlayerPrefs.GetInt(keyPrefIsRegisterFB);
        return val;
    }

    public static void SaveIsRegisterFB(int val) {
        PlayerPrefs.SetInt(keyPrefIsRegisterFB, val);
    }

    public static int GetIsRegisterGuest() {
        int val = PlayerPrefs.GetInt(keyPrefIsRegisterGuest);
        return val;
    }

    public static void SaveIsRegisterGuest(int val) {
        PlayerPrefs.SetInt(keyPrefIsRegisterGuest, val);
    }
    #endregion

}
