/*
 * Hides its own mesh, leaving the object active, when a Car-tagged collider enters its trigger.
 */
using UnityEngine;

public class DisableOnTOuch : MonoBehaviour {

    public DisableOnTOuch()
    {

    }




	

	void OnTriggerEnter ( Collider obj )
	{
		if(obj.gameObject.tag=="Car")
		{
			gameObject.GetComponent<MeshRenderer>().enabled =false;

		}
	}
}
