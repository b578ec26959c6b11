// Stand-in for the smart AI car asset's car: drives from waypoint to waypoint of its container, heading straight at the next one, speed following its motor input, and counts the waypoints it passes; no wheels are simulated.
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour
{
    public SAICWaypointsContainer waypointsContainer;
    // Top speed in units per second.
    public float maxSpeed = 10f;
    // Units per second gained or lost each second.
    public float acceleration = 5f;
    // How near a waypoint counts as passing it.
    public float nextWaypointPassRadius = 2f;

    // From 0 (no throttle) to 1 (full throttle); set each step while there is a waypoint to drive to.
    public float motorInput;
    public float speed;
    public int totalWaypointPassed;

    int currentWaypoint;

    void FixedUpdate()
    {
        bool hasPath = waypointsContainer != null && waypointsContainer.waypoints.Count > 0;
        motorInput = hasPath ? 1f : 0f;
        speed = Mathf.MoveTowards(speed, motorInput * maxSpeed, acceleration * Time.deltaTime);
        if (hasPath)
        {
            Vector3 target = waypointsContainer.waypoints[currentWaypoint].position;
            Vector3 toTarget = target - transform.position;
            toTarget.y = 0f;
            if (toTarget.magnitude <= nextWaypointPassRadius)
            {
                totalWaypointPassed++;
                currentWaypoint = (currentWaypoint + 1) % waypointsContainer.waypoints.Count;
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(toTarget);
            }
        }
        transform.position += transform.forward * speed * Time.deltaTime;
    }
}
