/*
 * Stores the game's player state and settings in Unity's PlayerPrefs through pairs of static
 * setters and getters, one pair per stored value. Each pair builds its key from a prefix string,
 * appending ids or indices for per-item values, so a getter only sees a setter's write when both
 * build the same key. Each getter returns its default until the key has been written; where no
 * default is passed, PlayerPrefs returns 0 for ints and an empty string for strings. Nothing here
 * calls PlayerPrefs.Save, so writes reach disk when Unity saves its preferences, such as on a
 * normal quit.
 */
using UnityEngine;

/// <summary>
/// Every string field below is a PlayerPrefs key or key prefix; changing one leaves values already
/// saved under the old key unreachable, and the matching getter falls back to its default.
/// </summary>
public static class Constants
{
    // Version
    private static string APPLICATION_VERSION = "APPLICATION_VERSION_";

    // User Settings
    private static string UNLIMITED_HEALTH = "UNLIMITED_HEALTH_";
    private static string UNLIMITED_ARROWS = "UNLIMITED_ARROWS_";
    private static string UNLOCK_EVERYTHING = "UNLOCK_EVERYTHING_";
    /// <summary>
    /// The per-item prefixes get an id appended by their accessors, so with id 3 the BOW_NUMBER_
    /// prefix becomes the key BOW_NUMBER_3.
    /// </summary>
    private static string CURRENT_COINS = "CURRENT_COINS";
    private static string CURRENT_GOLD = "CURRENT_GOLD";
    private static string BOW_NUMBER = "BOW_NUMBER_";
    private static string ARROW_NUMBER = "ARROW_NUMBER_";
    private static string USER_LEVEL = "USER_LEVEL_";
    private static string USER_LEVEL_PROGRESS = "USER_LEVEL_PROGRESS_";


    // Chapters
    private static string UNLOCKED_CHAPTERS = "UNLOCKED_CHAPTERS_";
    private static string NEXT_CHAPTER = "NEXT_CHAPTER_";
    private static string TOTAL_CHAPTERS = "TOTAL_CHAPTERS_";

    // Levels
    private static string UNLOCKED_LEVELS = "UNLOCKED_LEVELS_";
    private static string TOTAL_LEVELS = "TOTAL_LEVELS_";
    private static string LEVEL_CARD_STARS_EARNED = "LEVEL_CARD_STARS_EARNED_";
    private static string CHAPTER_EARNED_STARS = "CHAPTER_EARNED_STARS_";
    private static string CHAPTER_REQUIRED_STARS = "CHAPTER_REQUIRED_STARS_";
    private static string CHAPTER_READY_TO_UNLOCK = "CHAPTER_READY_TO_UNLOCK_";
    private static string CHAPTER_TIMER_START = "CHAPTER_TIMER_STARTER";
    private static string LEVEL_CARD_LEVEL_STATUS = "LEVEL_CARD_LEVEL_STATUS_";


    // Time
    public static string SAVED_TIME = "SAVED_TIME";
    public static string SAVED_READY_TO_UNLOCK_TIME = "SAVED_READY_TO_UNLOCK_TIME_";

    // User Power
    private static string USER_POWER = "USER_POWER_";
    private static string MAX_USER_POWER = "MAX_USER_POWER_";
    public static string USER_POWER_SAVED_SECONDS = "USER_POWER_SAVED_SECONDS_";


    // Levels and objectives
    private static string LEVEL_OBJECTIVE_MAIN = "LEVEL_OBJECTIVE_MAIN_";
    private static string LEVEL_CARD_OBJECTIVE_NUMBER_STATUS = "LEVEL_CARD_OBJECTIVE_NUMBER_STATUS_";
    private static string LEVEL_CARD_OBJECTIVE_NUMBER_AMOUNT = "LEVEL_CARD_OBJECTIVE_NUMBER_AMOUNT_";
    private static string LEVEL_CARD_OBJECTIVE_NUMBER_TYPE = "LEVEL_CARD_OBJECTIVE_NUMBER_TYPE_";
    private static string LEVEL_CARD_USER_LEVEL = "LEVEL_CARD_USER_LEVEL_";
    private static string LEVEL_CARD_REWARD_COINS = "LEVEL_CARD_REWARD_COINS_";
    private static string LEVEL_CARD_REWARD_GOLD = "LEVEL_CARD_REWARD_GOLD_";

    // Upgrades
    private static string WEAPON_LOCK_STATUS = "WEAPON_LOCK_STATUS_";
    private static string WEAPON_NEXT_UPGRADE_INDEX = "WEAPON_NEXT_UPGRADE_INDEX_";
    /// <summary>
    /// Nineteen entries rising from 70 to 1000. As a public static array, an element changed by any
    /// caller is seen by every other reader.
    /// </summary>
    public static int[] USER_POINTS_PER_LEVEL_ARRAY = new int[] { 70, 125, 175, 225, 300, 350, 400, 450, 500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000 };


    // Dialog messages
    private static string GO_TO_POWER_DIALOG = "GO_TO_POWER_DIALOG";


    // Weapons
    private static string CURRENT_WEAPON = "CURRENT_WEAPON_";


    //  Daily bonus
    private static string DAILY_BONUS_DONT_SHOW_AGAIN = "DAILY_BONUS_DONT_SHOW_AGAIN";
    private static string DAILY_BONUS_NUMBER = "DAILY_BONUS_NUMBER_";
    public static string DAILY_BONUS_LAST_TIME = "DAILY_BONUS_LAST_TIME_";

    // Sound settings
    private static string SOUND_STATUS = "SOUND_STATUS_";
    private static string MUSIC_STATUS = "MUSIC_STATUS_";

    // Other settings
    private static string CURRENT_LEVEL_SELECTED = "CURRENT_LEVEL_SELECTED_";
    private static string SHOW_RATE_DIALOG = "SHOW_RATE_DAIALOG_";
    private static string GO_TO_NEXT_LEVEL = "GO_TO_NEXT_LEVEL_";


    // In-App purchases
    private static string INAPP_ARROWS = "INAPP_ARROWS_";

    // ---------------------------------------------------------------------------- //
    // Setters and Getters
    // ---------------------------------------------------------------------------- //

    // A
    public static void SetApplicationVersion(string value)
    {
        PlayerPrefs.SetString(APPLICATION_VERSION, value);
    }
    public static string GetApplicationVersion()
    {
        // Returns "1.0" when no version has been stored, so a fresh install reads as version 1.0.
        return PlayerPrefs.GetString(APPLICATION_VERSION, "1.0");
    }

    // U
    public static void SetUnlimitedHealth(int value)
    {
        PlayerPrefs.SetInt(UNLIMITED_HEALTH, value);
    }
    public static int GetUnlimitedHealth()
    {
        // The unlimited and unlock values default to 0 until something sets them.
        return PlayerPrefs.GetInt(UNLIMITED_HEALTH, 0);
    }

    public static void SetUnlimitedArrows(int value)
    {
        PlayerPrefs.SetInt(UNLIMITED_ARROWS, value);
    }
    public static int GetUnlimitedArrows()
    {
        return PlayerPrefs.GetInt(UNLIMITED_ARROWS, 0);
    }

    public static void SetUnlockEverything(int value)
    {
        PlayerPrefs.SetInt(UNLOCK_EVERYTHING, value);
    }
    public static int GetUnlockEverything()
    {
        return PlayerPrefs.GetInt(UNLOCK_EVERYTHING, 0);
    }

    // Currency
    public static void SetCoins(int coins)
    {
        PlayerPrefs.SetInt(CURRENT_COINS, coins);
    }
    public static int GetCoins()
    {
        // A fresh profile starts with 5000 coins and 0 gold. The setter overwrites the stored
        // balance, so a caller changing it must read, adjust and write back.
        return PlayerPrefs.GetInt(CURRENT_COINS, 5000);
    }

    public static void SetGold(int gold)
    {
        PlayerPrefs.SetInt(CURRENT_GOLD, gold);
    }
    public static int GetGold()
    {
        return PlayerPrefs.GetInt(CURRENT_GOLD, 0);
    }

    // Weapon Unlock Status
    public static void SetBow(int id, int value)
    {
        // The key is the prefix plus the id, so SetBow(3, 1) writes 1 under BOW_NUMBER_3.
        PlayerPrefs.SetInt(BOW_NUMBER + id, value);
    }
    public static int GetBow(int id)
    {
        // Bow 0 reads 1 before anything is stored and every other id reads 0, so the first bow
        // counts as available on a fresh profile with no write needed.
        return PlayerPrefs.GetInt(BOW_NUMBER + id, id == 0 ? 1 : 0);
    }

    public static void SetArrow(int id, int value)
    {
        PlayerPrefs.SetInt(ARROW_NUMBER + id, value);
    }
    public static int GetArrow(int id)
    {
        // Same default as GetBow: arrow 0 reads 1 and every other id reads 0.
        return PlayerPrefs.GetInt(ARROW_NUMBER + id, id == 0 ? 1 : 0);
    }



    // STATS
    public static void SetUserLevel(int value)
    {
        PlayerPrefs.SetInt(USER_LEVEL, value);
    }
    public static int GetUserLevel()
    {
        // User level starts at 1, while its progress starts at 0.
        return PlayerPrefs.GetInt(USER_LEVEL, 1);
    }

    public static void SetUserLevelProgress(int value)
    {
        PlayerPrefs.SetInt(USER_LEVEL_PROGRESS, value);
    }
    public static int GetUserLevelProgress()
    {
        return PlayerPrefs.GetInt(USER_LEVEL_PROGRESS, 0);
    }


    // Chapters
    public static void SetUnlockedChapters(int value)
    {
        PlayerPrefs.SetInt(UNLOCKED_CHAPTERS, value);
    }
    public static int GetUnlockedChapters()
    {
        // One chapter counts as unlocked on a fresh profile; GetUnlockedLevels uses the same
        // default of 1.
        return PlayerPrefs.GetInt(UNLOCKED_CHAPTERS, 1);
    }

    public static void SetNextChapter(int value)
    {
        PlayerPrefs.SetInt(NEXT_CHAPTER, value);
    }
    public static int GetNextChapter()
    {
        return PlayerPrefs.GetInt(NEXT_CHAPTER, 0);
    }

    public static void SetTotalChapters(int value)
    {
        PlayerPrefs.SetInt(TOTAL_CHAPTERS, value);
    }
    public static int GetTotalChapters()
    {
        // No default is passed, so this returns 0 until SetTotalChapters has run; a loop bounded
        // by this total runs no iterations before then.
        return PlayerPrefs.GetInt(TOTAL_CHAPTERS);
    }


    // Levels
    public static void SetUnlockedLevels(int value)
    {
        PlayerPrefs.SetInt(UNLOCKED_LEVELS, value);
    }
    public static int GetUnlockedLevels()
    {
        return PlayerPrefs.GetInt(UNLOCKED_LEVELS, 1);
    }

    public static void SetTotalLevels(int value)
    {
        PlayerPrefs.SetInt(TOTAL_LEVELS, value);
    }
    public static int GetTotalLevels()
    {
        // Like GetTotalChapters, this is 0 until SetTotalLevels has stored a value.
        return PlayerPrefs.GetInt(TOTAL_LEVELS);
    }

    public static void SetLevelCardEarnedStars(int id, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_STARS_EARNED + id, value);
    }
    public static int GetLevelCardEarnedStars(int id)
    {
        // Stars are kept per level card id, e.g. id 7 reads LEVEL_CARD_STARS_EARNED_7, and default
        // to 0.
        return PlayerPrefs.GetInt(LEVEL_CARD_STARS_EARNED + id, 0);
    }

    public static void SetChapterEarnedStars(int chapterIndex, int value)
    {
        PlayerPrefs.SetInt(CHAPTER_EARNED_STARS + chapterIndex, value);
    }
    public static int GetChapterEarnedStars(int chapterIndex)
    {
        return PlayerPrefs.GetInt(CHAPTER_EARNED_STARS + chapterIndex, 0);
    }

    public static void SetChapterRequiredStars(int chapterIndex, int value)
    {
        PlayerPrefs.SetInt(CHAPTER_REQUIRED_STARS + chapterIndex, value);
    }
    public static int GetChapterRequiredStars(int chapterIndex)
    {
        // Earned and required stars are both stored per chapter index and both default to 0.
        return PlayerPrefs.GetInt(CHAPTER_REQUIRED_STARS + chapterIndex, 0);
    }

    public static void SetChapterReadyToUnlock(int chapterNumber, int value)
    {
        PlayerPrefs.SetInt(CHAPTER_READY_TO_UNLOCK + chapterNumber, value);
    }
    public static int GetChapterReadyToUnlock(int chapterNumber)
    {
        // Chapter 0 reads 1 by default and every other chapter reads 0, so only the first chapter
        // is ready before anything is written.
        return PlayerPrefs.GetInt(CHAPTER_READY_TO_UNLOCK + chapterNumber, chapterNumber == 0 ? 1 : 0);
    }

    public static void SetChapterTimerStart(int value)
    {
        PlayerPrefs.SetInt(CHAPTER_TIMER_START, value);
    }
    public static int GetChapterTimerStart()
    {
        return PlayerPrefs.GetInt(CHAPTER_TIMER_START, 0);
    }

    public static void SetLevelCardLevelStatus(int id, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_LEVEL_STATUS + id, value);
    }
    public static int GetLevelCardLevelStatus(int id)
    {
        // Status is stored per level card id and reads 0 until set.
        return PlayerPrefs.GetInt(LEVEL_CARD_LEVEL_STATUS + id, 0);
    }



    // TIME
    public static void SetTime(string timeToSet)
    {
        PlayerPrefs.SetString(SAVED_TIME, timeToSet);
    }
    public static string GetTime()
    {
        // When the key is missing this returns an empty string, so check
        // PlayerPrefs.HasKey(SAVED_TIME) before parsing the result as a time.
        return PlayerPrefs.GetString(SAVED_TIME);
    }

    public static void SetSavedReadyToUnlockTime(string timeToSet)
    {
        PlayerPrefs.SetString(SAVED_READY_TO_UNLOCK_TIME, timeToSet);
    }
    public static string GetSavedReadyToUnlockTime()
    {
        // Same empty-string result as GetTime when nothing has been saved.
        return PlayerPrefs.GetString(SAVED_READY_TO_UNLOCK_TIME);
    }




    // User Power
    public static void SetUserPower(int value)
    {
        PlayerPrefs.SetInt(USER_POWER, value);
    }
    public static int GetUserPower()
    {
        // Current power and its maximum both default to 8, so a fresh profile starts with power
        // equal to the maximum.
        return PlayerPrefs.GetInt(USER_POWER, 8);
    }

    public static void SetMaxUserPower(int value)
    {
        PlayerPrefs.SetInt(MAX_USER_POWER, value);
    }
    public static int GetMaxUserPower()
    {
        return PlayerPrefs.GetInt(MAX_USER_POWER, 8);
    }

    public static void SetUserPowerSeconds(int value)
    {
        PlayerPrefs.SetInt(USER_POWER_SAVED_SECONDS, value);
    }
    public static int GetUserPowerSeconds()
    {
        // Saved seconds start at 0 and are stored as a plain int under the public
        // USER_POWER_SAVED_SECONDS key.
        return PlayerPrefs.GetInt(USER_POWER_SAVED_SECONDS, 0);
    }




    // Levels and objectives
    public static void SetLevelObjectiveMain(int levelNumber, string objective)
    {
        PlayerPrefs.SetString(LEVEL_OBJECTIVE_MAIN + levelNumber, objective);
    }
    public static string GetLevelObjectiveMain(int levelNumber)
    {
        // Returns an empty string for a level with no stored objective.
        return PlayerPrefs.GetString(LEVEL_OBJECTIVE_MAIN + levelNumber);
    }

    public static void SetLevelCardObjectiveNumberStatus(int levelCardID, int objectiveNumber, int value)
    {
        // The two ints are appended with no separator, so levelCardID 4 and objectiveNumber 1 give
        // the key LEVEL_CARD_OBJECTIVE_NUMBER_STATUS_41.
        PlayerPrefs.SetInt(LEVEL_CARD_OBJECTIVE_NUMBER_STATUS + levelCardID + objectiveNumber, value);
    }
    /// <summary>
    /// The getter names leave out the Card that the setter names carry, but they build the same key
    /// as their setters.
    /// </summary>
    public static int GetLevelObjectiveNumberStatus(int levelCardID, int objectiveNumber)
    {
        return PlayerPrefs.GetInt(LEVEL_CARD_OBJECTIVE_NUMBER_STATUS + levelCardID + objectiveNumber, 0);
    }

    public static void SetLevelCardObjectiveNumberAmount(int levelCardID, int objectiveNumber, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_OBJECTIVE_NUMBER_AMOUNT + levelCardID + objectiveNumber, value);
    }
    public static int GetLevelObjectiveNumberAmount(int levelCardID, int objectiveNumber)
    {
        // Amount keys follow the same pattern, e.g. card 2, objective 3 reads
        // LEVEL_CARD_OBJECTIVE_NUMBER_AMOUNT_23, with 0 when unset.
        return PlayerPrefs.GetInt(LEVEL_CARD_OBJECTIVE_NUMBER_AMOUNT + levelCardID + objectiveNumber, 0);
    }

    public static void SetLevelObjectiveNumberType(int levelCardID, int objectiveNumber, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_OBJECTIVE_NUMBER_TYPE + levelCardID + objectiveNumber, value);
    }
    public static int GetLevelObjectiveNumberType(int levelCardID, int objectiveNumber)
    {
        return PlayerPrefs.GetInt(LEVEL_CARD_OBJECTIVE_NUMBER_TYPE + levelCardID + objectiveNumber, 0);
    }

    public static void SetLevelCardUserLevel(int levelCardID, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_USER_LEVEL + levelCardID, value);
    }
    public static int GetLevelCardUserLevel(int levelCardID)
    {
        // No default is passed, so a card with no stored user level reads 0.
        return PlayerPrefs.GetInt(LEVEL_CARD_USER_LEVEL + levelCardID);
    }

    public static void SetLevelCardRewardCash(int levelCardID, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_REWARD_COINS + levelCardID, value);
    }
    public static int GetLevelCardRewardCash(int levelCardID)
    {
        // The cash reward uses the LEVEL_CARD_REWARD_COINS_ prefix and, like the gold reward
        // below, reads 0 when unset.
        return PlayerPrefs.GetInt(LEVEL_CARD_REWARD_COINS + levelCardID);
    }

    public static void SetLevelCardRewardGold(int levelCardID, int value)
    {
        PlayerPrefs.SetInt(LEVEL_CARD_REWARD_GOLD + levelCardID, value);
    }
    public static int GetLevelCardRewardGold(int levelCardID)
    {
        return PlayerPrefs.GetInt(LEVEL_CARD_REWARD_GOLD + levelCardID);
    }




    // Upgrades
    public static void SetWeaponLockStatus(int weaponType, int weaponNumber, int value)
    {
        // Type and number are joined by an underscore, so weaponType 2 and weaponNumber 5 give the
        // key WEAPON_LOCK_STATUS_2_5.
        PlayerPrefs.SetInt(WEAPON_LOCK_STATUS + weaponType + "_" + weaponNumber, value);
    }
    public static int GetWeaponLockStatus(int weaponType, int weaponNumber)
    {
        // Weapon number 0 of every type reads 1 by default and all other numbers read 0.
        return PlayerPrefs.GetInt(WEAPON_LOCK_STATUS + weaponType + "_" + weaponNumber, weaponNumber == 0 ? 1 : 0);
    }

    public static void SetWeaponNextUpgrade(int weaponType, int weaponNumber, int value)
    {
        PlayerPrefs.SetInt(WEAPON_NEXT_UPGRADE_INDEX + weaponType + "_" + weaponNumber, value);
    }
    public static int GetWeaponNextUpgrade(int weaponType, int weaponNumber)
    {
        // No default is passed, so the next upgrade index of a weapon reads 0 until set.
        return PlayerPrefs.GetInt(WEAPON_NEXT_UPGRADE_INDEX + weaponType + "_" + weaponNumber);
    }



    // Dialog Messages
    public static void SetGoToPowerDialog(int value)
    {
        PlayerPrefs.SetInt(GO_TO_POWER_DIALOG, value);
    }
    public static int GetGoToPowerDialog()
    {
        // The power dialog value reads 0 until set.
        return PlayerPrefs.GetInt(GO_TO_POWER_DIALOG, 0);
    }



    // Weapons
    public static void SetCurrentWeapon(int value)
    {
        PlayerPrefs.SetInt(CURRENT_WEAPON, value);
    }
    public static int GetCurrentWeapon()
    {
        // The current weapon reads 0 on a fresh profile.
        return PlayerPrefs.GetInt(CURRENT_WEAPON, 0);
    }



    // Daily Bonus
    public static void SetDailyBonusDontShowAgain(int value)
    {
        PlayerPrefs.SetInt(DAILY_BONUS_DONT_SHOW_AGAIN, value);
    }
    public static int GetDailyBonusDontShowAgain()
    {
        // Defaults to 1, which DailyBonus treats as permission to show the panel;
        // DailyBonus.GiveBonus writes 0 once a bonus is claimed.
        return PlayerPrefs.GetInt(DAILY_BONUS_DONT_SHOW_AGAIN, 1);
    }

    public static void SetDailyBonusNumber(int value)
    {
        PlayerPrefs.SetInt(DAILY_BONUS_NUMBER, value);
    }
    public static int GetDailyBonusNumber()
    {
        // DailyBonus uses this as an index into its dailyBonuses array; it defaults to 0, the
        // first entry.
        return PlayerPrefs.GetInt(DAILY_BONUS_NUMBER, 0);
    }

    public static void SetDailyBonusLastTime(string value)
    {
        PlayerPrefs.SetString(DAILY_BONUS_LAST_TIME, value);
    }
    public static string GetDailyBonusLastTime()
    {
        // DailyBonus.GiveBonus stores DateTime.ToBinary() here as a decimal string. The value is
        // empty when unset.
        return PlayerPrefs.GetString(DAILY_BONUS_LAST_TIME);
    }



    // Sound Settings
    public static void SetSoundStatus(int value)
    {
        PlayerPrefs.SetInt(SOUND_STATUS, value);
    }
    public static int GetSoundStatus()
    {
        // Sound and music status both default to 1.
        return PlayerPrefs.GetInt(SOUND_STATUS, 1);
    }

    public static void SetMusicStatus(int value)
    {
        PlayerPrefs.SetInt(MUSIC_STATUS, value);
    }
    public static int GetMusicStatus()
    {
        return PlayerPrefs.GetInt(MUSIC_STATUS, 1);
    }



    // Other Settings
    public static void SetCurrentLevelSelected(int value)
    {
        PlayerPrefs.SetInt(CURRENT_LEVEL_SELECTED, value);
    }
    public static int GetCurrentLevelSelected()
    {
        // The selected level defaults to 0.
        return PlayerPrefs.GetInt(CURRENT_LEVEL_SELECTED ,0);
    }


    public static void SetShowRateDialog(int value)
    {
        PlayerPrefs.SetInt(SHOW_RATE_DIALOG, value);
    }
    public static int GetShowRateDialog()
    {
        // The rate dialog value defaults to 1, unlike most flags here.
        return PlayerPrefs.GetInt(SHOW_RATE_DIALOG, 1);
    }


    public static void SetGoToNextLevel(int value)
    {
        PlayerPrefs.SetInt(GO_TO_NEXT_LEVEL, value);
    }
    public static int GetGoToNextLevel()
    {
        // No default is passed, so this reads 0 until set.
        return PlayerPrefs.GetInt(GO_TO_NEXT_LEVEL);
    }



    // In-App purchases
    public static void SetInAppArrows(int value)
    {
        PlayerPrefs.SetInt(INAPP_ARROWS, value);
    }
    public static int GetInAppArrows()
    {
        // Purchased arrows default to 0.
        return PlayerPrefs.GetInt(INAPP_ARROWS, 0);
    }
}
