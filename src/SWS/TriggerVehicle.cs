/*
 * One-shot trigger: when a car enters, it starts the assigned AI car moving and deactivates
 * itself, so it fires once until it is reactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using SWS;
using DG.Tweening;
namespace SWS{
	public class TriggerVehicle : MonoBehaviour {


		public minimalMove aicar;

		void OnTriggerEnter(Collider obj){
			if (obj.gameObject.tag == "Car") {

				aicar.StartMove ();
				gameObject.SetActive (false);
			}
		}
	}
}
