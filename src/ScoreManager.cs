/*
 * Keeps the player's coin balance and chapter and level progress in persistent preferences. Coins
 * and chapter unlocks go through P31Prefs, while levels, stars and popup flags go straight through
 * PlayerPrefs. Chapter prices in coins and XP live only in memory, and lookups fall back to the
 * defaults in RALVENIXGameConstants until a setter has stored a value for that mode. Unlocks build
 * in layers: Chapter1 is always open, and an open chapter also opens its level 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Prime31;

public static class ScoreManager
{
    const string KEY_COINBALANCE = "RALVENIX_CoinBalance";
    const string KEY_CHAPTERUNLOCKPOPUPSHOWN = "ChapterUnlockPopupShown_";

    public static UnityEvent LevelUnlockCheckEvent = new UnityEvent();

    public static int oldCoinsBalance;

    // Chapter prices are set on every start by RALVENIXDynamic, first from the defaults, then
    // from the server.
    static Dictionary<GameMode, int> chapterUnlockCoins = new Dictionary<GameMode, int>();
    static Dictionary<GameMode, int> chapterUnlockXP = new Dictionary<GameMode, int>();

    #region Coins

    public static int CoinBalance
    {
        // Until a balance is first written this gives DefaultCoinBalance, so the first
        // UpdateCoinBalance adds to that default, not to zero.
        get { return P31Prefs.GetInt(KEY_COINBALANCE, RALVENIXGameConstants.DefaultCoinBalance); }
    }

    public static void UpdateCoinBalance(int coins)
    {
        // The amount is signed: with a balance of 100, coins = -30 stores 70.
        P31Prefs.SetInt(KEY_COINBALANCE, CoinBalance + coins);
        PlayerPrefs.Save();
    }

    public static int GetCoinBalancePurchased()
    {
        return P31Prefs.GetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, 0);
    }

    #endregion

    #region Chapters and levels

    public static bool IsChapterUnlocked(GameMode mode)
    {
        return mode == GameMode.Chapter1 || P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + mode.ToString());
    }

    public static void UnlockChapter(GameMode mode)
    {
        P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + mode.ToString(), true);
        PlayerPrefs.Save();
    }

    // Level 1 is open as soon as its chapter is.
    public static bool IsLevelUnlocked(GameMode mode, int level)
    {
        // Level 2 and later stay locked until UnlockLevel stores 1 under the key built from the
        // mode name, the level-unlock key, "_Level_" and the number, even when the chapter is
        // open.
        return PlayerPrefs.GetInt(mode.ToString() + RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "_Level_" + level, 0) == 1 || (level == 1 && IsChapterUnlocked(mode));
    }

    public static void UnlockLevel(GameMode mode, int level)
    {
        PlayerPrefs.SetInt(mode.ToString() + RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "_Level_" + level, 1);
        PlayerPrefs.Save();
    }

    // Stars GameManager stored for this level of the current mode.
    public static int GetStarsFor(int level)
    {
        // Reads the global RALVENIXGameConstants.gameMode, not a parameter, so the same level
        // number gives different stars once the current mode changes.
        return PlayerPrefs.GetInt(RALVENIXGameConstants.gameMode.ToString() + RALVENIXGameConstants.KEY_LEVELSTARS + level, 0);
    }

    // 1 once the level has been won.
    public static int GetCheckStatusFor(int level)
    {
        return GetStarsFor(level) > 0 ? 1 : 0;
    }

    public static int ChapterUnlockCoins(GameMode mode)
    {
        int coins;
        return chapterUnlockCoins.TryGetValue(mode, out coins) ? coins : RALVENIXGameConstants.GetDefaultChapterCoins(mode);
    }

    public static void SetChapterUnlockCoins(GameMode mode, int coins)
    {
        chapterUnlockCoins[mode] = coins;
    }

    public static int ChapterUnlockXP(GameMode mode)
    {
        int xp;
        return chapterUnlockXP.TryGetValue(mode, out xp) ? xp : RALVENIXGameConstants.GetDefaultChapterXP(mode);
    }

    public static void SetChapterUnlockXP(GameMode mode, int xp)
    {
        chapterUnlockXP[mode] = xp;
    }

    public static bool IsChapterUnlockPopupShown(GameMode mode)
    {
        return PlayerPrefs.GetInt(KEY_CHAPTERUNLOCKPOPUPSHOWN + mode.ToString(), 0) == 1;
    }

    public static void SetChapterUnlockPopupShown(GameMode mode)
    {
        PlayerPrefs.SetInt(KEY_CHAPTERUNLOCKPOPUPSHOWN + mode.ToString(), 1);
    }

    #endregion
}
