/*
 * Moves this object toward a vehicle while the camera follows it, then hands the camera to the
 * vehicle. LerpToVehicle raises the camera height to 10 at the same time and closes a growing
 * fraction of the gap every 0.01 s until within 0.25 units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tag : MonoBehaviour
{
	public CarCameras cam;
	void Start()
	{
	
	}

	public IEnumerator LerpToVehicle (Transform to)
	{
		cam.Target = transform;
		StartCoroutine(LerpHeight(cam.height, 10));
		float speed = 1f;
		while(Vector3.Distance(transform.position, to.position) >= 0.25f)
		{
			transform.position = Vector3.Lerp(transform.position, to.position, speed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, to.rotation, speed * Time.deltaTime);
			// Raising speed by 0.2 each step makes the approach accelerate; once speed * deltaTime
			// reaches 1, Lerp clamps and lands on the target.
			speed += 0.2f;
			yield return new WaitForSeconds(0.01f);
		}
		cam.Target = to;
	}

	public IEnumerator LerpHeight (float from, float to)
	{		
		
		float difference = Mathf.Abs(from - to);
		float step = difference / 10f;
		
		if (to > from) {
			while (cam.height < to) {
				cam.height += step;
				yield return new WaitForSeconds (0.025f);
			}
		} else if(to < from) {
			while (cam.height > to) {
				cam.height -= step;
				yield return new WaitForSeconds (0.025f);
			}
		}
	}
}
