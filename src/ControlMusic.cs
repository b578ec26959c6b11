using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class ControlMusic : MonoBehaviour {

    // Use this for initialization
    void Start () {
        UpdateVolume();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// MUSIC_STATE defaults to 1, so music is on unless explicitly saved as 0.
    /// </summary>
    public void UpdateVolume ()
    {
        if (PlayerPrefs.GetInt("MUSIC_STATE", 1) == 0)
        {
            GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            // Volume is the music setting divided by 6, so a setting of 6 gives full volume 1.0.
            GetComponent<AudioSource>().volume = RALVENIXGameConstants.music / 6;
        }
    }
}
