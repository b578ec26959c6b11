/*
 * Drives one level button in the level grid. Its level number is its sibling position plus one,
 * and its lock icon, number colour, medal badge and tick are set from ScoreManager's unlock and
 * star data for the current game mode. The state is checked on Start and again whenever
 * ScoreManager raises LevelUnlockCheckEvent while the button is enabled. Tapping starts the level
 * through LevelSelect.instance when internet is available, or offline for Chapter1 levels within
 * the grace count; otherwise a no-internet event is raised.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStatus : MonoBehaviour
{
    //the button that will control this level
    Button _levelbutton;

    //text that shows number of the level
    Text levelNum;
    //object that represents level status
    GameObject lockImg;

    Image lvlBadge;

    GameObject tick;

    protected int stars;

    int currentLevelNumber;

    //Colors
    public Color levelNumEnableColor, levelNumDisableColor;

    void Awake()
    {
        _levelbutton = GetComponent<Button>();
        // Children are found by exact name, so renaming LockIcon, LevelNum, RewardBadge or Tick in
        // the prefab makes Awake fail.
        lockImg = transform.Find("LockIcon").gameObject;
        levelNum = transform.Find("LevelNum").GetComponent<Text>();
        lvlBadge = transform.Find("RewardBadge").GetComponent<Image>();

        // The button's position among its siblings fixes its level: the third button, at index 2,
        // is level 3.
        currentLevelNumber = transform.GetSiblingIndex() + 1;
        tick = transform.Find("Tick").gameObject;
    }

    void Start()
    {
        CheckLevelStatus();

        _levelbutton.onClick.AddListener(StartLevel);

        levelNum.text = currentLevelNumber.ToString();

        stars = ScoreManager.GetStarsFor(currentLevelNumber);
    }
    private void StartLevel()
    {

        // Online, the level starts and its number is also stored in
        // RALVENIXGameConstants.currentLevelNumber.
        if (RALVENIXGameConstants.IsInternetAvailable())
        {
            LevelSelect.instance.StartLevel(currentLevelNumber);
            RALVENIXGameConstants.currentLevelNumber = currentLevelNumber;
            GAHelper.LogEvent("startlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", "level_select", 1);
        }
        else if (RALVENIXGameConstants.IsInternetAvailable() && currentLevelNumber >= RALVENIXGameConstants.Grace_plays)
        {
            LevelSelect.instance.StartLevel(currentLevelNumber);
            GAHelper.LogEvent("Grace Play - Internet on", "Tapped");

            if (currentLevelNumber == 1 && PlayerPrefsX.GetBool("ftue_tap_level_1", false) != true)
            {
                GAHelper.LogEvent("ftue_tap_level_1", "tap", "tap", 1);
                PlayerPrefsX.SetBool("ftue_tap_level_1", true);
            }
            GAHelper.LogEvent("startlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", "level_select", 1);
        }
        else if (!RALVENIXGameConstants.IsInternetAvailable() && RALVENIXGameConstants.gameMode == GameMode.Chapter1 && currentLevelNumber <= RALVENIXGameConstants.Grace_plays)
        {
            // Offline play is allowed only in Chapter1 and only up to Grace_plays, in line with
            // the grace check inside LevelSelect.StartLevel.
            LevelSelect.instance.StartLevel(currentLevelNumber);

            if (currentLevelNumber == 1 && PlayerPrefsX.GetBool("ftue_tap_level_1", false) != true)
            {
                GAHelper.LogEvent("ftue_tap_level_1", "tap", "tap", 1);
                PlayerPrefsX.SetBool("ftue_tap_level_1", true);
            }
            GAHelper.LogEvent("startlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", "level_select", 1);
        }
        else
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
            GAHelper.LogEvent("Grace Play - Popup Shown", "Tapped");
        }
    }
    void OnEnable()
    {
        // Lock state is refreshed whenever ScoreManager raises its unlock check while enabled.
        ScoreManager.LevelUnlockCheckEvent.AddListener(CheckLevelStatus);
    }
    void OnDisable()
    {
        ScoreManager.LevelUnlockCheckEvent.RemoveListener(CheckLevelStatus);
    }

    void Unlock()
    {
        GetComponent<Button>().interactable = true;
        lockImg.gameObject.SetActive(!true);
        // The tick is hidden first and turned back on only when a medal badge is shown.
        tick.SetActive(!true);
        levelNum.color = levelNumEnableColor;
        int StarsEarned = ScoreManager.GetStarsFor(currentLevelNumber);

        // In free-drive mode the badge and tick are left as they are after unlocking.
        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) return;

        lvlBadge.gameObject.SetActive(StarsEarned > 0);

        if (StarsEarned == 0) return;

        // Star counts map to medal sprites from one: 2 stars use medalSprites[1].
        lvlBadge.sprite = ChapterSelect._inst.medalSprites[StarsEarned - 1];

        tick.SetActive(lvlBadge.gameObject.activeSelf);

    }

    void Lock()
    {
        lockImg.gameObject.SetActive(true);
        GetComponent<Button>().interactable = false;
        lvlBadge.gameObject.SetActive(false);
        levelNum.color = levelNumDisableColor;

        if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) return;

        tick.SetActive(false);
    }

    void CheckLevelStatus()
    {
        // Unlock status is looked up per game mode, so the same button can show different states
        // in different chapters.
        if (ScoreManager.IsLevelUnlocked(RALVENIXGameConstants.gameMode, currentLevelNumber))
            Unlock();
        else
            Lock();
    }


}
