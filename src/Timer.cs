/*
 * Measures time since Start and publishes it each frame as the static timeString in
 * minutes:seconds:hundredths.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
     float startTime;
    public static string timeString;
    float guiTime;
    int min;
    int sec;
    int frac;
    void Start()
    {
        timeString = string.Empty;
        startTime = Time.time;
    }
    void Update()
    {
        guiTime = Time.time - startTime;
        min = (int)(guiTime / 60);
        sec = (int)(guiTime % 60);
        // For example, 75.5 seconds gives 1, 15 and 50, formatted as "01:15:50".
        frac = (int)(guiTime * 100 % 100);

        timeString = string.Format("{0:00}:{1:00}:{2:00}", min, sec, frac); 
    }
}
