using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts a level or free drive again from the screens that come after LevelSelect is gone
/// (Garage, Pause, InterimScreen). It sits on a DontDestroyOnLoad object of the first scene,
/// Intro, and loads the same scene set as LevelSelect.StartLevelCoroutine and
/// LevelSelect.StartFreeDriveCoroutine, which cannot be reached once the city scene has replaced
/// the level-select screen.
/// </summary>
public class LevelDataManager : MonoBehaviour
{
    public static LevelDataManager instance;

    void Awake()
    {
        // A copy arriving with a reloaded Intro destroys itself.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadNextLevel(int levelNo)
    {
        StartLevel(levelNo);
    }

    public void RestartLevel(int levelNo)
    {
        StartLevel(levelNo);
    }

    public void RestartFreeDrive()
    {
        SceneManager.LoadScene(RalvenixCrossGame.LoadingScene, LoadSceneMode.Additive);
        StartCoroutine(StartFreeDriveCoroutine(RALVENIXGameConstants.freeDrive_mode));
    }

    void StartLevel(int levelNo)
    {
        RALVENIXGameConstants.currentLevelNo = levelNo;
        SceneManager.LoadScene(RalvenixCrossGame.LoadingScene, LoadSceneMode.Additive);
        StartCoroutine(StartLevelCoroutine(levelNo));
    }

    IEnumerator StartLevelCoroutine(int levelNo)
    {
        // Realtime, because a restart from Pause comes with timeScale 0.
        yield return new WaitForSecondsRealtime(0.2f);

        string cityScene = "City1_Day";
        string specialScene = "SubwayScene_Day";
        string levelScene = string.Empty;

        foreach (ChapterConfig chapterConfig in Resources.LoadAll<ChapterConfig>(string.Empty))
        {
            if (chapterConfig.name == RALVENIXGameConstants.gameMode.ToString())
            {
                cityScene = chapterConfig.cityScenes[levelNo - 1].ToString();
                specialScene = chapterConfig.specialScenes[levelNo - 1].ToString();
                levelScene = chapterConfig.name + "_Level_" + levelNo;
                break;
            }
        }

        // The single load goes first: it replaces the current screen and Loading.
        SceneManager.LoadScene(cityScene);
        SceneManager.LoadScene(levelScene, LoadSceneMode.Additive);
        SceneManager.LoadScene(specialScene, LoadSceneMode.Additive);
    }

    IEnumerator StartFreeDriveCoroutine(FreeDriveModes mode)
    {
        yield return new WaitForSecondsRealtime(0.1f);

        RALVENIXGameConstants.gameMode = GameMode.FREE_DRIVE;

        SceneManager.LoadScene(RalvenixCrossGame.City1Prefix + mode);
        SceneManager.LoadScene(RalvenixCrossGame.City2Prefix + mode, LoadSceneMode.Additive);
        SceneManager.LoadScene(RalvenixCrossGame.SubwaySceneDay, LoadSceneMode.Additive);

        // The start spot cycles _S1.._S4, sharing LevelSelect's counter.
        int spawnPoints = PlayerPrefs.GetInt("spawnPoints", 0);
        int sceneNum = (int)Mathf.Repeat(spawnPoints, 4) + 1;
        SceneManager.LoadScene(RalvenixCrossGame.FreeDrivePrefix + mode + "_S" + sceneNum, LoadSceneMode.Additive);
        PlayerPrefs.SetInt("spawnPoints", ++spawnPoints);
    }
}
