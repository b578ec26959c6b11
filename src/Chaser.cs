/*
 * Filters trigger enters and exits to colliders outside the Car layer, then checks that a
 * CarCameras instance exists; neither branch changes any state.
 */
using UnityEngine;

public class Chaser : MonoBehaviour 
{

	public Chaser () 
	{

	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnTriggerEnter ( Collider obj ) 
	{
		if ( obj.gameObject.layer != LayerMask.NameToLayer ( "Car" ) ) 
		{
			if ( CarCameras.instance ) 
			{
			}
		}
	}

	void OnTriggerExit ( Collider obj ) 
	{
		if ( obj.gameObject.layer != LayerMask.NameToLayer ( "Car" ) ) 
		{
			if ( CarCameras.instance ) 
			{
			}
		}
	}
}
