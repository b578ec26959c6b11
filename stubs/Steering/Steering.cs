// Stand-in for the UI steering-wheel control: dragging round the wheel turns it, and it returns to centre when let go.
using UnityEngine;

public class Steering : MonoBehaviour
{
    // Degrees the wheel turns each way at full lock.
    public float maximumSteeringAngle = 200f;
    // Degrees per second the wheel turns back to centre when released.
    public float wheelReleasedSpeed = 350f;

    float wheelAngle;
    bool held;

    // The wheel's turn from -1 (full left) to 1 (full right).
    public float GetAngle()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    // A finger holding the wheel turned to this many degrees (what a drag round it ends in).
    public void Hold(float degrees)
    {
        held = true;
        wheelAngle = Mathf.Clamp(degrees, -maximumSteeringAngle, maximumSteeringAngle);
    }

    void Update()
    {
        if (!held)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0f, wheelReleasedSpeed * Time.deltaTime);
        }
        transform.localEulerAngles = new Vector3(0f, 0f, -wheelAngle);
    }
}
