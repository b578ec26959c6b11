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
						// speed is degrees per frame at the game's 30 fps target, scaled by the frame
						// time so the spin rate does not follow the frame rate.
						transform.Rotate (speed * 30f * Time.deltaTime, 0, 0);
				}

		}

}
}
