/*
 * Runs the pause scene, which is loaded additively over gameplay. Awake registers this as the
 * static instance, mutes the GameManager audio source, loads the slider values and restores the
 * saved drive side. Only after that does it attach the slider listeners, so the initial
 * assignments do not write prefs. The quit and restart buttons swap the pause panel for a
 * confirmation panel and record an abandon type; the confirm handlers load a scene or restart the
 * level. Resume unpauses and unloads the scene, and the music controls push changes to every
 * ControlMusic found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    #region References
    [Header("Gameobjects")]
    public GameObject reallyWantToQuitPanel;
    public GameObject reallyWantToRestartPanel;
    public GameObject pausePanel;

    [Header("UI")]
    public Slider sensitivitySlider;
    public Slider sensitivitySliderFreeDrive;
    public Button LHC;
    public Button RHC;
    public Slider musicSlider;
    public Image leftHandControlImage;
    public Image rightHandControlImage;
    public Sprite leftHandSteering;
    public Sprite rightHandSteering;
    public Sprite leftHandButtons;
    public Sprite rightHandButtons;
    public Sprite leftTilt;
    public Sprite rightTilt;

    [Header("Other")]
    public static Pause pause = null;
    /// <summary>
    /// Set true in Awake and false in Resume; the other exits shown here leave it as it is.
    /// </summary>
    public static bool inPause = false;
    #endregion

    #region Private variables
    /// <summary>
    /// Set by Garage and cleared by Yes when it routes to the garage scene.
    /// </summary>
    bool OnClickedGarage = false;
    /// <summary>
    /// Recorded by Home, LevelSelect, Garage and Restart, and sent with the abandon event.
    /// </summary>
    AbandonType abandonType;
    #endregion

    void Awake()
    {
        RALVENIXGameConstants.Log("Pause awake");
        sensitivitySliderFreeDrive.onValueChanged.RemoveAllListeners();
        sensitivitySlider.onValueChanged.RemoveAllListeners();
        pause = this;
        musicSlider.value = RALVENIXGameConstants.music;
        if(GameManager.gameManager != null)
        {
            GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
        }
        inPause = true;
        pausePanel.SetActive(true);
        // Only the slider for the current mode gets the saved sensitivity; the other keeps its
        // scene value.
        if (GameManager.gameManager.isFreeMode)
        {
            sensitivitySliderFreeDrive.value = RALVENIXGameConstants.tiltSensitivity;
        }
        else
        {
            sensitivitySlider.value = RALVENIXGameConstants.tiltSensitivity;
        }

        // A missing key reads as 1, so left-hand is the default; only 2 selects right-hand.
        int currentDrive = PlayerPrefs.GetInt("drive", 1);
        if (currentDrive == 2)
        {
            SelectRHC(false);
        }
        else
        {
            SelectLHC(false);
        }

        sensitivitySliderFreeDrive.onValueChanged.AddListener(delegate {
            ChangeSensitivityFreeDrive();
        });

        sensitivitySlider.onValueChanged.AddListener(delegate {
            ChangeSensitivity();
        });
    }

    /// <summary>
    /// Loads a Texture2D from Resources by name and wraps the whole texture in a sprite at 100
    /// pixels per unit.
    /// </summary>
    Sprite GetSpriteFromResources(string name)
    {
        Texture2D tex = Resources.Load(name) as Texture2D; 
        Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(tex.width / 2, tex.height / 2), 100);
        return sp;
    }


    public void ChangeSensitivity()
    {
        // The cast truncates, so a slider value of 3.7 stores 3. The value is saved per car, under
        // "sensitivity" followed by the current car.
        RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySlider.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("sensitivity" + RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.tiltSensitivity);
        PlayerPrefs.Save();
    }

    public void ChangeSensitivityFreeDrive()
    {
        RALVENIXGameConstants.tiltSensitivity = (int)sensitivitySliderFreeDrive.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("sensitivity" + RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.tiltSensitivity);
        PlayerPrefs.Save();
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        // Picks the control-scheme sprites: 0 is steering, 1 is buttons, and any other value falls
        // through to tilt.
        if (RALVENIXGameConstants.CurrentControl == 0)
        {
            leftHandControlImage.sprite = leftHandSteering;
            rightHandControlImage.sprite = rightHandSteering;
        }
        else if (RALVENIXGameConstants.CurrentControl == 1)
        {
            leftHandControlImage.sprite = leftHandButtons;
            rightHandControlImage.sprite = rightHandButtons;
        }
        else
        {
                leftHandControlImage.sprite = leftTilt;
                rightHandControlImage.sprite = rightTilt;
        }
    }

    void OnDisable()
    {
        // Clears both sliders' listeners when the object is disabled; they are added back only in
        // Awake.
        sensitivitySliderFreeDrive.onValueChanged.RemoveAllListeners();
        sensitivitySlider.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// Restores time scale 1 and the audio, shows the on-screen UI unless the character camera is
    /// active, then unloads this scene asynchronously.
    /// </summary>
    public void Resume()
    {
        UIManager.IsEscapePause = false;
        GAHelper.LogEvent("screen_button_tap", "resume", "pause_screen");
        GameManager.gameManager.GetComponent<AudioSource>().enabled = true;
        Time.timeScale = 1;
        if(!CarCameras.instance.isCharacterCam)
        {
            UIManager.ui.onScreenUIPanel.gameObject.SetActive(true);
        }
        SceneManager.UnloadSceneAsync("Pause");
        inPause = false;
    }

    /// <summary>
    /// logTap is false when called from Awake, so restoring the saved side logs no tap.
    /// </summary>
    public void SelectLHC(bool logTap = true)
    {
        // Disabling the chosen button and enabling the other makes the pair behave as a single
        // choice.
        LHC.interactable = false;
        RHC.interactable = true;
        // Saved as 1 for left and 2 for right, the values Awake reads back.
        PlayerPrefs.SetInt("drive", 1);
        PlayerPrefs.Save();
        if(logTap)
        {
            GAHelper.LogEvent("screen_button_tap", "lhd", "pause_screen");
        }
        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = AllDrives.LEFT_HAND;
            if (UIManager.ui != null)
            {
                UIManager.ui.UpdateDrive();
            }
        }
        // Raised whether or not a GameManager exists.
        SettingsButton.buttonUpdateEvent.Invoke();
    }

    public void SelectRHC(bool logTap = true)
    {
        RHC.interactable = false;
        LHC.interactable = true;
        PlayerPrefs.SetInt("drive", 2);
        PlayerPrefs.Save();
        if(logTap)
        {
            GAHelper.LogEvent("screen_button_tap", "rhd", "pause_screen");
        }
        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = AllDrives.RIGHT_HAND;
            if (UIManager.ui != null)
            {
                UIManager.ui.UpdateDrive();
            }
        }
        SettingsButton.buttonUpdateEvent.Invoke();
    }

    public void Home()
    {
        pausePanel.SetActive(false);
        // Home, LevelSelect and Garage all open the same confirmation panel; the flags they set
        // let Yes choose the destination.
        reallyWantToQuitPanel.SetActive(true);
        RALVENIXGameConstants.clickedHomeBtn = true;
        GAHelper.LogEvent("screen_button_tap","pause_screen");
        abandonType = AbandonType.home;
    }

    public void LevelSelect()
    {
        pausePanel.SetActive(false);
        reallyWantToQuitPanel.SetActive(true);
        RALVENIXGameConstants.clickedLevelSelectBtn = true;
        GAHelper.LogEvent("screen_button_tap","pause_screen");
        abandonType = AbandonType.level_select;
    }

    public void Garage()
    {
        pausePanel.SetActive(false);
        reallyWantToQuitPanel.SetActive(true);
        OnClickedGarage=true;
        abandonType = AbandonType.garage;
    }

    public void Yes()
    {
        // Resets the time scale and the revive counter and checks for an interstitial. It loads
        // the garage only when Garage set its flag; home, level select and any other route load
        // ChapterLevelSelect. The abandon event is logged after LoadScene, which in Unity takes
        // effect at the end of the frame.
        Time.timeScale=1;
        RALVENIXGameConstants.reviveCounter = 0;
        if(RALVENIXGameConstants.clickedHomeBtn || RALVENIXGameConstants.clickedLevelSelectBtn)
        {
            RALVENIXAdHelper.instance.CheckForInterstitial();
            SceneManager.LoadScene("ChapterLevelSelect");
        }
        else if (OnClickedGarage)
        {
            OnClickedGarage = false;
            RALVENIXAdHelper.instance.CheckForInterstitial();
            RALVENIXGameConstants.GarageFromPause = true;
            SceneManager.LoadScene("Garage");
        }
        else
        {
            RALVENIXAdHelper.instance.CheckForInterstitial();
            SceneManager.LoadScene("ChapterLevelSelect");
        }
        GAHelper.LogEvent("abandon_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", abandonType.ToString(), 1);
    }

    public void No()
    {
        // Returns to the pause panel and clears the home and level-select flags, so a later Yes
        // does not reuse them.
        pausePanel.SetActive(true);
        reallyWantToQuitPanel.SetActive(false);
        RALVENIXGameConstants.clickedHomeBtn = false;
        RALVENIXGameConstants.clickedLevelSelectBtn = false;
    }

    public void Restart()
    {
        GAHelper.LogEvent("screen_button_tap","replay","pause_screen");
        pausePanel.SetActive(false);
        reallyWantToRestartPanel.SetActive(true);
        abandonType = AbandonType.replay;
    }

    public void RestartYes()
    {
        // Logs a start event and an abandon event, then restarts the current level, or the free
        // drive in free-drive mode, setting the matching replay flag first.
        RALVENIXGameConstants.replayComingFrom = "Pause Screen";
        GAHelper.LogEvent("startlevel_"+RalvenixCrossGame.CurrentChapterLevelGA, "source", "replay_pause");
        GAHelper.LogEvent("abandon_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", abandonType.ToString());
        if(RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
        {
            
            RALVENIXGameConstants.isReplay = true;
          
            LevelDataManager.instance.RestartLevel(RALVENIXGameConstants.currentLevelNumber);
        }
        else
        {
            RALVENIXGameConstants.isFreeDriveRestart = true;
            LevelDataManager.instance.RestartFreeDrive();
        }
    }

    public void RestartNo()
    {
        pausePanel.SetActive(true);
        reallyWantToRestartPanel.SetActive(false);
    }

    public void OpenSettings()
    {
        GAHelper.LogEvent("screen_button_tap", "settings", "pause_screen");
        // Loads Settings additively and hides the on-screen UI, then unloads this scene if it is
        // loaded and restores time scale 1.
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
        UIManager.ui.onScreenUIPanel.SetActive(false);
        RALVENIXGameConstants.isSettingsFromPause = true;
        if(GetLoadedSceneByName("Pause"))
        {
            SceneManager.UnloadSceneAsync("Pause");
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Same scan as in CityGate: true only for a scene that is currently loaded under that name.
    /// </summary>
    public bool GetLoadedSceneByName(string name)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if(SceneManager.GetSceneAt(i).name == name)
            {
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        // Escape first closes any open confirmation panel. Only when none is open, and the pause
        // came from Escape, does it resume.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(reallyWantToQuitPanel.activeSelf || reallyWantToRestartPanel.activeSelf)
            {
                reallyWantToQuitPanel.SetActive(false);
                reallyWantToRestartPanel.SetActive(false);
                pausePanel.SetActive(true);
                RALVENIXGameConstants.clickedHomeBtn = false;
                RALVENIXGameConstants.clickedLevelSelectBtn = false;
            }
            else if (UIManager.IsEscapePause)
            {
                Resume();
                UIManager.IsEscapePause = false;
            }
        }
    }

    public void UpdateMusic()
    {
        // Stores the slider value in the shared music setting and asks each ControlMusic found to
        // reapply its volume.
        RALVENIXGameConstants.music = musicSlider.value;
        ControlMusic[] conMusList;
        conMusList = FindObjectsOfType<ControlMusic>();
        if (conMusList.Length > 0)
        {
            for (int i = 0; i < conMusList.Length; i++)
            {
                conMusList[i].UpdateVolume();
            }
        }
    }

    public void toggleMusic()
    {
        // A missing MUSIC_STATE reads as on, as ControlMusic reads it.
        if(PlayerPrefs.GetInt("MUSIC_STATE",1) == 0)
        {
            // The logged label names the old state: "Music - Off" is logged when music is being
            // turned back on.
            GAHelper.LogEvent("Pause Screen", "Music - Off");
            PlayerPrefs.SetInt("MUSIC_STATE", 1);
            PlayerPrefs.Save();
        }
        else
        {
			 GAHelper.LogEvent("Pause Screen", "Music - On");
            PlayerPrefs.SetInt("MUSIC_STATE", 0);
            PlayerPrefs.Save();
        }
        ControlMusic[] conMusList;
        conMusList = FindObjectsOfType<ControlMusic>();
        if (conMusList.Length > 0)
        {
            for (int i = 0; i < conMusList.Length; i++)
            {
                conMusList[i].UpdateVolume();
            }
        }
    }
}
