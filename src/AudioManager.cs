using UnityEngine;

/// <summary>
/// The shared sound clips: level music and the car sounds. It lives in the first scene, Intro, and
/// survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager aud;

    public AudioClip[] BGAudio;
    public AudioClip honkAudioCar;
    public AudioClip honkAudioBus;
    public AudioClip blipAudio;

    void Awake()
    {
        if (aud != null)
        {
            Destroy(gameObject);
            return;
        }
        aud = this;
        DontDestroyOnLoad(gameObject);
    }
}
