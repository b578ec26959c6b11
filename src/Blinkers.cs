/*
 * Handles taps on one of a paired set of left/right blinker buttons. A tap while the child
 * indicator is hidden shows it, stops the paired button, turns the matching blinker on in both
 * VehicleControl and Cars, and schedules StopBlinker 7 seconds later. A tap while the indicator is
 * shown hides it and turns the blinker off. StopBlinker, whether reached by the timer or by the
 * paired button, hides the indicator and turns the blinker off.
 */
using UnityEngine;

public class Blinkers : MonoBehaviour
{
    public enum BlinkerType
    {
        Left,
        Right
    }

    public BlinkerType myType;
    [HideInInspector]
    public bool blinkerOn;
    /// <summary>
    /// The opposite-side button; starting this one stops it, so only one side blinks at a time.
    /// </summary>
    public Blinkers otherBlinker;
    public GameObject myChild;

    void Start()
    {
    }

    public void StartBlinker()
    {
        VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
		Cars carsRef = GameManager.gameManager.myCar.GetComponent<Cars>();
		
        if (!myChild.activeSelf)
        {
            myChild.SetActive(true);
            otherBlinker.StopBlinker();
            otherBlinker.blinkerOn = false;
            blinkerOn = false;
            // Cancelling first restarts the 7-second timer instead of stacking a second pending
            // stop.
            CancelInvoke("StopBlinker");
            Invoke("StopBlinker", 7.0f);
            if(myType == BlinkerType.Right)
            {
                myCar.StartRightBlinker(true);
                GAHelper.LogEvent("controls", "right_indicator", "tap");
				carsRef.StartBlinker();
            }
            else if (myType == BlinkerType.Left)
            {
                myCar.StartLeftBlinker(true);
                GAHelper.LogEvent("controls", "left_indicator", "tap");
				carsRef.StartBlinker();
            }
        }
        else
        {
            myChild.SetActive(false);
            blinkerOn = true;
            if (myType == BlinkerType.Right)
            {
                myCar.StartRightBlinker(false);
                carsRef.StopBlinker();
            }
            else if (myType == BlinkerType.Left)
            {
                myCar.StartLeftBlinker(false);
                carsRef.StopBlinker();
            }
        }
    }

    public void StopBlinker()
    {
        CancelInvoke("StopBlinker");
        VehicleControl myCar = GameManager.gameManager.myCar.GetComponent<VehicleControl>();
        // Hides the first child rather than myChild, so the two must be the same object for the
        // toggle test in StartBlinker to stay in step.
        transform.GetChild(0).gameObject.SetActive(false);
		Cars carsRef = GameManager.gameManager.myCar.GetComponent<Cars>();
        if (myType == BlinkerType.Right)
        {
			carsRef.StopBlinker();
            myCar.StartRightBlinker(false);
        }
        else if (myType == BlinkerType.Left)
        {
			carsRef.StopBlinker();
            myCar.StartLeftBlinker(false);
        }
    }

    void UpdateBlinker()
    {

    }
}
