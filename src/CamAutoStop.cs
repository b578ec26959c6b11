/*
 * Switches the object's Animator to its Empty state five seconds after start, or five seconds
 * after StartIenumeratoe is called; MainParker sends a message by that name.
 */
using UnityEngine;
using System.Collections;

public class CamAutoStop : MonoBehaviour
{


	void Start()
	{
		Invoke("Stop",5);
	}


	void Stop()
	{
		CancelInvoke("Stop");
		if(GetComponent<Animator>()!=null)
		{
			GetComponent<Animator>().Play("Empty");
		}
	}

	public void StartIenumeratoe()
	{
		StartCoroutine("stopenim");
	}

	IEnumerator stopenim()
	{
		yield return new WaitForSeconds(5f);
		GetComponent<Animator>().Play("Empty");
	}

}
