/*
 * Watches a trigger zone for the player's car and records which turn signal is on while the car is
 * inside. On entry it binds the car's VehicleControl and marks the zone active, after showing a
 * one-time blinker notification. While the car stays, it sets one of the left/right started flags
 * and clears the other. On exit it drops the binding.
 */
using UnityEngine;
using Prime31;

public class BlinkerReward : MonoBehaviour
{
    [HideInInspector]
    public VehicleControl myCar;
    public bool rightBlinkerStarted;
    public bool leftBlinkerStarted;
    public bool isActive;
    /// <summary>
    /// Stored through the prefs wrapper under a fixed key. The setter also saves PlayerPrefs at
    /// once, so the flag survives a quit.
    /// </summary>
    public static bool blinkerTutorialComplete
    {
        get { return P31Prefs.getBool("blinkerTutorialComplete"); }
        set { P31Prefs.setBool("blinkerTutorialComplete", value); PlayerPrefs.Save(); }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if(myCar == null )
        {
            if (col.gameObject.tag == "Car")
            {
                if(!blinkerTutorialComplete)
                {
                    UIManager.ui.ShowBlinkersNotification();
                    blinkerTutorialComplete = true;
                }
                // The collider that enters sits two levels below the object that carries
                // VehicleControl.
                myCar = col.transform.parent.parent.GetComponent<VehicleControl>();
                isActive = true;
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            // Another collider's exit may have cleared the car while this one is still inside.
            if (myCar == null)
            {
                OnTriggerEnter(col);
            }
            if (myCar.isLeftBlinkerOn)
            {
                leftBlinkerStarted = true;
                rightBlinkerStarted = false;
            }
            else if (myCar.isRightBlinkerOn)
            {
                leftBlinkerStarted = false;
                rightBlinkerStarted = true;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            myCar = null;
            isActive = false;
        }
    }
}
