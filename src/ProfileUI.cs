/*
 * Fills the profile screen once on Start from Profile's stored values. It shows the win rate as a
 * percentage and the time spent as hours, minutes and seconds, and it saves the typed name when
 * editing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileUI : MonoBehaviour {
    public InputField usernameInput;
    public Text usernamePlaceholder;
    public Text GameProgressPercentage;
    public Image GameProgress;
    public Text DistanceDriven;
    public Text WinPercentage;
    public Text TimeSpend;
    public Text CarsOwned;
    public Text ChallangesCompleted;
    public Text SignalsBroken;
    public Text Crash;
    public Text RevivesUsed;
	// Use this for initialization
	void Start () {
        usernamePlaceholder.text = Profile.UserName;
        usernameInput.text = Profile.UserName;
        int challengesCompleted = 0;
        int SpecialChallenges = 0;
        // Both challenge counts are fixed at 0 here, so the bar starts empty and the text reads
        // 0%. fillAmount treats milestone as a percent and maps it onto 0 to 1.
        int milestone = SpecialChallenges + challengesCompleted;
        GameProgress.fillAmount = (((float)milestone)/100);
        GameProgressPercentage.text = milestone.ToString() + "%";
        DistanceDriven.text = Profile.DistanceTravelled.ToString() + "miles";
        WinPercentage.text = Profile.GetWinRatio().ToString() + "%";
        int totalSeconds = Profile.TimeSpent;
        Debug.Log("totalSeconds " + totalSeconds.ToString());
        // 3725 seconds gives 1 hour, 125 / 60 = 2 minutes and 5 seconds, shown as 1h:2m:5s.
        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        int seconds = totalSeconds % 60;
        TimeSpend.text = hours.ToString() + "h:" + minutes.ToString() + "m:" + seconds.ToString() + "s";

        CarsOwned.text = Profile.CarsOwned.ToString();
        ChallangesCompleted.text = SpecialChallenges.ToString() + "/25";
        SignalsBroken.text = Profile.SignalsBroken.ToString();
        Crash.text = Profile.Crashes.ToString();
        RevivesUsed.text = Profile.RevivesUsed.ToString();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void EditName() {

    }

    public void EditNameValueChanged() {
        Debug.Log("EditNameValueChanged");
    }

    public void EditNameEndEdit() {
        Debug.Log("EditNameEndEdit");
        // The setter writes PlayerPrefs and saves immediately.
        Profile.UserName = usernameInput.text;
    }



}
