/*
 * When a car enters, calls toggleGate on every gate in the array, so each entry flips all of them.
 */
using UnityEngine;

public class ToggleGates : MonoBehaviour {

	public Gateentry[] gates;
	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Car") {
			foreach(Gateentry gate in gates){
				gate.toggleGate ();
			}
		}
	}
}
