/*
 * Checks CombuMyUser's customData hashtable: the constructor writes all 15 keys with defaults,
 * setters update their entries, and FromHashtable reads id and customData, taking numbers as text
 * or boxed values and keeping defaults for absent keys.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

public class PlayerRecordTests
{
    [Fact]
    public void ANewUserWritesEveryKeyWithItsDefault()
    {
        CombuMyUser user = new CombuMyUser();

        Assert.Equal(15, user.customData.Count);
        Assert.Equal("PlayerName", user.customData["Name"]);
        Assert.Equal(string.Empty, user.customData["InviteFacebookIds"]);
        Assert.Equal(0L, user.customData["Experience"]);
        Assert.Equal(user.chips, user.customData["Chips"]);
        // The stored chips value differs from the plain start amount, yet Encrypt with the same
        // key turns it back into that amount, so one call both hides and reveals it.
        Assert.Equal((long)DataManager.startChip, ObscuredLong.Encrypt(user.chips, DataManager.actChipsKey));
        Assert.NotEqual((long)DataManager.startChip, user.chips);
        Assert.Equal(0, ObscuredInt.Encrypt(user.winchallenge3, DataManager.actChipsKey2));
    }

    [Fact]
    public void ASetterUpdatesItsEntry()
    {
        CombuMyUser user = new CombuMyUser();
        user.diamonds = 7;
        user.name = "Somchai";

        Assert.Equal(7, user.customData["Diamonds"]);
        Assert.Equal("Somchai", user.customData["Name"]);
    }

    [Fact]
    public void FromHashtableLoadsTextAndNumbersAndKeepsDefaultsForMissingKeys()
    {
        CombuMyUser user = new CombuMyUser();
        // Values arrive in mixed forms: chips as text, experience as a long and a win rank as an
        // int.
        Hashtable data = new Hashtable { { "Name", "Somchai" }, { "Chips", "123456" }, { "Experience", 150L }, { "WinRank2", 3 }, { "InviteFacebookIds", "a,b" } };

        user.FromHashtable(new Hashtable { { "id", "42" }, { "customData", data } });

        Assert.Equal("42", user.id);
        Assert.Equal("Somchai", user.name);
        Assert.Equal(123456L, user.chips);
        Assert.Equal(150L, user.experience);
        Assert.Equal(3, user.winrank2);
        Assert.Equal("a,b", user.invitefbids);
        // Keys absent from the input keep their defaults, including the encrypted zero in
        // winrank1.
        Assert.Equal(0, user.diamonds);
        Assert.Equal(0, user.tmrefillcount);
        Assert.Equal(0, ObscuredInt.Encrypt(user.winrank1, DataManager.actChipsKey2));
    }

    [Fact]
    public void FromHashtableThrowsOnAMalformedNumber()
    {
        CombuMyUser user = new CombuMyUser();
        Hashtable data = new Hashtable { { "Playcount", "ten" } };

        // Non-numeric text under a numeric key makes FromHashtable throw FormatException.
        Assert.Throws<FormatException>(() => user.FromHashtable(new Hashtable { { "customData", data } }));
    }
}
