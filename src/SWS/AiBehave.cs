using UnityEngine;
using System.Collections;

namespace SWS {
/// <summary>
/// This is an sample script showing how to use AIbehaviour with Sentry.
/// </summary>
public class AiBehave : MonoBehaviour {
		
	/// <summary>
	/// The move script.(it's needed to start/stop the car)
	/// </summary>
	private minimalMove _move;

	public bool fixedRotation;

	// Use this for initialization
	void Start () 
	{
		_move = gameObject.GetComponent<minimalMove>();
		stopRotation =false;
	}
	
 	// Update is called once per frame
 	void Update () 
 	{
		if(fixedRotation)
		{
		// Keeps pitch and yaw and clears only the roll.
		transform.localRotation =Quaternion.Euler(new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,0));
		}
	}

	/// <summary>
	/// Flag to stop the rotation.
	/// </summary>
	public static bool stopRotation=false;

	/// <summary>
	/// Raises the trigger enter event when another obj enter this obj.
	/// </summary>
	/// <param name="obj">Another object.</param>
	void OnTriggerEnter ( Collider  obj)
	{
		// A car entering the trigger cancels any pending restart and stops the mover.
		if(obj.gameObject.tag=="Car")
		{
			StopCoroutine("startcar");

			stopRotation =true;
 			_move.ChangeSpeed ( 0.0f );
		}
	}

	/// <summary>
	/// Raises the trigger exit event when another obj exsit this obj.
	/// </summary>
	/// <param name="obj">Another object.</param>
	void OnTriggerExit ( Collider obj )
	{
		if(obj.gameObject.tag=="Car")
		{
			// Speed is restored one second after the car leaves, unless another car enters first.
			StartCoroutine("startcar");
		}
	}

	/// <summary>
	/// Start the obj coroutine.
	/// </summary>
	IEnumerator startcar ()
	{
		yield  return new WaitForSeconds(1.0f);
		stopRotation =false;

		// The restart speed is fixed at 5, whatever the speed was before the stop.
		_move.ChangeSpeed ( 5.0f );
		StopCoroutine("startcar");
	}
}
}
