using UnityEngine;
using System.Collections;

public class DisplayPointer : MonoBehaviour
{
 
	public GameObject pointingArrows;


	Transform target;

	// Use this for initialization
	void Start ()
	{
		pointingArrows.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The pointer follows the target only during the 5 s window that EnablePointer opens.
		if (target != null&& lookat) 
		{
					transform.LookAt (target.position);		
				}
	}


	bool lookat=false;
	public void EnablePointer(Transform obj)
	{
	
		pointingArrows.SetActive(true);
		target = obj;
		// Calling it again restarts the 5 s window.
		StopCoroutine("directToward");
		StartCoroutine("directToward");
	}

	IEnumerator directToward()
	{
		lookat = true;
		yield return new WaitForSeconds(5.0f);
		lookat = false;
		pointingArrows.SetActive(false);
	}
}
