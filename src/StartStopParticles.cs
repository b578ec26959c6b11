/*
 * Trigger that turns emission on or off for all WeatherParticles entries when a "Car"-tagged
 * collider enters, according to the start and stop flags.
 */
using UnityEngine;

public class StartStopParticles : MonoBehaviour {

	public bool start,stop;

	WeatherParticles particles;

	// Use this for initialization
	void Start () {
		particles = FindObjectOfType <WeatherParticles>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject.tag == "Car" && start) {
			for(int i=0; i<particles.myParticles.Length; i++)
				particles.myParticles[i].emit = true;
		}
		// If both flags are set, stop runs last and emission ends off.
		if (col.gameObject.tag == "Car" && stop) {
			for(int i=0; i<particles.myParticles.Length; i++)
				particles.myParticles[i].emit = false;
		}
	}


}
