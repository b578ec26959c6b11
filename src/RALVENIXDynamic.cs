/*
 * Loads remote game settings once per launch. A single persistent object first writes the built-in
 * chapter unlock costs. A coroutine then waits for Unity's cache system and, if the network is
 * reachable, downloads JSON from dynamicDataLink. The parsed values overwrite static values in
 * RALVENIXGameConstants, ScoreManager and the IAP packs. Each setting is applied only when its key
 * is present, so missing keys, a failed download or no connection leave the defaults in place, and
 * nothing is retried.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
public class RALVENIXDynamic : MonoBehaviour
{
    /// <summary>
    /// Static, so later copies can detect the surviving object.
    /// </summary>
    static RALVENIXDynamic instance;

    void Awake()
    {

        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {


            // A copy created by reloading the scene removes itself, so settings are fetched only
            // once.
            Destroy(gameObject);
        }
    }


    ChapterConfig _chapterdata;

    void Start()
    {
        // Defaults are written before the download starts, so values from the JSON always win when
        // they arrive.
        LoadDefaultValues();
        StartCoroutine(LoadDynamicData());
    }


    void LoadDefaultValues()
    {
        // Covers chapter indices 0 to NUM_CHAPTERS - 1; free drive is set separately below.
        for (int i = 0; i < RALVENIXGameConstants.NUM_CHAPTERS; i++)
        {
            ScoreManager.SetChapterUnlockCoins((GameMode)i, RALVENIXGameConstants.GetDefaultChapterCoins(RALVENIXGameConstants.GetGameMode(i)));
            ScoreManager.SetChapterUnlockXP((GameMode)i, RALVENIXGameConstants.GetDefaultChapterXP(RALVENIXGameConstants.GetGameMode(i)));
        }

        ScoreManager.SetChapterUnlockCoins(GameMode.FREE_DRIVE, RALVENIXGameConstants.GetDefaultChapterCoins(GameMode.FREE_DRIVE));
        ScoreManager.SetChapterUnlockXP(GameMode.FREE_DRIVE, RALVENIXGameConstants.GetDefaultChapterXP(GameMode.FREE_DRIVE));


    }
    IEnumerator LoadDynamicData()
    {


        // Yields one frame at a time until Caching.ready is true.
        while (!Caching.ready)// Wait until the cache system is ready
        {
            yield return null;
        }

        // With no connection the coroutine ends without sending a request.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW req = new WWW(RALVENIXGameConstants.dynamicDataLink);


            // Yielding the WWW resumes the coroutine once the download has finished or failed.
            yield return req;
            // An error skips parsing and is logged; the request is disposed on both paths.
            if (req.error == null)
            {
                //SimpleJSON used

                var root = JSON.Parse(req.text);
                // Unparseable text leaves every setting unchanged.
                if (root != null)
                {
                    // Settings sit under result, mostly under result.extras; SimpleJSON returns a
                    // node that compares equal to null for a missing key, so each check below
                    // leaves an absent setting as it was.
                    var result = root["result"];

                    //Interstitial timer
                    if (result["interstitial_timer"] != null)
                    {
                        RALVENIXGameConstants.InterstitialTimer = result["interstitial_timer"].AsInt;
                    }


                    var extras = result["extras"];

                    //Aplication version
                    if (extras["latest_version"] != null)
                    {
                        // Read as a float, so "1.10" and "1.1" give the same value.
                        RALVENIXGameConstants.LatestAppVersion = extras["latest_version"].AsFloat;
                    }

                    //Coin Pack
                    if (extras["coin_pack"] != null)
                    {
                        // j counts consumable packs only: with packs [non-consumable, consumable,
                        // consumable], pack_1 goes to index 1 and pack_2 to index 2. CoinValue
                        // saves the amount, so it also applies on later launches without a
                        // connection. G2WIAPHelper.instance must already exist here, since it is
                        // read without a null check.
                        int j = 1;
                        for (int i = 0; i < G2WIAPHelper.instance.Store_IAPPacks.Count; i++)
                        {
                            if (G2WIAPHelper.instance.Store_IAPPacks[i]._isConsumable)
                            {
                                G2WIAPHelper.instance.Store_IAPPacks[i].CoinValue = extras["coin_pack"]["pack_" + (j)].AsInt;
                                Debug.Log("IAP packsss - " + G2WIAPHelper.instance.Store_IAPPacks[i].IAP + " " + (extras["coin_pack"]["pack_" + (j)].AsInt));
                                j++;
                            }
                        }
                    }

                    //Reward Coins
                    if (extras["RewardVideo_coins"] != null)
                    {
                        var rewardJson = extras["RewardVideo_coins"];
                        // The array is replaced whole, so its length follows the JSON rather than
                        // the old array.
                        int[] rewardArr = new int[rewardJson.Count];
                        for (int i = 0; i < rewardJson.Count; i++)
                        {
                            rewardArr[i] = rewardJson[i].AsInt;
                            Debug.Log("Reward Coins " + rewardJson[i].AsInt);
                        }
                        RALVENIXGameConstants.RewardVideo_Coins = rewardArr;
                    }

                    //Unlock Chapter Coins
                    if (extras["unlock_chapter_coins"] != null)
                    {
                        var chapterCoinsJson = extras["unlock_chapter_coins"];
                        int[] tempCoins = new int[chapterCoinsJson.Count];
                        // JSON position i maps to GetGameMode(i); when the array is shorter than
                        // the number of chapters, the remaining chapters keep the defaults from
                        // LoadDefaultValues.
                        for (int i = 0; i < chapterCoinsJson.Count; i++)
                        {
                            tempCoins[i] = int.Parse(chapterCoinsJson[i].ToString());
                        }

                        for (int i = 0; i < chapterCoinsJson.Count; i++)
                        {
                            ScoreManager.SetChapterUnlockCoins(RALVENIXGameConstants.GetGameMode(i), tempCoins[i]);
                        }

                    }

                    //Unlock Chapter XP
                    if (extras["unlock_chapter_xp"] != null)
                    {
                        // Uses the same mapping as chapter coins: entry i goes to GetGameMode(i).
                        var chapterXPJson = extras["unlock_chapter_xp"];
                        int[] tempXP = new int[chapterXPJson.Count];
                        for (int i = 0; i < chapterXPJson.Count; i++)
                        {
                            tempXP[i] = int.Parse(chapterXPJson[i].ToString());
                        }
                        for (int i = 0; i < chapterXPJson.Count; i++)
                        {
                            ScoreManager.SetChapterUnlockXP(RALVENIXGameConstants.GetGameMode(i), tempXP[i]);
                        }
                    }


                    //Unlock Freedrive Coins
                    if (extras["unlock_free_drive_coins"] != null)
                    {
                        ScoreManager.SetChapterUnlockCoins(GameMode.FREE_DRIVE, extras["unlock_free_drive_coins"].AsInt);
                    }

                    //Unlock Freedrive XP
                    if (extras["unlock_free_drive_xp"] != null)
                    {
                        ScoreManager.SetChapterUnlockXP(GameMode.FREE_DRIVE, extras["unlock_free_drive_xp"].AsInt);
                    }


                    //DVC
                    if (result["DefaultCoins_balance"] != null)
                    {
                        // Unlike most settings, this one is read from result rather than extras.
                        RALVENIXGameConstants.DefaultCoinBalance = result["DefaultCoins_balance"].AsInt;
                    }

                    //Ingame Banner
                    if (extras["InGameBanner"] != null)
                    {
                        RALVENIXGameConstants.IsInGameBannerOn = extras["InGameBanner"].AsInt;
                    }
                    //Grace PLays
                    if (extras["grace_plays"] != null)
                    {
                        RALVENIXGameConstants.Grace_plays = extras["grace_plays"].AsInt;
                    }
                    //Interim Screen car price range
                    if (extras["interimscreencarpricerange"] != null)
                    {
                        RALVENIXGameConstants.InterimScreenCarPriceRange = extras["interimscreencarpricerange"].AsInt;
                    }
                    //Grace_message
                    if (extras["grace_message"] != null)
                    {
                        // The string cast reads the node's text value.
                        RALVENIXGameConstants.Grace_plays_message = (string)extras["grace_message"];
                    }                  
                    //global unlock retry count
                    if (extras["unlock_on_retries"] != null)
                    {
                        RALVENIXGameConstants.GlobalRetryCount = extras["unlock_on_retries"].AsInt;
                    }
                    //Freedrive Coin spawning duration
                    if (extras["free_drive_coin_spawn"] != null)
                    {
                        RALVENIXGameConstants.FreeDrive_Coin_Spawn = extras["free_drive_coin_spawn"].AsInt;
                    }
                    //Freedrive min coin value
                    if (extras["min_freedrive_coin_value"] != null)
                    {
                        RALVENIXGameConstants.Min_FreeDrive_Coin_Value = extras["min_freedrive_coin_value"].AsInt;
                    }
                    //Freedrive max coin value
                    if (extras["max_freedrive_coin_value"] != null)
                    {
                        RALVENIXGameConstants.Max_FreeDrive_Coin_Value = extras["max_freedrive_coin_value"].AsInt;
                    }
                    //Freedrive destruct time
                    if (extras["freedrive_destruct_time"] != null)
                    {
                        RALVENIXGameConstants.FreeDrive_Destruct_Time = extras["freedrive_destruct_time"].AsInt;
                    }
                    //colorslider time
                    if (extras["colorsliderunlock_coins"] != null)
                    {
                        RALVENIXGameConstants.colorsliderunlock_coins = extras["colorsliderunlock_coins"].AsInt;
                    }
                    //AssetBundle Download Car Count
                    if (extras["AssetBundleDownloadCarCount"] != null)
                    {
                        RALVENIXGameConstants.AssetBundleDownloadCarCount = extras["AssetBundleDownloadCarCount"].AsInt;
                    }
                    
                    if (extras["free_drive_unlock_video_count"] != null)
                    {
                        // The counter and the count both start at the remote value.
                        RALVENIXGameConstants.FreeDriveUnlockVideoCounter = extras["free_drive_unlock_video_count"].AsInt;
                        RALVENIXGameConstants.FreeDriveUnlockVideoCount = RALVENIXGameConstants.FreeDriveUnlockVideoCounter;
                    }
                    
                    //Reward Interval
                    if (extras["reward_interval"] != null)
                    {
                        RALVENIXGameConstants.RewardInterval = extras["reward_interval"].AsFloat;
                    }

                    //XP Bonus Multiplier
                    if (extras["xp_upgrade_multiplier"] != null)
                    {
                        RALVENIXGameConstants.XPBonusMultiplier = extras["xp_upgrade_multiplier"].AsFloat;
                    }
                    
                    //Pause Interstitial
                    if (extras["pause_interstitial_timer"] != null)
                    {
                        RALVENIXGameConstants.Pause_Interstitial_Timer = extras["pause_interstitial_timer"].AsInt;
                    }

                    //FreeDrive Interstitial
                    if (extras["freedrive_adbreak_interval"] != null)
                    {
                        RALVENIXGameConstants.FreeDriveAdBreakInterval = extras["freedrive_adbreak_interval"].AsInt;
                    }
                    
                    //FreeDrive Extended Interstitial
                    if (extras["freedrive_adbreak_interval_extended"] != null)
                    {
                        RALVENIXGameConstants.FDAdBreakIntervalExtended = extras["freedrive_adbreak_interval_extended"].AsInt;
                    }
                    //StorePosition

                    if (extras["store_order"] != null)
                    {
                        // Entry i is saved under the i-th key name in originalStoreIAPOrder, so
                        // the JSON order must match that list.
                        for (int i = 0; i < extras["store_order"].Count; i++)
                        {
                            PlayerPrefs.SetInt(RALVENIXGameConstants.originalStoreIAPOrder[i], extras["store_order"][i].AsInt);
                        }
                    }

                    if (extras["fuel_coin_value"] != null)
                    {
                        RALVENIXGameConstants.FuelRefillCoins = extras["fuel_coin_value"].AsInt;                        
                    }
                    if (extras["fuel_refill_amount"] != null)
                    {
                        RALVENIXGameConstants.FuelRefillAmount = extras["fuel_refill_amount"].AsInt;
                    }
                    
                    if (extras["fuel_reward_gold"] != null)
                    {
                        RALVENIXGameConstants.FuelRewardGold = extras["fuel_reward_gold"].AsInt;                        
                    }
                    
                    if (extras["fuel_reward_silver"] != null)
                    {
                        RALVENIXGameConstants.FuelRewardSilver = extras["fuel_reward_silver"].AsInt;                        
                    }
                    
                    if (extras["fuel_reward_bronze"] != null)
                    {
                        RALVENIXGameConstants.FuelRewardBronze = extras["fuel_reward_bronze"].AsInt;                        
                    }
                    
                    var popCars = extras["popular_cars"];
                    if (popCars!=null)
                    {
                        // The loop length comes from PopularCars, so entries in the JSON beyond
                        // that length are ignored.
                        for (int i = 0; i < RALVENIXGameConstants.PopularCars.Length; i++)
                        {
                            RALVENIXGameConstants.PopularCars[i] = popCars[i];
                        }
                    }

                    var innerscreenupsell = extras["interim_screen_upsell_order"];
                    for (int i = 0; i < RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrder.Length; i++)
                    {

                        // Missing entries keep their current value.
                        if (innerscreenupsell[i] != null)
                        {
                            RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrder[i] = (string)innerscreenupsell[i];
                        }
                    }
                    // Arrays are references, so both names now point to one array, and a later
                    // change made through either name shows through the other.
                    RALVENIXGameConstants.InterimAnalyticsUpsellOrder =
                        RALVENIXGameConstants.InterimScreenAnalyticsUpsellOrder;

                    var rewards = extras["rewards"];
                    for (int i = 0; i < RALVENIXGameConstants.Rewards.Length; i++)
                    {

                        // The loop length is fixed by Rewards; each slot takes the JSON integer at
                        // the same index.
                        if (rewards != null)
                        {
                            RALVENIXGameConstants.Rewards[i] = (int)rewards[i];
                        }
                    }
                 
                }
            }
            else
            {
                RALVENIXGameConstants.Log("Error in dynamic JSON");
            }
            // Frees the download's resources after success or error alike.
            req.Dispose();


        }

    }

}
