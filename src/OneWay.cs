/*
 * Applies a road-sign rule when the car enters a restricted zone. A child with isTrigger set marks
 * its parent OneWay as triggered on entry and clears that on exit, so passing the child first
 * exempts the car from the parent's penalty. If a combo is purchased, nothing further happens.
 * Otherwise, a non-trigger zone that is neither triggered nor already rewarded flags the rule as
 * ignored and calls Damage. For turn restrictions it calls Damage only while the detector is
 * active. It then counts signal damage and sets noDamage on the player controller.
 */
using UnityEngine;

public class OneWay : MonoBehaviour
{
    public bool isTriggered;
    public bool isTrigger;
    public bool instantGameOver;
    public bool isTurnRestriction;
    public bool isDoNotPass;
    public bool isNoUTurn;
    public TurnRestriction myTurnDetector;
    public bool isStopSign;
    public string msg1;public string msg2;
    bool rewarded;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt." };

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
    }    
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        // Runs before the combo check, so the child still marks the parent when the combo is
        // owned.
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            transform.parent.GetComponent<OneWay>().isTriggered = true;
        }
        if (GameConstants.ComboPurchased)
        {
            return;
        }
        if (col.gameObject.tag == "Car" && !isTriggered && !isTrigger && !rewarded)
        {
            CustomPlayerController p = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
            // Turn restrictions never set rewarded, so each entry can penalize again.
            if (!isTurnRestriction)
            {
                rewarded = true;
            }
            GameManager.gameManager.ignoredRule = true;
            if (GameManager.gameManager == null)
            {
                return;
            }
            if (!isTurnRestriction)
            {
                Damage();
            }
            else
            {
                if (myTurnDetector.isActive)
                {
                    Damage();
                }
            }
            GameConstants.signaldemage++;
            print("taking signal damage");
            p.noDamage = true;
        }

    }

    /// <summary>
    /// Outside free mode, deducts the coin penalty and shows a message chosen in this order: turn
    /// restriction, do-not-pass, no U-turn, any non-stop sign as entry restricted, and a stop sign
    /// last. Free-drive invincibility returns before the damage UI. instantGameOver zeroes
    /// currentDamage, which with revive off leads to the lose state.
    /// </summary>
    void Damage()
    {
        GameManager.gameManager.notificationTime = 5;
        if(!GameManager.gameManager.isFreeMode)
        {
            ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
            GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
            if (isTurnRestriction)
            {
                UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty , "Turn restrictions not followed!");
            }
            else if (isDoNotPass)
            {
                UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Overtaking not allowed on this road!");
            }
            else if (isNoUTurn)
            {
                UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, "U-Turn not allowed here!");
            }
            else if (!isStopSign)
            {
                UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Entry restricted on this road!");
            }
            else
            {
                UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Road Sign not followed!");
                // Hiding the parent also deactivates its child triggers, so this stop sign cannot
                // fire again.
                gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
        if (CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
        {
            return;
        }
        if (instantGameOver)
        {
            GameManager.gameManager.currentDamage = 0;
            RALVENIXGameConstants.VibrateDevice(50);
        }

        UIManager.ui.UpdateDamage();
        // Without instantGameOver, currentDamage is not changed here, so this ends the game only
        // if damage was already zero or below.
        if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
        {
            GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
            print("death from here");
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car" && isTrigger)
        {
            transform.parent.GetComponent<OneWay>().isTriggered = false;
        }
        if (col.gameObject.tag == "Car" && !isTrigger)
        {
            isTriggered = false;
        }
    }
}
