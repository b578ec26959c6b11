/*
 * Holds a set of audio sources and runs its volume update once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class ControlSFX : MonoBehaviour {
    public AudioSource[] myAudio;
    // Use this for initialization
    void Start () {
        UpdateVolume();
    }

    public void UpdateVolume ()
    {
    }
}
