/*
 * Parses and logs the last unlocked level each time the component starts or is re-enabled, then
 * calls UpdateLockPatch.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDriveUpdate : MonoBehaviour {
	public Text coinValue;
	public GameObject LockPanel;
	[SerializeField]

	public string freeDriveCity = "W";
	// Use this for initialization
	void Start () {
		CheckForUnlock ();
		UpdateLockPatch ();

	}
	void OnEnable(){
		CheckForUnlock ();
		UpdateLockPatch ();
	
	}
	void CheckForUnlock(){
		int lastlevel = 0;
		// TryParse sets lastlevel to 0 when the stored string is not an integer.
		int.TryParse (RALVENIXGameConstants.lastUnlockedLevel,out lastlevel);
		Debug.Log ("LastLevel "+lastlevel);
	}

	public void UpdateLockPatch(){
	}
}
