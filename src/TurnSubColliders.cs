/*
 * One side collider of a crossroads, working with a parent BlinkerReward. While the parent is
 * inactive, a car entering marks this side as its entry; once it is active, the side the car next
 * enters is compared with the recorded entry side and the car's blinkers. A left blinker after
 * entering from rightSide, or a right blinker after entering from leftSide, earns
 * BlinkersCoinsReward; no blinker after entering from straightSide passes silently; anything else
 * costs BlinkersCoinsPenalty outside free mode.
 */
using UnityEngine;

public class TurnSubColliders : MonoBehaviour
{
    private BlinkerReward rewardCol;
    public TurnSubColliders leftSide;
    public TurnSubColliders rightSide;
    public TurnSubColliders straightSide;


    public bool enterFromThisSide;
    string reason="Use correct blinkers at cross roads!";
    string reason2="Blinkers used correctly!";

    void Start()
    {
        rewardCol = transform.parent.GetComponent<BlinkerReward>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (rewardCol.isActive == false && rewardCol != null)
            {
                // This class never clears enterFromThisSide, so an earlier entry still counts on
                // later passes.
                enterFromThisSide = true;
            }
            else
            {
				// The checks run in order, so with both blinkers on, the left-turn case is tested
				// first.
				if (rewardCol.myCar.isLeftBlinkerOn && rightSide.enterFromThisSide)
                {
                    print ("Correct left");
					ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.BlinkersCoinsReward);
					UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
					GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
                }
				else if (rewardCol.myCar.isRightBlinkerOn && leftSide.enterFromThisSide)
                {
                    print ("Correct right");
						ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.BlinkersCoinsReward);
						UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
						GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
                }
				else if (rewardCol.myCar.isLeftBlinkerOn == false && rewardCol.myCar.isRightBlinkerOn == false && straightSide.enterFromThisSide)
                {
                }
                else
                {
					if (!GameManager.gameManager.isFreeMode)
					{
						print ("wrong indicator damn");
						ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.BlinkersCoinsPenalty);
						GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.BlinkersCoinsPenalty;
                        UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.BlinkersCoinsPenalty , reason);
					}
                }
            }
        }
    }
}
