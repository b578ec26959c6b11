/*
 * Test helper that shows unlock details shortly after load and can reload the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InterimTester : MonoBehaviour
{
	public Text testinfo;

	void Start ()
	{
		// Delays the text update by one second.
		Invoke ("ShowInfo", 1);
	}
	
	void ShowInfo ()
	{
		if (testinfo) {
			testinfo.text = "Garage Car No: " + (RALVENIXGameConstants.CarUnlockPopUpNumber + 1) +
			"\n HighestUnlockPrice: " + InterimScreen.instance.highestCarUnlockPrice;
		}
	}

	public void SimulateInterim ()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}
}
