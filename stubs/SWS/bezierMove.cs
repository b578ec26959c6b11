// Stand-in for Simple Waypoint System's bezier mover: moves the object along its path points, joined by straight lines, from Start on, taking `speed` seconds for the whole path.
using UnityEngine;

namespace SWS
{
    public class bezierMove : MonoBehaviour
    {
        // The path, in order.
        public Transform[] points = new Transform[0];
        // Seconds for the whole path: a larger value moves slower; 0 or less holds the object where it is.
        public float speed = 10f;

        int currentPoint;
        bool moving;

        void Start()
        {
            currentPoint = 0;
            moving = points != null && points.Length > 0;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            if (!moving || speed <= 0f)
            {
                return;
            }
            float pathLength = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                pathLength += Vector3.Distance(points[i - 1].position, points[i].position);
            }
            Vector3 target = points[currentPoint].position;
            transform.position = Vector3.MoveTowards(transform.position, target, pathLength / speed * Time.deltaTime);
            if (transform.position != target)
            {
                transform.LookAt(target);
                return;
            }
            currentPoint++;
            if (currentPoint >= points.Length)
            {
                moving = false;
            }
        }
    }
}
