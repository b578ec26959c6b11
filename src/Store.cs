/*
 * Drives the in-app store screen: it reorders the pack tiles from saved slot indices, starts
 * purchases through the Prime31 IAP plugin and returns to the calling scene. OnEnable and
 * OnDisable keep RALVENIXGameConstants.isStoreLoaded in step with the object's lifetime.
 * BackButton uses that flag to choose between unloading the Store scene laid over another scene
 * and loading ChapterLevelSelect. Each purchase first checks network reachability; non-consumable
 * packs return early when their flag shows they are already owned, and consumable coin packs
 * credit ScoreManager and the purchased-coins total on success. Banner ads are hidden while the
 * store is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;

public class Store : MonoBehaviour {
    /// <summary>
    /// Only the first enabled Store is kept; a later one does not replace it.
    /// </summary>
    public static Store _store;

    [Header("IAP Packs")]
    public RectTransform coinPack1;
    public RectTransform coinPack2;
    public RectTransform coinPack3;
    public RectTransform coinPack4;
    public RectTransform coinPack5;
    public RectTransform allinone;
    public RectTransform noAds;
    public RectTransform unlimitedFuel;
    public RectTransform unlimitedHealth;

    /// <summary>
    /// Design-time tile positions in a fixed order: coin packs 1 to 5, all-in-one, no-ads, fuel,
    /// health (indices 0 to 8).
    /// </summary>
    Vector2[] originalIAPPositions;

    void OnEnable() {
        if (_store == null) {
            _store = this;
        }
        RALVENIXGameConstants.isStoreLoaded = true;
        RALVENIXGameConstants.StoreAccessCounter++;
        // Recorded on each enable; GarageBtn overwrites it before leaving.
        RALVENIXGameConstants.storePreviousScene = SceneManager.GetActiveScene().name;
        RALVENIXAdHelper.ToggleBanner(false);
    }

    void OnDisable() {
        RALVENIXGameConstants.isStoreLoaded = false;
    }

    // Use this for initialization
    void Start() {
        // Restores earlier non-consumable purchases when the IAP helper exists.
        if (G2WIAPHelper.instance) {
            G2WIAPHelper.instance.RestorePurchases();
        }
        RALVENIXAdHelper.ToggleBanner(false);

        // All positions are captured before any tile moves, so the swaps below read original slots
        // rather than already moved ones.
        originalIAPPositions = new Vector2[] {
                coinPack1.anchoredPosition,
                coinPack2.anchoredPosition,
                coinPack3.anchoredPosition,
                coinPack4.anchoredPosition,
                coinPack5.anchoredPosition,
                allinone.anchoredPosition,
                noAds.anchoredPosition,
                unlimitedFuel.anchoredPosition,
                unlimitedHealth.anchoredPosition
            };

        // Each tile takes the slot whose index is saved under its key, and saved values must be 0
        // to 8. By default the coin packs, all-in-one and no-ads keep their own slots, while fuel
        // and health swap places.
        coinPack1.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("coin_pack_1", 1)];
        coinPack2.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("coin_pack_2", 2)];
        coinPack3.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("coin_pack_3", 3)];
        coinPack4.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("coin_pack_4", 4)];
        coinPack5.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("coin_pack_5", 5)];
        allinone.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("all_in_one", 0)];
        noAds.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("no_ads", 6)];
        unlimitedFuel.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("unlimited_fuel", 8)];
        unlimitedHealth.anchoredPosition = originalIAPPositions[PlayerPrefs.GetInt("unlimited_health", 7)];
    }

    #region Watch Video

    public void WatchVideoBtn() {
        // The flag is set before the video is requested, marking any reward as coming from the
        // store.
        RALVENIXGameConstants.isRewardFromStore = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    #endregion

    #region IAP Packs

    public void BuyNoAds() {
        // Already-owned no-ads returns before any network check or purchase call.
        if (RALVENIXGameConstants.NoAdsPurchased) {
            return;
        }
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseNonconsumableProduct("com.ralnovan.dpt.noads", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.noads");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    // On success the flag is set and the banner destroyed, not just hidden.
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    RALVENIXAdHelper.DestroyBanner();
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            // When offline, no-ads and combo raise NoInternetEvent, while coin packs show a native
            // Android alert.
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }

    public void BuyCoinPack_1() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack1", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.coinpack1");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    Debug.Log("Purchase Succeed");
                    // Coins go to the spendable balance and are also added to the running
                    // purchased-coins total under KEY_COINSBALANCEPURCHASED.
                    ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.CoinPack_1);
                    Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_1);
                    // PlayerPrefs.Save flushes pending PlayerPrefs changes to disk immediately.
                    PlayerPrefs.Save();
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    public void BuyCoinPack_2() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack2", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.coinpack2");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    Debug.Log("Purchase Succeed");
                    ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.CoinPack_2);
                    Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_2);
                    PlayerPrefs.Save();
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    public void BuyCoinPack_3() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack3", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.coinpack3");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    // Pack 3 follows the same credit steps as packs 1 and 2, without the success
                    // log.
                    ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.CoinPack_3);
                    Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_3);
                    PlayerPrefs.Save();
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    public void BuyCoinPack_4() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseConsumableProduct("com.ralnovan.dpt.coinpack4", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.coinpack4");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.CoinPack_4);
                    Prime31.P31Prefs.SetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_4);
                    PlayerPrefs.Save();
                    // Pack 4 alone also sets BestBuyPurchased.
                    RALVENIXGameConstants.BestBuyPurchased = true;
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    #endregion Coin Pack

    #region Combo Pack

    public void IAP_Combo() {
        // Combo is non-consumable, so an owned combo returns early.
        if (RALVENIXGameConstants.ComboPurchased) {
            return;
        }
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            IAP.purchaseNonconsumableProduct("com.ralnovan.dpt.combo", (bool didSucceed, string error) => {
                Debug.Log("Purchasing: com.ralnovan.dpt.combo");
                if (didSucceed || (error == string.Empty && !string.IsNullOrEmpty(error))) {
                    RALVENIXAdHelper.DestroyBanner();
                    RALVENIXGameConstants.ComboPurchased = true;
                    // Combo grants no-ads too, so BuyNoAds then returns early.
                    RALVENIXGameConstants.NoAdsPurchased = true;

                    // Every car in DynamicCars is unlocked through CarDynamicData.UnlockCar and
                    // saved; when a garage is open, its cars are re-initialised for each one.
                    foreach (var i in CarDynamicData.carDynamicData.DynamicCars) {
                        _DynamicCarProperties carProp = i;
                        carProp._IsCarUnlocked = true;
                        carProp._UnlockByIAP = false;
                        carProp._UnlockByCoin = false;

                        CarDynamicData.UnlockCar(carProp._CarName);
                        PlayerPrefs.Save();
                        if (BaseGarage._inst != null) {
                            StartCoroutine(BaseGarage._inst.InitialiseCars());
                        }
                    }
                } else {
                    Debug.Log("Purchase Error: " + error);
                }
            });
        }
        else {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
        }
    }

    #endregion Combo Pack

    #region utils

    Sprite GetSpriteFromResources(string name) {
        var texture = Resources.Load(name) as Texture2D;
        // Loads a Texture2D from Resources and wraps its full rect at 100 pixels per unit; a
        // missing or non-texture asset leaves texture null, and the width access throws.
        var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(texture.width / 2, texture.height / 2), 100.0f);
        return sprite;
    }

    #endregion

    #region Button Listeners

    public void GarageBtn() {
        RALVENIXGameConstants.GarageFromStore = true;
        // The scene name is stored before the single-mode load replaces the store and its scene.
        RALVENIXGameConstants.storePreviousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("Garage");
    }

    public void SettingsBtn() {
        GAHelper.LogEvent("screen_button_tap", "settings", "store", 1);
        // Loaded additively, so the store stays underneath the settings scene.
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    public void BackButton() {
        if (RALVENIXGameConstants.isStoreLoaded) {
            // The banner is hidden when returning to ChapterLevelSelect or Garage and shown for
            // InterimScreen, GameOver and LevelSelect; other scenes keep their current state.
            if (SceneManager.GetActiveScene().name == "ChapterLevelSelect" || SceneManager.GetActiveScene().name == "Garage") {
                RALVENIXAdHelper.ToggleBanner(false);
            } else if (SceneManager.GetActiveScene().name == "InterimScreen" || SceneManager.GetActiveScene().name == "GameOver" || SceneManager.GetActiveScene().name == "LevelSelect") {
                RALVENIXAdHelper.ToggleBanner(true);
            }

            // UnloadSceneAsync returns at once, so the popup calls below run while the Store scene
            // may still be unloading.
            SceneManager.UnloadSceneAsync("Store");

            if (SceneManager.GetActiveScene().name == "ChapterLevelSelect") {
                ChapterSelect._inst.ShowUpdatePopup();
                ChapterUnlockPopup.Instance.PopUp.SetActive(false);
            }
        } else {
            // Without the flag, the store is treated as a standalone scene and ChapterLevelSelect
            // replaces it.
            SceneManager.LoadScene("ChapterLevelSelect");
        }
    }

    /// <summary>
    /// Both tab handlers only send an analytics event.
    /// </summary>
    public void OpenCoinsTab() {
        GAHelper.LogEvent("Store - Tap Coins", "Tapped");
    }

    public void OpenCarsTab() {
        GAHelper.LogEvent("Store - Tap Cars", "Tapped");
    }

    #endregion
}
