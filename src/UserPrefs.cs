/*
 * Keeps the saved progress in static fields and moves it to and from PlayerPrefs. Load reads every
 * field, and Save writes all of them, with CurrentLevel and CurrentLevelXP written through saveXp.
 * saveXp holds the only PlayerPrefs.Save call in this class. Bools are stored as 1 or 0, the den
 * flags of Constants.DenCaptured get one key per index, and the clan list is packed into one
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved progress. Load reads it from PlayerPrefs, Save writes all of it back, saveXp
/// only the level and its XP.
/// </summary>
public static class UserPrefs
{
    public static bool FirstTimeGameRun = true;
    public static int Gems;
    public static int CurrentLevel;
    public static float CurrentLevelXP;
    public static bool IsTutorialFinished;
    public static bool QuestTutorial;
    public static bool isMenuTutorialFinished;
    public static bool hasRated;
    public static bool hasCub;
    public static bool isGrownCubUp;
    public static int ElectricAttack = 3;
    public static int PowerAttack = 3;
    // 4 is the neutral value for both (see Controller.Start).
    public static int dexterity = 4;
    public static int Agility = 4;
    public static int CurrentTutorialNumber;
    public static int ActiveClanMembers;
    public static int KidToClan;
    public static int StoredFood;
    public static List<ClanMemberStat> ClanMemberStat = new List<ClanMemberStat>();

    public static void Load()
    {
        // Save never writes this flag; it starts true and becomes false here.
        FirstTimeGameRun = false;
        // Absent keys read as 0, 0f or false. The attack counts and the two stats pass 3 and 4 so
        // that they match their initial values.
        Gems = PlayerPrefs.GetInt("Gems");
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        CurrentLevelXP = PlayerPrefs.GetFloat("CurrentLevelXP");
        IsTutorialFinished = GetBool("IsTutorialFinished");
        QuestTutorial = GetBool("QuestTutorial");
        isMenuTutorialFinished = GetBool("isMenuTutorialFinished");
        hasRated = GetBool("hasRated");
        hasCub = GetBool("hasCub");
        isGrownCubUp = GetBool("isGrownCubUp");
        ElectricAttack = PlayerPrefs.GetInt("ElectricAttack", 3);
        PowerAttack = PlayerPrefs.GetInt("PowerAttack", 3);
        dexterity = PlayerPrefs.GetInt("dexterity", 4);
        Agility = PlayerPrefs.GetInt("Agility", 4);
        CurrentTutorialNumber = PlayerPrefs.GetInt("CurrentTutorialNumber");
        ActiveClanMembers = PlayerPrefs.GetInt("ActiveClanMembers");
        KidToClan = PlayerPrefs.GetInt("KidToClan");
        StoredFood = PlayerPrefs.GetInt("StoredFood");
        // There is one key per array slot (DenCaptured0, DenCaptured1 and so on), and the count
        // comes from the array's length, so any slot that was never saved reads as false.
        for (int i = 0; i < Constants.DenCaptured.Length; i++)
        {
            Constants.DenCaptured[i] = GetBool("DenCaptured" + i);
        }
        ClanMemberStat.Clear();
        // An absent key reads as "", which splits into one empty record, and any record without
        // exactly five fields is skipped. Example: "1,0,0,1,abc" gives the flags true, false,
        // false, true and the MemberID "abc".
        foreach (string record in PlayerPrefs.GetString("ClanMemberStat").Split(';'))
        {
            string[] fields = record.Split(',');
            if (fields.Length == 5)
                ClanMemberStat.Add(new global::ClanMemberStat(fields[0] == "1", fields[1] == "1", fields[2] == "1", fields[3] == "1", fields[4]));
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("Gems", Gems);
        SetBool("IsTutorialFinished", IsTutorialFinished);
        SetBool("QuestTutorial", QuestTutorial);
        SetBool("isMenuTutorialFinished", isMenuTutorialFinished);
        SetBool("hasRated", hasRated);
        SetBool("hasCub", hasCub);
        SetBool("isGrownCubUp", isGrownCubUp);
        PlayerPrefs.SetInt("ElectricAttack", ElectricAttack);
        PlayerPrefs.SetInt("PowerAttack", PowerAttack);
        PlayerPrefs.SetInt("dexterity", dexterity);
        PlayerPrefs.SetInt("Agility", Agility);
        PlayerPrefs.SetInt("CurrentTutorialNumber", CurrentTutorialNumber);
        PlayerPrefs.SetInt("ActiveClanMembers", ActiveClanMembers);
        PlayerPrefs.SetInt("KidToClan", KidToClan);
        PlayerPrefs.SetInt("StoredFood", StoredFood);
        for (int i = 0; i < Constants.DenCaptured.Length; i++)
        {
            SetBool("DenCaptured" + i, Constants.DenCaptured[i]);
        }
        List<string> records = new List<string>();
        foreach (ClanMemberStat stat in ClanMemberStat)
        {
            // This is the inverse of Load's parse: four flags as 1 or 0, then MemberID. An ID that
            // holds ',' or ';' would split into extra fields, and its record would be dropped on
            // load.
            records.Add((stat.Flags[0] ? "1," : "0,") + (stat.Flags[1] ? "1," : "0,") + (stat.Flags[2] ? "1," : "0,") + (stat.Flags[3] ? "1," : "0,") + stat.MemberID);
        }
        PlayerPrefs.SetString("ClanMemberStat", string.Join(";", records.ToArray()));
        saveXp();
    }

    public static void saveXp()
    {
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        PlayerPrefs.SetFloat("CurrentLevelXP", CurrentLevelXP);
        PlayerPrefs.Save();
    }

    static bool GetBool(string key)
    {
        // Any stored value other than 1, absent keys included, reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
