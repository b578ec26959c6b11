/*
 * Decides what happens when the player tries to enter the chapter held in gameMode, using one
 * shared popup that it lays out in several ways. For a normal chapter, isCurrentChapterUnlocked
 * returns true when the chapter is unlocked and its config accepts the current car's category.
 * When the category does not fit, it swaps the car and reloads level select. When the chapter is
 * locked, it compares XP, then coins, against the chapter's thresholds and shows the congrats,
 * unlock-by-coins or locked layout. Free drive goes through IsFreeDriveUnlocked, where an
 * exhausted rewarded-video counter also unlocks. Each layout rebinds TryNowButton, and
 * ShowCongratsPopup is where an unlock is actually recorded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChapterUnlockPopup : MonoBehaviour
{

    private static ChapterUnlockPopup instance;
    /// <summary>
    /// Looks the object up lazily when the static is empty or its object was destroyed, because
    /// Unity's null check treats destroyed objects as false; Awake also assigns it, so the last
    /// instance to wake wins.
    /// </summary>
    public static ChapterUnlockPopup Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<ChapterUnlockPopup>();
            }
            return instance;
        }
    }

    [Header("Locked Content")]
    public string lTitle = "CHAPTER LOCKED";
    [Tooltip("Use Formatted String\n{0}: Coins\n{1}:XP")]
    public string lMessage = "Unlock this chapter with {0} coins\nor\nLevel up to XP {1}";
    public string lTrynowLabel = "BUY COINS";

    [Header("Unocked Content")]
    public string uTitle = "CHAPTER LOCKED";
    [Tooltip("Use Formatted String\n{0}: Coins\n{1}:XP")]
    public string uMessage = "Unlock this chapter with {0} coins\nor\nLevel up to XP {1}";
    public string uTrynowLabel = "UNLOCK NOW";


    [Header("Congrats Content")]
    public string cTitle = "CONGRATS";
    public string cMessage = "You have unlocked this chapter";
    public string cTrynowLabel = "DRIVE NOW";

    [Header("Vehicle Not Suitable Content")]
    public string vTitle;
    [Tooltip("Use Formatted String\n{0}:Category")]
    public string vMessage = "Oops! You cannot use this vehicle for the chapter. \nHow about you switch over to a {0}? ";
    public string vTrynowLabel = "DRIVE NOW";
    public Text Message;
    public Button LaterButton;
    public Button TryNowButton;
    public Button okButton;
    public Button WatchVideoAdButton;

    [HideInInspector]
    public GameObject PopUp;
	public GameObject openWorldImage;
    private ChapterConfig _chapterdata;

    [HideInInspector]
    public bool isFreeDrive;

    static UnityEngine.Events.UnityAction kl;

    void Awake()
    {
        // The popup root must be the first child of this object.
        PopUp = transform.GetChild(0).gameObject;
        instance = this;
        // Chapter1 is unlocked on every Awake, so it stays available without any XP or coins.
        ScoreManager.UnlockChapter(GameMode.Chapter1);
        WatchVideoAdButton.gameObject.SetActive(false);
    }

    public bool isCurrentChapterUnlocked()
    {  
        // Listeners are removed before re-adding, so repeated checks do not stack several Later
        // handlers on one click.
        LaterButton.onClick.RemoveAllListeners();
        LaterButton.onClick.AddListener(() => { Later(); });
        // The config is loaded by mode name; it drives the category checks below and supplies the
        // default vehicle used by TryCar.
        _chapterdata = Resources.Load<ChapterConfig>(RALVENIXGameConstants.gameMode.ToString());
        WatchVideoAdButton.gameObject.SetActive(isFreeDrive);
        if (isFreeDrive)
        {
            return IsFreeDriveUnlocked();
        }
        if (ScoreManager.IsChapterUnlocked(RALVENIXGameConstants.gameMode))
        {
            VehicleCategory category = CarDynamicData.carDynamicData.GetCurrentCarCategory(RALVENIXGameConstants.CurrentCar);
            if (_chapterdata.isVehicleCategory(category))
            {
                RALVENIXGameConstants.Log("Correct Category " + category);
                return true;
            }
            else
            {
                RALVENIXGameConstants.Log("Vehicle Not Suitable, changing to suitable vehicle");
                // If the config does not accept Vehicle_Cat_1, the car becomes CurrentValidCar,
                // otherwise CurrentValidBus, and level select reloads with that vehicle.
                if(!_chapterdata.isVehicleCategory(VehicleCategory.Vehicle_Cat_1)){
                    RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.CurrentValidCar;
                }else{
                    RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.CurrentValidBus;
                }
                SceneManager.LoadScene("ChapterLevelSelect");
            }

        }
        else {
            // XP is checked before coins, so enough XP unlocks for free. Example: with thresholds
            // of 500 XP and 1000 coins, a player with 600 XP and 2000 coins gets the congrats
            // layout and spends nothing.
            if (RALVENIXGameConstants.totalXPCount >= ScoreManager.ChapterUnlockXP(RALVENIXGameConstants.gameMode))
            {
                ShowCongratsPopup();
            }
            else if (ScoreManager.CoinBalance >= ScoreManager.ChapterUnlockCoins(RALVENIXGameConstants.gameMode))
            {
                ShowUnlockedPopup();
            }
            else
            {
                ShowLockedPopup();
            }
        }

        // This is reached for every chapter path except an unlocked chapter with a suitable vehicle,
        // including after the congrats popup has already unlocked it.
        return false;
    }

    public bool IsFreeDriveUnlocked()
    {
        // The video button is rebound and shown on every call; its label shows the remaining ad
        // count only while that counter is above 0.
        WatchVideoAdButton.onClick.RemoveAllListeners();
        WatchVideoAdButton.onClick.AddListener(WatchVideoFreeDriveUnlock);
        WatchVideoAdButton.gameObject.SetActive(true);
        if(RALVENIXGameConstants.FreeDriveUnlockVideoCounter>0)
            WatchVideoAdButton.GetComponentInChildren<Text>().text = string.Format("Watch {0} Ads and unlock it.", RALVENIXGameConstants.FreeDriveUnlockVideoCounter);
        if (ScoreManager.IsChapterUnlocked(RALVENIXGameConstants.gameMode))
        {
            return true;
        }
        else {
            if (RALVENIXGameConstants.totalXPCount >= ScoreManager.ChapterUnlockXP(RALVENIXGameConstants.gameMode))
            {
                WatchVideoAdButton.gameObject.SetActive(false);                
                ShowCongratsPopup();
            }
            else if (RALVENIXGameConstants.FreeDriveUnlockVideoCounter <= 0)
            {
                WatchVideoAdButton.gameObject.SetActive(false);
                GAHelper.LogEvent("Free Drive Unlocked - Watch a Video", "Tapped");
                ShowCongratsPopup();
            }
            else if (ScoreManager.CoinBalance >= ScoreManager.ChapterUnlockCoins(RALVENIXGameConstants.gameMode))
            {
                ShowUnlockedPopup();
            }
            else
            {

                ShowLockedPopup();
            }
        }
            
		return false;
	}

    void ShowLockedPopup()
    {
		// The message is formatted with {0} as the coin price and {1} as the XP threshold. Try Now
		// opens the Store additively with the coin preference, leaving this popup open underneath.
		int coins = ScoreManager.ChapterUnlockCoins(RALVENIXGameConstants.gameMode);
		int xp = ScoreManager.ChapterUnlockXP(RALVENIXGameConstants.gameMode);
        Debug.Log("Locked popup "+RALVENIXGameConstants.gameMode+" "+coins);
		Message.text = string.Format(lMessage, coins,xp);
        TryNowButton.GetComponentInChildren<Text>(true).text = lTrynowLabel;
        TryNowButton.gameObject.SetActive(true);
        LaterButton.gameObject.SetActive(true);
		okButton.gameObject.SetActive (false);
        PopUp.SetActive(true);
        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
			openWorldImage.SetActive(true);
        }
        TryNowButton.onClick.RemoveAllListeners();
        TryNowButton.onClick.AddListener(() => {
            GAHelper.LogEvent("chapter_unlock_screen_popup", RalvenixCrossGame.ChapterNames[(int)RALVENIXGameConstants.gameMode], "buy_now", 1);
            RALVENIXGameConstants._storepreference = StorePreference.COINS;
            SceneManager.LoadScene("Store", LoadSceneMode.Additive);
           
        });
     
    }

    void ShowUnlockedPopup()
    {
        int coins = ScoreManager.ChapterUnlockCoins(RALVENIXGameConstants.gameMode);
        int xp = ScoreManager.ChapterUnlockXP(RALVENIXGameConstants.gameMode);
        Message.text = string.Format(uMessage, coins,xp);
        TryNowButton.GetComponentInChildren<Text>(true).text = uTrynowLabel;
        TryNowButton.gameObject.SetActive(true);
        LaterButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(false);
        PopUp.SetActive(true);
        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
			openWorldImage.SetActive(true);
        }
        TryNowButton.onClick.RemoveAllListeners();
        // Try Now hides the popup, then UnlockNowbyCoins reopens it in the congrats layout.
        TryNowButton.onClick.AddListener(() => {
            PopUp.SetActive(false);
            UnlockNowbyCoins();
        });

    }

    void ShowCongratsPopup()
    {
        GAHelper.LogEvent("chapter_unlocked_" + RalvenixCrossGame.ChapterNames[(int)RALVENIXGameConstants.gameMode], "source_home_screen", RalvenixCrossGame.CurrentChapterLevelGA, 1);
        // The unlock is stored before the two events fire, so anything they trigger reads the
        // chapter as unlocked.
        ScoreManager.UnlockChapter(RALVENIXGameConstants.gameMode);
        ChapterLockedTrigger.chapterLockedTriggerRemoveEvent.Invoke();
        ScoreManager.LevelUnlockCheckEvent.Invoke();
        Message.text = cMessage;
        TryNowButton.GetComponentInChildren<Text>(true).text = cTrynowLabel;
        TryNowButton.gameObject.SetActive(false);
        LaterButton.gameObject.SetActive(false);
        okButton.gameObject.SetActive(true);
        // Normal chapters grant their default car as part of the unlock; free drive only hides the
        // video button.
        if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
        {
            UnlockChapterDefaultCar();
        }else
        {
            WatchVideoAdButton.gameObject.SetActive(false);
        }
        PopUp.SetActive(true);
        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
			openWorldImage.SetActive(true);
        }
        TryNowButton.onClick.RemoveAllListeners();
        TryNowButton.onClick.AddListener(() => {          
            TryCar();
            });
    }
    private void TryCar() {
        // For normal chapters, the car becomes the default prefab name from _chapterdata, which
        // UnlockChapterDefaultCar reloaded for the current mode. Free drive needs reachability and
        // starts through ChapterSelect._inst.
        if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
        {
            RALVENIXGameConstants.CurrentCar = _chapterdata.DefaultVehiclePrefab.name;
            GAHelper.LogEvent("Unlock "+RALVENIXGameConstants.GetCurrentChapterName(), "Drive Now Tapped");
            SceneManager.LoadScene("ChapterLevelSelect");
        }
        else
        {
			if(Application.internetReachability == NetworkReachability.NotReachable){
				EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
				return;
			}
            GAHelper.LogEvent("Unlock " + RALVENIXGameConstants.GetCurrentChapterName(), "Drive Now Tapped");
            ChapterSelect._inst.StartFreeModeScene(0);
        }

    }

    void ShowVehicleNotSuitablePopup()
    {
        string t = "Message";
        // BUS is offered when the chapter accepts Vehicle_Cat_1, CAR otherwise; the Try Now
        // handler applies the same split when switching the vehicle.
        if (_chapterdata.isVehicleCategory(VehicleCategory.Vehicle_Cat_1))
        {
            t = "BUS";
        }
        else
        {
            t = "CAR";
        }

        Message.text = string.Format(vMessage, t);
        TryNowButton.GetComponentInChildren<Text>(true).text = vTrynowLabel;
        PopUp.SetActive(true);
        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
			openWorldImage.SetActive(true);
        }
        TryNowButton.onClick.RemoveAllListeners();
        TryNowButton.onClick.AddListener(() => {
            if (!_chapterdata.isVehicleCategory(VehicleCategory.Vehicle_Cat_1))
            {
                RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.CurrentValidCar;
            }
            else
            {
                RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.CurrentValidBus;
            }
            SceneManager.LoadScene("ChapterLevelSelect");
        });
    }

    void Later()
    {
        // Closes the popup without unlocking anything; the chapter stays locked.
        GAHelper.LogEvent("chapter_unlock_screen_popup", RalvenixCrossGame.ChapterNames[(int)RALVENIXGameConstants.gameMode], "later", 1);
        PopUp.SetActive(false);
    }

    void UnlockNowbyCoins()
    {
        // The price is deducted without re-checking the balance, because this is reached only from
        // the layout that ShowUnlockedPopup offers when the balance covered it. Example: a price
        // of 300 against 450 coins leaves 150.
        int coins = ScoreManager.ChapterUnlockCoins(RALVENIXGameConstants.gameMode);
        ScoreManager.UpdateCoinBalance(-coins);
        string typeofcoin = RALVENIXGameConstants.IsCoinsBought(coins);
        // Chapter unlock popup status 2 is stored for this mode before the congrats layout records
        // the unlock itself.
        RALVENIXGameConstants.SetChapterUnlockPopupStatus(RALVENIXGameConstants.gameMode, 2);
        GAHelper.LogEvent("chapter_unlock_screen_popup", RalvenixCrossGame.ChapterNames[(int)RALVENIXGameConstants.gameMode], "unlock now", 1);
        GAHelper.LogEvent("coin_spent " + RalvenixCrossGame.CurrentChapterLevelGA, "unlock_chapter:"+typeofcoin, coins.ToString(), 1);
        ShowCongratsPopup();
    }

    void UnlockChapterDefaultCar()
    {
        Debug.Log("Unlock Chapter default car " + RALVENIXGameConstants.gameMode);
        // The config is reloaded here because ShowCongratsPopup can be reached from
        // IsFreeDriveUnlocked, which does not load _chapterdata itself.
        _chapterdata = Resources.Load<ChapterConfig>(RALVENIXGameConstants.gameMode.ToString());
        CarDynamicData.UnlockCar(_chapterdata.DefaultVehiclePrefab.name);

        PlayerPrefs.Save();
    }

    void WatchVideoFreeDriveUnlock()
    {
        Debug.Log("Watch video");
        // The flag is set before the ad starts, so the reward handling can tell this ad apart from
        // the free-coins video.
        RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock = true;
        RALVENIXAdHelper.ShowRewardedVideo();

    }

    public void GAFreeDriveVideoCountEvent()
    {
        // Sorts completed ads into buckets of five. Example: 10 total with 3 remaining gives 7
        // completed, bucket "6 - 10"; with 0 completed no bucket matches and the label stays "1 -
        // 5".
        int videocompleted = RALVENIXGameConstants.FreeDriveUnlockVideoCount - RALVENIXGameConstants.FreeDriveUnlockVideoCounter;
        string vidwatchcount = "1 - 5";
        for (int i = 0; i < RALVENIXGameConstants.FreeDriveUnlockVideoCount; i += 5)
        {            
            if (videocompleted > i && videocompleted <= i + 5)
            {
                vidwatchcount = (i + 1).ToString() + " - " + (i + 5).ToString();
                break;
            }
        }
    }
}
