using UnityEngine;

public class PaletteMananger : MonoBehaviour {

	public static PaletteMananger palette;

	public GameObject[] allPalettes;

	// Use this for initialization
	void Awake(){
		// Each Awake overwrites palette, so the last instance to wake is the one used.
		palette = this;

	}
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
