/*
 * Stores the player's lifetime stats in PlayerPrefs through static properties, and each setter
 * saves at once so the values persist between sessions. A persistent singleton also accumulates
 * elapsed frame time, which UpdateDistance adds in whole units to the stored distance. Pressing P
 * prints the stats.
 */
using UnityEngine;
using System;

public class Profile : MonoBehaviour {
    public static Profile profile;
    /// <summary>
    /// Seconds accumulated since the last UpdateDistance call, not since launch, because that call
    /// resets it.
    /// </summary>
    float timeSinceGameStarted = 0.0f;
    void Awake() {
        if (profile == null) {
            DontDestroyOnLoad(gameObject);
            profile = this;
        } else if (profile != this) {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
    }

    public void LogAllValues() {
        print(DistanceTravelled + " distance travelled");
        print(GetWinRatio() + " win percentage");
        print(TimeSpent + " time spent");
        print(SignalsBroken + " signals broken");
        print(Crashes + " crashes");
        print(RevivesUsed + " revives used");
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.P)) {
          LogAllValues();
        }
        timeSinceGameStarted += Time.deltaTime;
    }

    static public String UserName {
        get {
            // Falls back to "Player" when no name has been saved.
            return PlayerPrefs.GetString("UserName","Player");
        }
        set {
            PlayerPrefs.SetString("UserName", value);
            PlayerPrefs.Save();
        }
    }

    public void UpdateDistance(int value) {
        // Adds the accumulated seconds, truncated: 12.7 seconds adds 12, and the fraction is lost
        // when the counter resets.
        DistanceTravelled = DistanceTravelled + (int)timeSinceGameStarted;
        timeSinceGameStarted = 0;
    }

    static public int DistanceTravelled {
        get {
            return PlayerPrefs.GetInt("distance", 0);
        }
        set {
            PlayerPrefs.SetInt("distance",value);
            PlayerPrefs.Save();

        }
    }

    static public int WinCount {
        get {
            return PlayerPrefs.GetInt("win", 0);
        }
        set {
            PlayerPrefs.SetInt("win", value);
            PlayerPrefs.Save();

        }
    }

    static public int LoseCount {
        get {
            return PlayerPrefs.GetInt("lose", 0);
        }
        set {
            PlayerPrefs.SetInt("lose", value);
            PlayerPrefs.Save();

        }
    }

    static public int TimeSpent {
        get {
            return PlayerPrefs.GetInt("TimeSpent", 0);
        }
        set {
            PlayerPrefs.SetInt("TimeSpent", value);
            PlayerPrefs.Save();
        }
    }

    static public int CarsOwned {
        get {
            // Defaults to 1 rather than 0, unlike the other counters.
            return PlayerPrefs.GetInt("CarsOwned", 1);
        }
        set {
            PlayerPrefs.SetInt("CarsOwned", value);
            PlayerPrefs.Save();
        }
    }
    static public int SignalsBroken {
        get {
            return PlayerPrefs.GetInt("SignalsBroken", 0);
        }
        set {
            PlayerPrefs.SetInt("SignalsBroken", value);
            PlayerPrefs.Save();
        }
    }

    static public int Crashes {
        get {
            return PlayerPrefs.GetInt("Crashes", 0);
        }
        set {
            PlayerPrefs.SetInt("Crashes", value);
            PlayerPrefs.Save();
        }
    }

    static public int RevivesUsed {
        get {
            return PlayerPrefs.GetInt("RevivesUsed", 0);
        }
        set {
            PlayerPrefs.SetInt("RevivesUsed", value);
            PlayerPrefs.Save();
        }
    }

    private void UpdateTime() {
        // Time.time is seconds since the game started, so each call adds the whole running time,
        // not the time since the previous call.
        UpdateTimeSpent(Time.time);
    }

    public int UpdateTimeSpent(float value) {
        // The float is truncated before adding, so 59.9 adds 59.
        TimeSpent = TimeSpent + (int)value;
        return TimeSpent;
        
    }

    /// <summary>
    /// Integer percentage rounded down: 2 wins and 1 loss give 200 / 3 = 66. With no games played
    /// it returns 0 instead of dividing by zero.
    /// </summary>
    static public int GetWinRatio() {
        int total = WinCount + LoseCount;
        if (total > 0) {
            return (WinCount * 100) / total;
        }
        return 0;
    }
}
