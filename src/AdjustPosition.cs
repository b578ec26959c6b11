/*
 * Raises its object once, at start, by posy world units along Y.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour {

	// Use this for initialization
	public float posy=0.15f;
	void Start () {

		transform.position = new Vector3(transform.position.x,transform.position.y+posy,transform.position.z);
	}

}
