using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;
using Prime31;

public class Intro : MonoBehaviour
{
    public GameObject exitGamePanel;

    public bool UnlockEveryCar = false;

    void Awake()
    {
        P31Prefs.setBool("UnlockEveryCar", UnlockEveryCar);
    }


    void Start()
    {
        GAHelper.LogEvent("Start Game", "Tapped");
        GAHelper.LogRichEvent("Start Game");
        GAHelper.LogEvent("install_day", "day_count", DateMaster.instance.returnDays().ToString(), 1L);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GAHelper.LogEvent("Internet ON", "Tapped");
        }
        else
        {
            GAHelper.LogEvent("Internet OFF", "Tapped");
        }

        GameServicesHelper.authenticate();
        GAHelper.StartSession();

        #region Adjusting quality settings
        int currentMemory = SystemInfo.systemMemorySize;

        if (currentMemory <= 1536)
        {
            QualitySettings.SetQualityLevel(0);
        }
        else if (currentMemory <= 2150)
        {
            QualitySettings.SetQualityLevel(2);
        }
        else
        {
            QualitySettings.SetQualityLevel(5);
        }
        #endregion

        StartCoroutine(AutomaticTap());
    }

    IEnumerator AutomaticTap()
    {
        yield return new WaitForSecondsRealtime(3f);

        TapToContinue();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (exitGamePanel.activeInHierarchy)
            {
                RALVENIXGameConstants.isExitGamePopupActive = false;
                exitGamePanel.SetActive(false);

                MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                StartCoroutine(AutomaticTap());
            }
            else if (PermissionPopups.instance.RALVENIXConsentPopUp.activeInHierarchy)
            {
                AcceptRALVENIXPrivayPolicy();
            }
            else
            {
                RALVENIXGameConstants.isExitGamePopupActive = true;
                exitGamePanel.SetActive(true);

                MoPubAndroid.CreateBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID, MoPubBase.AdPosition.TopCenter);

                StopAllCoroutines();
            }
        }
    }
    public void TapToContinue()
    {
        Debug.Log("GDPR  - SDK init - Tap" + MoPubAndroid.IsSdkInitialized);
        Debug.Log("GDPR  - Consent status " + MoPubAndroid.CurrentConsentStatus);

        if (!RALVENIXGameConstants.G2WGDPRPopupShown)
        {
            PermissionPopups.instance.RALVENIXConsentPopUp.SetActive(true);
        }

        if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && !RALVENIXGameConstants.G2WGDPRPopupShown)
        {
            Debug.Log("GDPR  - Applicable");
            Debug.Log("GDPR  - Load Consent Dialog");
            MoPubAndroid.LoadConsentDialog();
        }
        else if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown && RALVENIXGameConstants.G2WGDPRPopupShown)
        {
            Debug.Log("GDPR  - Show Consent Dialog - Ralvenix shown");
            GAHelper.LogEvent("gdpr_popup", "Tapped");
            MoPubAndroid.ShowConsentDialog();
        }
        if (RALVENIXGameConstants.G2WGDPRPopupShown)
        {
            RALVENIXAdHelper.instance.CheckPermission();
            StartGame();
        }

        if (PlayerPrefsX.GetBool("ftue_intro_screen", false) != true)
        {
            GAHelper.LogEvent("ftue_intro_screen", "tap", "tap", 1);
            PlayerPrefsX.SetBool("ftue_intro_screen", true);
        }
    }


    public void AcceptRALVENIXPrivayPolicy()
    {
        RALVENIXGameConstants.G2WGDPRPopupShown = true;

        if (RALVENIXAdHelper.IsGDPRApplicable() && MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown)
        {
            PermissionPopups.instance.RALVENIXConsentPopUp.SetActive(false);

            MoPubAndroid.ShowConsentDialog();
            GAHelper.LogEvent("gdpr_popup", "Tapped");

            RALVENIXGameConstants.Log("GDPR  - Show consent dialog");
        }
        GAHelper.LogEvent("GDPR Close", "Tapped");

        if (PlayerPrefsX.GetBool("ftue_ad_permission", false) != true)
        {
            GAHelper.LogEvent("ftue_ad_permission", "tap", "tap", 1);
            PlayerPrefsX.SetBool("ftue_ad_permission", true);
        }
        StartGame();
        RALVENIXAdHelper.instance.CheckPermission();
    }
    public void StartGame()
    {
        if (P31Prefs.GetInt("First Time", 0) == 0)
        {
            RALVENIXGameConstants.gameMode = GameMode.Chapter1;
            RALVENIXGameConstants.currentLevelNo = 1;
        }

        if (PlayerPrefs.HasKey("Level1") || PlayerPrefs.HasKey("Bus1"))
        {
            if (PlayerPrefs.GetInt("FirstTimeAfterUpdate", 0) == 0)
            {
                RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.defaultBus;
                RALVENIXGameConstants.gameMode = GameMode.Chapter1;
                RALVENIXGameConstants.currentLevelNo = 1;
                PlayerPrefs.SetInt("FirstTimeAfterUpdate", 1);
            }

            PlayerPrefs.SetInt("drive", 1);
            PlayerPrefs.Save();

            if (PlayerPrefs.GetInt("NoAds", 0) == 1)
            {
                G2WIAPHelper.instance.Store_IAPPacks[2].IsPurchased = true;
            }
        }

        SceneManager.LoadScene("ChapterLevelSelect");
    }

    IEnumerator StartSceneCo(int levelno)
    {
        yield return new WaitForSecondsRealtime(0.2f);

        string cityScene = "City1_Day";
        string specialScene = "SubwayScene_Day";
        string levelScene = string.Empty;
        bool isITS = false;

        foreach (ChapterConfig chapterConfig in Resources.LoadAll<ChapterConfig>(string.Empty))
        {
            if (chapterConfig.name == RALVENIXGameConstants.gameMode.ToString())
            {
                cityScene = chapterConfig.cityScenes[levelno - 1].ToString();
                specialScene = chapterConfig.specialScenes[levelno - 1].ToString();
                levelScene = chapterConfig.name + "_Level_" + levelno;

                isITS = chapterConfig.isITS(levelno);
                break;
            }
        }

        SceneManager.LoadScene(cityScene);
        SceneManager.LoadScene(levelScene, LoadSceneMode.Additive);
        SceneManager.LoadScene(specialScene, LoadSceneMode.Additive);
    }

    public void ExitGameNo()
    {
        RALVENIXGameConstants.isExitGamePopupActive = false;
        exitGamePanel.SetActive(false);

        MoPubAndroid.DestroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

        StartCoroutine(AutomaticTap());
    }
    public void ExitGameYes()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#endif

        Application.Quit();
    }
    public void CharacterSelectContinue()
    {
        SceneManager.LoadScene("ChapterLevelSelect");
    }

    public void StaticExitAd()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivinggame&hl=en");
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }
}
