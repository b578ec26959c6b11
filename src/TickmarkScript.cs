using UnityEngine;
using System.Collections;

public class TickmarkScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	/// <summary>
	/// Callers must keep this object active; a coroutine cannot start on an inactive object.
	/// </summary>
	public void showTickMark(){
		StartCoroutine ("show");
	}
	
	
	//Enbales the tickmark game object for 2 seconds..
	IEnumerator show(){
		gameObject.SetActive (true);
		yield return new WaitForSeconds (2.0f);
		gameObject.SetActive (false);
	}
}
