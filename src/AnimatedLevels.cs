/*
 * On each enable, hides every child except one named "Image", then a coroutine shows them again
 * one by one, 0.06 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class AnimatedLevels : MonoBehaviour {
	
	/// <summary>
	/// Holds up to ten children.
	/// </summary>
	private GameObject[] levels = new GameObject[10];
	
	void Start () {
		
	}
	
	void OnEnable() {
		
		int i = 0;
		foreach (Transform child in transform) {
			if (child.gameObject.name != "Image") {
				levels[i] = child.gameObject;
				child.gameObject.SetActive(false);
				i++;
			}
			
		}
		StartCoroutine("ActivateLevels");
	}
	
	void Update () {
		
	}
	
	IEnumerator ActivateLevels() {
		
		for (int i = 0; i < levels.Length; i++) {
			yield return new WaitForSeconds(0.06f);
			levels[i].SetActive(true);
			
		}
		
	}
}
