/*
 * Reacts to the player car's triggers and collisions. Slow zones scale its speed. Pedestrian
 * contacts set the damage value to zero and record that loss reason. Other collisions subtract one
 * from GameManager's currentDamage, update the UI and switch to the lose state at zero unless
 * revive is on. Two timers, canTakeDamage (0.7 s) and readyToCollide (1 s), keep one crash from
 * counting several times.
 */
using UnityEngine;

public class CustomPlayerController : MonoBehaviour
{


    private bool blinked;
    private Rigidbody myRigidbody;
    private string msg1;
    private string msg2;
    private VehicleControl myVehicle;
    bool readyToCollide = true;
    string[] texts = {
                         "Careful! You’ll ruin the car.",
                         "Ouch! We could’ve gotten hurt."
                     };


    [HideInInspector]
    public bool noDamage = true;

    private bool canTakeDamage = true;

    void Start()
    {
        myVehicle = GetComponent<VehicleControl>();
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Watch out! That causes damage to the car.";
                msg2 = "One more crash and we’ll have to start over!";
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so the index is 0 or
                // 1.
                msg1 = texts[UnityEngine.Random.Range(0, texts.Length)];
                msg2 = "Gosh! Another hit and you’ll have to start over.";
            }
        }

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            // Pressing O moves the car onto the parking spot at currentParkingNumber.
            transform.position = GameManager.gameManager.allParkings[GameManager.gameManager.currentParkingNumber].transform.position;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "slow")
        {
            // This is set here and put back to 1 in OnTriggerExit; it runs before the early
            // returns below, so slow zones work in every scene.
            myVehicle.speedMultiplier = 0.45f;
        }

        if (Application.loadedLevel == 0)
        {
            return;
        }
        if (Prime31.P31Prefs.GetInt("First Time") == 1)
        {
            return;
        }

        if ((UIManager.ui) && (UIManager.ui.brakeButton != null))
        {
            UIManager.ui.brakeButton.gameObject.SetActive(true);
        }
        blinked = true;

        if (other.gameObject.tag == "Pedestrian")
        {
            GameManager.gameManager.currentDamage = 0f;
            RALVENIXGameConstants.VibrateDevice(50);
            other.gameObject.SetActive(false);

            RALVENIXGameConstants.reasonForLosing = ReasonGameLose.PedestrianHit;
        }




    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "slow")
        {
            myVehicle.speedMultiplier = 1;
        }
    }

    void OnCollisionEnter(Collision other)
    {
        // Contact with Street-tagged objects, and any collision once ComboPurchased is set, is
        // ignored before either timer starts.
        if (other.collider.tag == "Street")
        {
            return;
        }
        if (GameConstants.ComboPurchased)
        {
            return;
        }

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.ignoredRule = false;
        }
        // Example with hits at 0, 0.5 and 0.8 s: the first counts; the second finds canTakeDamage
        // false; the third finds canTakeDamage reset at 0.7 s but readyToCollide still false until
        // 1 s, so it only restarts the 0.7 s timer.
        if (canTakeDamage)
        {
            canTakeDamage = false;
            Invoke("CanTakeDamage", 0.7f);
            if (readyToCollide)
            {
                if(GameManager.gameManager == null)
                {
                    return;
                }
                // Damage is skipped while invincible or in free drive, but the pedestrian check,
                // the UI update and the zero check below still run.
                if (!CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE)
                {
                    GameManager.gameManager.currentDamage--;
                    RALVENIXGameConstants.reasonForLosing = ReasonGameLose.Damage;
                    RALVENIXGameConstants.VibrateDevice(50);


                    GameManager.gameManager.CalculateStarOnDamage();
                    GameConstants.citydamage++;
                    GameManager.gameManager.notificationTime = 7;
                    noDamage = true;
                }
                if (other.gameObject.tag == "Pedestrian")
                {
                    GameManager.gameManager.currentDamage = 0f;
                    RALVENIXGameConstants.VibrateDevice(50);
                    other.gameObject.SetActive(false);

                    RALVENIXGameConstants.reasonForLosing = ReasonGameLose.PedestrianHit;
                }


                UIManager.ui.UpdateDamage();

                GameManager.gameManager.ignoredRule = false;
                
                // currentDamage acts as the remaining hits: starting from 3, the third counted
                // crash brings it to 0 and sets GAMELOSE.
                if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                {
                    GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
                }

                readyToCollide = false;
                Invoke("Collide", 1);

                if (other.gameObject.tag == "ai")
                {
                    GameManager.gameManager.gotHitwithAi = true;
                }
            }
        }
    }

    private void CanTakeDamage()
    {
        canTakeDamage = true;
    }
	void Collide(){
		readyToCollide = true;
	}
}
