/*
 * Manages a set of cars in a time-trial mode where only one car at a time is player-controlled.
 * carchanging makes the chosen index the controlled car, hands it to GameManager and the car
 * camera, and resets the timer. The other cars stay active but inactive for control and get a very
 * large mass. Pressing R cycles to the next car, and every frame the UI shows the current index
 * out of the car count.
 */
using UnityEngine;
using System.Collections;

public class TimeTrail : MonoBehaviour {
	
	public GameObject[] cars;
	public CarCameras cam;
	public int[] timers;
	public Tag tag;
	/// <summary>
	/// Seconds that startupdatingin waits.
	/// </summary>
	float time = 5f;
	int timetoadd;
	int carCounter;
	GameObject carobj;
	// Use this for initialization
	void Start () {
		// Passes 0 and post-increments carCounter to 1, but carchanging then sets carCounter back
		// to 0, so play starts on the first car.
		carchanging (carCounter++);
		GameManager.gameManager.maxDamage = 4;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.R)) {
			
			// Wraps around; for example, with three cars index 2 goes back to 0.
			carchanging ((carCounter + 1) % cars.Length);
		}

		// The camera reference is re-read from the main camera every frame.
		cam = Camera.main.GetComponent<CarCameras> ();

		if (UIManager.ui != null) {
			UIManager.ui.UpdateMultiCarText (carCounter, cars.Length);
		}

	}

	public void carchanging (int i){


		carCounter = i;
		// Every car is first deactivated and has Cars disabled; the branch below then reactivates
		// it in either the controlled or the idle setup.
		for (int j = 0; j < cars.Length; j++) {
			
			cars[j].SetActive(false);
			cars [j].GetComponent<Cars> ().enabled = false;
			
			if(j == i){
				
				cars[j].SetActive(true);
			timetoadd=0;

				cars[j].SetActive(true);
				cars[j].GetComponent<Rigidbody>().isKinematic = (false);
				cars[j].GetComponent<VehicleControl>().enabled = true;
			cars[j].GetComponent<Cars>().enabled = true;
				cars[j].GetComponent<VehicleControl>().active = true;
				GameManager.gameManager.myCar = cars[i].GetComponent<VehicleControl>();
				GameManager.gameManager.myCarRigidbody = cars[i].GetComponent<Rigidbody>();
				// The controlled car gets a mass of 3000, while idle cars get 3,000,000, so a
				// collision barely moves an idle car.
				cars[j].GetComponent<Rigidbody>().mass = 3000;
				cars[j].GetComponent<Cars>().enabled = true;

				
				GameConstants.camPosition = 0;
			
				CarCameras.instance.RefreshVehicle ();
				GameManager.gameManager.chagecarfortimetrial(cars[i]);
				CarCameras.instance.Target = cars[i].transform;
				GameManager.gameManager.timer = 0;
				// When no camera was found yet it is only fetched here; the target was already set
				// through CarCameras.instance above.
				if (cam == null) {

					cam = Camera.main.GetComponent<CarCameras> ();

				} else {
					cam.Target = null;
					cam.Target = cars [i].transform;

					StartCoroutine ("startupdatingin");
				}


			}else{
				// Idle cars stay visible with their body on and interior renderer hidden, and
				// VehicleControl stays enabled but is marked inactive.
				cars [j].SetActive (true);
				cars [j].GetComponent<Cars> ().enabled = false;
				cars [j].GetComponent<Cars> ().body.enabled = true;
				if (cars [j].GetComponent<Cars> ().interior.GetComponent<Renderer> () != null) {
					cars [j].GetComponent<Cars> ().interior.GetComponent<Renderer> ().enabled = false;
				}
				cars[j].GetComponent<VehicleControl>().active = false;
				cars [j].GetComponent<Rigidbody> ().mass = 3000000.0f;
				cars[j].GetComponent<Rigidbody>().isKinematic= false;
				cars [j].GetComponent<VehicleControl> ().enabled = true;
			}
		}
		// Camera position and yaw are reset after every switch.
		GameConstants.camPosition = 0;
		CarCameras.instance.yawAngle = 0;
		CarCameras.instance.RefreshVehicle ();
	}

	IEnumerator carDisapear(){

			// Hides carobj after two seconds.
			yield return new WaitForSeconds (2f);
			carobj.SetActive (false);
			StopCoroutine ("carDisapear");
		
	}


	/// <summary>
	/// Only logs and waits time seconds.
	/// </summary>
	IEnumerator startupdatingin(){
		Debug.Log ("in the coroutine");
		yield return new WaitForSeconds (time);
		StopCoroutine ("startupdatingin");
	}
}
