/*
 * Trigger at a traffic signal. An instance with detect set marks the TrafficDetector found from
 * its detector as red when a car enters. An instance without detect that is already red charges a
 * signal violation when a car enters, unless the combo was purchased. A violation shows a message
 * that depends on the companion, updates the damage UI, and switches to game lose when damage is
 * at or below zero and revive is off. isRed resets to false each time the object is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TrafficDetector : MonoBehaviour {
	public string InstructorMsg;
	string msg;
    public bool isRed;

    public bool detect;
	public GameObject detector;
	string reason = "Don't break the traffic signal!";
	bool causedDamage;

	[HideInInspector]
	public bool right;
	[HideInInspector]
	public bool left;

	// Use this for initialization
	void Start () {
		causedDamage = false;
		
			// The message is chosen once, at start, from the selected companion.
			if (GameManager.gameManager.CompanionSelect.justin)
				msg = "Breaking the signal will cost you a life!";
			else
				msg = "Oh no! You lose a life for breaking the signal!";
		
	}
	

	void OnEnable(){
		isRed = false;
	}

	void OnTriggerEnter (Collider obj) {
		

		if (obj.tag == "Car") {
			var direction = (obj.transform.position-transform.position).normalized;
			// GetComponentInParent searches detector and then its parents, so the flag lands on
			// the nearest TrafficDetector found there.
			if(detect)
				detector.GetComponentInParent<TrafficDetector> ().isRed = true;
            // A detect instance never charges, because of the !detect check below; only the linked
            // instance does once it has been flagged red.
            if (isRed)
            {
                if (!detect && !GameConstants.ComboPurchased)
                {
                    var pc = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
                    print("duducted from traffic collider " + obj.gameObject.name + " this name " + gameObject.name);
                    // Counts violations in the static signaldemage; currentDamage is only read
                    // here, not lowered.
                    GameConstants.signaldemage++;
                    GameManager.gameManager.notificationTime = 1;
                    UIManager.ui.ShowNotificationPanel(msg, false, CharacterFaceType.Happy);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
                    causedDamage = true;
                    UIManager.ui.UpdateDamage();
                    // Sets the lose state only when damage is at or below zero and revive is off.
                    if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                        GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
                }
            }
		}
	}
}
