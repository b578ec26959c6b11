/*
 * Runs the level-select screen. A level is chosen by number or by a name string, its retry count
 * is reset, and unless the offline grace limit blocks it, a Loading scene is added and a coroutine
 * swaps in the level's scenes after a short real-time delay. Scene names come from the
 * ChapterConfig asset whose name equals the current game mode. Free-drive starts follow a parallel
 * path that also rotates through four spawn scenes. State is shared through static fields on
 * RALVENIXGameConstants and the static instance, which level buttons use to call StartLevel.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using Prime31;
using System.IO;

using System.Text.RegularExpressions;


public class LevelSelect : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so level buttons can reach this screen; the last LevelSelect to wake is the one
    /// stored.
    /// </summary>
    public static LevelSelect instance;
    string tempLevelNo;

    private string Trumpet_LevelScene;
    private string Trumpet_EnvironmentScene;

    public GameObject noInternetPopup;

    void Awake()
    {
        instance = this;
        RALVENIXGameConstants.isLevelDynamicDataLoaded = false;
    }
    void Start()
    {
        // Returning from a paused level can leave the additive Pause scene loaded with time
        // frozen, so it is unloaded and timeScale restored to 1.
        if (GetLoadedSceneByName("Pause"))
        {
            SceneManager.UnloadSceneAsync("Pause");
            Time.timeScale = 1;
        }

        Time.timeScale = 1;

        ScrollSnapRect s = FindObjectOfType<ScrollSnapRect>();
    }

    public bool GetLoadedSceneByName(string name)
    {
        // Checks every loaded scene, additive ones included, and returns true on the first name
        // match.
        var count = SceneManager.sceneCount;
        for (int i = 0; i < count; i++)
        {
            if (SceneManager.GetSceneAt(i).name == name)
            {
                return true;
            }
        }
        return false;
    }

    private Sprite GetSpriteFromResources(string name)
    {
        Texture2D texture = Resources.Load(name) as Texture2D;
        // Builds a sprite covering the whole texture, pivoted at its centre, at 100 pixels per
        // unit.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);

        return sprite;
    }

    void Update()
    {

    }
   

    public void StartLevel(string levelNo)
    {
        RALVENIXGameConstants.reviveCounter = 0;

       
        // The pattern splits the string into letters, digits, letters, digits; for
        // "Chapter1_Level3" the groups are "Chapter", "1", "_Level" and "3", and only the last
        // digit group becomes the level number.
        Regex rx = new Regex(@"(?<Alpha_1>[a-zA-Z_]*)(?<Numeric_1>[0-9]*)(?<Alpha_2>[a-zA-Z_]*)(?<Numeric_2>[0-9]*)");
        Match match = rx.Match(levelNo);
      
         string alpha_1 = match.Groups["Alpha_1"].Value;
         string num_1 = match.Groups["Numeric_1"].Value;
         string alpha_2 = match.Groups["Alpha_2"].Value;
         string num_2 = match.Groups["Numeric_2"].Value;
        RALVENIXGameConstants.Log("alpha " + alpha_1);
        RALVENIXGameConstants.Log("num " + num_1);
        RALVENIXGameConstants.Log("alpha " + alpha_2);
        RALVENIXGameConstants.Log("num " + num_2);

        // For a plain "Level3" the digits land in Numeric_1 and Numeric_2 is empty, and
        // Convert.ToInt32 throws FormatException on an empty string.
        RALVENIXGameConstants.currentLevelNo = System.Convert.ToInt32(num_2);
       

        // Starting a level from this screen resets its retry counter, keyed by the constant, the
        // mode and the level, e.g. the constant followed by "Chapter1Level3".
        PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_LEVELRETRYCOUNT + RALVENIXGameConstants.gameMode.ToString() + "Level" + RALVENIXGameConstants.currentLevelNo, 0);
        PlayerPrefs.Save();

       
        // Levels up to Grace_plays may be played offline; beyond that with no network the
        // no-internet popup is shown and nothing loads.
        if (RALVENIXGameConstants.currentLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable)
        {
            noInternetPopup.SetActive(true);
            RALVENIXGameConstants.isGracePlayPopUpShown = true;
        }
        else
        {
            if (RALVENIXGameConstants.isGracePlayPopUpShown)
            {
                RALVENIXGameConstants.isGracePlayPopUpShown = false;
            }

            SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
            // The coroutine is started by its method name, so renaming StartLevelCoroutine without
            // changing this string stops the level from loading.
            StartCoroutine("StartLevelCoroutine", RALVENIXGameConstants.currentLevelNo);
        }
         
    }
    /// <summary>
    /// Same flow as the string overload but takes the level number directly; LevelStatus buttons
    /// call this one.
    /// </summary>
    public void StartLevel(int levelNo)
    {
        RALVENIXGameConstants.reviveCounter = 0;

        RALVENIXGameConstants.currentLevelNo = levelNo;

        PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_LEVELRETRYCOUNT + RALVENIXGameConstants.gameMode.ToString() + "Level" + RALVENIXGameConstants.currentLevelNo, 0);
        PlayerPrefs.Save();

        if (RALVENIXGameConstants.currentLevelNo > RALVENIXGameConstants.Grace_plays && Application.internetReachability == NetworkReachability.NotReachable)
        {
            noInternetPopup.SetActive(true);
            RALVENIXGameConstants.isGracePlayPopUpShown = true;
        }
        else
        {
            if (RALVENIXGameConstants.isGracePlayPopUpShown)
            {
                RALVENIXGameConstants.isGracePlayPopUpShown = false;
            }

            SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
            StartCoroutine("StartLevelCoroutine", RALVENIXGameConstants.currentLevelNo);
        }

    }



    IEnumerator StartLevelCoroutine(int levelno)
    {


        // The real-time wait lets the additive Loading scene appear before the single-mode load
        // below replaces every open scene.
        yield return new WaitForSecondsRealtime(0.2f);

        RALVENIXGameConstants.levelPlayFrom = "Level Select";

        string cityScene = "City1_Day";
        string specialScene = "SubwayScene_Day";
        string levelScene = string.Empty;
        bool isITS = false;

        foreach (ChapterConfig chapterConfig in Resources.LoadAll<ChapterConfig>(string.Empty))
        {
            if (chapterConfig.name == RALVENIXGameConstants.gameMode.ToString())
            {
                // Scene arrays are zero-based while levels start at 1, so level 3 reads index 2
                // and its level scene is named like "Chapter1_Level_3". If no config matches the
                // mode, the two default scene names remain and levelScene stays empty.
                cityScene = chapterConfig.cityScenes[levelno - 1].ToString();
                specialScene = chapterConfig.specialScenes[levelno - 1].ToString();
                levelScene = chapterConfig.name + "_Level_" + levelno;
                isITS = chapterConfig.isITS(levelno);
                break;
            }
        }

        // Order matters: the single-mode city load closes all open scenes, Loading included, and
        // the level and special scenes are then layered on top.
        SceneManager.LoadScene(cityScene);
        RALVENIXGameConstants.Log("Scene name " + levelScene);
        SceneManager.LoadScene(levelScene, LoadSceneMode.Additive);
        SceneManager.LoadScene(specialScene, LoadSceneMode.Additive);
    }



    public void StartFreeDrive(FreeDriveModes mode)
    {
        SceneManager.LoadScene(RalvenixCrossGame.LoadingScene, LoadSceneMode.Additive);

        RALVENIXGameConstants.freeDrive_mode = mode;

        StartCoroutine(StartFreeDriveCoroutine(mode));
    }

    IEnumerator StartFreeDriveCoroutine(FreeDriveModes mode)
    {
        yield return new WaitForSecondsRealtime(0.1f);

        RALVENIXGameConstants.gameMode = GameMode.FREE_DRIVE;
        RALVENIXGameConstants.freeDrive_mode = mode;


        SceneManager.LoadScene(RalvenixCrossGame.City1Prefix + mode);
        SceneManager.LoadScene(RalvenixCrossGame.City2Prefix + mode, LoadSceneMode.Additive);
        SceneManager.LoadScene(RalvenixCrossGame.SubwaySceneDay, LoadSceneMode.Additive);

        int spawnPoints = PlayerPrefs.GetInt("spawnPoints", 0);
        // Mathf.Repeat cycles the stored counter through spawn scenes 1 to 4: a count of 5 gives
        // 1, so "_S2" loads, and 6 is saved for the next run.
        int sceneNum = (int)Mathf.Repeat(spawnPoints, 4) + 1;
        SceneManager.LoadScene(RalvenixCrossGame.FreeDrivePrefix + mode + "_S" + sceneNum, LoadSceneMode.Additive);
        PlayerPrefs.SetInt("spawnPoints", ++spawnPoints);

    }

    /// <summary>
    /// Reloads the already selected currentLevelNo, without the retry reset and internet check that
    /// StartLevel performs.
    /// </summary>
    public void LevelCarUnlockedPanelPopup()
    {
        SceneManager.LoadScene("Loading", LoadSceneMode.Additive);
        StartCoroutine("StartLevelCoroutine", RALVENIXGameConstants.currentLevelNo);
    }





    public void OpenGarageForRequiredCarLevel()
    {
        SceneManager.LoadScene("Garage");
    }
    public void BackButton()
    {
        SceneManager.LoadScene("ChapterLevelSelect");
    }


    public void SettingsBtn()//Setting
    {
        // Settings opens additively on top of this screen instead of replacing it.
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }
}
