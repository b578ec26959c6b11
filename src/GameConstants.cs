/*
 * Holds game-wide settings and session state in one persistent MonoBehaviour plus many static
 * fields. Awake makes the first instance the shared constants object that survives scene loads,
 * counts the session, fills per-car speed ratings, picks a quality level from system memory and
 * measures the screen diagonal in inches. Most persisted values are static properties that read
 * and write fixed P31Prefs or PlayerPrefs keys, and each setter follows its write with
 * PlayerPrefs.Save. The static screenWidth, screenHeight and androidDevSize fields are recomputed
 * by Awake and IsAndroidPhone and only read by androidDevType.
 */
using UnityEngine;
using Prime31;

public class GameConstants : MonoBehaviour
{
    ////-------------------------------------------------------------
    public enum Scenario
    {
        Night,
        Day,
        open,
        None
    };

    //----------------------------------------------------

    
    public Scenes currentScene = Scenes.INTRO;
    public Modes currentMode = Modes.Licence_test;
    public static int gamesPlayed = 0;
    public static int InterstitFreq = 3;
    public static bool isAndroidPhone = false;

    public Scenario currentScenario = Scenario.None;

    public static int themeNumber = 0;

    /// <summary>
    /// Null until the first Awake assigns it, so reading it from another Awake or from a static
    /// context before then yields null.
    /// </summary>
    public static GameConstants constants;

    public static int totalStars = 0;
    public static string AppId = "YOUR_APP_ID";
    public static string fromScreen = string.Empty;
    public static bool showtick = false;
    public static string curentmode = string.Empty;
    public static bool isIntroStarted = false;
    private bool isIPhone4 = false;
    public static bool isURLOpened = false;
    public static bool isBadgeClcked = false;
    public static int money;
    /// <summary>
    /// The initializer only lasts until Awake, which replaces it with the stored "sensitivity"
    /// value, or 3 when none is stored.
    /// </summary>
    public static float tiltSensitivity = 1.0f;
    private AsyncOperation loadLevl;

    public static bool comingFromCarUnlockPopUp = false;
    public static int carCounterOverride = 0;
    [HideInInspector]
    public Vector3 playerPos;
    [HideInInspector]
    public Vector3 playerRot;
    [HideInInspector]
    public bool keepPlayerStats;
    [HideInInspector]
    public Vector3 cameraPos;
    [HideInInspector]
    public Vector3 cameraRot;
    [HideInInspector]
    public Vector3 playerVelocity;
    public static int popupNumber;
    [HideInInspector]
    public static float[] carSpeeds = { 1, 1, 1.3f, 1, 1.7f, 1.3f, 1.6f, 1.6f, 1.1f, 1.4f, 1.3f, 1, 1, 1, 2, 2, 1.5f, 1.1f, 1.1f, 1.3f, 1.2f, 1.3f, 1.9f, 1, 2, 1.9f, 2.1f, 2.1f, 1.2f, 2.5f, 2.5f, 2.5f, 2.5f };
    [HideInInspector]
    public static float[] carSpeedsReverse = { 1, 1, 1.3f, 1, 1.7f, 1.3f, 1.6f, 1.6f, 1.1f, 1.4f, 1.3f, 1, 1, 1.4f, 2, 2, 1.5f, 1.1f, 1.5f, 1.3f, 1.2f, 1.3f, 1.9f, 1, 2, 1.9f, 2.1f, 2.1f, 1.2f, 2.5f, 2.5f, 2.5f, 2.5f };
    [HideInInspector]
    public int[] starsRequiredToUnlockCars;
    [HideInInspector]
    public int[] speeds;
    [HideInInspector]
    public int[] healths;
    /// <summary>
    /// Reads default to 0 when the key is missing. Every assignment, including each += 1, writes
    /// the key and saves to disk.
    /// </summary>
    public static int collectedStars
    {
        get { return P31Prefs.GetInt("coll stars", 0); }
        set
        {
            P31Prefs.SetInt("coll stars", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Kept under its own key, separate from collectedStars, so the two totals never change each
    /// other.
    /// </summary>
    public static int OfferwallStars
    {
        get { return P31Prefs.GetInt("offerwall stars", 0); }
        set
        {
            P31Prefs.SetInt("offerwall stars", value);
            PlayerPrefs.Save();
        }
    }
    public string _currentMode = string.Empty;

    public static bool isReviveOn = true;
    public int isReviveOnFromServer = 1;
    public int isBannerFromServer = 1;

    private bool authenticated;

    public int _gamePlayCount
    {
        get
        {
            int tempCount = P31Prefs.GetInt("gameplaycount", 0);
            // Each level start already adds one to the stored count (GamePlayCounter), so a read
            // only takes it over and writes it back unchanged.
            gameplayCount = tempCount;
            P31Prefs.SetInt("gameplaycount", gameplayCount);
            return gameplayCount;
        }
    }

    void Awake()
    {
        // The first instance survives scene loads and becomes the shared one. Later copies destroy
        // themselves and stop here.
        if (constants == null)
        {
            DontDestroyOnLoad(gameObject);
            constants = this;
        }
        else if (constants != this)
        {
            Destroy(gameObject);
            return;
        }

        // A missing key gives 3 here, not the 1.0 field initializer.
        tiltSensitivity = P31Prefs.GetFloat("sensitivity", 3);
        Application.targetFrameRate = 30;
        int sessionCount = P31Prefs.GetInt("sessioncount", 0);

        // Duplicates return before this point, so only the instance that became constants adds one
        // to the stored session count.
        P31Prefs.SetInt("sessioncount", sessionCount + 1);

        // One rating per car index from 0 to 33, 34 entries in all, with values from 2 to 5. The
        // inline notes give the index of each entry.
        speeds = new int[] {
2,   //0. S-Coup
2,   //1. Corvette
3,   //2. Hot Rod
2,   //3. Hot Hatch
4,   //4. C63
3,   //5. Cayenne

4,    //6. E63
4,  //7. EvoX
3,   //8. Porsche Na
3,   //9-Fire 818
3,   //10-BMW( White Kicker)
2,    //11-Zetec(Green VW Polo)
2,     //12-RallyBuggy(White Cooper Buggy)

3, //13-Bonez(Crazy Grey Buggy)
5, //14-Police Car
5,  //15- Evo Win rally
4, //16-LM 400(Fat  Grey Tes)
3,  //17- LP(Three wheeler Mini)
3,  //18-ZiK Bloo(Blue Three Wheeler)

3,  //19-Turbo Coup(Dark Yellow Coup)
4, //20-R33(Super white Skyline)
3, //21-Pagani(Grey Pagani)
4, //22-Sir ENZO(Red Enzo)
3, //23-Sir Cavallino(Yellow En
5, //24-Ultra(Red Chrged Beetle)

4, //25-Omage(Camuflagge chrged Porsche)
5, //26-Van(Purple Van)
5, //27-Xcd Alpha(Super Grey SKyline)
3, //28-Italian Stallion klns(Super chgd Mustang)
5, //29-Geo(Roofless Red Jeep)
5, //30-LCD(EK Civic with explosion)
5, //31-Cobra bros(Blue Coup)
5, //32-Faraone(Super chgd Ford)
5, //33-Red Scion(Red Scion)

        };

        // IsAndroidPhone also fills screenWidth, screenHeight and androidDevSize, so the lines
        // below compute the same values again.
        isAndroidPhone = IsAndroidPhone();
        // systemMemorySize is in megabytes. Above 1025 MB the highest-indexed level 5 is chosen,
        // otherwise level 0.
        if (SystemInfo.systemMemorySize > 1025)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                QualitySettings.SetQualityLevel(5);
            }
            else
            {
                QualitySettings.SetQualityLevel(5, true);
            }
        }
        else
        {
            QualitySettings.SetQualityLevel(0);
        }

        // Width and height in inches are pixels divided by DPI, and the diagonal follows from
        // Pythagoras. For example, 1080 and 1920 px at 440 DPI give 2.45 by 4.36 in, which is
        // about a 5.0 in diagonal.
        screenWidth = (DisplayMetricsAndroid.WidthPixels) / (DisplayMetricsAndroid.XDPI);
        screenHeight = (DisplayMetricsAndroid.HeightPixels) / (DisplayMetricsAndroid.YDPI);
        androidDevSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

    }

    // Use this for initialization
    void Start()
    {

        // Stays false until playerAuthenticated runs. After that, further calls change nothing.
        authenticated = false;

        // Stores the device identifier without calling PlayerPrefs.Save.
        PlayerPrefs.SetString("userid", SystemInfo.deviceUniqueIdentifier);
    }

    void OnDisable()
    {
    }

    void playerAuthenticated()
    {
        if (!authenticated)
        {
            authenticated = true;
        }
    }
    void OnEnable()
    {
        externalLinkclicked = false;

    }

    private bool externalLinkclicked = false;
    /// <summary>
    /// externalLinkclicked is true while the app has lost focus and false once focus returns.
    /// OnEnable also resets it to false.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            externalLinkclicked = true;
        }
        else
        {
            externalLinkclicked = false;

        }

    }
    /// <summary>
    /// The setter wraps any value above 3 to 0, so incrementing cycles 0, 1, 2, 3, 0. Setting 4
    /// stores 0, while negative values are stored unchanged. This property uses PlayerPrefs
    /// directly rather than P31Prefs.
    /// </summary>
    public static int camPosition
    {
        get
        {
            return PlayerPrefs.GetInt("camPosition", 0);
        }

        set
        {
            if (value > 3)
            { value = 0; }
            Debug.Log("CamCounter " + value);
            PlayerPrefs.SetInt("camPosition", value);
            PlayerPrefs.Save();
        }

    }
    /// <summary>
    /// Same wrap rule as camPosition, but under its own key, so changing it leaves camPosition
    /// untouched.
    /// </summary>
    public static int tempCamPosition
    {
        get
        {
            return PlayerPrefs.GetInt("tempCamPosition", 0);
        }

        set
        {
            if (value > 3)
            { value = 0; }
            Debug.Log("Temp CamCounter " + value);
            PlayerPrefs.SetInt("tempCamPosition", value);
            PlayerPrefs.Save();
        }

    }

    /// <summary>
    /// Sends one analytics event named after the stored camPosition. A stored value outside 0 to 3,
    /// which can only be negative, is logged as the third person view.
    /// </summary>
    public static void TriggerGACamPosition()
    {
        switch (GameConstants.camPosition)
        {
            case 0:
                GAHelper.LogEvent("Third Person View", "Tapped");
                break;
            case 1:
                GAHelper.LogEvent("Rooftop View", "Tapped");
                break;
            case 2:
                GAHelper.LogEvent("Dash View", "Tapped");
                break;
            case 3:
                GAHelper.LogEvent("Bonet View", "Tapped");
                break;
            default:
                GAHelper.LogEvent("Third Person View", "Tapped");
                break;
        }

    }
    public static int RewardedStars
    {
        get
        {
            // Returns 5 until a value is stored. The static rewardedStars field below is a
            // separate value and is not read here.
            return P31Prefs.GetInt("rewardedStars", 5);
        }
        set
        {
            P31Prefs.SetInt("rewardedStars", value);
            PlayerPrefs.Save();
        }
    }

    public static string feedback_string = string.Empty;
    public static int dynamic_ads = 0;
    public static bool isRestoring = false;

    public static string feedbackstring
    {
        // Shows the built-in prompt text until a custom text is stored.
        get { return PlayerPrefs.GetString("feedbacktext", "LIKE THE GAME?\nTELL US MORE!"); }
        set
        {
            PlayerPrefs.SetString("feedbacktext", value);
            PlayerPrefs.Save();
        }
    }

    public static int citydamage = 0;

    public static int signaldemage = 0;

    /// <summary>
    /// A diagonal of 6 inches or less counts as a phone. The 5.0 in example gives true and a 7 in
    /// screen gives false. As a side effect, it overwrites the shared size fields.
    /// </summary>
    public static bool IsAndroidPhone()
    {
        screenWidth = (DisplayMetricsAndroid.WidthPixels) / (DisplayMetricsAndroid.XDPI);
        screenHeight = (DisplayMetricsAndroid.HeightPixels) / (DisplayMetricsAndroid.YDPI);
        androidDevSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
        if (androidDevSize > 6)
        {
            return false;
        }
        else
            return true;
    }

    public static int StarsRespawnTime
    {
        get
        {
            // Defaults to 5, and StarSelfDestructTime below defaults to 15. The static
            // starRespawnTime and starSelfDestructTime fields start with the same numbers but are
            // separate values.
            return P31Prefs.GetInt("starRespawn", 5);
        }
        set
        {
            P31Prefs.SetInt("starRespawn", value);
            PlayerPrefs.Save();
        }
    }

    public static int StarSelfDestructTime
    {
        get
        {
            return P31Prefs.GetInt("starSelfDestruct", 15);
        }
        set
        {
            P31Prefs.SetInt("starSelfDestruct", value);
            PlayerPrefs.Save();
        }
    }
    #region AndroidDeviceSize

    public static int gameplayCount = 0;

    private static float screenWidth;
    private static float screenHeight;
    public static double androidDevSize;
    private bool restoredItem;

    /// <summary>
    /// Reads androidDevSize as last computed by Awake or IsAndroidPhone. All bounds are exclusive,
    /// so a size of exactly 6 or 8, or 11 and above, falls to the last branch. For example, 7.0
    /// gives the 7-inch tablet result, 9.7 gives the 10-inch one and 12 gives "checkforkindle".
    /// </summary>
    public static string androidDevType()
    {
        if (androidDevSize > 6 && androidDevSize < 8)
        {
            return "androidTAB7inches";
        }
        else if (androidDevSize > 8 && androidDevSize < 11)
        {
            return "androidTAB10inches";
        }
        else if (androidDevSize < 6)
        {
            return "androidPhone";
        }
        else
        {
            return "checkforkindle";
        }

    }
    #endregion AndroidDeviceSize

    #region Monetization
    public static int restartCount = 0;
    public static int maxRestartForNextEnable = 1;
    public static int starRespawnTime = 5;
    public static int starSelfDestructTime = 15;
    public static int rewardedStars = 5;
    public static bool lowEnd = true;
    public static bool highEnd = true;
    public static string newCarAvailable = "You have unlocked a new car!";
    public static string newChapterAvailabel = "You have unlocked a new chapter!";
    public static string currentNotificationText = string.Empty;
    public static bool homeFromLevelEnd = false;

    public static int instructor
    {
        // Returns -1 until a value has been stored.
        get { return P31Prefs.GetInt("instructor", -1); }
        set
        {
            P31Prefs.SetInt("instructor", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Any reachability other than NotReachable counts as connected, so this reports only link
    /// availability and does not check that a server responds. When offline, it shows a native
    /// alert before returning false.
    /// </summary>
    public static bool isNetConnected()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        else
        {
            string[] options = new string[] { "OK" };
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return false;
        }
    }

    //Dynamic Rate us (if true then show rate us popup)
    public static bool dynamic_rateus
    {
        get
        {
            // Stored as 1 or 0. A missing key reads as true.
            return P31Prefs.GetInt("dynamic_rateus", 1) == 1;
        }
        set
        {
            P31Prefs.SetInt("dynamic_rateus", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    public static int dynamicRateUs = 0;
    public static void ShowRateUsPopUp()
    {
        // Marks the prompt as shown before requesting the review dialog. No Save call follows this
        // write.
        P31Prefs.SetInt("OnceRatePopedUp", 1);
        Debug.Log("rate is pop up cam,e hehehehehe");
        EtceteraAndroid.askForReview(0, 1, 24, "Enjoyed Playing High School Driving Test ?", "Please rate us!", false);
    }
    //Dynamic banner when in first screen (isBanner = 1 for default)
    public static bool isBannerOnFromBack
    {
        get
        {
            // A missing key reads as true, so the banner is on by default.
            return PlayerPrefs.GetInt("BannerOnBack", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("BannerOnBack", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    //Notification blip unlock car
    public static bool ShowNewxCarBlip
    {
        get
        {
            // Defaults to false, unlike ShowNewChapterBlip below, which defaults to true.
            return PlayerPrefs.GetInt("ShowNewxCarBlip", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ShowNewxCarBlip", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    //Notification blip unlock Chapter
    public static bool ShowNewChapterBlip
    {
        get
        {
            return PlayerPrefs.GetInt("ShowNewChapterBlip", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("ShowNewChapterBlip", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    
    public static bool ComboPurchased
    {
        get
        {
            return P31Prefs.GetInt("Combo", 0) == 1;
        }
        set
        {
            P31Prefs.SetInt("Combo", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    
    void OnRestorePurchasesFailed(string errMessage)
    {
    }
    void OnRestorePurchasesComplete()
    {
        Debug.Log("Store Kit : Restoring complete1");
    }
    

    /// <summary>
    /// Persists the purchase flag through ComboPurchased, which saves immediately.
    /// </summary>
    void ComboPurchaseSuccess()
    {
        ComboPurchased = true;
    }

    /// <summary>
    /// This method and ShowNotificationChapter only store the text in the shared static field. A
    /// later call overwrites any text not yet shown.
    /// </summary>
    public void ShowNotification(string str)
    {
        currentNotificationText = str;
    }

    public void ShowNotificationChapter(string str)
    {
        currentNotificationText = str; 
    }

    /// <summary>
    /// Only the connectivity check runs here, so when offline the sole effect is the no-connection
    /// alert.
    /// </summary>
    public void OnGameCenter()
    {
        if (isNetConnected())
        {
        }
    }
    #endregion Monetization
}
