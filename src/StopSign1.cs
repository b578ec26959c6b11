/*
 * Paired stop-sign triggers: a non-stopper zone watches the car's speed and, once the car slows
 * enough, hides its first child and marks itself carStopped; an isStopper zone punishes any "Car"
 * that enters while its own carStopped is false. When the first child is a stopper, a car that
 * stops in the outer zone hides the punishing zone before reaching it, and exiting the outer zone
 * re-shows the child and clears its carStopped. No entry is handled while
 * GameConstants.ComboPurchased is set or the car is invincible in free-drive mode.
 */
using UnityEngine;

public class StopSign1 : MonoBehaviour
{
    public bool carStopped;
    public VehicleControl playerCar;
    public bool isStopper;
    public bool disableAfterStop;

    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };

	public string msg1;
	public string msg2;

	public bool instantGameOver;

	public bool isYieldStopSign;

    public Transform myChild;

    void Start()
    {
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
                msg2 = "Careful! You’re down to last life.";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Careful! You’re down to last life.";
            }
        }

        if (isStopper == false)
            myChild = transform.GetChild(0);

    }

    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (GameConstants.ComboPurchased)
        {
            return;
        }

        if (CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
            return;
        }

        if (col.gameObject.tag == "Car" && !isStopper)
        {
            playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
        }

        if(isStopper && col.gameObject.tag == "Car")
        {
            // A stopper sets carStopped after one penalty, and only the outer zone's exit clears
            // it, so a single pass is punished once.
            if (carStopped == true)
                return;

            if (GameManager.gameManager == null)
                return;

			CustomPlayerController customPlayerController = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();

            GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;

            // instantGameOver zeroes damage and sets GAMELOSE at once, whatever the revive check
            // below would decide.
            if (instantGameOver)
            {
				GameManager.gameManager.currentDamage = 0;
				RALVENIXGameConstants.VibrateDevice(50L);
                GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
				print("here");
            }

            UIManager.ui.UpdateDamage();
            if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
            {
                GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
                print("death from here");
            }

            carStopped = true;

            if (disableAfterStop)
            {
                // With disableAfterStop the stopper deactivates itself after punishing; the outer
                // zone's exit reactivates it through myChild.
                gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car" && !isStopper && playerCar != null)
        {
            if(isYieldStopSign == true)
            {
				// Same thresholds as StopSign: yield zones accept speeds up to 20, the others at
				// most 1; no reward is paid here.
				if(playerCar.speed <= 20f)
                {
                    carStopped = true;
                    if (myChild != null)
                        myChild.gameObject.SetActive(false);
                }
            }
            else
            {
                if (playerCar.speed <= 1)
                {
                    carStopped = true;

                    if (myChild != null)
                        myChild.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car" && !isStopper)
        {
            playerCar = null;
			carStopped = false;
            if (myChild != null)
            {
                myChild.gameObject.SetActive(true);
                myChild.gameObject.GetComponent<StopSign1>().carStopped = false;
            }
        }
    }
}
