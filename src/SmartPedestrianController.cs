/*
 * Spawns one pedestrian under each child point of pedestrianParent at startup, then enables the
 * points lying within 1000 units of the player's car and records the car's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmartPedestrianController : MonoBehaviour {

	/// <summary>
	/// Holds the spawn point objects, not the spawned pedestrians, and these are what
	/// UpdatePedestrians enables.
	/// </summary>
	private List<GameObject> pedestrians;

	public List<GameObject> pedestrianPrefabs;

	public GameObject pedestrianParent;

	int _pedIndex;
	// Use this for initialization
	void Start () {
		pedestrians = new List<GameObject> ();
		
		foreach (Transform point in pedestrianParent.transform) {
			// Needs at least one prefab; with 3 prefabs, successive points use indices 0, 1, 2, 0
			// through the modulo below.
			GameObject ped = GameObject.Instantiate(pedestrianPrefabs[_pedIndex]);
			_pedIndex = (_pedIndex + 1) % pedestrianPrefabs.Count;
			ped.transform.parent = point;
			// If several children carry a waypoint container, the last one found sets the start
			// position.
			foreach (Transform child in point) {
				if (child.GetComponent<SAICWaypointsContainer>() != null) {
					ped.transform.position = child.GetComponent<SAICWaypointsContainer>().waypoints[0].position;
				}
			}


			pedestrians.Add (point.gameObject);
		
		}

		UpdatePedestrians ();
	}

	float timer;

	Vector3 lastUpdatePos;

	void UpdatePedestrians () {
	
		foreach (GameObject ped in pedestrians) {
			// Points beyond 1000 units are left as they are rather than disabled; with no car,
			// none are touched.
			if(GameManager.gameManager != null && GameManager.gameManager.myCar != null && Vector3.Distance(GameManager.gameManager.myCar.transform.position, ped.transform.position) < 1000 )
			{
				ped.SetActive(true);
			}
		}

		if (GameManager.gameManager != null && GameManager.gameManager.myCar != null) {
			lastUpdatePos = GameManager.gameManager.myCar.transform.position;

		}
		else lastUpdatePos = Vector3.zero;
	}
}
