// Stand-in for the vehicle-physics asset's car controller: speed follows the motor input, brake slows it, steer turns it and the light flags switch its lights; no wheels are simulated.
using System;
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [Serializable]
    public class WheelTransforms
    {
        public Transform frontRight;
        public Transform frontLeft;
        public Transform backRight;
        public Transform backLeft;
    }

    [Serializable]
    public class CarWheels
    {
        public WheelTransforms wheels = new WheelTransforms();
    }

    [Serializable]
    public class CarSetting
    {
        // Tyre grip; kept for the game to set, no tyre is simulated.
        public float stiffness = 3f;
    }

    const float KmhPerMs = 3.6f;
    const float IdleRpm = 800f;
    const float TopRpm = 2000f;
    const float BlinkHalfPeriod = 0.5f;

    public CarWheels carWheels = new CarWheels();
    public CarSetting carSetting = new CarSetting();

    public GameObject[] leftBlinker = new GameObject[0];
    public GameObject[] rightBlinker = new GameObject[0];
    public GameObject[] brakeLightsObj = new GameObject[0];
    public GameObject[] reverseLights = new GameObject[0];

    // Whether the player drives this car; an inactive car rolls to a stop.
    public bool active = true;
    // Top speed in km/h.
    public float maxSpeed = 100f;
    public float speedMultiplier = 1f;
    // km/h gained per second towards the speed the motor input asks for.
    public float accelerationRate = 20f;
    // km/h lost per second while braking.
    public float brakeRate = 60f;
    // Degrees per second the car turns at full steer and speed.
    public float turnRate = 45f;

    // Inputs: motor from -1 (full reverse) to 1 (full forward), brake pedal, steer from -1 (left) to 1 (right).
    public float motorInput;
    public bool brake;
    public float steer;

    // Outputs: speed in km/h (never negative), engine revolutions, and metres driven up to the last UpdateDistance.
    public float speed;
    public float motorRPM;
    public float distance;

    public bool isLeftBlinkerOn;
    public bool isRightBlinkerOn;

    float signedSpeed;
    float metresSinceUpdate;
    public void CarSteer(float value)
    {
        steer = Mathf.Clamp(value, -1f, 1f);
    }

    public void StartLeftBlinker(bool on)
    {
        isLeftBlinkerOn = on;
    }

    public void StartRightBlinker(bool on)
    {
        isRightBlinkerOn = on;
    }

    public void UpdateDistance()
    {
        distance += metresSinceUpdate;
        metresSinceUpdate = 0f;
    }

    void FixedUpdate()
    {
        float dt = Time.deltaTime;
        Rigidbody body = GetComponent<Rigidbody>();
        bool useBody = body != null && !body.isKinematic;
        if (useBody)
        {
            // Read back what the body does now, so an outside stop (velocity set to zero) holds.
            signedSpeed = Vector3.Dot(body.velocity, transform.forward) * KmhPerMs;
        }

        if (brake)
        {
            signedSpeed = Mathf.MoveTowards(signedSpeed, 0f, brakeRate * dt);
        }
        else
        {
            float wanted = active ? Mathf.Clamp(motorInput, -1f, 1f) * maxSpeed * speedMultiplier : 0f;
            signedSpeed = Mathf.MoveTowards(signedSpeed, wanted, accelerationRate * dt);
        }

        if (active)
        {
            float grip = Mathf.Clamp(signedSpeed / 10f, -1f, 1f);
            transform.Rotate(0f, steer * turnRate * grip * dt, 0f);
        }

        float metresPerSecond = signedSpeed / KmhPerMs;
        if (useBody)
        {
            Vector3 v = transform.forward * metresPerSecond;
            body.velocity = new Vector3(v.x, body.velocity.y, v.z);
        }
        else
        {
            transform.position += transform.forward * metresPerSecond * dt;
        }

        speed = Mathf.Abs(signedSpeed);
        metresSinceUpdate += speed / KmhPerMs * dt;
        motorRPM = IdleRpm + (TopRpm - IdleRpm) * Mathf.Clamp01(maxSpeed > 0f ? speed / maxSpeed : 0f);
    }

    void Update()
    {
        bool lit = Mathf.Repeat(Time.time, 2f * BlinkHalfPeriod) < BlinkHalfPeriod;
        SetLights(leftBlinker, isLeftBlinkerOn && lit);
        SetLights(rightBlinker, isRightBlinkerOn && lit);
        SetLights(brakeLightsObj, brake);
        SetLights(reverseLights, signedSpeed < -0.5f);
    }

    static void SetLights(GameObject[] lights, bool on)
    {
        if (lights == null)
        {
            return;
        }
        foreach (GameObject light in lights)
        {
            if (light != null && light.activeSelf != on)
            {
                light.SetActive(on);
            }
        }
    }
}
