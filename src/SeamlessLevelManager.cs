/*
 * Streams scenes as the player's car drives through this trigger. On start it additively loads
 * "HS_TunnelPart" unless an object named "HS_Tunnel_Part" already exists. A "Car" entry either,
 * with isFade set, saves the car's and main camera's pose and velocity into
 * GameConstants.constants and switches to "cityday", or else additively loads the city and
 * road-sign scenes and schedules their unloading two seconds later, as the four flags select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SeamlessLevelManager : MonoBehaviour
{
    public bool createCity;
    public bool createRoadSigns;
    public bool destroyCity;
    public bool destroyRoadSigns;

    public bool isFade;

    void Start()
    {
		if (GameObject.Find ("HS_Tunnel_Part") == null) {
			Application.LoadLevelAdditiveAsync ("HS_TunnelPart");
		}
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (isFade)
            {
                print(FindObjectOfType<VehicleControl>().transform.position);
                GameConstants.constants.keepPlayerStats = true;
                // The car body is taken as the grandparent of the tagged collider, the same path
                // the sign scripts use.
                GameConstants.constants.playerPos = col.transform.parent.parent.position;
                GameConstants.constants.playerRot = col.transform.parent.parent.eulerAngles;
                GameConstants.constants.cameraPos = Camera.main.transform.position;
                GameConstants.constants.cameraRot = Camera.main.transform.eulerAngles;
                GameConstants.constants.playerVelocity = col.transform.parent.parent.GetComponent<Rigidbody>().velocity;

                Application.LoadLevelAsync("cityday");
                Application.LoadLevelAdditive(140);
            }
            else
            {
                if (createCity)
                {
                    StartCoroutine("LoadCity");
                }

                if (createRoadSigns)
                {
                    StartCoroutine("LoadRoadSigns");
                }

                if (destroyCity)
                {
                    // Unloading waits two seconds; DestroyCity cancels any other pending
                    // DestroyCity invokes, so repeated entries within that window unload once.
                    Invoke("DestroyCity", 2f);
                }

                if (destroyRoadSigns)
                {
                    Invoke("DestroyRoadSigns", 2f);
                }
            }
        }
    }

	void DestroyCity()
	{
		SceneManager.UnloadScene ("cityday");
		CancelInvoke ("DestroyCity");
	}

	void DestroyRoadSigns()
	{
		SceneManager.UnloadScene ("roadsigns");
		CancelInvoke ("DestroyRoadSigns");
	}

    IEnumerator LoadCity()
    {
		// The name check avoids loading a second copy when the city is already present.
		if (GameObject.Find ("City") == null) {
			Application.LoadLevelAdditiveAsync ("cityday");
		}
		yield return new WaitForSeconds (0.01f);
    }

    IEnumerator LoadRoadSigns()
    {
		if(GameObject.Find("RoadSigns") == null)
		{
			Application.LoadLevelAdditiveAsync("roadsigns");
		}
		yield return new WaitForSeconds(0.01f);
    }
}
