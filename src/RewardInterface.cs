using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller of the Rewards scene, loaded additively over another screen. While a gift is
/// available it shows the boxes; opening one pays its coins and starts the wait for the next gift.
/// Otherwise it shows the time left, with a video that unlocks the gift at once.
/// </summary>
public class RewardInterface : MonoBehaviour
{
    public static RewardInterface instance;

    // Whether the locked screen offers the unlock video; RALVENIXAdHelper clears it once used.
    public bool isRewardsUnlockablebyVideo = true;

    [Header("Boxes")]
    public GameObject rewardScreen;
    public RewardBox[] rewardBoxes;
    public GameObject collectedPanel;
    public Text collectedCoinsText;
    public GameObject doubleCoinsButton;

    [Header("Locked")]
    public GameObject timerScreen;
    public Text timerText;
    public GameObject unlockByVideoButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RALVENIXGameConstants.RewardsOpen = true;
        // Each box gets one of the server's gift values; RewardBox reads coins and index on click.
        for (int i = 0; i < rewardBoxes.Length; i++)
        {
            rewardBoxes[i].index = i;
            rewardBoxes[i].coins = RALVENIXGameConstants.Rewards[Random.Range(0, RALVENIXGameConstants.Rewards.Length)];
        }
        collectedPanel.SetActive(false);
        ShowRewardScreen(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo);
    }

    void Update()
    {
        if (!timerScreen.activeSelf)
        {
            return;
        }
        double seconds = RewardSystem.instance.SecondsToNextReward;
        if (seconds <= 0)
        {
            ShowRewardScreen(true);
        }
        else
        {
            int left = Mathf.CeilToInt((float)seconds);
            timerText.text = string.Format("{0:00}:{1:00}", left / 60, left % 60);
        }
    }

    public void ShowRewardScreen(bool show)
    {
        rewardScreen.SetActive(show);
        timerScreen.SetActive(!show);
        unlockByVideoButton.SetActive(isRewardsUnlockablebyVideo);
    }

    public void RewardBoxOpened(int coins, int index)
    {
        // One box per gift.
        for (int i = 0; i < rewardBoxes.Length; i++)
        {
            rewardBoxes[i].BoxButton.interactable = false;
        }
        rewardBoxes[index].BoxButton.image.sprite = rewardBoxes[index].boxOpenedSprite;

        RALVENIXGameConstants.rewardSystemCoinsEarned = coins;
        ScoreManager.UpdateCoinBalance(coins);
        RALVENIXGameConstants.CoinsEarned += coins;
        RewardSystem.instance.RewardCollected();

        collectedCoinsText.text = coins.ToString();
        doubleCoinsButton.SetActive(true);
        collectedPanel.SetActive(true);
    }

    // Button on the collected panel.
    public void WatchVideoToDoubleCoins()
    {
        RALVENIXGameConstants.isWatchVideoForRewardDoubleCoin = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    /// <summary>
    /// Called by RALVENIXAdHelper when the double-coin video has been watched: the gift is paid
    /// once more.
    /// </summary>
    public void GiveDoubleCoins()
    {
        int coins = RALVENIXGameConstants.rewardSystemCoinsEarned;
        ScoreManager.UpdateCoinBalance(coins);
        RALVENIXGameConstants.CoinsEarned += coins;
        RALVENIXGameConstants.rewardSystemCoinsEarned = RALVENIXGameConstants.GetDoubleCoinAmount(coins);
        collectedCoinsText.text = RALVENIXGameConstants.rewardSystemCoinsEarned.ToString();
        doubleCoinsButton.SetActive(false);
    }

    // Button on the locked screen.
    public void WatchVideoToUnlock()
    {
        RALVENIXGameConstants.isWatchVideoForRewardScreen = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    public void Goback()
    {
        RALVENIXGameConstants.RewardsOpen = false;
        SceneManager.UnloadSceneAsync("Rewards");
    }
}
