/*
 * Runs the level-complete screen that appears after a won level. Start resets the per-screen coin
 * totals and shows the medal caption and coin total. It then fills a left slot with a
 * chapter-unlock offer, or else the next entry of a rotating upsell order, or else a default coin
 * pack. It fills a right slot with a free gift, a double-coins video or an ad-free video, in
 * rotation. Static counters and RALVENIXGameConstants fields carry both rotations between visits.
 * Button handlers buy cars, unlock chapters, refill fuel or change scenes, and rewarded-video
 * results arrive through listeners added in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Prime31;
using UnityEngine.SceneManagement;
using System;
using Ralnovan.AdmobUnity;

public class InterimScreen : MonoBehaviour
{
	[Header ("Gameobjects")]
	public List<IAPComboPromo> comboPromoPopups;
	public GameObject individualCarPromo;
	int priceRange;
	int randomCarAvailableNum;
	bool carAvailableWithinRange;
	/// <summary>
	/// Start appends one flag per car index, copied from
	/// RALVENIXGameConstants.isCarUnlockPopUpShown, for every index below both 141 and that array's
	/// length.
	/// </summary>
	public List<bool> _CarPopUpshown = new List<bool>(141);
	/// <summary>
	/// Combo name chosen from an IAP entry of the upsell order; ShowStorePopups matches it against
	/// IAPComboPromo.storeComboName, ignoring case.
	/// </summary>
	string storeComboName = string.Empty;
	/// <summary>
	/// Car named by a CAR upsell entry. IndividualCarPurchase looks the car up by this name, so it
	/// only holds a value after that popup was chosen in Start.
	/// </summary>
	string IAPCarName = string.Empty;
	/// <summary>
	/// Upper bound for the loops in Start that copy the popup-shown flags.
	/// </summary>
	int totalCarsInResources = 141;
	public static bool comingFromInterimScreenPopup;
	public static InterimScreen instance;
	/// <summary>
	/// Chapter picked by ShouldShowChapterUnlockPopup. UnlockChapter and ChapterUnlockedDriveNow
	/// both act on it, so they depend on that popup having been chosen first; until then it holds
	/// the enum's default value.
	/// </summary>
	GameMode ChapterModeToUnlock;	
	public static bool GarageFromInterimScreen;
	public Transform carSpawnPoint;
	public GameObject carCamera;
	public GameObject mainCamera;
	public GameObject chapterUnlockedPopup;
	public GameObject rateUsPanel;

	[Header ("Reward")]
	public GameObject FreeGiftPopup;
	public GameObject FreeGiftCollectedText;
	public GameObject FreeGiftCollectButton;

	[Header ("Double Coin")]
	public GameObject DoubleCoinPopUp;
	public GameObject DoubleCoinCollectedText;
	public GameObject DoubleCoinCollectButton;
	public Text EarnedCoinsCaptionText;
	public Image doubleCoinCharacter;
	public Sprite[] doubleCoinCharSprites;
	/// <summary>
	/// Static, so the character index survives scene reloads and steps 0, 1, 2, 0 across visits;
	/// doubleCoinCharSprites needs at least three entries.
	/// </summary>
	static int doubleCoinCharCount = 0;

	[Header ("Ad Free")]
	public GameObject adFreePopup;
	public GameObject adFreeText;
	public GameObject adFreewatchVideoBtn;
	public GameObject adFreeCollectedText;
	public Text AdFreeText;

	[Separator]
	public GameObject ReplayButton;

	public GameObject unlockChapterBtn;
	public GameObject unlockedChapterDriveBtn;

	[Header ("Vehicle Upsell")]
	public Image individualCarPromoImage;
	public Text individualBusBuyBtnText;
	public Text busDescription;
	public Button individualBusBuyBtn;
	[Header ("Chapter Unlock")]
	public Image chapterUnlockPopupIcon;
	public Text chapterUnlockedInfoText;

	[Header ("Level Rewards")]
	public Text captionText;
	public Text CoinsEarnedText;
	public Text fuelRewardText;
	public GameObject fuelRewardIcon;
	/// <summary>
	/// Counts visits in a row on which the upsell order produced no left-hand popup; it is static
	/// so the count carries over between scene loads.
	/// </summary>
	static int nothingToShowCounter;

	[Header ("Fuel")]
	public GameObject fuelRefillPanel;
	public BarPanel carFuel;
	public Text fuelCoinText;
	public Image fuelAddImage;
	public Button fuelAddButton;
	public Color fuelAddDisableColor;
	public Color fuelAddEnableColor;
	public Button fuelRefillCoinsBtn;

	void Awake ()
	{
		// Other scripts reach the live screen through this static reference; each new load
		// overwrites it.
		instance = this;
	}

	void OnEnable ()
	{
		// Each listener added here has a matching removal in OnDisable, so a disabled or destroyed
		// screen gets no further video-reward or fuel callbacks.
		RALVENIXAdHelper.watchVideoAdFreeRewardEvent.AddListener (AdFreeReward);
		RALVENIXAdHelper.watchVideoFreeFuelEvent.AddListener (AwardFreeFuel);
		G2WIAPHelper.unlimitedFuelUpdateEvent.AddListener (UpdateFuel);
	}

	void OnDisable ()
	{
		RALVENIXAdHelper.watchVideoAdFreeRewardEvent.RemoveListener (AdFreeReward);
		RALVENIXAdHelper.watchVideoFreeFuelEvent.RemoveListener (AwardFreeFuel);
		G2WIAPHelper.unlimitedFuelUpdateEvent.RemoveListener (UpdateFuel);
	}

	// Use this for initialization
	void Start ()
	{
		// The double-coin and reward-system totals are cleared on every visit so earlier values
		// don't carry into this level's results.
		RALVENIXGameConstants.interimDoubleCoinsEarned = 0;
		RALVENIXGameConstants.rewardSystemCoinsEarned = 0;
		//Showing the Fuel Reward
		int fuelreward = 2;
		if (RALVENIXGameConstants.currentStarCount == 3) {
			fuelreward = RALVENIXGameConstants.FuelRewardGold;
		} else if (RALVENIXGameConstants.currentStarCount == 2) {
			fuelreward = RALVENIXGameConstants.FuelRewardSilver;
		} else if (RALVENIXGameConstants.currentStarCount == 1) {
			fuelreward = RALVENIXGameConstants.FuelRewardBronze;
		}

		// With unlimited fuel the reward text and icon are hidden, since a fuel amount means
		// nothing to that player.
		if (CarDynamicData.IsUnlimitedFuel) {
			fuelRewardText.transform.gameObject.SetActive (false);
			fuelRewardIcon.SetActive (false);
		} else {
			fuelRewardText.transform.gameObject.SetActive (true);
			fuelRewardIcon.SetActive (true);
			fuelRewardText.text = fuelreward.ToString ();
		}

		SetStars_Coins ();

		// Picks the character sprite from the static index and then advances it. For example,
		// index 2 shows the third sprite and then wraps back to 0.
		doubleCoinCharacter.sprite = doubleCoinCharSprites [doubleCoinCharCount];
		doubleCoinCharCount++;
		if (doubleCoinCharCount > 2) {
			doubleCoinCharCount = 0;
		}
	
		// The {0:0} format rounds the minute value to a whole number for display.
		AdFreeText.text = string.Format ("GO AD FREE FOR {0:0} MINS!", RALVENIXGameConstants.Pause_Interstital_Timer_Minutes);
	
		priceRange = RALVENIXGameConstants.InterimScreenCarPriceRange;

		// When the combo is purchased, every flag in range is first set to true in the shared
		// array and then copied. Otherwise the existing flags are copied unchanged.
		if (!RALVENIXGameConstants.ComboPurchased) {
			for (int i = 0; i < totalCarsInResources; i++) {
				if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length) {
					_CarPopUpshown.Add (RALVENIXGameConstants.isCarUnlockPopUpShown [i]);
				}
			}
		} else {
			for (int i = 0; i < totalCarsInResources; i++) {
				if (i < RALVENIXGameConstants.isCarUnlockPopUpShown.Length) {
					RALVENIXGameConstants.isCarUnlockPopUpShown [i] = true;
					_CarPopUpshown.Add (RALVENIXGameConstants.isCarUnlockPopUpShown [i]);
				}
			}
		}

		// All combo popups start hidden, so the left-slot logic can turn on exactly one of them.
		for (int i = 0; i < comboPromoPopups.Count; i++) {
			comboPromoPopups [i].PopUp.SetActive (false);
		}

		// Left slot first, then right slot; each one activates at most one popup and advances its
		// own rotation counter.
		InterimLeftPanelPopUps ();
		InterimRightPanelPopUps ();

		// ShouldShowRateUsPopup advances a win counter on every call, so it runs once per visit
		// even when the panel stays hidden.
		if (ShouldShowRateUsPopup()) {
			ShowingRateUsPopup ();
		}

		GAHelper.LogEvent ("Interim Screen-" + RALVENIXGameConstants.GetCurrentChapterName () + ":" + RALVENIXGameConstants.currentLevelNumber.ToString (), "Tapped");

		// The earned-coin animation is held back while the rate-us or XP panel is open.
		// RateUsPopupLater, RateGame and CloseNoInternetPopUp start it once the rate-us panel
		// closes.
		if (!rateUsPanel.activeInHierarchy && !InterimScreenXPManager._inst.XPPanel.activeInHierarchy) {
			//Start The Coin Application
			CoinFlow.instance.StartEarnedCoinAnimation (RALVENIXGameConstants.totallevelCoinsEarned);
		}

		// A next level number of 0 is treated as the end of the chapter, and achievements are
		// unlocked only for the chapters listed below.
		if (RALVENIXGameConstants.nextLevelNumber == 0) {
			if (RALVENIXGameConstants.gameMode == GameMode.Chapter1) {
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_OwnedTheCity);
			} else if (RALVENIXGameConstants.gameMode == GameMode.Chapter3) {
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_ProfessionalBusDriver);
			} else if (RALVENIXGameConstants.gameMode == GameMode.Chapter4) {
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_KidsFavorite);
			} else if (RALVENIXGameConstants.gameMode == GameMode.Chapter6) {
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_CelebrityDriver);
			} else if (RALVENIXGameConstants.gameMode == GameMode.Chapter8) {
				GameServicesHelper.UnlockAchievements (RALVENIXGameConstants.ACH_MrDependable);
			}
		}
	
		UpdateFuel ();
		
		fuelCoinText.text = RALVENIXGameConstants.FuelRefillCoins.ToString ();

		// The PlayerPrefsX flag makes this first-level event log only once per install.
		if (RALVENIXGameConstants.currentLevelNumber == 1 && PlayerPrefsX.GetBool ("ftue_end_level_1", false) == false) {
			GAHelper.LogEvent ("ftue_end_level_1", "tap", "tap", 1);
			PlayerPrefsX.SetBool ("ftue_end_level_1", true);
		}

		GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "closing_coin_balance", ScoreManager.CoinBalance.ToString ());
		// Level duration in seconds, taken from the GameManager start and end timestamps.
		double totalTime = (GameManager.levelOverTime - GameManager.levelStartTime).TotalSeconds;
		GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "level_time", totalTime.ToString ());

		// Restores the camera position saved in tempCamPosition for use after this screen.
		GameConstants.camPosition = GameConstants.tempCamPosition;
	}

	/// <summary>
	/// Static rotation state for the right-hand slot: 1 means free gift, 2 means double coins and 3
	/// means ad free.
	/// </summary>
	static int rightHandPopupCounter = 1;

	/// <summary>
	/// Shows one right-hand popup and advances the rotation. At 1, if no reward is available, the
	/// counter moves to 2 and the double-coin popup shows on the same call. At 2, owning
	/// Store_IAPPacks 0 or 2 sends the counter back to 1, so the ad-free popup at 3 is passed over.
	/// </summary>
	void InterimRightPanelPopUps ()
	{
		Debug.Log ("Right hand counter " + rightHandPopupCounter);
		if (rightHandPopupCounter == 1) {
			if (RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo) {
				FreeGiftPopup.SetActive (true);
				rightHandPopupCounter++;
				GAHelper.LogEvent ("interim_screen_upsell_popup_right_shown", "free_gift_reward", RalvenixCrossGame.CurrentChapterLevelGA);
				return;
			} else {
				rightHandPopupCounter++;
			}
		} 

		if (rightHandPopupCounter == 2) {
			DoubleCoinPopUp.SetActive (true);
			rightHandPopupCounter++;
			GAHelper.LogEvent ("interim_screen_upsell_popup_right_shown", "double_coins_video", RalvenixCrossGame.CurrentChapterLevelGA);

			if (G2WIAPHelper.instance.Store_IAPPacks [0].IsPurchased || G2WIAPHelper.instance.Store_IAPPacks [2].IsPurchased) {
				rightHandPopupCounter = 1;
			}

		} else if (rightHandPopupCounter == 3) {
			adFreePopup.SetActive (true);
			rightHandPopupCounter = 1;
			GAHelper.LogEvent ("interim_screen_upsell_popup_right_shown", "ad_free_video", RalvenixCrossGame.CurrentChapterLevelGA);
		}
	}

	/// <summary>
	/// A chapter-unlock offer takes the left slot whenever one qualifies; only otherwise does the
	/// upsell order get a turn.
	/// </summary>
	void InterimLeftPanelPopUps ()
	{
		if (ShouldShowChapterUnlockPopup ()) {
			RALVENIXGameConstants.Log ("Chapter Unlock true");
			return;
		}

		ShowAnalyticsUpsellPopupOrder ();
	}

	/// <summary>
	/// Fires on every fifth call. For example, a counter of 4 becomes 5, is reset to 0, and the
	/// call returns true; the next four calls return false.
	/// </summary>
	bool ShouldShowRateUsPopup ()
	{
		RALVENIXGameConstants.RateUsGameWinCounter++;
		if (RALVENIXGameConstants.RateUsGameWinCounter >= 5) {
			RALVENIXGameConstants.RateUsGameWinCounter = 0;
			return true;
		} else {
			return false;
		}

	}

	/// <summary>
	/// Acts only on days 1 to 3 since install, cast to int. On each of those days the panel opens
	/// at most once, and only when that day's three-star count is at least 5 and the game has not
	/// been rated. The return value tells whether the day fell in that range, not whether the panel
	/// opened; Start reads rateUsPanel.activeInHierarchy instead.
	/// </summary>
	bool ShowingRateUsPopup ()
	{
		if (DateMaster.instance == null) {
			return false;
		}
	
		RALVENIXGameConstants.Log ("RATE: ReturnDays " + DateMaster.instance.returnDays ());
		RALVENIXGameConstants.Log ("RATE: RALVENIXGameConstants.RateUs_CountDay_1::::" + RALVENIXGameConstants.RateUs_3_StarCountDay_1);
		RALVENIXGameConstants.Log ("RATE: RALVENIXGameConstants.RALVENIXGameConstants.RateUs_PopupShownDay_1::::" + RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1);

		switch ((int)DateMaster.instance.returnDays ()) {
		case 1:
			if (RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 5 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 == false && RALVENIXGameConstants.RateUsDone == false) {
				rateUsPanel.SetActive (true);
				GAHelper.LogEvent ("Rate Us - PopUp", "Tapped");
				RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;
			}
			return true;
		case 2:
			if (RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 5 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 == false && RALVENIXGameConstants.RateUsDone == false) {
				rateUsPanel.SetActive (true);
				GAHelper.LogEvent ("Rate Us - PopUp", "Tapped");
				RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;
			}
			return true;

		case 3:
			if (RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 5 && RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 == false && RALVENIXGameConstants.RateUsDone == false) {
				rateUsPanel.SetActive (true);
				GAHelper.LogEvent ("Rate Us - PopUp", "Tapped");
				RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Closing the panel also starts the coin animation that Start held back while it was open.
	/// </summary>
	public void RateUsPopupLater ()
	{
		rateUsPanel.SetActive (false);
		GAHelper.LogEvent ("rate_us", "action", "later", 1);
		CoinFlow.instance.StartEarnedCoinAnimation (RALVENIXGameConstants.totallevelCoinsEarned);
	}

	/// <summary>
	/// Rating needs a connection. Offline, the panel closes and the no-internet event fires; the
	/// coin animation then starts from CloseNoInternetPopUp.
	/// </summary>
	public void RateGame ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			rateUsPanel.SetActive (false);
			RALVENIXGameConstants.RateUsDone = true;
			Application.OpenURL ("market://details?id=com.ralnovan.ultimatebusdriver");
			GAHelper.LogEvent ("rate_us", "action", "rate_us", 1);
			CoinFlow.instance.StartEarnedCoinAnimation (RALVENIXGameConstants.totallevelCoinsEarned);
		} else {
			rateUsPanel.SetActive (false);
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
		}
	}

	public void CloseNoInternetPopUp ()
	{
		CoinFlow.instance.StartEarnedCoinAnimation (RALVENIXGameConstants.totallevelCoinsEarned);
	}

	public void OpenStore ()
	{
		RALVENIXGameConstants.storeComingFrom = "Interim Screen";
		RALVENIXGameConstants._storepreference = StorePreference.CAR;
		// The store loads additively, so this screen and its state stay loaded underneath it.
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
	}

	public void NextLevel ()
	{
		// Tells the garage scene that it was entered from a level end.
		RALVENIXGameConstants.GarageFromLevelEnd = true;
		SceneManager.LoadScene ("Garage");
	}

	public void ShowEndScreen ()
	{
		SceneManager.LoadScene ("GameOver");
	}

	/// <summary>
	/// Marks the next run as a replay from this screen. Free-drive mode skips the level restart,
	/// and every path then asks the ad helper whether to show an interstitial.
	/// </summary>
	public void Replay ()
	{
		RALVENIXGameConstants.isReplay = true;
		RALVENIXGameConstants.replayComingFrom = "Interim Screen";
		GAHelper.LogEvent ("startlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", "replay_interim", 1);

		if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) {
		} else {
			LevelDataManager.instance.RestartLevel (RALVENIXGameConstants.currentLevelNumber);
		}

		RALVENIXAdHelper.instance.CheckForInterstitial ();
	}

	/// <summary>
	/// Sets the caption and medal event from the star count; counts outside 1 to 3 leave the
	/// caption unchanged. The coins shown are the level coins plus the bonus of the current car.
	/// For example, 100 level coins and a 20 bonus display 120, and DoubleCoinAmount is derived
	/// from that 120.
	/// </summary>
	void SetStars_Coins ()
	{
		if (RALVENIXGameConstants.currentStarCount == 1) {
			captionText.text = "GOOD JOB!";
			GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "medal", "Bronze", 1);
		} else if (RALVENIXGameConstants.currentStarCount == 2) {
			captionText.text = "GREAT!";
			GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "medal", "Silver", 1);
		} else if (RALVENIXGameConstants.currentStarCount == 3) {
			captionText.text = "SUPERB!";
			GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "medal", "Gold", 1);
		}
			
		int CarBonusCoins = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus;

		int TotalCoins = RALVENIXGameConstants.totallevelCoinsEarned + CarBonusCoins;
		CoinsEarnedText.text = TotalCoins.ToString ();
		GAHelper.LogEvent (string.Format ("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "coins_earned", TotalCoins.ToString ());

		DoubleCoinAmount = RALVENIXGameConstants.GetDoubleCoinAmount (TotalCoins);
	}

	/// <summary>
	/// Two passes over GameMode, both excluding Chapter1 and FREE_DRIVE. The first pass finds the
	/// highest unlock cost among chapters that are still locked, whose popup has not been shown,
	/// and whose cost is strictly below the coin balance. The second pass takes the first such
	/// chapter in enum order with that cost. For example, with a balance of 5000 and costs of 2000,
	/// 4000 and 6000, the 4000 chapter is offered. If none qualifies, the value stays 0 and only a
	/// chapter costing 0 can match.
	/// </summary>
	bool ShouldShowChapterUnlockPopup ()
	{
		int highestCarUnlockPrice = 0;
		foreach (GameMode gameModeEnum in Enum.GetValues(typeof(GameMode))) {
			if ((gameModeEnum != GameMode.Chapter1) && (gameModeEnum != GameMode.FREE_DRIVE)) {
				if (!ScoreManager.IsChapterUnlockPopupShown (gameModeEnum) && !ScoreManager.IsChapterUnlocked (gameModeEnum)) {
					if ((ScoreManager.ChapterUnlockCoins (gameModeEnum)) > highestCarUnlockPrice && ScoreManager.CoinBalance > ScoreManager.ChapterUnlockCoins (gameModeEnum)) {
						highestCarUnlockPrice = ScoreManager.ChapterUnlockCoins (gameModeEnum);
					}
				}
			}
		}
		RALVENIXGameConstants.Log ("Highest Chapter unlock" + highestCarUnlockPrice);


		RALVENIXGameConstants.Log ("Chapter unlock "); 

		foreach (GameMode gameModeEnum in Enum.GetValues(typeof(GameMode))) {
			if ((gameModeEnum != GameMode.Chapter1) && (gameModeEnum != GameMode.FREE_DRIVE)) {
				if (!ScoreManager.IsChapterUnlockPopupShown (gameModeEnum) && !ScoreManager.IsChapterUnlocked (gameModeEnum) && ScoreManager.ChapterUnlockCoins (gameModeEnum) == highestCarUnlockPrice) {
					ChapterConfig selectedChaptConfig = Resources.Load<ChapterConfig> (gameModeEnum.ToString ());
					ChapterModeToUnlock = gameModeEnum;

					// The shown flag is saved at once, so the same chapter is never offered again,
					// even if the player leaves without unlocking it.
					ScoreManager.SetChapterUnlockPopupShown (gameModeEnum);
					PlayerPrefs.Save ();
					RALVENIXGameConstants.Log ("Chapter unlock 1 " + gameModeEnum);
					chapterUnlockedPopup.SetActive (true);

					chapterUnlockPopupIcon.sprite = selectedChaptConfig.ChapterPopupImage;
					chapterUnlockedInfoText.text = "You have enough coins to unlock " + RALVENIXGameConstants.GetChapterName ((int)gameModeEnum);
					GAHelper.LogEvent ("interim_screen_upsell_popup_left_shown", RALVENIXGameConstants.GetChapterName ((int)gameModeEnum), RalvenixCrossGame.CurrentChapterLevelGA);
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Deducts the cost, unlocks the chapter, its first level and its default vehicle, then swaps
	/// the unlock button for the drive button.
	/// </summary>
	public void UnlockChapter ()
	{
		// The balance is checked again here, as coins may have been spent since the popup was
		// chosen in Start.
		int unlockCost = ScoreManager.ChapterUnlockCoins (ChapterModeToUnlock);
		if (ScoreManager.CoinBalance < unlockCost) {
			return;
		}
		ScoreManager.UpdateCoinBalance (-unlockCost);

		ScoreManager.UnlockChapter (ChapterModeToUnlock);
		ScoreManager.UnlockLevel (ChapterModeToUnlock, 1);
		ChapterConfig selectedChaptConfig = Resources.Load<ChapterConfig> (ChapterModeToUnlock.ToString ());
		CarDynamicData.UnlockCar (selectedChaptConfig.DefaultVehiclePrefab.name);

		unlockedChapterDriveBtn.SetActive (true);
		unlockChapterBtn.SetActive (false);
		string unlockCoinRange = RALVENIXGameConstants.IsCoinsBought (unlockCost);
		GAHelper.LogEvent ("interim_screen_upsell_popup_left_tap", ChapterModeToUnlock.ToString (), RalvenixCrossGame.CurrentChapterLevelGA);
		GAHelper.LogEvent ("chapter_unlocked_" + RalvenixCrossGame.ChapterNames [(int)ChapterModeToUnlock], "source_interim_screen", RalvenixCrossGame.CurrentChapterLevelGA);

	}

	/// <summary>
	/// Sets the chapter's default vehicle as the current car before the Find below, so the
	/// analytics events describe that vehicle, and then opens level select on the unlocked chapter.
	/// </summary>
	public void ChapterUnlockedDriveNow ()
	{
		ChapterConfig selectedChaptConfig = Resources.Load<ChapterConfig> (ChapterModeToUnlock.ToString ());
		RALVENIXGameConstants.CurrentCar = selectedChaptConfig.DefaultVehiclePrefab.name;
		RALVENIXGameConstants.clickedLevelSelectBtn = true;
		RALVENIXGameConstants.gameMode = ChapterModeToUnlock;
		ChapterSelect.currentChapterToShow = (int)ChapterModeToUnlock;
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);

		GAHelper.LogEvent ("car_select", GetCarDetailsGA (chosenCar), RalvenixCrossGame.CurrentChapterLevelGA);
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (chosenCar) + " source", "interim_screen");
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (chosenCar) + " session", RALVENIXGameConstants.SessionCounter.ToString ());
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (chosenCar) + " days_since_install", DateMaster.instance.returnDays ().ToString ());
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (chosenCar) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString ());
		SceneManager.LoadScene ("ChapterLevelSelect");
	}

	/// <summary>
	/// Walks InterimAnalyticsUpsellOrder, whose entries read "CAR:name" or "IAP:name", starting at
	/// the stored counter. An entry that can't be shown advances the counter, and the next index
	/// then matches, so the search moves forward within the same pass. A CAR entry is shown only
	/// when that car is locked and Store_IAPPacks 0 is not owned. An IAP entry is shown when its
	/// pack is consumable or not yet purchased.
	/// </summary>
	void ShowAnalyticsUpsellPopupOrder ()
	{
		RALVENIXGameConstants.Log ("ShowAnalyticsUpsellPopupOrder length " + RALVENIXGameConstants.InterimAnalyticsUpsellOrder.Length);
		for (int i = 0; i < RALVENIXGameConstants.InterimAnalyticsUpsellOrder.Length; i++) {
			string curCombo = RALVENIXGameConstants.InterimAnalyticsUpsellOrder [i];
			string[] curComboUpsellName = curCombo.Split (':');
			if (i == RALVENIXGameConstants.InterimUpsellOrderCounter) {
				Debug.Log ("Counter " + RALVENIXGameConstants.InterimUpsellOrderCounter + " " + curCombo);

				if (curComboUpsellName [0] == ("CAR") && !CarDynamicData.IsCarUnlocked (curComboUpsellName [1]) && !G2WIAPHelper.instance.Store_IAPPacks [0].IsPurchased) {
					RALVENIXGameConstants.Log ("curComboUpsellName CAR " + curComboUpsellName [1]);
					IAPCarName = curComboUpsellName [1];

					individualCarPromo.SetActive (true);
					individualCarPromoImage.sprite = Resources.Load<Sprite> ("InterimCar/" + curComboUpsellName [1]);
					VehicleCategory carCategory = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == curComboUpsellName [1].Trim ())._CarCategory;
					string vehicleName = RalvenixCrossGame.GetVehicleName (carCategory);
					Debug.Log ("Upsell Busssss ----" + vehicleName + " ***" + curComboUpsellName [1] + "***");
					if (vehicleName != null) {	
						busDescription.text = vehicleName;
					}

					IncrementInterimUpsellOrderCounter ();

					GAHelper.LogEvent ("interim_screen_upsell_popup_left_shown", "iap_pack_car", RalvenixCrossGame.CurrentChapterLevelGA);
					return;
				} else if (curComboUpsellName [0] == ("IAP")) {
					RALVENIXGameConstants.Log ("curComboUpsellName IAP " + curComboUpsellName [1]);
					// Falls back to the pack named "coin_pack_1" when the name is found in neither
					// the store list nor the category list.
					IAPPack comboPack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.displayName == "coin_pack_1");

					if (G2WIAPHelper.instance.Store_IAPPacks.Exists (x => x.displayName == curComboUpsellName [1])) {
						comboPack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.displayName == curComboUpsellName [1]);
					} else if (G2WIAPHelper.instance.Category_IAPPacks.Exists (x => x.displayName == curComboUpsellName [1])) {
						comboPack = G2WIAPHelper.instance.Category_IAPPacks.Find (x => x.displayName == curComboUpsellName [1]);
					}

					if (comboPack._isConsumable) {
						storeComboName = curComboUpsellName [1];
						ShowStorePopups (storeComboName);

						IncrementInterimUpsellOrderCounter ();

						GAHelper.LogEvent ("interim_screen_upsell_popup_left_shown", "iap_pack_coins", RalvenixCrossGame.CurrentChapterLevelGA);
						return;

					} else if (!comboPack.IsPurchased) {
						storeComboName = curComboUpsellName [1];
						ShowStorePopups (storeComboName);
						IncrementInterimUpsellOrderCounter ();
						GAHelper.LogEvent ("interim_screen_upsell_popup_left_shown", comboPack.displayName, RalvenixCrossGame.CurrentChapterLevelGA);
						return;
					} else {
						IncrementInterimUpsellOrderCounter ();
					}

				} else {
					IncrementInterimUpsellOrderCounter ();
				}
			}
		}

		// A second pass repeats the same selection without the shown events. It covers a counter
		// that wrapped to 0 during the first pass. For example, with three entries and the counter
		// at 2, skipping entry 2 wraps the counter to 0, and this pass then tries entry 0.
		for (int i = 0; i < RALVENIXGameConstants.InterimAnalyticsUpsellOrder.Length; i++) {
			string curCombo = RALVENIXGameConstants.InterimAnalyticsUpsellOrder [i];
			string[] curComboUpsellName = curCombo.Split (':');
			if (i == RALVENIXGameConstants.InterimUpsellOrderCounter) {
				Debug.Log ("Counter " + RALVENIXGameConstants.InterimUpsellOrderCounter + " " + curCombo);

				if (curComboUpsellName [0] == ("CAR") && !CarDynamicData.IsCarUnlocked (curComboUpsellName [1]) && !G2WIAPHelper.instance.Store_IAPPacks [0].IsPurchased) {
					RALVENIXGameConstants.Log ("curComboUpsellName CAR " + curComboUpsellName [1]);
					IAPCarName = curComboUpsellName [1];

					individualCarPromo.SetActive (true);
					individualCarPromoImage.sprite = Resources.Load<Sprite> ("InterimCar/" + curComboUpsellName [1]);
					VehicleCategory carCategory = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == curComboUpsellName [1].Trim ())._CarCategory;
					string vehicleName = RalvenixCrossGame.GetVehicleName (carCategory);
					if (vehicleName != null) {
						busDescription.text = vehicleName;
					}
					IncrementInterimUpsellOrderCounter ();
					return;
				} else if (curComboUpsellName [0] == ("IAP")) {
					RALVENIXGameConstants.Log ("curComboUpsellName IAP " + curComboUpsellName [1]);
					IAPPack comboPack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.displayName == "coin_pack_1");

					if (G2WIAPHelper.instance.Store_IAPPacks.Exists (x => x.displayName == curComboUpsellName [1])) {
						comboPack = G2WIAPHelper.instance.Store_IAPPacks.Find (x => x.displayName == curComboUpsellName [1]);
					} else if (G2WIAPHelper.instance.Category_IAPPacks.Exists (x => x.displayName == curComboUpsellName [1])) {
						comboPack = G2WIAPHelper.instance.Category_IAPPacks.Find (x => x.displayName == curComboUpsellName [1]);
					}

					if (comboPack._isConsumable) {
						storeComboName = curComboUpsellName [1];
						ShowStorePopups (storeComboName);
						IncrementInterimUpsellOrderCounter ();
						return;
					} else if (!comboPack.IsPurchased) {
						storeComboName = curComboUpsellName [1];
						ShowStorePopups (storeComboName);
						IncrementInterimUpsellOrderCounter ();
						return;
					} else {
						IncrementInterimUpsellOrderCounter ();
					}

				} else {
					IncrementInterimUpsellOrderCounter ();
				}
			}
		}

		// Nothing was shown, so the counter moves on once more. After more empty visits in a row
		// than the order has entries, a default coin pack is shown instead.
		nothingToShowCounter++;
		IncrementInterimUpsellOrderCounter ();
		if (nothingToShowCounter > RALVENIXGameConstants.InterimAnalyticsUpsellOrder.Length) {
			ShowStorePopups ();
		}
	}

	/// <summary>
	/// Advances the upsell index and wraps it to 0 at the end of the order. For example, with four
	/// entries, 3 becomes 0.
	/// </summary>
	void IncrementInterimUpsellOrderCounter ()
	{
		RALVENIXGameConstants.InterimUpsellOrderCounter++;
		if (RALVENIXGameConstants.InterimUpsellOrderCounter >= RALVENIXGameConstants.InterimAnalyticsUpsellOrder.Length) {
			RALVENIXGameConstants.InterimUpsellOrderCounter = 0;
		}
	}

	public int highestCarUnlockPrice;

	/// <summary>
	/// Logs the tap and then, when online, starts a non-consumable Prime31 purchase for the car
	/// named by IAPCarName. This happens only for cars unlocked by purchase and with a product id.
	/// </summary>
	public void IndividualCarPurchase ()
	{
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == IAPCarName);

		GAHelper.LogEvent ("interim_screen_upsell_popup_left_tap", GetCarDetailsGA (chosenCar), RalvenixCrossGame.CurrentChapterLevelGA);

		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar), RalvenixCrossGame.CurrentChapterLevelGA);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar) + " source", "interim_screen");
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar) + " session", RALVENIXGameConstants.SessionCounter.ToString ());
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar) + " days_since_install", DateMaster.instance.returnDays ().ToString ());
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString ());
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (chosenCar) + " product_id", chosenCar._IAP_id);


		if (Application.internetReachability != NetworkReachability.NotReachable) {
			RALVENIXGameConstants.ShowActivityView ();

			if (chosenCar._UnlockByIAP) {
				if (chosenCar._IAP_id != null) {
					// The callback hides the activity view on both outcomes. On success it unlocks
					// the car, saves it as the current car, locks the buy button and marks
					// Store_IAPPacks 2 as purchased, which later affects the right-slot rotation.
					Prime31.IAP.purchaseNonconsumableProduct (chosenCar._IAP_id, (didSucceed, error) => {
						if (!didSucceed) {
							RALVENIXGameConstants.Log ("purchase error: " + error);
							RALVENIXGameConstants.HideActivityView ();
						} else {
							RALVENIXGameConstants.HideActivityView ();
							CarDynamicData.UnlockCar (chosenCar._CarName);
							P31Prefs.SetString ("CurrentCar", chosenCar._CarName);
							PlayerPrefs.Save ();
							RALVENIXGameConstants.Log ("purchased car" + chosenCar._IAP_id);

							//GameAnalytics Code
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar), RalvenixCrossGame.CurrentChapterLevelGA);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " source", "garage");
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " session", RALVENIXGameConstants.SessionCounter.ToString ());
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " days_since_install", DateMaster.instance.returnDays ().ToString ());
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString ());
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " product_id", chosenCar._IAP_id);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (chosenCar) + " iap_price", chosenCar._IAPValue);

							individualBusBuyBtnText.text = "PURCHASED";
							individualBusBuyBtn.interactable = false;
							G2WIAPHelper.instance.Store_IAPPacks [2].IsPurchased = true;
							RALVENIXGameConstants.CurrentCar = chosenCar._CarName;
						}
					});
				}
			}
		} else {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
		}

	}

	/// <summary>
	/// Shows the default coin pack at the current default index and clears the empty-visit count,
	/// so the fallback waits through another full run of empty visits.
	/// </summary>
	void ShowStorePopups ()
	{
		nothingToShowCounter = 0;
		string name = RALVENIXGameConstants.InterimDefaultCoinPackOrder [RALVENIXGameConstants.InterimDefaultCoinPackCounter];
		ShowStorePopups (name);
	}

	/// <summary>
	/// Advances the default coin-pack index and wraps it at the end of InterimDefaultCoinPackOrder.
	/// </summary>
	void IncrementDefaultCoinPackCounter ()
	{
		RALVENIXGameConstants.InterimDefaultCoinPackCounter++;
		if (RALVENIXGameConstants.InterimDefaultCoinPackCounter >= RALVENIXGameConstants.InterimDefaultCoinPackOrder.Length) {
			RALVENIXGameConstants.InterimDefaultCoinPackCounter = 0;
		}
	}

	/// <summary>
	/// Hides every combo popup and then shows the one whose storeComboName matches the given name,
	/// ignoring case; the name must match one entry.
	/// </summary>
	void ShowStorePopups (string name)
	{
		for (int i = 0; i < comboPromoPopups.Count; i++) {
			comboPromoPopups [i].PopUp.SetActive (false);
		}
		Debug.Log ("Combo name " + name);
		comboPromoPopups.Find (x => x.storeComboName.ToLower () == name.ToLower ()).PopUp.SetActive (true);
		// Every named popup advances the default coin-pack counter, including ones chosen from the
		// upsell order.
		IncrementDefaultCoinPackCounter ();
	}

	void Update ()
	{
		// The Escape key, which is also the Android back button, closes an open rate-us panel as
		// if "later" were chosen, and that starts the coin animation.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (rateUsPanel.activeInHierarchy) {
				RateUsPopupLater ();
			}
		}
	}

	/// <summary>
	/// Turning the main camera object off and then on in the same call runs its components'
	/// OnDisable and OnEnable.
	/// </summary>
	void HandleDailyRewardsClaim ()
	{
		mainCamera.SetActive (false);
		mainCamera.SetActive (true);
	}

	/// <summary>
	/// Sets the flag that tells the ad helper this rewarded video is for double coins before the
	/// video is requested.
	/// </summary>
	public void WatchVideoToDoubleCoin ()
	{
		RALVENIXGameConstants.Log ("watch video to double coins");
		GAHelper.LogEvent ("interim_screen_upsell_popup_right_tap", "double_coins_video", RalvenixCrossGame.CurrentChapterLevelGA);
		RALVENIXGameConstants.isWatchVideoForInterimDoubleCoin = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	public int DoubleCoinAmount;

	/// <summary>
	/// Recomputes the same total as SetStars_Coins and credits it to the balance a second time. For
	/// example, a total of 120 adds 120 to the balance and to CoinsEarned, while the label shows
	/// GetDoubleCoinAmount(120).
	/// </summary>
	public void GiveDoubleCoins ()
	{
		int CarBonusCoins = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus;

		int TotalCoins = RALVENIXGameConstants.totallevelCoinsEarned + CarBonusCoins;
		DoubleCoinAmount = RALVENIXGameConstants.GetDoubleCoinAmount (TotalCoins);
		RALVENIXGameConstants.interimDoubleCoinsEarned = DoubleCoinAmount;
		GAHelper.LogEvent ("interimscreen_doubleit_video", RalvenixCrossGame.CurrentChapterLevelGA, RALVENIXGameConstants.interimDoubleCoinsEarned.ToString (), 1);
		DoubleCoinCollectButton.SetActive (false);
		DoubleCoinCollectedText.SetActive (true);
		EarnedCoinsCaptionText.text = "TOTAL EARNED";

		CoinsEarnedText.text = DoubleCoinAmount.ToString ();
		ScoreManager.UpdateCoinBalance (TotalCoins);
		RALVENIXGameConstants.CoinsEarned += TotalCoins;
		CoinFlow.instance.StartDoubleCoinAnimation (TotalCoins);
	}


	/// <summary>
	/// The rewards scene loads additively and only when a connection is present; otherwise the
	/// no-internet event fires.
	/// </summary>
	public void CollectFreeReward ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			RALVENIXGameConstants.rewardsystemClickedFrom = "Interim Screen";
			GAHelper.LogEvent ("interim_screen_upsell_popup_right_tap", "free_gift_reward", RalvenixCrossGame.CurrentChapterLevelGA);
			SceneManager.LoadScene ("Rewards", LoadSceneMode.Additive);
		} else {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
		}
	}

	/// <summary>
	/// The flag and the source are set around the video request, so the reward handler can tell
	/// that this video is for ad-free time.
	/// </summary>
	public void WatchVideoAdFree ()
	{
		RALVENIXGameConstants.isWatchVideoForAdFree = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
		RALVENIXGameConstants.adFreeVideoSource = AdFreeVideoSource.interimscreen_adfree_video;
		GAHelper.LogEvent ("interim_screen_upsell_popup_right_tap", "adfree_video", RalvenixCrossGame.CurrentChapterLevelGA);
	
	}

	/// <summary>
	/// Runs from the ad-free video event. It hides the banner and stamps the ad-break start time
	/// with the current time.
	/// </summary>
	public void AdFreeReward ()
	{
		adFreeText.SetActive (false);
		adFreewatchVideoBtn.SetActive (false);
		adFreeCollectedText.SetActive (true);
		RALVENIXAdHelper.ToggleBanner (false);
		RALVENIXAdHelper._adbreakStartTime = DateTime.Now;
	}

	/// <summary>
	/// Opens or closes the refill panel. In both cases the coin-refill button is disabled when the
	/// balance is below the refill cost.
	/// </summary>
	public void ToggleFuelpanel ()
	{
		if (!fuelRefillPanel.activeSelf) {
			GAHelper.LogEvent ("select_fuel", "source", "interim_screen");
			fuelRefillPanel.SetActive (true);
		} else {
			fuelRefillPanel.SetActive (false);
			GAHelper.LogEvent ("out_of_fuel_popup_close", "close", RalvenixCrossGame.CurrentChapterLevelGA);
		}
		if (ScoreManager.CoinBalance < RALVENIXGameConstants.FuelRefillCoins) {
			fuelRefillCoinsBtn.interactable = false;
		}
	}

	/// <summary>
	/// Checks the connection first; on success the flag marks the coming rewarded video as a fuel
	/// reward, which AwardFreeFuel receives through its event.
	/// </summary>
	public void FreeFuel ()
	{
		if (!RALVENIXGameConstants.IsInternetAvailable ()) {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
			return;
		}
		RALVENIXGameConstants.isWatchVideoForFreeFuel = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	/// <summary>
	/// Runs from the free-fuel video event. It applies the refill amount to the current car, clears
	/// the out-of-fuel state and refreshes the fuel bars and add button.
	/// </summary>
	void AwardFreeFuel ()
	{
		CarDynamicData.SetCarFuel (RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
		carFuel.SetBars (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar));
		CarDynamicData.IsFuelOver = false;
		fuelRefillPanel.SetActive (false);
		GAHelper.LogEvent ("out_of_fuel_popup_video", RalvenixCrossGame.CurrentChapterLevelGA, RALVENIXGameConstants.FuelRefillAmount.ToString ());
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);
		UpdateFuel ();
	}

	/// <summary>
	/// Returns without charging when coins are short or the tank is already at the car's _CarFuel
	/// capacity. Otherwise it applies the refill, deducts the cost and refreshes the display.
	/// </summary>
	public void BuyFuelWithCoins ()
	{
		if (ScoreManager.CoinBalance < RALVENIXGameConstants.FuelRefillCoins) {
			return;
		}
	
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);

		if (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar) >= chosenCar._CarFuel) {
			return;
		}
	
		CarDynamicData.SetCarFuel (RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
		carFuel.SetBars (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar));
		ScoreManager.UpdateCoinBalance (-RALVENIXGameConstants.FuelRefillCoins);
		CarDynamicData.IsFuelOver = false;
		fuelRefillPanel.SetActive (false);
		UpdateFuel ();
		GAHelper.LogEvent ("out_of_fuel_popup_coin", RalvenixCrossGame.CurrentChapterLevelGA, "" + RALVENIXGameConstants.FuelRefillCoins);
		string unlockCoinRange = RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.FuelRefillCoins);
		GAHelper.LogEvent ("out_of_fuel_popup_coin", RalvenixCrossGame.CurrentChapterLevelGA, unlockCoinRange);
		GAHelper.LogEvent ("coin_spent " + RalvenixCrossGame.CurrentChapterLevelGA, "fuel:" + unlockCoinRange, RALVENIXGameConstants.FuelRefillCoins.ToString ());
	}

	/// <summary>
	/// Redraws the fuel bars for the current car and disables the add button once the stored fuel
	/// reaches _CarFuel. For example, 5 of 5 greys the button out, while 3 of 5 enables it.
	/// </summary>
	public void UpdateFuel ()
	{
		_DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);	

		carFuel.SetBars (CarDynamicData.GetCarFuel (chosenCar._CarName));

		if (CarDynamicData.GetCarFuel (chosenCar._CarName) >= chosenCar._CarFuel) {
			fuelAddImage.color = fuelAddDisableColor;
			fuelAddButton.interactable = false;
		} else {
			fuelAddImage.color = fuelAddEnableColor;
			fuelAddButton.interactable = true;
		}
	}

	public void TestInterim ()
	{
		SceneManager.LoadScene ("InterimScreen");
	}

	/// <summary>
	/// Builds the analytics label as vehicle name, Last_Current_Index plus 1, and car name,
	/// separated by colons. For example, an index of 0 gives "name:1:car".
	/// </summary>
	string GetCarDetailsGA (_DynamicCarProperties property)
	{
		string individualCar_GA = RalvenixCrossGame.GetVehicleName (property._CarCategory);

		return individualCar_GA + ":" + (RALVENIXGameConstants.Last_Current_Index + 1) + ":" + property._CarName;
	}

}
