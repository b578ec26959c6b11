/*
 * Runs the free-drive chapter panel. It shows the locked or unlocked view, offers an unlock by
 * coins or by rewarded videos, and starts a drive. RefreshLevelStatus redraws the panel on Start,
 * whenever any scene unloads, after a coin unlock and after each video reward. The listeners are
 * added in OnEnable and removed in OnDisable, so a disabled panel receives no callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FreeDriveLevel : MonoBehaviour {
	public GameObject lockedFreeDrive, unlockedFreeDrive;
	public GameObject buyCoinsBtn,unlockChapterBtn;
	public Text unlockCoins,unlockVideoCount;
	public Image freeDriveChapterImage;
	public Sprite[] freeDriveChapterSprites;
	/// <summary>
	/// Static, so the sprite rotation carries across panel instances. Each refresh increments
	/// before use, giving 1, 2, 0, 1..., so at least three sprites are needed.
	/// </summary>
	static int freeDriveSpriteCounter = 0;
	void Start ()
	{
		RefreshLevelStatus ();
	}
	void OnEnable()
	{ 
		SceneManager.sceneUnloaded += SceneChanged;
		EventManager.VideoForFDUnlockEvent.AddListener(RewardForVideo);
	}
	void OnDisable()
	{  
		SceneManager.sceneUnloaded -= SceneChanged;
		EventManager.VideoForFDUnlockEvent.RemoveListener(RewardForVideo);
	}
	public void BuyCoins()
	{
        SceneManager.LoadScene("Store", LoadSceneMode.Additive);
	}
	public void UnlockChapter()
	{
		int requiredCoins = ScoreManager.ChapterUnlockCoins (GameMode.FREE_DRIVE);

		// The balance is checked before spending, so nothing happens when coins fall short.
		if (ScoreManager.CoinBalance >= requiredCoins) {
			ScoreManager.UnlockChapter (GameMode.FREE_DRIVE);

			GAHelper.LogEvent ("chapter_unlocked_"+RalvenixCrossGame.ChapterNames[(int)GameMode.FREE_DRIVE], "source_home_screen_coins", RalvenixCrossGame.CurrentChapterLevelGA, 1);
			GAHelper.LogEvent ("coin_spent " + RalvenixCrossGame.CurrentChapterLevelGA, "free_drive:" + RALVENIXGameConstants.IsCoinsBought(requiredCoins), requiredCoins.ToString(), 1);
			ScoreManager.UpdateCoinBalance (-ScoreManager.ChapterUnlockCoins (GameMode.FREE_DRIVE));
			RefreshLevelStatus ();
		}
	}
	void RefreshLevelStatus()
	{
		unlockCoins.text = string.Format("Unlock with {0} coins", ScoreManager.ChapterUnlockCoins(GameMode.FREE_DRIVE));
		unlockVideoCount.text = string.Format("Watch {0} ads to unlock it", RALVENIXGameConstants.FreeDriveUnlockVideoCounter);
		if (ScoreManager.CoinBalance >= ScoreManager.ChapterUnlockCoins (GameMode.FREE_DRIVE)) {
			unlockChapterBtn.SetActive (true);
			buyCoinsBtn.SetActive (false);
		}
		else {
			unlockChapterBtn.SetActive (false);
			buyCoinsBtn.SetActive (true);

		}
		if (ScoreManager.IsChapterUnlocked (GameMode.FREE_DRIVE)) {
			unlockedFreeDrive.SetActive (true);
			lockedFreeDrive.SetActive (false);
		} else {
			unlockedFreeDrive.SetActive (false);
			lockedFreeDrive.SetActive (true);
		}
		freeDriveSpriteCounter++;
		if (freeDriveSpriteCounter > 2) {
			freeDriveSpriteCounter = 0;
		}
		freeDriveChapterImage.sprite = freeDriveChapterSprites[freeDriveSpriteCounter];
	}
	public void DriveNow()
	{
		// Without internet, raises NoInternetEvent with true and the stock message instead of
		// starting the drive.
		if (RALVENIXGameConstants.IsInternetAvailable ()) {
			LevelSelect.instance.StartFreeDrive (FreeDriveModes.Day);
		} else {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
		}

	}
	void SceneChanged(Scene s)
	{
		RefreshLevelStatus ();
	}
	public void WatchVideoForFDUnlock()
    {
		RALVENIXGameConstants.isWatchVideoforFreeDriveUnlock = true;
		RALVENIXAdHelper.ShowRewardedVideo ();


	}
	void RewardForVideo()
	{
		// Each reward lowers the shared counter by one, and the chapter unlocks once it reaches
		// zero or below; for example, a counter of 3 unlocks on the third reward.
		RALVENIXGameConstants.FreeDriveUnlockVideoCounter--;
		if (RALVENIXGameConstants.FreeDriveUnlockVideoCounter <= 0) {
			ScoreManager.UnlockChapter (GameMode.FREE_DRIVE);
			GAHelper.LogEvent ("chapter_unlocked_"+RalvenixCrossGame.ChapterNames[(int)GameMode.FREE_DRIVE] , "source_home_screen_video", RalvenixCrossGame.CurrentChapterLevelGA, 1);
		}
		RefreshLevelStatus ();
	}
}
