/*
 * Persistent singleton that records the first launch time in PlayerPrefs and refreshes the current
 * time each frame, so it can report a day count.
 */
using UnityEngine;
using System;

public class DateMaster : MonoBehaviour {
	DateTime currentDate;
	DateTime oldDate;
	public static DateMaster instance;
	long temp;

	void Awake ()
	{
		if (instance != null) 
		{
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {

		if(!PlayerPrefs.HasKey("DateString"))
		{
			PlayerPrefs.SetString("DateString", DateTime.Now.ToBinary().ToString());
		}

		currentDate = System.DateTime.Now;
		oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DateString",DateTime.Now.ToBinary().ToString())));
		TimeSpan difference = currentDate.Subtract(oldDate);
	}

	// Update is called once per frame
	void Update () {
		if (currentDate != System.DateTime.Now) {
			currentDate = System.DateTime.Now;
		}	
	}

	public double returnDays ()
	{
		// Whole days since first launch, counted from 1: 0.5 days gives 1, and 2.9 days gives 3.
		double days = (currentDate - oldDate).TotalDays;
		return (int)days +1;
	}

	void OnApplicationQuit()
	{
	}

}
