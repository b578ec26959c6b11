/*
 * Singleton popup for a newly unlocked car. On start it increments a shown counter in PlayerPrefs
 * and activates popup1 or popup2 depending on GameConstants.popupNumber. OK counts a "later"
 * choice, sets the time scale back to 1 and destroys the popup. TryNow counts its choice, sets the
 * static flags and car index for the garage, and loads the Garage scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class NewCarUnlocked : MonoBehaviour 
{
	
	public Text notificationText;
	public Image notificationImage;
	public Text subHeader;
	public Image carImage;

	public static NewCarUnlocked instance;

	public GameObject freeDriveImage;
	public GameObject popup1,popup2;
	public bool CarUnlockPopUpActive;
	
	void Awake()
	{
		// The first instance is kept; any later duplicate destroys its own GameObject.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);

		CarUnlockPopUpActive = true;
     
	}
	
	void Start()
	{
		int count = PlayerPrefs.GetInt("carpopupcount", 0);
		count ++;
		PlayerPrefs.SetInt("carpopupcount", count);


		// A popupNumber other than 1 or 2 leaves both popups inactive.
		if (GameConstants.popupNumber == 1) {
			popup1.SetActive (true);
		} else if (GameConstants.popupNumber == 2) {
			popup2.SetActive (true);
		}
	}
	
	public void OK ()
	{
		int count = PlayerPrefs.GetInt ("newcarunlockedpopuplater", 0);
		count++;
		PlayerPrefs.SetInt ("newcarunlockedpopuplater", count);
		Time.timeScale = 1f;
		Destroy (gameObject);
		RALVENIXGameConstants.CarUnlockBlip = true;
	}

	public void TryNow ()
	{
		int count = PlayerPrefs.GetInt ("newcarunlockedpopuptrynow", 0);
		count++;
		PlayerPrefs.SetInt ("newcarunlockedpopuptrynow", count);
		// These are static fields, so they still hold their values after LoadScene replaces this
		// scene's objects.
		GameConstants.comingFromCarUnlockPopUp = true;
		RALVENIXGameConstants.CarUnlockBlip = true;
		RALVENIXGameConstants.GarageFromCarUnlock = true;
		RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber;
		SceneManager.LoadScene ("Garage");
	}
	
	IEnumerator StartLevelDelayedMain()
	{
		// Waits a hundredth of a second, then starts loading scene index 0 asynchronously.
		yield return new WaitForSeconds (0.01f);
		Application.LoadLevelAsync(0);
	}
	public void Home()
	{
	}
}
