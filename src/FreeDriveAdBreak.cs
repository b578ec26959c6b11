using System;
using UnityEngine;

/// <summary>
/// The free-drive ad break. Every FDAdBreakCurrentInterval seconds of driving the game stops on the
/// ad-break panel: a video extends the interval and gives an ad-free spell, otherwise an
/// interstitial is shown and the game-start panel lets the player drive on. RALVENIXAdHelper calls
/// ResetTimer after a video and ShowGameStartPanel after an interstitial.
/// </summary>
public class FreeDriveAdBreak : MonoBehaviour
{
    public static FreeDriveAdBreak instance;

    public GameObject adBreakPanel;
    public GameObject gameStartPanel;

    float timer;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        RALVENIXAdHelper.watchVideoAdFreeRewardEvent.AddListener(AdFreeReward);
    }

    void OnDisable()
    {
        RALVENIXAdHelper.watchVideoAdFreeRewardEvent.RemoveListener(AdFreeReward);
    }

    void Start()
    {
        // Each drive starts on the server's interval; a break video switches to the extended one.
        RALVENIXGameConstants.FDAdBreakCurrentInterval = RALVENIXGameConstants.FreeDriveAdBreakInterval;
    }

    void Update()
    {
        if (adBreakPanel.activeSelf || gameStartPanel.activeSelf)
        {
            return;
        }
        // Scaled time, so a paused game does not count.
        timer += Time.deltaTime;
        if (timer < RALVENIXGameConstants.FDAdBreakCurrentInterval)
        {
            return;
        }
        // No break for no-ads buyers or inside an ad-free spell.
        if (RALVENIXGameConstants.NoAdsPurchased || RALVENIXAdHelper.isAdBreakOn)
        {
            timer = 0;
            return;
        }
        adBreakPanel.SetActive(true);
        Time.timeScale = 0;
    }

    // Ad-break panel: watch a video for the extended interval.
    public void WatchVideo()
    {
        RALVENIXGameConstants.isWatchVideoForFreeDriveBreak = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    // Ad-break panel: take the interstitial. The game-start panel waits under it.
    public void ShowAd()
    {
        RALVENIXAdHelper.instance.CheckForInterstitial();
        ShowGameStartPanel();
    }

    public void ShowGameStartPanel()
    {
        adBreakPanel.SetActive(false);
        gameStartPanel.SetActive(true);
        Time.timeScale = 0;
    }

    // Game-start panel: drive on.
    public void StartGame()
    {
        gameStartPanel.SetActive(false);
        timer = 0;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Starts the interval again; a break that is waiting on its panel ends and the game goes on.
    /// </summary>
    public void ResetTimer()
    {
        timer = 0;
        if (adBreakPanel.activeSelf)
        {
            adBreakPanel.SetActive(false);
            Time.timeScale = 1;
        }
    }

    void AdFreeReward()
    {
        RALVENIXAdHelper.ToggleBanner(false);
        RALVENIXAdHelper._adbreakStartTime = DateTime.Now;
    }
}
