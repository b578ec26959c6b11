/*
 * Computes an ideal-time score at start from a best time and the current damage, and only logs it.
 */
using UnityEngine;

public class Caltime : MonoBehaviour {



	public int maxTimeInSeconds;
	private int timeRemaining;
	public int currentDamage;
	public int besttime;
	void Start () {

		timeRemaining = maxTimeInSeconds - besttime;
		float idealtime=0f;
		int Time1 =maxTimeInSeconds;
		int Time2 =maxTimeInSeconds- timeRemaining;
		int Damage = 3-currentDamage;

		// Time2 works out to besttime; for example max 100, best 25 and damage 1 give (1 - 0.5) /
		// 1.7, about 0.29.
		idealtime = (1- Mathf.Sqrt( (float)Time2 / (float)Time1)) / (1+0.35f*Damage);
		Debug.Log("ideal time:" + idealtime);
	}

}
