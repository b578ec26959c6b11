/*
 * Trigger that warns once when a car enters facing the wrong way, judged by the sign of the y
 * component of its rotation quaternion. causeDamage lowers damage unless the combo was purchased
 * or the car is invincible in free drive; it then vibrates, recalculates stars, refreshes the UI
 * and may set the lose state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WrongSide : MonoBehaviour {

	public string msg;
	bool isMsgShowed;
	void OnTriggerEnter (Collider obj) {
		
		
		if (obj.tag == "Car" && !isMsgShowed) {

			Debug.Log ("local angle of the vehicle" + obj.transform.rotation.y);
			// rotation.y is a quaternion component, not an Euler angle; a negative value counts as
			// the right side, zero or positive as the wrong side.
			if (obj.transform.rotation.y < 0) {
				Debug.Log ("right side");
			} else {

				Debug.Log ("wrong side");
				// Never reset, so the warning shows at most once for the lifetime of this
				// component.
				isMsgShowed = true;
				GameManager.gameManager.notificationTime = 2;
				UIManager.ui.ShowNotificationPanel (msg, false, CharacterFaceType.Happy);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
		}
	}


	void causeDamage(){
		if (GameConstants.ComboPurchased)
			return;
				// Invincibility skips damage only in FREE_DRIVE mode.
				if (CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
					return;
		
						GameManager.gameManager.currentDamage--;


			RALVENIXGameConstants.VibrateDevice(50);
			GameManager.gameManager.CalculateStarOnDamage();
			UIManager.ui.UpdateDamage();

			// Same lose rule as the traffic signal: damage at or below zero with revive off.
			if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
				GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
	}
}
