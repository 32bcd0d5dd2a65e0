/*
 * Extends the Combu user with game stats: chips, diamonds, play and win counts, experience, a
 * daily bonus flag, three rank and three challenge win counters, a refill count, a name and a
 * string of invite ids. Each property setter writes its backing field and then mirrors the value
 * into the inherited customData under a fixed key. FromHashtable runs the other way: it lets the
 * base class fill customData, then copies each key that is present back into the fields. The
 * constructor sets every default through the setters, so customData holds every key from the
 * start.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class CombuMyUser : Combu.User
{
    private long _chips;
    private int _diamonds;
    private int _playcount;
    private int _wincount;
    private long _experience;
    private int _isgetdailybonus;
    /// <summary>
    /// These initializers are not the final defaults, because the constructor then assigns name and
    /// invitefbids through their setters.
    /// </summary>
    private string _name = string.Empty;
    private string _invitefbids = string.Empty;
    private int _winrank1;
    private int _winrank2;
    private int _winrank3;
    private int _winchallenge1;
    private int _winchallenge2;
    private int _winchallenge3;
    private int _tmrefillcount;

    public CombuMyUser()
    {
        name = "PlayerName";
        // Chips start at DataManager.startChip, stored already encrypted with
        // DataManager.actChipsKey, so any code that reads the raw value must decrypt it with that
        // same key to get the balance.
        chips = ObscuredLong.Encrypt(DataManager.startChip, DataManager.actChipsKey);
        diamonds = 0;
        playcount = 0;
        wincount = 0;
        experience = 0;
        isgetdailybonus = 0;
        invitefbids = string.Empty;
        // The six rank and challenge counters store an encrypted zero under actChipsKey2, a key
        // separate from the one used for chips. Their raw field values are therefore not plain
        // counts.
        winrank1 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        winrank2 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        winrank3 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        winchallenge1 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        winchallenge2 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        winchallenge3 = ObscuredInt.Encrypt(0, DataManager.actChipsKey2);
        tmrefillcount = 0;
    }


    public string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
            // Every setter follows this pattern: it updates the field, then writes the same value
            // into customData under a fixed key. FromHashtable reads each value back by that key,
            // so renaming a key on only one side breaks the round trip.
            customData["Name"] = _name;
        }
    }


    public long chips
    {
        get
        {
            return _chips;
        }
        set
        {
            _chips = value;
            customData["Chips"] = _chips;
        }
    }

    public int diamonds
    {
        get
        {
            return _diamonds;
        }
        set
        {
            _diamonds = value;
            customData["Diamonds"] = _diamonds;
        }
    }

    public int playcount
    {
        get
        {
            return _playcount;
        }
        set
        {
            _playcount = value;
            customData["Playcount"] = _playcount;
        }
    }

    public int wincount
    {
        get
        {
            return _wincount;
        }
        set
        {
            _wincount = value;
            customData["Wincount"] = _wincount;
        }
    }


    public long experience
    {
        get
        {
            return _experience;
        }
        set
        {
            _experience = value;
            customData["Experience"] = _experience;
        }
    }

    public int isgetdailybonus
    {
        get
        {
            return _isgetdailybonus;
        }
        set
        {
            _isgetdailybonus = value;
            customData["IsGetDailyBonus"] = _isgetdailybonus;
        }
    }

    public string invitefbids
    {
        get
        {
            return _invitefbids;
        }
        set
        {
            _invitefbids = value;
            customData["InviteFacebookIds"] = _invitefbids;
        }
    }

    public int winrank1
    {
        get
        {
            return _winrank1;
        }
        set
        {
            _winrank1 = value;
            customData["WinRank1"] = _winrank1;
        }
    }
    public int winrank2
    {
        get
        {
            return _winrank2;
        }
        set
        {
            _winrank2 = value;
            customData["WinRank2"] = _winrank2;
        }
    }
    public int winrank3
    {
        get
        {
            return _winrank3;
        }
        set
        {
            _winrank3 = value;
            customData["WinRank3"] = _winrank3;
        }
    }

    public int winchallenge1
    {
        get
        {
            return _winchallenge1;
        }
        set
        {
            _winchallenge1 = value;
            customData["WinChallenge1"] = _winchallenge1;
        }
    }
    public int winchallenge2
    {
        get
        {
            return _winchallenge2;
        }
        set
        {
            _winchallenge2 = value;
            customData["WinChallenge2"] = _winchallenge2;
        }
    }
    public int winchallenge3
    {
        get
        {
            return _winchallenge3;
        }
        set
        {
            _winchallenge3 = value;
            customData["WinChallenge3"] = _winchallenge3;
        }
    }

    public int tmrefillcount
    {
        get
        {
            return _tmrefillcount;
        }
        set
        {
            _tmrefillcount = value;
            customData["TMRefillCount"] = _tmrefillcount;
        }
    }

    public override void FromHashtable(Hashtable hash)
    {
        base.FromHashtable(hash); //must init custom data 

        // A field is overwritten only when its key is present, so missing keys keep the
        // constructor defaults. Fields are assigned directly rather than through the setters, so
        // customData is not written again here.
        if (customData.ContainsKey("Name"))
        {
            _name = customData["Name"].ToString();
        }
        if (customData.ContainsKey("Chips"))
        {
            // Numbers come back through their string form. For example, a stored value of 1500
            // gives the string "1500", which parses to _chips = 1500. A non-numeric or
            // out-of-range string makes Parse throw, and the keys after it are then not loaded.
            _chips = long.Parse(customData["Chips"].ToString());
        }
        if (customData.ContainsKey("Diamonds"))
        {
            _diamonds = int.Parse(customData["Diamonds"].ToString());
        }
        if (customData.ContainsKey("Playcount"))
        {
            _playcount = int.Parse(customData["Playcount"].ToString());
        }
        if (customData.ContainsKey("Wincount"))
        {
            _wincount = int.Parse(customData["Wincount"].ToString());
        }
        if (customData.ContainsKey("Experience"))
        {
            // Experience is parsed as a long like chips, so values beyond the int range survive
            // the round trip, while the int fields throw on them.
            _experience = long.Parse(customData["Experience"].ToString());
        }
        if (customData.ContainsKey("IsGetDailyBonus"))
        {
            _isgetdailybonus = int.Parse(customData["IsGetDailyBonus"].ToString());
        }
        if (customData.ContainsKey("InviteFacebookIds"))
        {
            // The invite ids are kept as one string and copied back as is, with no splitting or
            // parsing.
            _invitefbids = customData["InviteFacebookIds"].ToString();
        }
        if (customData.ContainsKey("WinRank1"))
        {
            _winrank1 = int.Parse(customData["WinRank1"].ToString());
        }
        if (customData.ContainsKey("WinRank2"))
        {
            _winrank2 = int.Parse(customData["WinRank2"].ToString());
        }
        if (customData.ContainsKey("WinRank3"))
        {
            _winrank3 = int.Parse(customData["WinRank3"].ToString());
        }
        if (customData.ContainsKey("WinChallenge1"))
        {
            _winchallenge1 = int.Parse(customData["WinChallenge1"].ToString());
        }
        if (customData.ContainsKey("WinChallenge2"))
        {
            _winchallenge2 = int.Parse(customData["WinChallenge2"].ToString());
        }
        if (customData.ContainsKey("WinChallenge3"))
        {
            _winchallenge3 = int.Parse(customData["WinChallenge3"].ToString());
        }
        if (customData.ContainsKey("TMRefillCount"))
        {
            // The refill count is the last key read. A new field added to this class needs a
            // matching setter key and a block here, or it will reset to its default on every load.
            _tmrefillcount = int.Parse(customData["TMRefillCount"].ToString());
        }

    }
}
