/*
 * Each frame, turns this object to face the camera while rotating only around the vertical axis.
 */
using UnityEngine;

public class CameraLook : MonoBehaviour {

	public Camera cameraToLookAt;

	void Update () {
		Vector3 v = cameraToLookAt.transform.position - transform.position;
		v.x = v.z = 0.0f;
		transform.LookAt(cameraToLookAt.transform.position - v ); 
	}
}
