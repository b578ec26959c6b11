/*
 * Penalizes the car for crossing a double line. When the car enters while damageDone is clear, it
 * marks the rule as ignored, adds to the signal damage count, sets a notification time of 5 and
 * refreshes the damage UI. Outside free mode it also shows the penalty, deducts
 * RoadSignsCoinsPenalty coins and adds them to the deducted total.
 */
using UnityEngine;

public class DoubleLine : MonoBehaviour
{
    bool damageDone;
    int damageCoolDown =  2;
    public string msg1;
    public string msg2;
    string[] texts = new string[] { "Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
    string reason = "Double line crossed!";
    void Start()
    {
        if (GameManager.gameManager != null)
        {
            if (GameManager.gameManager.CompanionSelect.justin)
            {
                msg1 = "Double line crossed!";
                msg2 = "Double line crossed!";
            }
            else
            {
                msg1 = texts[Random.Range(0, texts.Length)];
                msg2 = "Double line crossed!";
            }
        }
    }
    
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car" && !damageDone)
        {
            GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;
            if(UIManager.ui != null)
            {
                    UIManager.ui.UpdateDamage();
            }
            if (!GameManager.gameManager.isFreeMode)
            {
                if (UIManager.ui != null)
                {
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
                }
                print("duducted from double line " + col.gameObject.name + " this name " + gameObject.name);
                // Set only outside free mode, so in free mode every entry repeats the count and
                // the UI update.
                damageDone = true;
                ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.RoadSignsCoinsPenalty);
                GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
            }
        }
    }

    /// <summary>
    /// Clears damageDone so the next entry can penalize again.
    /// </summary>
    void ResetDamage()
    {
        damageDone = false;
    }
}
