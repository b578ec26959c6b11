using UnityEngine;

namespace SWS{
public class Tirerotate : MonoBehaviour
{
		public bool rotate;
		public bool isInparking;
		public float speed = 2f;
		// Use this for initialization
		void Start ()
		{
				if (isInparking == false) {
						speed = 10.0f;
				}
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (ParkCheck.count < 2 && !Pause.inPause && !AiBehave.stopRotation && rotate == true) {
						// The tire turns speed degrees per frame, not per second, so the spin rate
						// follows the frame rate.
						transform.Rotate (speed, 0, 0);
				}

		}

}
}
