/*
 * Keeps star spawn points around the car: the parent follows the car's position and rotation, this
 * trigger collects "Star"-tagged points into stars, and a repeating call places a new star at a
 * random collected point.
 */
using UnityEngine;
using System.Collections.Generic;
public class StarSpawner : MonoBehaviour {

	public  static StarSpawner instance;
	public Transform target;
	public List <GameObject>stars;

	public GameObject starToSpawn;
	/// <summary>
	/// Three slots cap the live stars at three, and a slot frees up once its star is destroyed,
	/// because destroyed Unity objects compare equal to null.
	/// </summary>
	GameObject[] spawnedStars;
	GameObject lastStarSpawner;
	float range = 3.0f;
	
	void Awake () {
		instance = this;
	}

	void Start () {
	
		spawnedStars = new GameObject[3];
		// The first spawn comes after FreeDrive_Coin_Spawn seconds, and later spawns follow at
		// that same interval.
		InvokeRepeating ("SpawnRandomStar", RALVENIXGameConstants.FreeDrive_Coin_Spawn, RALVENIXGameConstants.FreeDrive_Coin_Spawn);
	}
	

	void Update () {
		if (target == null) {
			// Until a vehicle is found, following is skipped each frame.
			if(FindObjectOfType <VehicleControl>())
				target = FindObjectOfType <VehicleControl>().transform;
			return;
		}
		transform.parent.position = target.position;
		transform.parent.eulerAngles = target.eulerAngles;
	}


    void SpawnRandomStar()
	{
		int index = Random.Range (0, stars.Count);
		// With no collected points nothing spawns; otherwise the first empty slot is filled, and
		// when all three are full the call does nothing.
		if (stars.Count > 0) {
			if (spawnedStars [0] == null)
				spawnedStars [0] = Instantiate (starToSpawn, new Vector3 (stars [index].transform.position.x, stars [index].transform.position.y, stars [index].transform.position.z), Quaternion.identity);
			else if (spawnedStars [1] == null)
				spawnedStars [1] = Instantiate (starToSpawn, new Vector3 (stars [index].transform.position.x, stars [index].transform.position.y, stars [index].transform.position.z), Quaternion.identity);
			else if (spawnedStars [2] == null)
				spawnedStars [2] = Instantiate (starToSpawn, new Vector3 (stars [index].transform.position.x, stars [index].transform.position.y, stars [index].transform.position.z), Quaternion.identity);
		}

	}

	public Vector3 GetRandomPositionForStar()
	{
		int index = Random.Range (0, stars.Count);
		if (stars.Count > 0)
			return stars [Random.Range (0, stars.Count)].transform.position ;
		return Vector3.zero;
	}


	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Star")
			stars.Add (col.gameObject);
	}

	void OnTriggerExit (Collider col)
	{
		if (col.tag == "Star")
			stars.Remove (col.gameObject);
	}
	
	
	
	
	
}
