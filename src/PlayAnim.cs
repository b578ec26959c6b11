/*
 * Switches on the object's Animator when it starts.
 */
using UnityEngine;

public class PlayAnim : MonoBehaviour
{


	public bool isCheckpoint =false;
	public bool isParkticket=false;

	void Start()
	{
		gameObject.GetComponent<Animator>().enabled = true;
	}
	
}
