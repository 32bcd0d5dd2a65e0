/*
 * Checks the static LevelManager arithmetic and DataManager's saved settings. Level thresholds
 * grow by half each level (100, 150, 225), GetLastLevelExp and GetNextLevelExp return the
 * thresholds around a level, and CalculateScore cuts profit to whole thousands. SettingsTests
 * wipes PlayerPrefs in its constructor, which xUnit runs before every test, so defaults are read
 * from an empty store.
 */
using UnityEngine;
using Xunit;

// The scripts share static state (PlayerPrefs, the scene, GameManagerMP.instance), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    [Fact]
    public void LevelFollowsExperience()
    {
        // Thresholds are inclusive: 99 is level 1, 100 is level 2, 149 is still 2, 150 is level 3
        // and 225 is level 4.
        Assert.Equal(1, LevelManager.GetLevel(99));
        Assert.Equal(2, LevelManager.GetLevel(100));
        Assert.Equal(2, LevelManager.GetLevel(149));
        Assert.Equal(3, LevelManager.GetLevel(150));
        Assert.Equal(4, LevelManager.GetLevel(225));
    }

    [Fact]
    public void LevelBoundsAreTheThresholdsAroundALevel()
    {
        Assert.Equal(100, LevelManager.GetLastLevelExp(2));
        Assert.Equal(150, LevelManager.GetNextLevelExp(2));
        Assert.Equal(150, LevelManager.GetLastLevelExp(3));
        Assert.Equal(225, LevelManager.GetNextLevelExp(3));
        // The next threshold of level 2 is the first experience value of level 3.
        Assert.Equal(3, LevelManager.GetLevel(LevelManager.GetNextLevelExp(2)));
    }

    [Fact]
    public void ScoreIsWholeThousandsOfProfitTowardZero()
    {
        // The division truncates toward zero: 1999 and -1999 give 1 and -1, while 2000 gives 2.
        Assert.Equal(1, LevelManager.CalculateScore(1999));
        Assert.Equal(2, LevelManager.CalculateScore(2000));
        Assert.Equal(-1, LevelManager.CalculateScore(-1999));
    }
}

public class SettingsTests
{
    public SettingsTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void EverySavedValueIsReadBack()
    {
        DataManager.SaveHighScore(12);
        DataManager.SavePlayerCoin(2500);
        DataManager.SaveGameCount(3);
        DataManager.SaveIsManual(1);
        DataManager.SaveOpenTimer(30);
        DataManager.SaveIsRate(1);
        DataManager.SaveChipLevel(3);
        DataManager.SaveIsGetFPC(1);
        DataManager.SaveIsRegisterFB(1);
        DataManager.SaveIsRegisterGuest(2);

        Assert.Equal(12, DataManager.GetHighScore());
        Assert.Equal(2500, DataManager.GetPlayerCoin());
        Assert.Equal(3, DataManager.GetGameCount());
        Assert.Equal(1, DataManager.GetIsManual());
        Assert.Equal(30, DataManager.GetOpenTimer());
        Assert.Equal(1, DataManager.GetIsRate());
        Assert.Equal(3, DataManager.GetChipLevel());
        Assert.Equal(1, DataManager.GetIsGetFPC());
        Assert.Equal(1, DataManager.GetIsRegisterFB());
        Assert.Equal(2, DataManager.GetIsRegisterGuest());
    }

    [Fact]
    public void AFreshStartHasTheDefaults()
    {
        Assert.Equal(100000, DataManager.GetPlayerCoin());
        Assert.Equal(15, DataManager.GetOpenTimer());
        Assert.Equal(1, DataManager.GetChipLevel());
        Assert.Equal(0, DataManager.GetHighScore());
    }

    [Fact]
    public void ASavedZeroReadsAsTheDefault()
    {
        // A saved zero timer or chip level reads back as the default 15 or 1, but a saved zero
        // coin count reads as 0, not 100000.
        DataManager.SaveOpenTimer(0);
        DataManager.SaveChipLevel(0);
        DataManager.SavePlayerCoin(0);

        Assert.Equal(15, DataManager.GetOpenTimer());
        Assert.Equal(1, DataManager.GetChipLevel());
        Assert.Equal(0, DataManager.GetPlayerCoin());
    }
}
