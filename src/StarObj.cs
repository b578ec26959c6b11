/*
 * Lowers a star holder until a downward raycast against layers l hits within one unit, showing
 * myStar only once it rests there.
 */
using UnityEngine;

public class StarObj : MonoBehaviour {

	public GameObject myStar;
	public LayerMask l;
	float starSpawnHeightFromGround = 1.0f;
	int moveSpeed = 1;
	// Use this for initialization
	void Awake () {
		myStar.SetActive (false);
	}
	
	void FixedUpdate () {
		if (Physics.Raycast (transform.position, -Vector3.up, starSpawnHeightFromGround, l)) {
			print("There is something down of the object! not moving");
			myStar.SetActive(true);
		} 
		else {
			// Falls moveSpeed units per second, and the star hides again whenever support below
			// disappears.
			transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
			myStar.SetActive(false);
		}

	}

	public void DestroyThisStar()
	{
		Destroy (gameObject);
	}


}
