/*
 * Keeps the game's shared state as statics: fixed keys, tables and texts; plain fields grouped as
 * server values that can be reassigned while the game runs; per-run flags for modes, screens, ads
 * and free drive that are lost on exit; and properties that read and write PlayerPrefs or P31Prefs
 * under fixed keys. Every property setter saves straight away. Screens read these directly:
 * GameOver takes its refill price from FuelRefillCoins, and the host's InterimScreen builds one
 * promo popup per name in originalStoreIAPOrder. The helpers at the end wrap platform calls and
 * turn a GameMode's integer value into chapter names, default coins and XP.
 */
using System.Globalization;
using UnityEngine;
using Prime31;

public static class RALVENIXGameConstants
{
    #region Fixed data

    /// <summary>
    /// Eight chapters of twenty levels each, 160 levels in all; MaxLevelsInChapter gives the same
    /// twenty for every chapter.
    /// </summary>
    public const int NUM_CHAPTERS = 8;
    public const int NUM_LEVELS_PER_CHAPTERS = 20;

    // Key formats: mode + KEY_ISLEVELUNLOCKED + "_Level_" + n, mode + KEY_LEVELSTARS + n,
    // KEY_LEVELRETRYCOUNT + mode + "Level" + n; the others are prefixes of a mode, car or
    // category name.
    public const string KEY_ISLEVELUNLOCKED = "_IsLevelUnlocked";
    public const string KEY_LEVELSTARS = "_LevelStars_";
    public const string KEY_LEVELRETRYCOUNT = "LevelRetryCount_";
    public const string KEY_ISCHAPTERUNLOCKED = "IsChapterUnlocked_";
    public const string KEY_ISCARUNLOCKED = "IsCarUnlocked_";
    public const string KEY_ISCARCATEGORYPURCHASED = "IsCarCategoryPurchased_";
    public const string KEY_CAR_FUEL = "CarFuel_";
    /// <summary>
    /// Unlike the prefixes above, this is a complete key.
    /// </summary>
    public const string KEY_COINSBALANCEPURCHASED = "RALVENIX_IAP_CoinBalancePurchased";

    public const string game_Id = "ubd_android_1_0";
    public const string dynamicDataLink = "http://s01.gameserver.example/games/init?game_id=" + game_Id;
    /// <summary>
    /// This must be a constant in GameData, since a const can only be built from constants.
    /// </summary>
    public const string PNSID = GameData.pnsID;

    public const string SUPERSONIC_APPLICATION_KEY = "YOUR_IRONSOURCE_APP_KEY";
    public const string mopubBannerPhoneID = "YOUR_MOPUB_BANNER_PHONE_ID";
    public const string mopubBannerTabID = "YOUR_MOPUB_BANNER_TAB_ID";
    public const string mopubInterstitialPhoneID = "YOUR_MOPUB_INTERSTITIAL_PHONE_ID";
    public const string mopubInterstitialTabID = "YOUR_MOPUB_INTERSTITIAL_TAB_ID";
    public const string mopubExitAdPhoneID = "YOUR_MOPUB_EXIT_AD_PHONE_ID";
    public const string mopubExitAdTabID = "YOUR_MOPUB_EXIT_AD_TAB_ID";

    /// <summary>
    /// Achievement IDs come from GPGSIds, whose values must also be constants.
    /// </summary>
    public const string ACH_OwnedTheCity = GPGSIds.achievement_owned_the_city;
    public const string ACH_ProfessionalBusDriver = GPGSIds.achievement_professional_bus_driver;
    public const string ACH_KidsFavorite = GPGSIds.achievement_kids_favorite;
    public const string ACH_CelebrityDriver = GPGSIds.achievement_celebrity_driver;
    public const string ACH_MrDependable = GPGSIds.achievement_mr_dependable;

    /// <summary>
    /// These are the messages for the no-internet popup; FreeFuel and ShowNoInternetPopup pass
    /// NoInternetText along with true.
    /// </summary>
    public const string NoInternetText = "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.";
    public const string NoVideoAvailableText = "NO VIDEO AVAILABLE RIGHT NOW. TRY AGAIN LATER.";

    public static string defaultBus = "Bus_01";
    public static string defaultCar = "Car_01";

    public static float XPMultiplier = 0.1f;
    /// <summary>
    /// Tilt sensitivity steps. tiltSensitivity picks one by index, 0 to 4, and its default of 2
    /// picks 1f.
    /// </summary>
    public static float[] sensitivity = { 0.5f, 0.75f, 1f, 1.25f, 1.5f };

    public static int CoinPack_1 = 1000;
    public static int CoinPack_2 = 2500;
    public static int CoinPack_3 = 6000;
    public static int CoinPack_4 = 15000;
    /// <summary>
    /// A ready-formatted price text, not a number.
    /// </summary>
    public static string Combo_Pack_IAP = "$4.99";

    /// <summary>
    /// Coins won or lost for road signs and blinkers; each penalty is half its reward.
    /// </summary>
    public static int RoadSignsCoinsReward = 20;
    public static int RoadSignsCoinsPenalty = 10;
    public static int BlinkersCoinsReward = 10;
    public static int BlinkersCoinsPenalty = 5;

    // Store pack names, in the order of the server's store_order.
    public static string[] originalStoreIAPOrder = { "coin_pack_1", "coin_pack_2", "coin_pack_3", "coin_pack_4", "coin_pack_5", "all_in_one", "no_ads", "unlimited_fuel", "unlimited_health" };
    /// <summary>
    /// Three default coin packs for the result screen, all taken from the store names above.
    /// </summary>
    public static string[] InterimDefaultCoinPackOrder = { "coin_pack_1", "coin_pack_2", "coin_pack_3" };

    // Native resolution, taken before ScreenResManager lowers it.
    public static Vector2 ScreenRes = new Vector2(Screen.width, Screen.height);

    public static bool isPhoneX
    {
        // Width over height must be at least 2: 2160 by 1080 gives 2 and counts, while 1920 by
        // 1080 gives about 1.78 and doesn't. ScreenRes is read once, when the class is first
        // touched.
        get { return ScreenRes.x / ScreenRes.y >= 2f; }
    }

    /// <summary>
    /// Nine entries each, read at the mode's integer value by GetDefaultChapterCoins and
    /// GetDefaultChapterXP. A value outside 0 to 8 throws IndexOutOfRangeException; value 3 gives
    /// 6000 coins and 9 XP.
    /// </summary>
    static int[] DefaultChapterCoins = { 0, 2000, 4000, 6000, 8000, 10000, 12000, 15000, 5000 };
    static int[] DefaultChapterXP = { 0, 3, 6, 9, 12, 15, 18, 21, 10 };

    #endregion

    #region Server values

    /// <summary>
    /// These are plain static fields rather than constants, so they can be reassigned at runtime;
    /// until then the game uses the values given here.
    /// </summary>
    public static int InterstitialTimer = 60;
    public static float LatestAppVersion = 0f;
    public static int DefaultCoinBalance = 500;
    public static int IsInGameBannerOn = 1;
    public static int Grace_plays = 5;
    public static string Grace_plays_message = string.Empty;
    public static int InterimScreenCarPriceRange = 1000;
    public static int GlobalRetryCount = 3;
    public static int FreeDrive_Coin_Spawn = 5;
    public static int FreeDrive_Destruct_Time = 15;
    public static int Min_FreeDrive_Coin_Value = 10;
    public static int Max_FreeDrive_Coin_Value = 50;
    public static int colorsliderunlock_coins = 500;
    public static int AssetBundleDownloadCarCount = 3;
    public static int FreeDriveUnlockVideoCount = 5;
    public static int FreeDriveUnlockVideoCounter = 5;
    public static float RewardInterval = 300f;
    public static float XPBonusMultiplier = 0.5f;
    public static int Pause_Interstitial_Timer = 5;
    public static int FreeDriveAdBreakInterval = 180;
    public static int FDAdBreakIntervalExtended = 300;
    /// <summary>
    /// GameOver charges FuelRefillCoins for one refill of FuelRefillAmount, and enables its buy
    /// button only when the balance reaches that price.
    /// </summary>
    public static int FuelRefillCoins = 100;
    public static int FuelRefillAmount = 1;
    public static int FuelRewardGold = 3;
    public static int FuelRewardSilver = 2;
    public static int FuelRewardBronze = 1;
    public static int[] RewardVideo_Coins = { 50, 100, 150 };
    public static int[] Rewards = { 50, 100, 150, 200, 250, 300 };
    /// <summary>
    /// Five slots, each null until filled.
    /// </summary>
    public static string[] PopularCars = new string[5];
    public static string[] InterimScreenAnalyticsUpsellOrder = { "IAP:all_in_one", "IAP:coin_pack_2", "IAP:no_ads", "IAP:unlimited_fuel" };
    /// <summary>
    /// Both fields hold the same array object. A change to an element shows in both, while
    /// assigning a new array to one leaves the other as it was.
    /// </summary>
    public static string[] InterimAnalyticsUpsellOrder = InterimScreenAnalyticsUpsellOrder;
    public static string CarsDynamicDataURL = string.Empty;
    public static string[] ChapterDataUrls = {
        "http://s01.gameserver.example/content/levels/chapter1_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter2_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter3_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter4_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter5_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter6_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter7_level_data_1_0.json",
        "http://s01.gameserver.example/content/levels/chapter8_level_data_1_0.json"
    };
    /// <summary>
    /// One zero per chapter, NUM_CHAPTERS long.
    /// </summary>
    public static float[] DynamicVersionChapters = new float[NUM_CHAPTERS];

    // The server value is taken as minutes.
    public static int Pause_Interstital_Timer_Minutes
    {
        get { return Pause_Interstitial_Timer; }
    }

    #endregion

    #region Mode and level

    /// <summary>
    /// The state below is not saved: it lives only while the game runs and starts from these values
    /// at each launch.
    /// </summary>
    public static GameMode gameMode = GameMode.Chapter1;
    public static FreeDriveModes freeDrive_mode = FreeDriveModes.Day;
    public static int currentLevelNumber = 1;
    public static int nextLevelNumber;
    public static int currentStarCount;
    public static bool didWinLevel;
    public static int reviveCounter;
    public static bool isReplay;
    public static bool isFreeDriveRestart;
    public static bool isLevelDynamicDataLoaded;
    public static string replayComingFrom = string.Empty;
    public static string levelPlayFrom = string.Empty;
    public static ReasonGameLose reasonForLosing;

    // LevelSelect and Intro name the level being started currentLevelNo; it is the same number.
    public static int currentLevelNo
    {
        get { return currentLevelNumber; }
        set { currentLevelNumber = value; }
    }

    public static string lastUnlockedLevel
    {
        // Kept as text, with 1 before anything is stored; the setter saves at once, as every
        // setter in this class does.
        get { return PlayerPrefs.GetString("lastUnlockedLevel", "1"); }
        set { PlayerPrefs.SetString("lastUnlockedLevel", value); PlayerPrefs.Save(); }
    }

    // Kept per chapter: whether its first level has been played.
    public static bool IsGameModePlayed
    {
        // The key carries the mode's name, such as IsGameModePlayed_Chapter1 for Chapter1, so each
        // mode has its own flag.
        get { return P31Prefs.getBool("IsGameModePlayed_" + gameMode.ToString()); }
        set { P31Prefs.setBool("IsGameModePlayed_" + gameMode.ToString(), value); PlayerPrefs.Save(); }
    }

    #endregion

    #region Coins, stars and XP

    public static int levelBonusCoins;
    public static int rewardCoins;
    public static int carBonusCoins;
    public static int interimDoubleCoinsEarned;
    public static int rewardSystemCoinsEarned;
    public static float XPEarned;
    public static int previousXPInterimInt;
    public static bool isIntroXPAnimPlayed;

    public static int totallevelCoinsEarned
    {
        // Only level bonus and reward coins count here; carBonusCoins and the double-coin counts
        // aren't included. For example, 30 and 20 give 50.
        get { return levelBonusCoins + rewardCoins; }
    }

    public static int totalStarCount
    {
        get { return PlayerPrefs.GetInt("totalStarCount", 0); }
        set { PlayerPrefs.SetInt("totalStarCount", value); PlayerPrefs.Save(); }
    }

    public static int totalXPCount
    {
        // Starts at 1, not 0, when nothing is stored.
        get { return PlayerPrefs.GetInt("totalXPCount", 1); }
        set { PlayerPrefs.SetInt("totalXPCount", value); PlayerPrefs.Save(); }
    }

    public static float previousXP
    {
        get { return PlayerPrefs.GetFloat("previousXP", 0f); }
        // previousXP and previousXPFloat are separate keys, both 0 by default.
        set { PlayerPrefs.SetFloat("previousXP", value); PlayerPrefs.Save(); }
    }

    public static float previousXPFloat
    {
        get { return PlayerPrefs.GetFloat("previousXPFloat", 0f); }
        set { PlayerPrefs.SetFloat("previousXPFloat", value); PlayerPrefs.Save(); }
    }

    public static int CoinsEarned
    {
        // CoinsEarned and CoinsBought are kept through P31Prefs and flushed by PlayerPrefs.Save
        // after each write.
        get { return P31Prefs.GetInt("CoinsEarned", 0); }
        set { P31Prefs.SetInt("CoinsEarned", value); PlayerPrefs.Save(); }
    }

    public static int CoinsBought
    {
        get { return P31Prefs.GetInt("CoinsBought", 0); }
        set { P31Prefs.SetInt("CoinsBought", value); PlayerPrefs.Save(); }
    }

    #endregion

    #region Car and garage

    public static string CurrentValidCar = defaultCar;
    public static string CurrentValidBus = defaultBus;
    public static string CurrentCarCategory = VehicleCategory.Vehicle_Cat_1.ToString();
    public static int Last_Current_Index;
    public static bool CarUnlockBlip;
    public static int CarUnlockPopUpNumber;
    public static bool isGarageGreeting;
    public static int DownloadingTextCount;
    public static bool isCarsDynamicDataLoaded;
    public static bool isAssetBundleCars;
    public static bool isCacheingFromGarage;
    public static bool stopAutoDownload;
    public static string chapterUnlockedName = string.Empty;
    public static int chapterUnlockedNum;

    public static string CurrentCar
    {
        // Empty until a car is chosen. tiltSensitivity's key and GameOver's fuel lookups are built
        // from this value.
        get { return PlayerPrefs.GetString("CurrentCar", string.Empty); }
        set { PlayerPrefs.SetString("CurrentCar", value); PlayerPrefs.Save(); }
    }

    // Category of the current car, the one the garage opens on.
    public static string GetCarCategoryForGarage
    {
        // Needs CarDynamicData.carDynamicData loaded, since the category comes from its car table.
        get { return CarDynamicData.carDynamicData.GetCurrentCarCategory(CurrentCar).ToString(); }
    }

    public static float dynamicVersionDynamicCars
    {
        // The stored version of the dynamic car data, 0 when none is stored.
        get { return PlayerPrefs.GetFloat("dynamicVersionDynamicCars", 0f); }
        set { PlayerPrefs.SetFloat("dynamicVersionDynamicCars", value); PlayerPrefs.Save(); }
    }

    public static bool[] isCarUnlockPopUpShown
    {
        // Read-only; returns the stored bool array.
        get { return PlayerPrefsX.GetBoolArray("isCarUnlockPopUpShown"); }
    }

    public static bool IsColorPickerPurchased
    {
        get { return P31Prefs.getBool("IsColorPickerPurchased"); }
        set { P31Prefs.setBool("IsColorPickerPurchased", value); PlayerPrefs.Save(); }
    }

    #endregion

    #region Settings

    public static int CurrentControl
    {
        get { return PlayerPrefs.GetInt("CurrentControl", 0); }
        set { PlayerPrefs.SetInt("CurrentControl", value); PlayerPrefs.Save(); }
    }

    public static float music
    {
        get { return PlayerPrefs.GetFloat("music", 6f); }
        // Music level, 6 when nothing is stored.
        set { PlayerPrefs.SetFloat("music", value); PlayerPrefs.Save(); }
    }

    // Index into sensitivity, kept per car under the key Settings and Pause write.
    public static int tiltSensitivity
    {
        // Stored as a float under sensitivity plus the car's name, such as sensitivityCar_01, and
        // truncated to an int on read; with nothing stored it reads as 2.
        get { return (int)PlayerPrefs.GetFloat("sensitivity" + CurrentCar, 2f); }
        set { PlayerPrefs.SetFloat("sensitivity" + CurrentCar, value); PlayerPrefs.Save(); }
    }

    public static bool IsManualTransmission
    {
        get { return PlayerPrefs.GetInt("IsManualTransmission", 0) == 1; }
        // A bool kept as 1 or 0; any other stored number reads as false.
        set { PlayerPrefs.SetInt("IsManualTransmission", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static bool ABSOn
    {
        get { return PlayerPrefs.GetInt("ABSOn", 1) == 1; }
        // On by default, because a missing key reads as 1.
        set { PlayerPrefs.SetInt("ABSOn", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static string CurrentlyChosenCharacter
    {
        get { return PlayerPrefs.GetString("CurrentlyChosenCharacter", string.Empty); }
        set { PlayerPrefs.SetString("CurrentlyChosenCharacter", value); PlayerPrefs.Save(); }
    }

    public static bool G2WGDPRPopupShown
    {
        // Stored through P31Prefs, and false until set, like the other P31Prefs flags below.
        get { return P31Prefs.getBool("G2WGDPRPopupShown"); }
        set { P31Prefs.setBool("G2WGDPRPopupShown", value); PlayerPrefs.Save(); }
    }

    public static bool MopubGDPRConsentDone
    {
        get { return P31Prefs.getBool("MopubGDPRConsentDone"); }
        set { P31Prefs.setBool("MopubGDPRConsentDone", value); PlayerPrefs.Save(); }
    }

    public static bool HasBeenAskedToLogin
    {
        get { return P31Prefs.getBool("HasBeenAskedToLogin"); }
        set { P31Prefs.setBool("HasBeenAskedToLogin", value); PlayerPrefs.Save(); }
    }

    public static int TimesUpdatePopupShown
    {
        get { return PlayerPrefs.GetInt("TimesUpdatePopupShown", 0); }
        set { PlayerPrefs.SetInt("TimesUpdatePopupShown", value); PlayerPrefs.Save(); }
    }

    #endregion

    #region Purchases and counters

    public static bool BestBuyPurchased;

    public static bool ComboPurchased
    {
        // Nothing is stored here: it reads and writes GameConstants.ComboPurchased.
        get { return GameConstants.ComboPurchased; }
        set { GameConstants.ComboPurchased = value; }
    }

    // The no-ads store pack, which RALVENIXAdHelper reads; Intro carries an older "NoAds" key over to it.
    public static bool NoAdsPurchased
    {
        // Reads the pack at the NOADS value's index in Store_IAPPacks, so it needs
        // G2WIAPHelper.instance and that list in place.
        get { return G2WIAPHelper.instance.Store_IAPPacks[(int)IAP_StorePacks.NOADS].IsPurchased; }
        set { G2WIAPHelper.instance.Store_IAPPacks[(int)IAP_StorePacks.NOADS].IsPurchased = value; }
    }

    // GameConstants counts the sessions.
    public static int SessionCounter
    {
        // Read-only here.
        get { return P31Prefs.GetInt("sessioncount", 0); }
    }

    public static int GamePlayCounter
    {
        get { return P31Prefs.GetInt("gameplaycount", 0); }
        set { P31Prefs.SetInt("gameplaycount", value); PlayerPrefs.Save(); }
    }

    public static int StoreAccessCounter
    {
        get { return PlayerPrefs.GetInt("StoreAccessCounter", 0); }
        set { PlayerPrefs.SetInt("StoreAccessCounter", value); PlayerPrefs.Save(); }
    }

    public static int InterimUpsellOrderCounter
    {
        // InterimUpsellOrderCounter and InterimDefaultCoinPackCounter persist across launches and
        // start at 0.
        get { return PlayerPrefs.GetInt("InterimUpsellOrderCounter", 0); }
        set { PlayerPrefs.SetInt("InterimUpsellOrderCounter", value); PlayerPrefs.Save(); }
    }

    public static int InterimDefaultCoinPackCounter
    {
        get { return PlayerPrefs.GetInt("InterimDefaultCoinPackCounter", 0); }
        set { PlayerPrefs.SetInt("InterimDefaultCoinPackCounter", value); PlayerPrefs.Save(); }
    }

    // "rated" is the key RateUsButton reads.
    public static bool RateUsDone
    {
        get { return PlayerPrefs.GetInt("rated", 0) == 1; }
        set { PlayerPrefs.SetInt("rated", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public static int RateUsGameWinCounter
    {
        get { return PlayerPrefs.GetInt("RateUsGameWinCounter", 0); }
        set { PlayerPrefs.SetInt("RateUsGameWinCounter", value); PlayerPrefs.Save(); }
    }

    public static int RateUs_3_StarCountDay_1
    {
        // Separate counters and shown flags are kept for each of three days, each under its own
        // key.
        get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_1", 0); }
        set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_1", value); PlayerPrefs.Save(); }
    }

    public static int RateUs_3_StarCountDay_2
    {
        get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_2", 0); }
        set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_2", value); PlayerPrefs.Save(); }
    }

    public static int RateUs_3_StarCountDay_3
    {
        get { return PlayerPrefs.GetInt("RateUs_3_StarCountDay_3", 0); }
        set { PlayerPrefs.SetInt("RateUs_3_StarCountDay_3", value); PlayerPrefs.Save(); }
    }

    public static bool RateUs_3_StarPopupShownDay_1
    {
        get { return P31Prefs.getBool("RateUs_3_StarPopupShownDay_1"); }
        set { P31Prefs.setBool("RateUs_3_StarPopupShownDay_1", value); PlayerPrefs.Save(); }
    }

    public static bool RateUs_3_StarPopupShownDay_2
    {
        get { return P31Prefs.getBool("RateUs_3_StarPopupShownDay_2"); }
        set { P31Prefs.setBool("RateUs_3_StarPopupShownDay_2", value); PlayerPrefs.Save(); }
    }

    public static bool RateUs_3_StarPopupShownDay_3
    {
        get { return P31Prefs.getBool("RateUs_3_StarPopupShownDay_3"); }
        set { P31Prefs.setBool("RateUs_3_StarPopupShownDay_3", value); PlayerPrefs.Save(); }
    }

    #endregion

    #region Ads and videos

    public static string advertising_ID = string.Empty;
    /// <summary>
    /// Ad and video flags last only for the run and are never saved. Each isWatchVideoFor flag
    /// marks a reason for a video; GameOver.FreeFuel sets isWatchVideoForFreeFuel before showing
    /// one.
    /// </summary>
    public static bool isInterstitialLoaded;
    public static bool isInterstitialRequested;
    public static int NoOFAdsWatched;
    public static int NoOFAdsWatchedPerLevel;
    public static int rewardSystemResetVideoCounter;
    public static int FreeDriveAdBreakVideoCounter;
    /// <summary>
    /// Starts equal to FreeDriveAdBreakInterval's 180.
    /// </summary>
    public static int FDAdBreakCurrentInterval = 180;
    public static AdFreeVideoSource adFreeVideoSource;
    public static bool isRewardFromStore;
    public static bool isWatchVideoForFreeCoins;
    public static bool isWatchVideoforFreeDriveUnlock;
    public static bool isWatchVideoForFreeDriveBreak;
    public static bool isWatchVideoForFreeFuel;
    public static bool isWatchVideoForAdFree;
    public static bool isWatchVideoForInterimDoubleCoin;
    public static bool isWatchVideoForRewardDoubleCoin;
    public static bool isWatchVideoForRewardScreen;

    #endregion

    #region Screens and navigation

    /// <summary>
    /// Navigation state lasts only for the run; none of it is saved.
    /// </summary>
    public static StorePreference _storepreference;
    public static string storeComingFrom = string.Empty;
    public static string storePreviousScene = string.Empty;
    public static string rewardsystemClickedFrom = string.Empty;
    public static bool isStoreLoaded;
    public static bool SettingsOpen;
    public static bool RewardsOpen;
    public static bool UpdatePopUp;
    public static bool isSettingsFromPause;
    public static bool isExitGamePopupActive;
    public static bool isGracePlayPopUpShown;
    public static bool isPNSURLOpened;
    public static bool clickedHomeBtn;
    public static bool clickedLevelSelectBtn;
    public static bool ChapterSelectFromFDPopup;
    public static bool GarageFromChapterSelect;
    public static bool GarageFromLevelSelect;
    public static bool GarageFromLevelEnd;
    public static bool GarageFromPause;
    public static bool GarageFromStore;
    public static bool GarageFromCarUnlock;

    #endregion

    #region Free drive

    public static int FreeDrive_Coin_Collection;
    public static int FreeDriveCoinsCollected;
    public static int starsCollected;

    public static int Random_freedrive_coin_value
    {
        // Unity's integer Random.Range leaves out its upper bound, hence the +1: with 10 and 50
        // this yields 10 to 50 inclusive.
        get { return Random.Range(Min_FreeDrive_Coin_Value, Max_FreeDrive_Coin_Value + 1); }
    }

    #endregion

    #region Cheats

    // Off in the game, as a release build has it: CheatButton's taps then change nothing.
    public static bool CheatModeEnabled;

    public static int CheatHitCount = 10;
    public static bool CheatModeON;

    #endregion

    #region Helpers

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static bool IsInternetAvailable()
    {
        // Only NotReachable counts as offline; carrier and local network reachability both count
        // as available.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void ShowNoInternetPopup()
    {
        EventManager.NoInternetEvent.Invoke(true, NoInternetText);
    }

    // Unity's vibration has one fixed length, so the milliseconds asked for are not passed on.
    public static void VibrateDevice(long milliseconds)
    {
        Handheld.Vibrate();
    }

    // The native activity indicator: Etcetera's progress dialog.
    public static void ShowActivityView()
    {
        // Shows the dialog with an empty title and a fixed please-wait message; HideActivityView
        // closes the same dialog.
        EtceteraAndroid.showProgressDialog(string.Empty, "Please wait...");
    }

    public static void HideActivityView()
    {
        EtceteraAndroid.hideProgressDialog();
    }

    public static float ApplicationVersion()
    {
        float version;
        // A failed parse leaves version at 0: 1.2 gives 1.2, while 1.2.3 fails and gives 0.
        float.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out version);
        return version;
    }

    public static GameMode GetGameMode(int mode)
    {
        // A plain cast with no range check, so an undefined number still yields a GameMode value.
        return (GameMode)mode;
    }

    public static string GetChapterName(int chapter)
    {
        // chapter indexes ChapterNames directly; when called from GetCurrentChapterName it is the
        // mode's integer value.
        return RalvenixCrossGame.ChapterNames[chapter];
    }

    public static string GetCurrentChapterName()
    {
        // The chapter name and number both come from gameMode's integer value.
        return GetChapterName((int)gameMode);
    }

    public static int GetCurrentChapterNum()
    {
        return (int)gameMode;
    }

    public static int MaxLevelsInChapter()
    {
        return NUM_LEVELS_PER_CHAPTERS;
    }

    public static int GetDefaultChapterCoins(GameMode mode)
    {
        return DefaultChapterCoins[(int)mode];
    }

    public static int GetDefaultChapterXP(GameMode mode)
    {
        return DefaultChapterXP[(int)mode];
    }

    public static void SetChapterUnlockPopupStatus(GameMode mode, int status)
    {
        // Stored under ChapterUnlockPopupStatus_ plus the mode's name; unlike the properties,
        // there is no getter here.
        PlayerPrefs.SetInt("ChapterUnlockPopupStatus_" + mode.ToString(), status);
        PlayerPrefs.Save();
    }

    // Medal times LoadDynamicData stores per mode and medal; level is 1-based.
    public static int GetMedalTime(GameMode mode, MedalType medal, int level)
    {
        // The array is stored under the mode's name followed by the medal's name. Level 1 reads
        // element 0, and a level past the array's end throws.
        return PlayerPrefsX.GetIntArray(mode.ToString() + medal.ToString())[level - 1];
    }

    public static int GetDoubleCoinAmount(int coins)
    {
        // Doubles the amount, so 150 becomes 300.
        return coins * 2;
    }

    // Analytics label for a spend: "bought" once the balance has fallen below the coins bought,
    // that is, when bought coins paid for part of it.
    public static string IsCoinsBought(int coins)
    {
        // With 1000 coins bought, a balance of 800 gives bought and a balance of 1200 gives
        // earned.
        return ScoreManager.CoinBalance < CoinsBought ? "bought" : "earned";
    }

    // The bundled car table, the same file CarColorMaterialReorder reads.
    public static string OfflineGarageJsonFileName()
    {
        return "Android/car_data_dpt_android_1_1";
    }

    public static void SetCurrentVehicleCategoryString(string carName)
    {
        // Updates CurrentCarCategory from the named car's category in the loaded car table.
        CurrentCarCategory = CarDynamicData.carDynamicData.GetCurrentCarCategory(carName).ToString();
    }

    public static int GetCurrentVehicleCategoryInt()
    {
        // Parses CurrentCarCategory back to VehicleCategory, passing Vehicle_Cat_1 as the default,
        // and returns its integer value.
        return (int)CurrentCarCategory.ToEnum(VehicleCategory.Vehicle_Cat_1);
    }

    #endregion
}
