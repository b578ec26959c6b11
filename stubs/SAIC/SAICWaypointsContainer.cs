// Stand-in for the smart AI car asset's waypoint container: the ordered points a car or walker follows.
using System.Collections.Generic;
using UnityEngine;

public class SAICWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}
