// Stand-in for Simple Waypoint System's minimal mover: once started, moves the object along its waypoints at a speed in units per second.
using UnityEngine;

namespace SWS
{
    public class minimalMove : MonoBehaviour
    {
        // The path, in order.
        public Transform[] waypoints = new Transform[0];
        // Units per second; 0 holds the object where it is.
        public float speed = 5f;
        public bool onStart;

        int currentPoint;
        bool moving;

        void Start()
        {
            if (onStart)
            {
                StartMove();
            }
        }

        public void StartMove()
        {
            currentPoint = 0;
            moving = waypoints != null && waypoints.Length > 0;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            if (!moving)
            {
                return;
            }
            Vector3 target = waypoints[currentPoint].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (transform.position != target)
            {
                transform.LookAt(target);
                return;
            }
            currentPoint++;
            if (currentPoint >= waypoints.Length)
            {
                moving = false;
            }
        }
    }
}
