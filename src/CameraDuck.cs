/*
 * Eases the main CarCameras rig closer and lower while this object's trigger overlaps anything
 * tagged Obstacle, and back to the normal framing once none remain. A counter tracks how many
 * obstacles are inside. Height and pitch ease through stepped coroutines whose handles are kept,
 * so a new ease can stop the old one. Distance snaps on trigger events and eases only on enable.
 */
using UnityEngine;
using System.Collections;

public class CameraDuck : MonoBehaviour
{

	private CarCameras cam;
	/// <summary>
	/// Number of Obstacle colliders inside the trigger; exits never take it below zero.
	/// </summary>
	private int obstructors = 0;
	private float duckDistance = 0;
	private float duckHeight = 0;
	private float duckPitch = 0;
	private float normDistance;
	private float normHeight;
	private float normPitch;
	/// <summary>
	/// Cleared for 1.5 s after each duck; enters during that time still raise the count but do not
	/// duck again.
	/// </summary>
	bool canChangeCam = true;
	Coroutine heightEase;
	Coroutine pitchEase;

	public void Start ()
	{
		cam = Camera.main.GetComponent<CarCameras> ();
		normDistance = 13.33f;
		normHeight = 6.5f;
		normPitch = -4.93f;

		duckDistance = 6f;
		duckHeight = 2.5f;
		duckPitch = -1f;

		// The ease itself is started from OnEnable, which also runs on first activation; its 0.05 s
		// wait lets the camera settle and Start set the values above first.
	}

	IEnumerator OnStart()
	{
		yield return new WaitForSeconds (0.05f);
		// This distance ease keeps no handle, so the trigger handlers cannot stop it.
		StartCoroutine (LerpDistance(cam.distance, normDistance));
		heightEase = StartCoroutine (LerpHeight(cam.height, normHeight));
		pitchEase = StartCoroutine (LerpPitch(cam.pitchAngle, normPitch));
	}

	void OnEnable()
	{
		StartCoroutine (OnStart ());
	}

	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the wait below delays only the
	/// reset of canChangeCam.
	/// </summary>
	IEnumerator OnTriggerEnter (Collider c)
	{
		if (c.gameObject.tag == "Obstacle") {
			obstructors++;
			if (canChangeCam) {
				canChangeCam = false;
				cam.distance = duckDistance;
				// The running eases are stopped by their handles before the new ones start.
				if (heightEase != null) {
					StopCoroutine (heightEase);
					StopCoroutine (pitchEase);
				}
				heightEase = StartCoroutine (LerpHeight (cam.height, duckHeight));
				pitchEase = StartCoroutine (LerpPitch (cam.pitchAngle, duckPitch));
				yield return new WaitForSeconds (1.5f);
				canChangeCam = true;
			}
		}
	}

	void OnTriggerExit (Collider c)
	{
		if (c.gameObject.tag == "Obstacle") {
			if (obstructors > 0) {
				obstructors--;
			}
			// Goes back to the normal framing only when the last obstacle has left.
			if (obstructors < 1) {
				cam.distance = normDistance;
				if (heightEase != null) {
					StopCoroutine (heightEase);
					StopCoroutine (pitchEase);
				}
				heightEase = StartCoroutine (LerpHeight (cam.height, normHeight));
				pitchEase = StartCoroutine (LerpPitch (cam.pitchAngle, normPitch));
			}
		}
	}

	/// <summary>
	/// Adds or subtracts a tenth of the start gap every 0.025 s until the height reaches or passes
	/// the target, so it can overshoot by up to one step; equal from and to does nothing. For
	/// example, 6.5 to 2.5 gives a step of 0.4 and about ten steps, roughly 0.25 s.
	/// </summary>
	public IEnumerator LerpHeight (float from, float to)
	{		

		float difference = Mathf.Abs (from - to);
		float step = difference / 10f;

		if (to > from) {
			while (cam.height < to) {
				cam.height += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.height > to) {
				cam.height -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}

	/// <summary>
	/// Same stepping as LerpHeight, applied to distance; 6 to 13.33 gives a step of 0.733.
	/// </summary>
	public IEnumerator LerpDistance (float from, float to)
	{		

		float difference = Mathf.Abs (from - to);
		float step = difference / 10f;

		if (to > from) {
			while (cam.distance < to) {
				cam.distance += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.distance > to) {
				cam.distance -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}

	/// <summary>
	/// Same stepping applied to pitchAngle; -1 to -4.93 gives a step of 0.393.
	/// </summary>
	public IEnumerator LerpPitch (float from, float to)
	{


		float difference = Mathf.Abs (from - to);
		float step = difference / 10f;

		if (to > from) {
			while (cam.pitchAngle < to) {
				cam.pitchAngle += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if (to < from) {
			while (cam.pitchAngle > to) {
				cam.pitchAngle -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}
}
