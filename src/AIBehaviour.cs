/*
 * Trigger detector on a child of an AI car that freezes or releases the parent's Rigidbody and
 * turns its SAICSmartAICar controller on or off. The car starts frozen with the controller off.
 * Contact with another car or a stop marker either releases it or, for the front detector, halts
 * it. Leaving such contact restarts it, and once every waypoint is passed the car is frozen again.
 */
using UnityEngine;

public class AIBehaviour : MonoBehaviour
{
	public bool isFrontDetector;
	SAICSmartAICar myCar;
	Rigidbody rigid;
	void  Start ()
	{
		// The detector must sit directly under the car, since the controller and Rigidbody are
		// both read from the parent.
		myCar = transform.parent.GetComponent<SAICSmartAICar>();
		rigid = transform.parent.GetComponent<Rigidbody> ();
		rigid.constraints = RigidbodyConstraints.FreezeAll; 
		myCar.motorInput = 0.0f;
		myCar.enabled = false;
		
	}
	
	void Update()
	{
		if (myCar.waypointsContainer != null && myCar != null && rigid != null)
			if (myCar.totalWaypointPassed >= myCar.waypointsContainer.waypoints.Count) {
				rigid.constraints = RigidbodyConstraints.FreezeAll;
				myCar.enabled = false;
			}

	}
	void OnTriggerEnter (Collider col)
	{
		if (col.transform.parent != null && col.transform.parent.parent != null) {
			if (col.gameObject.tag == "Car" || col.gameObject.name == "body") {
				if (col.transform.parent.parent.GetComponent<Rigidbody> () != null) {
					if (isFrontDetector) {
						rigid.constraints = RigidbodyConstraints.None; 
						myCar.enabled = false;
					} else {
						rigid.constraints = RigidbodyConstraints.None; 
						myCar.enabled = true;
					}
				}
			}
		} 

		if (col.gameObject.name == "body" || col.gameObject.tag == "AI_Stop"  ) {
			if (isFrontDetector) {
				rigid.constraints = RigidbodyConstraints.FreezeAll;
				myCar.enabled = false;
			}

		}
	}
	void OnTriggerStay (Collider col)
	{
		if (col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.GetComponent<Rigidbody> () != null)
		{
			if (isFrontDetector)
			{
				rigid.constraints = RigidbodyConstraints.FreezeAll; 
				myCar.enabled = false;
			}
		}
	}
	void OnTriggerExit (Collider col)
	{
		if (col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.GetComponent<Rigidbody> () != null)
		{
			if (isFrontDetector)
			{
				myCar.enabled = true;
				rigid.constraints = RigidbodyConstraints.None; 
			}
		}
		if (col.gameObject.name == "body" || col.gameObject.tag == "AI_Stop" ) {
			if (isFrontDetector) {
				rigid.constraints = RigidbodyConstraints.None; 
				myCar.enabled = true;
			}

		}	}
}
