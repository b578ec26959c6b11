using UnityEngine;
using System.Collections;
using SWS;

/// <summary>
/// Drives bezierMove speed as a duration: larger values move slower, so braking adds and
/// accelerating subtracts, within the range time to highTime.
/// </summary>
public class AIController : MonoBehaviour
{

    public float initialAccelerationMultiplier = 1;
    public float acceleration = 0.4f;
    public float brakePower = 0.4f;
    public float time;
    public float differenceFactor = 3;
    public float timesPerSecond = 30;
    public Transform[] wheels;

    float highTime;
    Animation[] wheelAnims;
    float lastHeading;
    float headingDif;
    float correctionFactor;
    float correctedBearing;
    Vector3 lastPosition;
    float positionDif;
    float wheelDir;
    float setWheelDir;
    float lastWheelDir;
    Transform AICar;
    bezierMove carPath;

    void Start()
    {
        carPath = GetComponent<bezierMove>();
        // With time 1 and differenceFactor 3, the car starts at 30 and ramps toward 3.
        highTime = time * differenceFactor * 10;
        carPath.ChangeSpeed(highTime);

        AICar = transform;
        lastHeading = AICar.localEulerAngles.y;
        lastPosition = AICar.position;
        wheelAnims = AICar.GetComponentsInChildren<Animation>();

        StartCoroutine(changeHighTime());

        //Basic correctionFactor for tuning between different timesPerSecond count. Higher times per second require 
        //more frequent braking by making differences smaller.
        float defaultTime = 1 / timesPerSecond;
        // At 30 calls per second the factor is 1. At 60 it is 2, which halves acceleration,
        // brakePower and correctedBearing (1.5 to 0.75).
        correctionFactor = timesPerSecond / 30f;
        correctedBearing = 1.5f / correctionFactor;
        acceleration /= correctionFactor;
        brakePower /= correctionFactor;

        // AIControl starts after 2 seconds and then repeats every 1/timesPerSecond seconds.
        InvokeRepeating("AIControl", 2, defaultTime);
    }
    IEnumerator changeHighTime()
    {
        //gradually change the HighTime so it takes a while for the AI car to reach top speed.
        float aFactor = 1 + (acceleration * initialAccelerationMultiplier);
        // With acceleration 0.4 and multiplier 1, aFactor is 1.4. Every 0.05 s, highTime goes 30,
        // 21.4, 15.3 and so on; after 7 steps it falls below 3 and is snapped to 3.
        while (highTime > time * differenceFactor)
        {
            yield return new WaitForSeconds(0.05f);
            highTime = highTime / aFactor;
            carPath.ChangeSpeed(Mathf.Clamp(carPath.speed - (acceleration * initialAccelerationMultiplier), time, highTime));
        }
        highTime = time * differenceFactor;
    }

    void AIControl()
    {
        //Calculate the difference in heading
        headingDif = Mathf.DeltaAngle(lastHeading, AICar.localEulerAngles.y);

        //Calculate the distance traveled since last frame.
        positionDif = (AICar.position - lastPosition).magnitude;

        //If the difference in heading between each frame is large enough
        if (Mathf.Abs(headingDif) >= 0.8f)
        {
            wheelDir = Mathf.Clamp((wheelDir += headingDif / correctionFactor), -30, 30);

        }
        //If the grade between each frame is small and the current wheelDirection is over 0
        else if (Mathf.Abs(headingDif) <= 0.8 && Mathf.Abs(wheelDir) > 0.3)
        {
            // The zeroing branch below is reached only when |wheelDir| is already at most 0.3, so
            // it only clears small residues.
            wheelDir /= 1.5f;
        }
        //If the grade between each frame is very small
        else if (Mathf.Abs(headingDif) <= 0.2f)
        {
            wheelDir = 0f;
        }

        //Store the setWheelDir in a temporary variable
        lastWheelDir = setWheelDir;

        //If the difference between the wheelDir and the one set last is at least 2, steer towards
        //the wheelDir by the corrected bearing.
        if (Mathf.Abs(wheelDir - setWheelDir) >= 2)
        {
            // The 2-degree deadband stops jitter. Steering moves by at most correctedBearing per
            // call.
            setWheelDir += wheelDir > setWheelDir ? correctedBearing : -correctedBearing;
        }

        //Set the wheels travel and the animspeed.
        for (int i = 0; i < wheels.Length; i++)
        {
            // Only the first two wheels steer. wheelAnims must hold at least as many entries as
            // wheels, in matching order.
            wheels[i].localEulerAngles = new Vector3(0, (i < 2) ? setWheelDir : 0, 0);
            // Example: factor 1 and 0.5 units moved since the last call give an animation speed of
            // 20.
            wheelAnims[i].GetComponent<Animation>()["WheelRotate"].speed = 40 * correctionFactor * positionDif;
            Debug.Log("Position dif: " + positionDif + " Speed: " + wheelAnims[0].GetComponent<Animation>()["WheelRotate"].speed
                + " Correction factor: " + correctionFactor);
        }

        //Brake if car needs to turn more than 10 degrees and slow down after a corner if last frame steering doesnt match this frames steering.
        if ((Mathf.Abs(setWheelDir) > 10) && (Mathf.Abs(lastWheelDir) - Mathf.Abs(setWheelDir)) >= 0)
        {
            carPath.ChangeSpeed(Mathf.Clamp(carPath.speed + brakePower, time, highTime));
        }
        else
        {
            carPath.ChangeSpeed(Mathf.Clamp(carPath.speed - acceleration, time, highTime));
        }

        //At end of frame, store the cars heading and position in local variables to later compare to next frames heading and position.
        lastHeading = AICar.localEulerAngles.y;
        lastPosition = AICar.position;


    }
}
