/*
 * Popup for a newly unlocked chapter that logs an analytics event when shown and on each button
 * press. Later sets the time scale back to 1 and removes the popup; ViewNow loads the
 * ChapterLevelSelect scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NewChapterUnlocked : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GAHelper.LogEvent("Chapter Unlock Popup - Shown", "Tapped");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Later(){
		GAHelper.LogEvent("Chapter Unlock Popup - Later", "Tapped");
		Time.timeScale = 1f;
		Destroy (gameObject);
	}

	public void ViewNow(){
		GAHelper.LogEvent("Chapter Unlock Popup - View Now", "Tapped");
		SceneManager.LoadScene ("ChapterLevelSelect");
	}
}
