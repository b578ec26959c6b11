/*
 * Drives a barrier's Animator from a trigger. With autoOpen, a Car plays the entry or exit raise
 * on enter and the matching idle on exit, chosen by isEntryStopper. Without autoOpen, a Car plays
 * the exit animation once and the trigger object destroys itself, so later cars meet no trigger.
 */
using UnityEngine;

public class GatePassScript : MonoBehaviour
{

	public GameObject exitpass;
	public bool autoOpen;
	public bool isEntryStopper;


	void Start()
	{
		if (!isEntryStopper) {
			exitpass.GetComponent<Animator> ().Play ("idel");	
		} else {
			exitpass.GetComponent<Animator> ().Play ("idel2");	
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if(autoOpen)
		{
			if(obj.gameObject.tag=="Car")
			{
				if (!isEntryStopper) {
					exitpass.GetComponent<Animator> ().Play ("Exit_Stoper_Animation");	
				} else {
					exitpass.GetComponent<Animator> ().Play ("Entry_Stoper_Animation");	
				}
			}
		}
		else
		{
			if(obj.gameObject.tag=="Car")
			{
				exitpass.GetComponent<Animator>().Play("Exit_Stoper_Animation");
			
			Destroy(gameObject);
			}	
		}

	}

	void OnTriggerExit(Collider obj)
	{
		if(autoOpen)
			if(obj.gameObject.tag=="Car")
			{
			if (!isEntryStopper) {
				exitpass.GetComponent<Animator> ().Play ("idel");	
			} else {
				exitpass.GetComponent<Animator> ().Play ("idel2");	
			}

			}
	}
}
