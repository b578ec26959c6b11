/*
 * U-turn restriction trigger that punishes a "Car" entering it. Objects flagged isCorrectSide or
 * isWrongSide return at once, as does any entry while ComboPurchased is set or while the car is
 * invincible in free-drive mode. Otherwise it marks the rule as ignored, shows an instructor
 * message chosen by the current damage, optionally zeroes damage, refreshes the damage display and
 * sets GAMELOSE when damage is at or below zero without revive.
 */
using UnityEngine;

public class UTurn : MonoBehaviour
{
    public bool isCorrectSide;
    public bool isWrongSide;
    public bool isTrigger;

    public bool instantDeath;
    string[] texts = new string[]{"Careful! You’ll ruin the car.","Ouch! We could’ve gotten hurt."};
	public string msg1;
	public string msg2;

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
                msg2 = "Watch it! You’ll lose a life when you miss the road sign.";
            }
        }
		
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

        if (isCorrectSide == true)
            return;

        if(isWrongSide == true)
        {
            return;
        }

        if (col.gameObject.tag == "Car")
        {
            if (GameManager.gameManager == null)
                return;

			CustomPlayerController customPlayerController = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
			
			GameManager.gameManager.ignoredRule = true;
            GameConstants.signaldemage++;
            GameManager.gameManager.notificationTime = 5;
			// When maxDamage is 4 this branch runs on every entry, so at damage 2 msg1 is shown
			// twice, and at damage 1 msg1 is followed by msg2.
			if (GameManager.gameManager.currentDamage == 3 || GameManager.gameManager.maxDamage == 4)
			{
				UIManager.ui.ShowNotificationPanel (msg1, false,CharacterFaceType.Happy);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
			}
			
			if (GameManager.gameManager.currentDamage == 2)
			{
				UIManager.ui.ShowNotificationPanel (msg1, false,CharacterFaceType.Happy);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
			}
			else if (GameManager.gameManager.currentDamage == 1)
			{
				UIManager.ui.ShowNotificationPanel (msg2, false,CharacterFaceType.Happy);
				// Only the last-life message switches the instructor face to angryFace, although
				// the panel is still passed CharacterFaceType.Happy.
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
			
			if (instantDeath)
			{
				// instantDeath forces damage to 0, so the check below ends the game unless revive
				// is on.
				GameManager.gameManager.currentDamage = 0;
				RALVENIXGameConstants.VibrateDevice(50L);
			}

                UIManager.ui.UpdateDamage();
			if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
				{
				GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
				}
        }
    }
}
