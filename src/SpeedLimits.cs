/*
 * Speed-limit zone that penalises the player car once per pass when its doubled speed exceeds
 * speedLimit. Start picks the instructor messages and caches the car from GameManager; while a
 * "Car" stays inside, the check runs each physics step, and damageReceived limits it to one
 * penalty until the car exits. Outside free mode a coin penalty is charged and the rule-breaking
 * counters are raised; in every mode the damage display is refreshed and the game is lost when
 * damage reaches zero without revive.
 */
using UnityEngine;

public class SpeedLimits : MonoBehaviour
{
    public int speedLimit = 50;
    bool damageReceived;

	string[] texts = new string[]{"Careful! You’ll ruin the car.","Ouch! We could’ve gotten hurt."};
	string reason="Speed limit exceeded!";

    public string msg1;
    public string msg2;

	bool noDamagepurchased;

	VehicleControl car;

    void Start()
    {
		noDamagepurchased = GameConstants.ComboPurchased;
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "When you miss the speed limit sign, you lose a life.";
                msg2 = "Careful! You’re down to last life.";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Careful! You’re down to last life.";
            }
            car = GameManager.gameManager.myCar;
        }
    }

    void OnTriggerStay(Collider col)
    {
		if (col.gameObject.tag == "Car")
		{
			if (car == null)
			{
				// If no car was cached, the first stay only looks one up, and the check starts on
				// the next physics step.
				car = FindObjectOfType<VehicleControl>();
				return;
			}
                
			// Speed is doubled before comparing: with the default limit 50, speed 26 gives 52 and
			// triggers, while speed 25 gives exactly 50 and does not.
			if ((car.speed * 2) > speedLimit && damageReceived == false)
			{
                if (GameManager.gameManager == null)
                    return;

                print("car speed" + (car.speed * 2) + " speed limit " + speedLimit);
				CustomPlayerController customPlayerController = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();

                if (!GameManager.gameManager.isFreeMode)
                {
                    damageReceived = true;
                    ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
                    GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
                    print("duducted from speed limit " + col.gameObject.name + " this name " + gameObject.name);
                    GameManager.gameManager.ignoredRule = true;
                    GameConstants.signaldemage++;
                    GameManager.gameManager.notificationTime = 5;
                }

				damageReceived = true;
				
				UIManager.ui.UpdateDamage();
				if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
				{
					GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
					print("death from here");
				}
			}
		}
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
            damageReceived = false;
    }
}
