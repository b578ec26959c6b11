/*
 * When a "Car" enters, enables every train Animator and activates the stopper objects; seven
 * seconds later it deactivates the stoppers and clears StopCar on every TSSimpleCar in the scene.
 * Stoppers start inactive.
 */
using UnityEngine;

public class Train_Trigger : MonoBehaviour
{
    public Animator[] allTrainAnimators;
    public GameObject[] stoppers;

    void Start()
    {
        for (int i = 0; i < stoppers.Length; i++)
        {
            stoppers[i].SetActive(false);
        }
    }

    void Update()
    {
        
    }

    void  OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Car")
        {
            for(int i = 0; i < allTrainAnimators.Length; i++)
            {
                allTrainAnimators[i].enabled = true;
            }

            for (int i = 0; i < stoppers.Length; i++)
            {
                stoppers[i].SetActive(true);
            }

            // Each entry schedules its own StopperOff, and the animators stay enabled after it
            // runs.
            Invoke("StopperOff", 7f);
        }
    }

    void StopperOff()
    {
		TSSimpleCar[] sSCarArray = FindObjectsOfType<TSSimpleCar>();
		for (int i = 0; i < sSCarArray.Length; i++)
		{
			sSCarArray[i].StopCar = false;
		}

		for (int i = 0; i < stoppers.Length; i++)
		{
			stoppers[i].SetActive(false);
		}
    }
}
