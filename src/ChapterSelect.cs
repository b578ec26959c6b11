/*
 * Runs the chapter selection screen. Start may show an update prompt, then schedules a
 * short-delayed jump of the pagination to either the remembered chapter page or the first page. It
 * also picks a default car when none is stored, unloads a leftover Pause scene, and subscribes to
 * the rewarded-video coin event, which OnDisable removes again. SelectChapter handles page
 * changes: it writes the chosen mode into the shared RALVENIXGameConstants state and into the
 * static currentChapterToShow, which SetProperPage reads the next time the screen opens.
 * OpenFreeDrive and StartFreeModeScene lead into free drive by loading a Loading scene additively,
 * waiting briefly, then swapping in the city scenes plus one of four spawn variants.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using System.IO;
using Prime31;
using UnityEngine.UI;

public class ChapterSelect : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake is kept here; ChapterUnlockPopup.TryCar reaches free drive
    /// through it, so a ChapterSelect must be alive when that popup is used.
    /// </summary>
    public static ChapterSelect _inst = null;
    public Image backgroundImage;
    public GameObject updateGamePopup;
    public GameObject garageBtn;
    public Sprite[] medalSprites;
    /// <summary>
    /// Static, so the last page chosen in SelectChapter survives scene reloads and is what
    /// SetProperPage returns to when the screen is re-entered through the level-select path.
    /// </summary>
    public static int currentChapterToShow;
    public GameObject freeCoinsReceivedPopup;
    public Text freeCoinsAmount;
    /// <summary>
    /// currChap and prevChap suppress repeated select_chapter events; prevChap starts at -1 so the
    /// first SelectChapter call with any page of 0 or more counts as a change.
    /// </summary>
    private int currChap;
    private int prevChap = -1;

    void Awake()
    {
        if (_inst == null)
        {
            _inst = this;
        }
    }

    void Start()
    {
        ShowUpdatePopup ();
        // Both branches defer the pagination calls by 0.02 s, so they run in a later frame, after
        // the Start methods of this scene's objects have run.
        if (RALVENIXGameConstants.clickedLevelSelectBtn) {
            Invoke("SetProperPage", 0.02f);
        } else {
            Invoke("SetHomePage", 0.02f);
        }

        ScoreManager.LevelUnlockCheckEvent.Invoke();
		
        RALVENIXGameConstants.Log("Current page " + RALVENIXGameConstants.gameMode + " " + RALVENIXGameConstants.GetCurrentChapterNum()); 
        string currentcar = RALVENIXGameConstants.CurrentlyChosenCharacter;
        // With no stored CurrentCar key, the garage entry whose _CarNumbInGarage is 1 becomes the
        // current car; if several match the last one wins, and if none match CurrentCar is left as
        // it was.
        if (!PlayerPrefs.HasKey ("CurrentCar")) {
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
                if (CarDynamicData.carDynamicData.DynamicCars [i]._CarNumbInGarage == 1) {
                    RALVENIXGameConstants.CurrentCar = CarDynamicData.carDynamicData.DynamicCars [i]._CarName;
                }
            }
            PlayerPrefs.Save();
            RALVENIXGameConstants.Last_Current_Index = 0;
        }
		string permissionBandGPS = "android.permission.ACCESS_COARSE_LOCATION";
		// A Pause scene still loaded additively is unloaded here; the time scale is then forced to
		// 1 whether or not Pause was found, so the menu does not start with time stopped.
		if(GetLoadedSceneByName("Pause"))
		{
			SceneManager.UnloadSceneAsync("Pause");
			Time.timeScale=1;
		}
		Time.timeScale=1;

        // The flag is cleared before OpenFreeDrive so it acts once; OpenFreeDrive may start
        // loading free drive immediately or show the unlock popup instead.
        if(RALVENIXGameConstants.ChapterSelectFromFDPopup)
		{
			RALVENIXGameConstants.ChapterSelectFromFDPopup=false;
            OpenFreeDrive();
		}
        // Paired with the RemoveListener in OnDisable, so a disabled or destroyed screen no longer
        // receives the reward callback.
        RALVENIXAdHelper.watchVideoFreeCoinsEvent.AddListener(RewardVideoFreeCoins);
        // Both navigation flags are consumed here, after the page choice above has already read
        // clickedLevelSelectBtn.
        RALVENIXGameConstants.clickedHomeBtn = false;
        RALVENIXGameConstants.clickedLevelSelectBtn = false;
    }

    private void OnDisable()
    {
        RALVENIXAdHelper.watchVideoFreeCoinsEvent.RemoveListener(RewardVideoFreeCoins);
    }
		
    private void SetProperPage()
    {
        // Toggle graphics follow the current chapter number while the visible page comes from
        // currentChapterToShow; SetHomePage differs only by going to page 0.
        Debug.Log("Pagination - SetProperPage " + currentChapterToShow + " " + RALVENIXGameConstants.GetCurrentChapterNum());
        UnityEngine.UI.Extensions.PaginationManager.instance.GetToggleButtons();
        UnityEngine.UI.Extensions.PaginationManager.instance.SetToggleGraphics(RALVENIXGameConstants.GetCurrentChapterNum());
        UnityEngine.UI.Extensions.PaginationManager.instance.GoToScreen(currentChapterToShow);
        ContentScroll2.contentScrollEvent.Invoke();
    }

    private void SetHomePage()
    {
        Debug.Log("Pagination - SetProperPage " + currentChapterToShow + " " + RALVENIXGameConstants.GetCurrentChapterNum());
        UnityEngine.UI.Extensions.PaginationManager.instance.GetToggleButtons();
        UnityEngine.UI.Extensions.PaginationManager.instance.SetToggleGraphics(RALVENIXGameConstants.GetCurrentChapterNum());
        UnityEngine.UI.Extensions.PaginationManager.instance.GoToScreen(0);
        ContentScroll2.contentScrollEvent.Invoke();
    }

    public void LoadAlsoPlayImages() {
        DynamicAlsoPlay.instance.FetchPromos();

    }

    /// <summary>
    /// Scans every currently loaded scene by name and returns false when none match, including when
    /// only one unrelated scene is loaded.
    /// </summary>
    public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++) { if (SceneManager.GetSceneAt(i).name == name) { return true; } } return false;
	}

    /// <summary>
    /// The pivot is normalised, so the sprite's origin falls at the texture centre. A missing
    /// resource makes tex null and this throws.
    /// </summary>
    private Sprite GetSpriteFromResources(string name)
    {
        Texture2D tex = Resources.Load<Texture2D>(name);
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f), 100f);
        return sprite;
    }

    /// <summary>
    /// page is both the page index and, when it matches a GameMode value, the selected mode. A page
    /// with no matching mode leaves gameMode unchanged but hides the background and garage button.
    /// </summary>
    public void SelectChapter(int page)
    {
        bool found = false;
        // Example: a defined page 2 makes gameMode (GameMode)2; an undefined page keeps whatever
        // mode was set before, while currentChapterToShow still becomes that page.
        if (System.Enum.IsDefined(typeof(GameMode), page))
        {
            RALVENIXGameConstants.gameMode = (GameMode)page;
            found = true;
        }else{
            found = false;
        }
		ScoreManager.LevelUnlockCheckEvent.Invoke();
        RALVENIXGameConstants.Log("Game Mode " + found);
        currentChapterToShow = page;
        // The config is loaded by the current mode name even when page was not a valid mode, so it
        // may belong to the previously selected chapter.
        ChapterConfig data =  Resources.Load<ChapterConfig>( RALVENIXGameConstants.gameMode.ToString());
         
        // data is dereferenced only on this branch, so a missing config for an invalid or
        // free-drive page does not fail here.
        if(found && RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
        {
            backgroundImage.enabled = true;
            backgroundImage.sprite = data.defaultVehicleSprite;
        }else
        {
            backgroundImage.enabled = false;
        }      
        // A PlayerPrefs flag keyed by the page number makes the ftue event fire once per chapter
        // across sessions; ChapterNames is indexed by page, so it needs an entry for every defined
        // mode value.
        if (System.Enum.IsDefined(typeof(GameMode), page) && !PlayerPrefsX.GetBool("ftue_chapter_name" + page, false)) {
            GAHelper.LogEvent("ftue_chapter_name", "chapter_name", RalvenixCrossGame.ChapterNames[page], 1);
            PlayerPrefsX.SetBool("ftue_chapter_name" + page, true);
        }
        currChap = page;
        // Example: selecting pages 1, 1, 2 logs select_chapter for 1 and 2 only; the unlock status
        // is read for the mode just set.
        if (currChap != prevChap) {
            prevChap = currChap;
            if (System.Enum.IsDefined(typeof(GameMode), page)) {
                string status = ScoreManager.IsChapterUnlocked(RALVENIXGameConstants.gameMode) ? "unlocked" : "locked";
                GAHelper.LogEvent("select_chapter", RalvenixCrossGame.ChapterNames[page], status, 1);
            }
        }
		// The garage button is hidden for free drive and for pages that are not a mode.
		if(RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE || !found)
		{
			garageBtn.SetActive(false);
		} else {
			garageBtn.SetActive(true);
		}
    }

    public void OpenFreeDrive()
    {
		// With no network nothing changes, not even gameMode; otherwise gameMode is set before
		// IsFreeDriveUnlocked, which reads it for the unlock checks and may show a popup instead
		// of starting.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return;
		}

        RALVENIXGameConstants.gameMode = GameMode.FREE_DRIVE;
        if( ChapterUnlockPopup.Instance.IsFreeDriveUnlocked())
        {       
			StartFreeModeScene(0);
			GAHelper.LogEvent("Select " + RALVENIXGameConstants.GetCurrentChapterName(), "Unlocked");
		}else{
			GAHelper.LogEvent("Select " + RALVENIXGameConstants.GetCurrentChapterName(), "Locked");
        }
	}

    public void StartFreeModeScene(int mode)
    {   
		// The Loading scene is added on top first so it is visible while the coroutine waits; the
		// coroutine is started by its name string, so renaming StartSceneCo requires changing this
		// string too.
		SceneManager.LoadScene("Loading", LoadSceneMode.Additive);  
        StartCoroutine("StartSceneCo", mode);   
    }

    private IEnumerator StartSceneCo(FreeDriveModes mode)
    {
		yield return new WaitForSeconds(0.1f);
        RALVENIXGameConstants.gameMode = GameMode.FREE_DRIVE;
        RALVENIXGameConstants.freeDrive_mode = mode;

        // The single-mode load of City1 replaces every loaded scene, including this screen and
        // Loading, before City2 and a spawn scene are added on top.
        SceneManager.LoadScene("City1_"+ mode.ToString());
        SceneManager.LoadScene("City2_"+ mode.ToString(),LoadSceneMode.Additive);   
		int spawnPoints = PlayerPrefs.GetInt("spawnPoints",0);

        // The spawn suffix cycles 1 to 4: a stored count of 0 gives S1, 3 gives S4, 5 gives
        // Mathf.Repeat(5, 4) = 1, so S2; the count is then incremented and stored.
        SceneManager.LoadScene("FreeDrive_"+ mode.ToString()+ "_S" + ((int)Mathf.Repeat(spawnPoints, 4f)+1).ToString(),LoadSceneMode.Additive);   
        PlayerPrefs.SetInt("spawnPoints",++spawnPoints);

        GAHelper.LogEvent("Funnel Start Free Drive", "Tapped");
	}

	public void OpenStore()
	{
		Debug.Log("Open Store - chapter select");
        // Only sets the store preference to cars; no scene is loaded here.
        RALVENIXGameConstants._storepreference = StorePreference.CAR;
    }

    public void OpenProfile()
    {
        GAHelper.LogEvent("My Profile", "Tapped");
    }

	public void OpenSettings()
	{
        GAHelper.LogEvent("screen_button_tap", "settings", "home", 1);
		SceneManager.LoadScene("Settings", LoadSceneMode.Additive);  
    }

	public void BacktoIntro()
	{
		SceneManager.LoadScene("Intro");
	}

	public void StoreLocked()
	{
		OpenStore ();
	}

    public void LaterCongrats()
    {
        
    }

    public void DriveNowCongrats()
    {
        print("added loading scene");
    }

    //1st icon
    public void promoClick1() {
        // Each promo button opens the URL stored in PlayerPrefs under its own numbered key,
        // falling back to a built-in store link; with no reachability a native alert is shown
        // instead.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_1", "https://play.google.com/store/apps/details?id=com.ralnovan.drivingacademy&referrer=utm_source%3Dalso_play%26utm_campaign%3DDA_in_SSD"));

        }
        else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    //2nd icon
    public void promoClick2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_2", "https://play.google.com/store/apps/details?id=com.ralnovan.highschooldt&referrer=utm_source%3Dalso_play%26utm_campaign%3DHSDT_in_SSD"));

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    //3rd icon
    public void promoClick3()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_3", "https://play.google.com/store/apps/details?id=com.ralnovan.drivingpresidenttrump&referrer=utm_source%3Dalso_play%26utm_campaign%3DDPT_in_SSD"));

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    //4th icon
    public void promoClick4()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_4", "https://play.google.com/store/apps/details?id=com.ralnovan.parkingfrenzy&referrer=utm_source%3Dalso_play%26utm_campaign%3DPF_in_SSD"));

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    //5th Icon
    public void promoClick5()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_5", "https://play.google.com/store/apps/details?id=com.ralnovan.conceptcars&referrer=utm_source%3Dalso_play%26utm_campaign%3DCC_in_SSD"));

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
    //6th icon
    public void promoClick6()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(PlayerPrefs.GetString("also_play_click_url_6", "https://play.google.com/store/apps/details?id=com.ralnovan.extremestuntcarracing&referrer=utm_source%3Dalso_play%26utm_campaign%3Descr_in_SSD"));

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
public void UpdateNow()
	{
		// With no internet the no-internet event fires and the popup stays open with UpdatePopUp
		// unchanged.
		if(!RALVENIXGameConstants.IsInternetAvailable()){
			EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
			return;
		}
		Application.OpenURL("market://details?id=com.ralnovan.ultimatebusdriver");
		RALVENIXGameConstants.UpdatePopUp = false;
		updateGamePopup.SetActive (false);
	}

	public void ShowUpdatePopup()
	{
		// Shown only while the installed version is below the latest and the shown count is under
		// 3. Example: a count of 2 shows the popup and raises the count to 3, so later checks skip
		// it.
		if (RALVENIXGameConstants.ApplicationVersion () < RALVENIXGameConstants.LatestAppVersion && RALVENIXGameConstants.TimesUpdatePopupShown  < 3 ) {
			updateGamePopup.SetActive (true);
			RALVENIXGameConstants.UpdatePopUp = true;
			RALVENIXGameConstants.TimesUpdatePopupShown++;
		}
	}
	
	public void UpdateLater(bool logevent = true)
	{
		// Only hides the popup and clears UpdatePopUp; TimesUpdatePopupShown is left as it is.
		RALVENIXGameConstants.UpdatePopUp = false;
		updateGamePopup.SetActive (false);
	}

	public void OpenAchievements()
	{
		GameServicesHelper.ShowAchievementsUI ();
	}


    public void WatchVideoFreeCoins()
    {
		if(!RALVENIXGameConstants.IsInternetAvailable()){
			EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
			return;
		}
		// The flag is set before the ad starts; the coin grant happens in RewardVideoFreeCoins
		// when watchVideoFreeCoinsEvent fires.
		RALVENIXGameConstants.isWatchVideoForFreeCoins = true;
		RALVENIXAdHelper.ShowRewardedVideo();
    }
    private void RewardVideoFreeCoins()
    {
        freeCoinsReceivedPopup.SetActive(true);
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // be picked; for example, {50, 100, 200} gives each amount with equal chance.
        int coins = RALVENIXGameConstants.RewardVideo_Coins[UnityEngine.Random.Range(0, RALVENIXGameConstants.RewardVideo_Coins.Length)];
        freeCoinsAmount.text = string.Format("You received {0} coins!", coins);
        ScoreManager.UpdateCoinBalance(coins);
        GAHelper.LogEvent("homescreen_reward_video", RalvenixCrossGame.CurrentChapterLevelGA, coins.ToString(), 1);
    }
}
