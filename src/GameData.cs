/*
 * Stores per-level play state, such as the level number, score, checkpoints and win or park flags,
 * in static fields shared across scenes, along with fixed server and version strings.
 * shouldAttemptLogin persists as 1 or 0 in PlayerPrefs. ClearLevelData resets the per-level flags.
 */
using UnityEngine;
using Prime31;

public class GameData : MonoBehaviour
{

    public const string gameVersion = "1.2";

    public const string pnsID = "YOUR_PNS_ID";

    public const string pnsEnvironment = "sandbox"; // prod, test, sandbox

    public static string requestURL = "http://s01.gameserver.example/games/init?game_id=dpt_ios_1_1";

    public static bool isURLOpened = false;

    public static bool isBadgeClicked = false;

    public static int InterstitFreq = 0;

    public static bool levelWon = false;

    public static int level = 1;

    public static int currentLevel = 0;

    public static bool canPark = true;

    public static int score = 0;

    public static int checkpoints = 0;

    public static int mode;

    public static string reasonToLose;

    public static string currentScreen;

    public static bool shouldAttemptLogin {
        // A missing key reads as false. The setter does not call PlayerPrefs.Save, so the value
        // reaches disk only when PlayerPrefs is next saved.
        get { return PlayerPrefs.GetInt ("shouldAttemptLogin", 0) == 1; }
        set { PlayerPrefs.SetInt ("shouldAttemptLogin", value ? 1 : 0); }
    }

    // Use this for initialization
    void Awake ()
    {
    }
	/// <summary>
	/// Sets the defaults if game data is lost or cleared
	/// </summary>
    public static void ClearLevelData ()
    {
        levelWon = false;
        // This leaves canPark false, unlike its true initializer, so parking stays disabled until
        // other code sets it again.
        canPark = false;
    }

    public static void LoadLevelData ()
    {
        
    }
}
