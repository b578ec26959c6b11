/*
 * When an object tagged AI_Stop enters this trigger, takes the Rigidbody three levels above it
 * and, if that object has a TSSimpleCar, tells it to stop.
 */
using UnityEngine;

public class AICarFollowSigns : MonoBehaviour
{
    Rigidbody body;
    TSSimpleCar myCar;
    SAICSmartAICar myTriggerCar;
    bool StopCar;
    void Start()
    {


    }

    void Update()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "AI_Stop")
        {

            // The stop marker must be nested three levels below the car's Rigidbody object.
            body = col.transform.parent.parent.parent.GetComponent<Rigidbody>();
            if (body.GetComponent<TSSimpleCar>() != null)
            {
                myCar = body.GetComponent<TSSimpleCar>();
            }
            else
            {
                myCar = null;
            }
            StopCar = true;
            if (myCar != null) myCar.StopCarMovement();
        }

    }
}
