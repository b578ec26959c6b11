/*
 * Turns the Escape key, which is the Android back button, into a single back action per press. One
 * persistent object checks, in a fixed priority, the no-internet popup, an open reward screen,
 * settings, the store overlay, and then rules for the active scene. Only the first matching branch
 * runs, so higher checks hide lower ones, and within each scene open popups are closed before the
 * scene itself is left. The branches reach other screens through their static instances and shared
 * flags in RALVENIXGameConstants, which those screens must keep accurate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class RALVENIXBackButtonHelper : MonoBehaviour
{
    /// <summary>
    /// Static, so copies created when a scene reloads can detect the surviving object.
    /// </summary>
    static RALVENIXBackButtonHelper instance = null;
    void Awake()
    {
        // Later copies destroy themselves, so each press is handled by one object only.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    // Update is called once per frame
    void Update()
    {


        // GetKeyDown is true for only one frame per press, so each press runs at most one branch
        // of this chain.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Read without a null check, so PopupScript.instance and its popup must exist whenever
            // Escape is pressed.
            if (PopupScript.instance.noInternetPopup.activeSelf) {
                EventManager.NoInternetEvent.Invoke(false, RALVENIXGameConstants.NoInternetText);
            }
            else if (RewardInterface.instance != null)
            {
                // Any live reward screen takes priority over settings, the store and every scene
                // rule.
                RewardInterface.instance.Goback();
            }
            else if (RALVENIXGameConstants.SettingsOpen)
            {
                // If settings are flagged open but no Settings object exists, the press is used up
                // and nothing happens.
                if (Settings.settings)
                {
                    Settings.settings.GoBack();
                }
            }
            else if (RALVENIXGameConstants.isStoreLoaded && !RALVENIXGameConstants.SettingsOpen)
            {
                // Hides the banner when the store closes over ChapterLevelSelect or Garage and
                // shows it over every other scene.
                if(SceneManager.GetActiveScene().name == "ChapterLevelSelect" || SceneManager.GetActiveScene().name == "Garage")
                {
                    RALVENIXAdHelper.ToggleBanner(false);
                }
                else
                {
                    RALVENIXAdHelper.ToggleBanner(true);
                }
                Store._store.BackButton();
                // Clearing the flag after BackButton lets the next press reach the scene rules.
                RALVENIXGameConstants.isStoreLoaded = false;
            }
			else if (SceneManager.GetActiveScene().name == "ChapterLevelSelect")
			{

                // Popups are closed in this order first, so the press only goes to Intro when none
                // of them is open.
                if(RALVENIXGameConstants.UpdatePopUp)
                {
                    ChapterSelect._inst.UpdateLater(false);
                }
                else if(ChapterUnlockPopup.Instance.PopUp.activeInHierarchy)
                {
                    ChapterUnlockPopup.Instance.PopUp.SetActive(false);
                }
                else if(RALVENIXGameConstants.RewardsOpen)
                {
                    if (RewardInterface.instance)
                    {
                        RewardInterface.instance.Goback();
                    }
                }
                else if (ChapterSelect._inst.freeCoinsReceivedPopup.activeSelf)
                {
                    ChapterSelect._inst.freeCoinsReceivedPopup.SetActive(false);
                }
                else
                {
                    SceneManager.LoadScene("Intro");
                }

			}
			else if (SceneManager.GetActiveScene().name == "GameOver")
			{
                if(RALVENIXGameConstants.isStoreLoaded)
                {
                    RALVENIXGameConstants.isStoreLoaded = false;
                    SceneManager.UnloadSceneAsync("Store");

                }
                else if (RALVENIXGameConstants.RewardsOpen)
                {
                    if (RewardInterface.instance)
                    {
                        RewardInterface.instance.Goback();
                    }
                }
                else if (GameOver._inst.fuelRefillPanel.activeSelf)
                {
                    GameOver._inst.ToggleFuelPanel();
                }
                else if (GameOver._inst.FeedbackPanel.activeInHierarchy)
				{
					GameOver._inst.FeedbackPanel.SetActive(false);
				}
				else
				{
                    // In free-drive mode a plain back press on GameOver does nothing; other modes
                    // return to level select with the garage-origin flag cleared.
                    if(RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
                    {
                        RALVENIXGameConstants.GarageFromLevelSelect = false;
                        SceneManager.LoadScene("ChapterLevelSelect");
                    }

                }
			}
            else if (SceneManager.GetActiveScene().name == "Garage" && !RALVENIXGameConstants.isStoreLoaded)
			{
                // The fuel panel is closed first; otherwise, if either the locked-car popup or the
                // coin slider is open, both Later handlers run no matter which one is showing.
                if (BaseGarage._inst.fuelRefillPanel.activeSelf)
                    BaseGarage._inst.ToggleFuelPanel();
				else if (BaseGarage._inst.CarLockedPopUp.activeInHierarchy || BaseGarage._inst.NotEnoughCoinsSlider.activeInHierarchy)
				{
                    BaseGarage._inst.LaterCar();
                    BaseGarage._inst.LaterColorSlider();
				}
                else if (RALVENIXGameConstants.GarageFromLevelSelect)
                {
                    RALVENIXGameConstants.GarageFromLevelSelect = false;
                    if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
                    {
                        SceneManager.LoadScene("ChapterLevelSelect");
                    }
                }
                else if (RALVENIXGameConstants.GarageFromLevelEnd)
                {
                    RALVENIXGameConstants.GarageFromLevelSelect = false;
                    RALVENIXGameConstants.GarageFromLevelEnd = false;
                    if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
                    {
                        SceneManager.LoadScene("ChapterLevelSelect");
                    }
                }
                else if (RALVENIXGameConstants.GarageFromChapterSelect)
                {
                    RALVENIXGameConstants.GarageFromChapterSelect = false;
                    SceneManager.LoadScene("ChapterLevelSelect");
                }
                else if (RALVENIXGameConstants.GarageFromStore)
                {
                    RALVENIXGameConstants.GarageFromStore = false;
                    SceneManager.LoadScene("ChapterLevelSelect");
                }
                else if (RALVENIXGameConstants.GarageFromPause)
                {
                    RALVENIXGameConstants.GarageFromChapterSelect = false;
                    SceneManager.LoadScene("ChapterLevelSelect");
                }
                else
                {
                    RALVENIXGameConstants.GarageFromChapterSelect = false;
                    SceneManager.LoadScene("ChapterLevelSelect");
                }
			}
            else if (SceneManager.GetActiveScene().name == "InterimScreen")
			{
                // On InterimScreen only the reward screen and the fuel panel respond; otherwise
                // Escape does nothing.
                if (RALVENIXGameConstants.RewardsOpen)
                {
                    if (RewardInterface.instance)
                    {
                        RewardInterface.instance.Goback();
                    }
                }
				else if (InterimScreen.instance.fuelRefillPanel.activeSelf)
					InterimScreen.instance.ToggleFuelpanel();
			}

        }
    }
}
