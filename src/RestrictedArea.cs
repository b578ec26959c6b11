/*
 * Warns or penalizes a Car that reaches this area. A solid collision shows a restricted-area
 * notice. As a trigger, the default mode hides relatedObj and shows msg once. With signalDodge,
 * each entry costs one life unless the combo is purchased or the car is invincible in free drive.
 * Reaching zero lives without revive sets the game to lost.
 */
using UnityEngine;

public class RestrictedArea : MonoBehaviour 
{

	public string msg;
	public GameObject[] relatedObj;
	public bool msgDisplayed = false;
	public bool signalDodge=false;

	public RestrictedArea()
	{
		
	}

	
	void OnCollisionEnter ( Collision other )
	{
		if (other.gameObject.tag == "Car") 
		{
            UIManager.ui.ShowNotificationPanel("That Area Is Restricted.Sorry", false, CharacterFaceType.Happy);
            UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
		}

	}

	void OnTriggerEnter ( Collider obj )
	{

		if(signalDodge==false)
		{
			// msgDisplayed is never reset here, so hiding and the message happen on the first
			// entry only.
			if (obj.tag == "Car" && msgDisplayed == false ) 
			{
				msgDisplayed = true;
				for (int i = 0; i < relatedObj.Length; i++) 
				{
					relatedObj[i].SetActive (false);		
				}
				
				GameManager.gameManager.notificationTime = 5;

                UIManager.ui.ShowNotificationPanel(msg, false, CharacterFaceType.Happy);
                UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
            
		}

		else
		{
			if (obj.tag == "Car") 
			{
                if (GameConstants.ComboPurchased)
                    return;

                if (CarDynamicData.IsInvincible && RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)                
                    return;


                // Subtracts the life, vibrates, recomputes stars and refreshes the damage display
                // before the loss check reads currentDamage.
                GameManager.gameManager.currentDamage -=1;
                RALVENIXGameConstants.VibrateDevice(50);
                GameManager.gameManager.CalculateStarOnDamage();
                GameConstants.signaldemage+=1;

                GameManager.gameManager.notificationTime = 1;
                UIManager.ui.ShowNotificationPanel("Breaking the signal will cost you a life!", false, CharacterFaceType.Happy);
                UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;

				UIManager.ui.UpdateDamage();

				if (GameManager.gameManager.currentDamage <= 0f && !GameConstants.isReviveOn) 
				{
					GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
				}
			}

		}
	}
	
}
