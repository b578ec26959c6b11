// Stand-in for iTS's simple traffic car: drives straight ahead at its top speed and stands while StopCar is set; no lanes are followed.
using UnityEngine;

public class TSSimpleCar : MonoBehaviour
{
    // Top speed in units per second.
    public float maxSpeed = 10f;
    // Units per second gained or lost each second.
    public float acceleration = 5f;
    public bool StopCar;
    public float speed;

    public void StopCarMovement()
    {
        StopCar = true;
    }

    void FixedUpdate()
    {
        speed = Mathf.MoveTowards(speed, StopCar ? 0f : maxSpeed, acceleration * Time.deltaTime);
        transform.position += transform.forward * speed * Time.deltaTime;
    }
}
