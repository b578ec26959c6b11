/*
 * Records when the current ad interval began, using Time.time at Start, and which interval
 * applies, and can show the ad-break popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdBreakSystem : MonoBehaviour {

	

	[Tooltip("In Seconds")]
	public float AdInterval;
	[Tooltip("In Seconds")]
	public float RewardedAdInterval;

	 
	public GameObject AdBreakPopup;
	 

	public Image CounterFill;
	public Text CounterValue;

	float interval;
	float intervalStartTime;
	void  Start ()
	{ 
		intervalStartTime = Time.time;
		interval = AdInterval;
	}
	void ShowAdbreakPopUp()
	{
		AdBreakPopup.SetActive (true);
	}
	public void NoAds()
	{ 

	}
	public void DoNotDisturb()
	{

	}
}
