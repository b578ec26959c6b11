/*
 * Makes a minimap camera follow the player's car on X and Z at a fixed height. Each frame it also
 * resets the player marker's X angle to 90 and its Z angle to 0, keeping Y.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	public Transform playerMark;
	public Transform playerCam;
	Transform player;

	// Use this for initialization
	void Start ()
	{
		player = FindObjectOfType<VehicleControl>().transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player != null) {
		
			playerCam.transform.position = new Vector3 (player.position.x, playerCam.transform.position.y, player.position.z);

            playerMark.transform.eulerAngles = new Vector3 ( 90 , playerMark.transform.eulerAngles.y , 0 );

		}

	}
}
