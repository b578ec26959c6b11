/*
 * Shows starsRequiredForThisCar in its first child's text, and hides itself when isLamboStars is
 * set and PlayerPrefs key car4 equals 1.
 */
using UnityEngine;
using UnityEngine.UI;


public class StarsRequired : MonoBehaviour {

	public int myCarNumber;
	int starsRequiredForThisCar;
	public bool isPorscheStars,isMiniTruckStars, isMercStars,isCadillacStars, isLamboStars;
	public void OnEnable()
	{
		// This check also runs in Start, so the object hides on the first enable and on every
		// later one.
		if(isLamboStars && PlayerPrefs.GetInt("car4") == 1)
		{
			gameObject.SetActive(false);
		}
	}

	public void Start () {

		transform.GetChild (0).GetComponent <Text> ().text = starsRequiredForThisCar.ToString ();
		if(isLamboStars && PlayerPrefs.GetInt("car4") == 1)
		{
			gameObject.SetActive(false);
		}



	}
	
	// Update is called once per frame
	void Update () {
	

	}


	public void LogMyFlurry()
	{
	}

}
