/*
 * Costs the player a life when the car moves too slowly through a speed-check zone. While the car
 * stays inside, the limit is reread from GameManager every frame and compared with twice the car's
 * speed. The first miss per visit lowers currentDamage, vibrates, recalculates stars, shows a
 * zero-coin notice and deactivates this object. If damage reaches zero with revive off, the game
 * state becomes lose.
 */
using UnityEngine;

public class MinSpeedLimit : MonoBehaviour
{
    public string msg1;
    public string msg2;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };
    string reason = "Speed check missed!\n You are too slow.";
    bool damageReceived;
    bool noDamagepurchased;
    VehicleControl car;
    public int speedLimit = 50;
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
        }
        car = GameManager.gameManager.myCar;
    }

    void Update()
    {

    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            speedLimit = GameManager.gameManager.minSpeedLimit;
            // On the first frame without a car reference, the method only looks the car up; the
            // check runs from the next frame on.
            if (car == null)
            {
                car = FindObjectOfType<VehicleControl>();
            }
            else
            {
                // Example: with speedLimit 50, a speed of 24 gives 48, which is below 50, so the
                // penalty applies; a speed of 25 gives 50, which does not.
                if (car.speed * 2 < speedLimit && !damageReceived)
                {
                    if (GameManager.gameManager == null)
                    {
                        return;
                    }

                    // Invincibility skips the penalty only in free-drive mode. damageReceived
                    // stays false, so the check repeats every frame.
                    if(CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
                    {
                        return;
                    }
                    CustomPlayerController p = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
                    GameManager.gameManager.currentDamage--;
                    RALVENIXGameConstants.VibrateDevice(50);
                    GameManager.gameManager.CalculateStarOnDamage();
                    UIManager.ui.ShowRewardPenaltyNotification(0, reason);
                    GameManager.gameManager.ignoredRule = true;
                    GameConstants.signaldemage++;
                    GameManager.gameManager.notificationTime = 5;
                    damageReceived = true;
                    if (UIManager.ui != null)
                    {
                        UIManager.ui.UpdateDamage();
                    }
                    if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                    {
                         GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
                    }    
                    // Deactivating the zone stops further checks from it until it is enabled
                    // again.
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            damageReceived = false;
        }
    }
}
