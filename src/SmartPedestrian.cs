/*
 * Makes a walker or train follow the waypoint container found among its sibling objects, and puts
 * it to sleep while the player's car is far off. Facing is its only steering: on reaching a
 * waypoint it turns toward the next, and the MoveForward component it toggles supplies the motion.
 * Beyond 100 units a non-train disables MoveForward, its Animator and its children and starts a
 * one-second timer. While that timer runs, waypoint following pauses; when it runs out the object
 * wakes if the car is within 100 units.
 */
using UnityEngine;

public class SmartPedestrian : MonoBehaviour {

	public SAICWaypointsContainer waypointsContainer;
	Animator anim;
	[SerializeField]
	int currentWaypoint=0;
	bool triggered;
	public float timer;
	MoveForward moveForward;

	public bool isTrain;

	// Use this for initialization
	void Start () {
		// Scans the parent's children; when several hold a waypoints container, the last one found
		// wins.
		foreach (Transform t in transform.parent)
		{
			if(t.GetComponent<SAICWaypointsContainer>()!=null)
			{
				waypointsContainer=t.GetComponent<SAICWaypointsContainer>();
			}
		}
		// Trains get no Animator reference, and the sleep block below skips them.
		if(!isTrain)
		anim = GetComponent<Animator> ();

		moveForward = GetComponent<MoveForward> ();

	}
	
	// Update is called once per frame
	void Update () {
		// Waits until the GameManager and the player's car exist.
		if (!GameManager.gameManager || !GameManager.gameManager.myCar)
			return;
		// While the timer runs the walker is asleep and checks distance only when the timer
		// expires, retrying each second while the car is still 100 or more units away.
		if(timer>0)
		{
			timer-=Time.deltaTime;
			if(timer<=0)
			{
				if(Vector3.Distance(GameManager.gameManager.myCar.transform.position,transform.position)<100)
				{
					moveForward.enabled = true;
					anim.enabled = true;
					
					for (int i = 0; i < transform.childCount; i++) {
						transform.GetChild(i).gameObject.SetActive(true);
					}
				}
				else{
					timer = 1f;
				}
			}
		}
		else
		{
			// Within 1 unit of the target the index advances and wraps: with 4 waypoints, index 3
			// goes to 4, which resets to 0.
			if(Vector3.Distance(transform.position,waypointsContainer.waypoints[currentWaypoint].position)<1)
			{
					
					currentWaypoint++;
					if(currentWaypoint>waypointsContainer.waypoints.Count-1)
					{
						currentWaypoint=0;
					}
					MoveTowards(waypointsContainer.waypoints[currentWaypoint].position);        
			}
		}
		// Runs after the timer step each frame, so while the car stays beyond 100 units the timer
		// is reset to 1 every frame and never expires. Once the car comes within 100 units the
		// timer runs down in about a second and the wake-up above fires.
		if(Vector3.Distance(GameManager.gameManager.myCar.transform.position,transform.position)>100 && !isTrain)
		{
			moveForward.enabled = false;
			anim.enabled = false;
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild(i).gameObject.SetActive(false);
			}
			timer = 1f;
		}
	}

	/// <summary>
	/// Only rotates toward the destination; movement itself is left to MoveForward.
	/// </summary>
	void MoveTowards(Vector3 Destination)
	{
		transform.LookAt(Destination);
	}
}
