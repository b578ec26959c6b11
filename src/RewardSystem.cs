using System;
using UnityEngine;

/// <summary>
/// The free-gift timer. A gift is available once RewardInterval seconds have passed since the last
/// one was collected; the time of collection is kept in PlayerPrefs (DateTime.ToBinary text, as
/// DateMaster stores dates), so the wait carries over app restarts. Sits on a DontDestroyOnLoad
/// object of the first scene, Intro, because InterimScreen reads it before Rewards loads.
/// </summary>
public class RewardSystem : MonoBehaviour
{
    public static RewardSystem instance;

    const string KEY_LASTREWARDTIME = "LastRewardTime";

    // Set by RALVENIXAdHelper when a video has reset the timer; used up by the next collection.
    public bool isRewardAvailablebyVideo;

    public bool isRewardAvailable
    {
        get { return SecondsToNextReward <= 0; }
    }

    public double SecondsToNextReward
    {
        get
        {
            // No gift collected yet: the first one is available at once.
            if (!PlayerPrefs.HasKey(KEY_LASTREWARDTIME))
            {
                return 0;
            }
            DateTime last = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(KEY_LASTREWARDTIME)));
            return RALVENIXGameConstants.RewardInterval - (DateTime.Now - last).TotalSeconds;
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Starts the wait for the next gift.
    /// </summary>
    public void RewardCollected()
    {
        isRewardAvailablebyVideo = false;
        PlayerPrefs.SetString(KEY_LASTREWARDTIME, DateTime.Now.ToBinary().ToString());
        PlayerPrefs.Save();
    }
}
