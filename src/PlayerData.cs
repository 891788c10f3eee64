/*
 * Keeps the player's progress, coin economy settings, missions, costumes and puzzle pieces in
 * Unity PlayerPrefs, and every value it writes goes through Encrypt first. Most properties share
 * one shape. The getter checks HasKey, runs Decrypt, parses the text back into a bool, int, float
 * or DateTime, and returns a fixed default when the key is absent. The setter stores the encrypted
 * ToString form and then calls PlayerPrefs.Save. DateTime values are stored as tick counts.
 * Missions and costumes round-trip as XML through Serializer, and puzzles use a pipe-separated
 * string built by hand. Every Encrypt and Decrypt call uses the static _key, which InitSaves
 * replaces, so that call must come before any save or load that should use the replaced key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public static class PlayerData {
	
	/// <summary>
	/// Shared key for every Encrypt and Decrypt call. Text written under one value of this field is
	/// decrypted with whatever value the field holds at read time, so changing it after values were
	/// saved changes the key later reads use for that data.
	/// </summary>
	private static string _key = "YOUR_DEFAULT_SAVE_KEY"; //default

    public static string dailyStamp_Date
    {
        get
        {
            // When nothing is stored yet, the getter returns today's date formatted by
            // DateTime.ToString, which follows the current culture, so callers comparing it with a
            // stored value get the same format from both paths.
            if (PlayerPrefs.HasKey("dailystamp_date"))
                return (Decrypt(PlayerPrefs.GetString("dailystamp_date")));
            else
                return (System.DateTime.Today.ToString());
        }
        set
        {
            PlayerPrefs.SetString("dailystamp_date", Encrypt(System.DateTime.Today.ToString()));
        }
    }

    /// <summary>
    /// Typical flag accessor: the bool is stored as the encrypted text of value.ToString(), that is
    /// "True" or "False", and read back with bool.Parse. Any stored text that does not decrypt to
    /// one of those makes bool.Parse throw a FormatException rather than fall back to the default.
    /// </summary>
    public static bool dailyStamp_Shop
    {
        get
        {
            if (PlayerPrefs.HasKey("dailyStamp_Shop"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("dailyStamp_Shop"))));
            else
                return (false);
        }
        set
        {
            PlayerPrefs.SetString("dailyStamp_Shop", Encrypt(value.ToString()));
            // PlayerPrefs.Save flushes the change to disk right away. Setting several properties
            // in a row therefore writes the prefs once per assignment.
            PlayerPrefs.Save();
        }
    }

    public static bool dailyStamp_Visit
    {
        get
        {
            if (PlayerPrefs.HasKey("dailyStamp_Visit"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("dailyStamp_Visit"))));
            else
                return (false);
        }
        set
        {
            PlayerPrefs.SetString("dailyStamp_Visit", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool dailyStamp_Get100Coins
    {
        get
        {
            if (PlayerPrefs.HasKey("dailyStamp_Get100Coins"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("dailyStamp_Get100Coins"))));
            else
                return (false);
        }
        set
        {
            PlayerPrefs.SetString("dailyStamp_Get100Coins", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Integer accessors follow the same pattern with int.Parse. A missing key yields the default,
    /// here 0, while a key whose text does not parse as an int throws.
    /// </summary>
    public static int dailyStamp_coinCount
    {
        get
        {
            if (PlayerPrefs.HasKey("dailyStamp_coinCount"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("dailyStamp_coinCount"))));
            else
                return (0);
        }
        set
        {
            PlayerPrefs.SetString("dailyStamp_coinCount", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool finishedAllCoinsOnce
    {
        get
        {
            if (PlayerPrefs.HasKey("finishedAllCoinsOnce"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("finishedAllCoinsOnce"))));
            else
                return (false);
        }
        set
        {
            PlayerPrefs.SetString("finishedAllCoinsOnce", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Unlike the other accessors, this one stores the string exactly as given and returns
    /// string.Empty when nothing has been saved. Callers can test for the empty result to detect
    /// that no login date exists yet.
    /// </summary>
    public static string firstTimeLoginDate
    {
        get
        {
            if (PlayerPrefs.HasKey("firstTimeLoginDate"))
                return (Decrypt(PlayerPrefs.GetString("firstTimeLoginDate")));
            else
                return (string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("firstTimeLoginDate", Encrypt(value));
            PlayerPrefs.Save();
        }
    }

    public static bool dSaveState
	{
		get
		{
			if(PlayerPrefs.HasKey("dSaveState"))
				return (bool.Parse(Decrypt(PlayerPrefs.GetString("dSaveState"))));
			else
				return (false);
		}
		
		set
		{
			PlayerPrefs.SetString("dSaveState", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// A new player reads level 1 rather than 0 until a level is first assigned.
	/// </summary>
	public static int playerLevel
	{
		get
		{
			if(PlayerPrefs.HasKey("playerLevel"))
				return (int.Parse(Decrypt(PlayerPrefs.GetString("playerLevel"))));
			else
				return (1);
		}
		
		set
		{
			PlayerPrefs.SetString("playerLevel", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

    public static int playerXP
    {
        get
        {
            if (PlayerPrefs.HasKey("playerXP"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("playerXP"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("playerXP", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int numCoinsPushed
    {
        get
        {
            if (PlayerPrefs.HasKey("numCoinsPushed"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("numCoinsPushed"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("numCoinsPushed", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Floats are written with float.ToString and read with float.Parse, both using the current
    /// culture. A missing key yields 30.
    /// </summary>
    public static float coinRegenerationSeconds
    {
        get
        {
            if (PlayerPrefs.HasKey("coinRegenerationSeconds"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("coinRegenerationSeconds"))));
            else
                return (30);
        }

        set
        {
            PlayerPrefs.SetString("coinRegenerationSeconds", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The default 11*60 evaluates to 660 seconds, which is returned whenever no value has been
    /// stored.
    /// </summary>
    public static float coinsRegenerationSeconds_offline
    {
        get
        {
            if (PlayerPrefs.HasKey("coinsRegenerationSeconds_offline"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("coinsRegenerationSeconds_offline"))));
            else
                return (11*60); //start with 11
        }

        set
        {
            PlayerPrefs.SetString("coinsRegenerationSeconds_offline", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int coinsDroppedTotal
    {
        get
        {
            if (PlayerPrefs.HasKey("coinsDroppedTotal"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("coinsDroppedTotal"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("coinsDroppedTotal", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int coinsDroppedTogether
    {
        get
        {
            if (PlayerPrefs.HasKey("coinsDroppedTogether"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("coinsDroppedTogether"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("coinsDroppedTogether", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// With no stored values, this getter reads 100 while coinsMax reads 70. Both are plain
    /// defaults, and neither accessor clamps one against the other.
    /// </summary>
    public static int coinsAvailable
    {
        get
        {
            if (PlayerPrefs.HasKey("coinsAvailable"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("coinsAvailable"))));
            else
                return (100);
        }

        set
        {
            PlayerPrefs.SetString("coinsAvailable", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int coinsMax
    {
        get
        {
            if (PlayerPrefs.HasKey("coinsMax"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("coinsMax"))));
            else
                return (70);
        }

        set
        {
            PlayerPrefs.SetString("coinsMax", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// A missing key reads as 1000 rather than 0, so the first read of the jackpot already carries
    /// that amount.
    /// </summary>
    public static int accumulatedJackPot
    {
        get
        {
            if (PlayerPrefs.HasKey("accumulatedJackPot"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("accumulatedJackPot"))));
            else
                return (1000);
        }

        set
        {
            PlayerPrefs.SetString("accumulatedJackPot", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Each of the three plush counters starts at 0 and is stored under its own key, matching the
    /// property name.
    /// </summary>
    public static int _plushCount_Odie
    {
        get
        {
            if (PlayerPrefs.HasKey("_plushCount_Odie"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("_plushCount_Odie"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("_plushCount_Odie", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int _plushCount_Arlene
    {
        get
        {
            if (PlayerPrefs.HasKey("_plushCount_Arlene"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("_plushCount_Arlene"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("_plushCount_Arlene", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int _plushCount_Orson
    {
        get
        {
            if (PlayerPrefs.HasKey("_plushCount_Orson"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("_plushCount_Orson"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("_plushCount_Orson", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Defaults to 1 when absent. rollsToNextFixedWin below is stored separately and starts at 0,
    /// and nothing in these accessors ties the two values together.
    /// </summary>
    public static int winEveryXRolls
    {
        get
        {
            if (PlayerPrefs.HasKey("winEveryXRolls"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("winEveryXRolls"))));
            else
                return (1);
        }

        set
        {
            PlayerPrefs.SetString("winEveryXRolls", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int rollsToNextFixedWin
    {
        get
        {
            if (PlayerPrefs.HasKey("rollsToNextFixedWin"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("rollsToNextFixedWin"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("rollsToNextFixedWin", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int totalSpins
    {
        get
        {
            if (PlayerPrefs.HasKey("totalSpins"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("totalSpins"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("totalSpins", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The getter rebuilds the moment from its stored tick count, and the DateTime returned has
    /// Kind Unspecified whatever the Kind of the value that was saved. When the key is absent it
    /// returns DateTime.Now, so a span measured from it on a first run comes out close to zero.
    /// </summary>
    public static System.DateTime lastDateTimePlayed
    {
        get
        {
            if (PlayerPrefs.HasKey("lastDateTimePlayed"))
                return (new System.DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("lastDateTimePlayed")))));
            else
                return (System.DateTime.Now);
        }

        set
        {
            // Storing Ticks rather than a formatted string keeps full 100-nanosecond precision and
            // avoids culture-dependent date parsing on reload.
            PlayerPrefs.SetString("lastDateTimePlayed", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// While no end time has been saved, each read computes a fresh Now plus 10 days, so the
    /// default moves forward with every call until a value is assigned.
    /// </summary>
    public static System.DateTime missionEndTime
    {
        get
        {
            if (PlayerPrefs.HasKey("missionEndTime"))
                return (new DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("missionEndTime")))));
            else
                return (DateTime.Now.AddDays(10));
        }

        set
        {
            PlayerPrefs.SetString("missionEndTime", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int missionCoinCount
    {
        get
        {
            if (PlayerPrefs.HasKey("missionCoinCount"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("missionCoinCount"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("missionCoinCount", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasGeneratedCostumeMissionOnce
    {
        get
        {
            if (PlayerPrefs.HasKey("hasGeneratedCostumeMissionOnce"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasGeneratedCostumeMissionOnce"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasGeneratedCostumeMissionOnce", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasShowMissionHalfStatePopUp
    {
        get
        {
            if (PlayerPrefs.HasKey("hasShowMissionHalfStatePopUp"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasShowMissionHalfStatePopUp"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasShowMissionHalfStatePopUp", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Nine jackpot flags, numbered 1 to 9, each stored under its own key and each defaulting to
    /// false.
    /// </summary>
    public static bool hasJackpot_1
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_1"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_1"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_1", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_2
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_2"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_2"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_2", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_3
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_3"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_3"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_3", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_4
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_4"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_4"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_4", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_5
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_5"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_5"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_5", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_6
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_6"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_6"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_6", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_7
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_7"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_7"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_7", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_8
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_8"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_8"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_8", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasJackpot_9
    {
        get
        {
            if (PlayerPrefs.HasKey("hasJackpot_9"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasJackpot_9"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasJackpot_9", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Stock for the first wall power-up starts at 5, and the first spare and jackpot-number
    /// power-ups start at 3. The remaining counters default to 0.
    /// </summary>
    public static int powerUpCount_Wall_1Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Wall_1Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Wall_1Min"))));
            else
                return (5);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Wall_1Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_Wall_3Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Wall_3Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Wall_3Min"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Wall_3Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_Spare_1Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Spare_1Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Spare_1Min"))));
            else
                return (3);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Spare_1Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_Spare_3Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Spare_3Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Spare_3Min"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Spare_3Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_JackPotNumber
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_JackPotNumber"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_JackPotNumber"))));
            else
                return (3);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_JackPotNumber", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_Puzzles_05Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Puzzles_05Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Puzzles_05Min"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Puzzles_05Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int powerUpCount_Puzzles_15Min
    {
        get
        {
            if (PlayerPrefs.HasKey("powerUpCount_Puzzles_15Min"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("powerUpCount_Puzzles_15Min"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("powerUpCount_Puzzles_15Min", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static int currentCostumeIndex
    {
        get
        {
            if (PlayerPrefs.HasKey("currentCostumeIndex"))
                return (int.Parse(Decrypt(PlayerPrefs.GetString("currentCostumeIndex"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("currentCostumeIndex", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Serializes the controller's costumeInfo list to XML, encrypts it and writes it under
    /// COSTUMEDATA, replacing any earlier list as a whole.
    /// </summary>
    public static void saveCostumeData(CostumeController cC)
    {
        PlayerPrefs.SetString("COSTUMEDATA", Encrypt(Serializer.ObjectToXML(cC.costumeInfo)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// When COSTUMEDATA is missing, costumeInfo is left exactly as the controller already holds it,
    /// so its initial list acts as the default.
    /// </summary>
    public static void loadCostumeData(CostumeController cC)
    {
        // The XML text is decrypted and deserialized back into
        // List<CostumeController.CostumeInfo>. The cast must match the type saved by
        // saveCostumeData, or the load fails.
        if (PlayerPrefs.HasKey("COSTUMEDATA"))
            cC.costumeInfo = (List<CostumeController.CostumeInfo>)Serializer.XMLToObject(Decrypt(PlayerPrefs.GetString("COSTUMEDATA")), typeof(List<CostumeController.CostumeInfo>));
    }

    /// <summary>
    /// The four promotion times share this layout: tick counts stored under nextDateTime…Promote
    /// keys. Each defaults to DateTime.Now, so an unsaved promotion time always reads as the
    /// present moment.
    /// </summary>
    public static DateTime nextCoinPromotion
    {
        get
        {
            if (PlayerPrefs.HasKey("nextDateTimeCoinPromote"))
                return (new DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("nextDateTimeCoinPromote")))));
            else
                return (DateTime.Now);
        }

        set
        {
            PlayerPrefs.SetString("nextDateTimeCoinPromote", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static DateTime nextWallPromotion
    {
        get
        {
            if (PlayerPrefs.HasKey("nextDateTimeWallPromote"))
                return (new DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("nextDateTimeWallPromote")))));
            else
                return (DateTime.Now);
        }

        set
        {
            PlayerPrefs.SetString("nextDateTimeWallPromote", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static DateTime nextJellyBeanPromotion
    {
        get
        {
            if (PlayerPrefs.HasKey("nextDateTimeJellyBeanPromote"))
                return (new DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("nextDateTimeJellyBeanPromote")))));
            else
                return (DateTime.Now);
        }

        set
        {
            PlayerPrefs.SetString("nextDateTimeJellyBeanPromote", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static DateTime nextWildCardPromotion
    {
        get
        {
            if (PlayerPrefs.HasKey("nextDateTimeWildCardPromote"))
                return (new DateTime(long.Parse(Decrypt(PlayerPrefs.GetString("nextDateTimeWildCardPromote")))));
            else
                return (DateTime.Now);
        }

        set
        {
            PlayerPrefs.SetString("nextDateTimeWildCardPromote", Encrypt(value.Ticks.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// With no stored values, the star, gift-box and bean chances default to 0.35, 0.3 and 0.35,
    /// which sum to 1.0, while the three coin chances default to 0.
    /// </summary>
    public static float slotMachineStarChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachineStarChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachineStarChance"))));
            else
                return (0.35f);
        }

        set
        {
            PlayerPrefs.SetString("slotMachineStarChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static float slotMachineGiftBoxChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachineGiftBoxChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachineGiftBoxChance"))));
            else
                return (0.3f);
        }

        set
        {
            PlayerPrefs.SetString("slotMachineGiftBoxChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static float slotMachineBeanChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachineBeanChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachineBeanChance"))));
            else
                return (0.35f);
        }

        set
        {
            PlayerPrefs.SetString("slotMachineBeanChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static float slotMachine20CoinChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachine20CoinChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachine20CoinChance"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("slotMachine20CoinChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static float slotMachine50CoinChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachine50CoinChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachine50CoinChance"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("slotMachine50CoinChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static float slotMachine100CoinChance
    {
        get
        {
            if (PlayerPrefs.HasKey("slotMachine100CoinChance"))
                return (float.Parse(Decrypt(PlayerPrefs.GetString("slotMachine100CoinChance"))));
            else
                return (0);
        }

        set
        {
            PlayerPrefs.SetString("slotMachine100CoinChance", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public static bool hasBoughtReduceGenCoinTime
    {
        get
        {
            if (PlayerPrefs.HasKey("hasBoughtReduceGenCoinTime"))
                return (bool.Parse(Decrypt(PlayerPrefs.GetString("hasBoughtReduceGenCoinTime"))));
            else
                return (false);
        }

        set
        {
            PlayerPrefs.SetString("hasBoughtReduceGenCoinTime", Encrypt(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Each difficulty is written only when its mission is non-null. A null mission leaves whatever
    /// is already stored under its key in place, and loadMissionData will restore that older entry.
    /// </summary>
    public static void saveMissionData(MissionController mC)
    {
        if (mC.missionEasy != null)
            PlayerPrefs.SetString("MISSION_E", Encrypt(Serializer.ObjectToXML(mC.missionEasy)));

        if (mC.missionNormal != null)
            PlayerPrefs.SetString("MISSION_N", Encrypt(Serializer.ObjectToXML(mC.missionNormal)));

        if (mC.missionHard != null)
            PlayerPrefs.SetString("MISSION_H", Encrypt(Serializer.ObjectToXML(mC.missionHard)));

        if (mC.missionExtreme != null)
            PlayerPrefs.SetString("MISSION_X", Encrypt(Serializer.ObjectToXML(mC.missionExtreme)));

        // A single Save after all four SetString calls flushes the missions together rather than
        // once per difficulty.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// For each of the four difficulties, this restores the mission from its XML entry, or sets it
    /// to null when the key is absent. After a load, every mission field on the controller reflects
    /// storage only.
    /// </summary>
    public static void loadMissionData(MissionController mC)
    {
        //! EASY

        if (PlayerPrefs.HasKey("MISSION_E"))
            mC.missionEasy = (MissionInfo)Serializer.XMLToObject(Decrypt(PlayerPrefs.GetString("MISSION_E")), typeof(MissionInfo));
        else
            mC.missionEasy = null;

        //! NORMAL

        if (PlayerPrefs.HasKey("MISSION_N"))
            mC.missionNormal = (MissionInfo)Serializer.XMLToObject(Decrypt(PlayerPrefs.GetString("MISSION_N")), typeof(MissionInfo));
        else
            mC.missionNormal = null;

        //! HARD

        if (PlayerPrefs.HasKey("MISSION_H"))
            mC.missionHard = (MissionInfo)Serializer.XMLToObject(Decrypt(PlayerPrefs.GetString("MISSION_H")), typeof(MissionInfo));
        else
            mC.missionHard = null;

        //! EXTREME

        if (PlayerPrefs.HasKey("MISSION_X"))
            mC.missionExtreme = (MissionInfo)Serializer.XMLToObject(Decrypt(PlayerPrefs.GetString("MISSION_X")), typeof(MissionInfo));
        else
            mC.missionExtreme = null;
    }

    /// <summary>
    /// Encodes each puzzle as two pipe-terminated fields: the atlas name, then nine 0/1 characters
    /// for the pieces in the fixed order BL, BM, BR, ML, MM, MR, TL, TM, TR. For example, one
    /// puzzle on atlas "A" holding only BL and MM gives "A|100010000|".
    /// </summary>
    public static void savePuzzleData(PuzzleController puzzleController)
    {
        string puzzleString = string.Empty;

        // Puzzles are appended in list order, and loadPuzzleData rebuilds the list in that same
        // order.
        foreach (PuzzleData data in puzzleController.puzzles)
        {
            // The atlas name is the only link back to the asset on load. A name containing "|"
            // would split into extra fields and shift every pair after it.
            puzzleString += data.puzzleAtlas.name + "|"; //atlas
            puzzleString += data.hasBL ? "1" : "0";
            puzzleString += data.hasBM ? "1" : "0";
            puzzleString += data.hasBR ? "1" : "0";
            puzzleString += data.hasML ? "1" : "0";
            puzzleString += data.hasMM ? "1" : "0";
            puzzleString += data.hasMR ? "1" : "0";
            puzzleString += data.hasTL ? "1" : "0";
            puzzleString += data.hasTM ? "1" : "0";
            puzzleString += data.hasTR ? "1" : "0";
            // The trailing pipe closes the flag field, so consecutive puzzles read as
            // name|flags|name|flags|. The final empty entry is dropped on load by
            // RemoveEmptyEntries.
            puzzleString += "|";
        }

        // The whole puzzle string is encrypted as one value, so saving always replaces every
        // puzzle at once.
        PlayerPrefs.SetString("PUZZLES", Encrypt(puzzleString));
        PlayerPrefs.Save();
    }

    public static void loadPuzzleData(PuzzleController puzzleController)
    {
        // GetString returns its default string when PUZZLES has never been saved, and that result
        // is passed through Decrypt like any stored value.
        string data = Decrypt(PlayerPrefs.GetString("PUZZLES"));

        // An empty decrypted string returns early, before the list is replaced, so the
        // controller's existing puzzles stay untouched.
        if (data == string.Empty)
            return;

        // Splitting "A|100010000|B|000000001|" gives ["A","100010000","B","000000001"]. Even
        // indices hold atlas names and odd indices hold the flag strings for those atlases.
        string[] rows = data.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
        // The puzzle list is replaced rather than merged, so puzzles the controller held before
        // the load are discarded.
        puzzleController.puzzles = new List<PuzzleData>();

        // Steps two entries at a time to read name/flags pairs. An odd entry count would make
        // rows[i + 1] index past the end on the last pass.
        for (int i = 0; i < rows.Length; i += 2)
        {
            PuzzleData puzzle = new PuzzleData();
            // The atlas is matched by name among the controller's puzzleAtlases. With no match,
            // List.Find returns the element type's default value, which is then stored on the
            // puzzle.
            puzzle.puzzleAtlas = puzzleController.puzzleAtlases.Find(delegate(UIAtlas current) { return current.name == rows[i]; });
            // Character positions 0 to 8 map back in the same BL through TR order used by
            // savePuzzleData. A flag string shorter than nine characters makes Substring throw.
            puzzle.hasBL = rows[i + 1].Substring(0, 1) == "1";
            puzzle.hasBM = rows[i + 1].Substring(1, 1) == "1";
            puzzle.hasBR = rows[i + 1].Substring(2, 1) == "1";
            puzzle.hasML = rows[i + 1].Substring(3, 1) == "1";
            puzzle.hasMM = rows[i + 1].Substring(4, 1) == "1";
            puzzle.hasMR = rows[i + 1].Substring(5, 1) == "1";
            puzzle.hasTL = rows[i + 1].Substring(6, 1) == "1";
            puzzle.hasTM = rows[i + 1].Substring(7, 1) == "1";
            puzzle.hasTR = rows[i + 1].Substring(8, 1) == "1";

            puzzleController.puzzles.Add(puzzle);
        }
    }

    /// <summary>
    /// Creates a new TEA instance per call and encrypts with the current _key. Every value written
    /// to PlayerPrefs in this class passes through here.
    /// </summary>
    private static string Encrypt(string data)
    {
        TEA tea = new TEA();
        return tea.Encrypt(data, _key);
    }

    /// <summary>
    /// Mirror of Encrypt, using the same _key. Getters parse its result directly, so text that does
    /// not decrypt to the expected format surfaces as a parse exception in the caller.
    /// </summary>
    private static string Decrypt(string data)
    {
        TEA tea = new TEA();
        return tea.Decrypt(data, _key);
    }

    /// <summary>
    /// Swaps the shared key for the InstallId returned by GetDeviceId. Reads and writes made before
    /// this call use the initial _key value, and those made after it use the InstallId.
    /// </summary>
    public static void InitSaves() {
		_key = Muneris.Muneris.Instance.GetDeviceId().InstallId;
    }
}
