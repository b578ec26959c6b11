/*
 * Stop or yield sign zone that rewards the player for slowing down inside it. OnTriggerEnter
 * records the car as the grandparent VehicleControl of the "Car" collider (not when
 * GameConstants.ComboPurchased is set), OnTriggerStay checks its speed each physics step, and
 * OnTriggerExit clears the car and flags. Slowing enough hides myChild, and the first time pays
 * RoadSignsCoinsReward and deactivates this sign's parent object. Objects with isStopper set
 * ignore all three callbacks.
 */
using UnityEngine;

public class StopSign : MonoBehaviour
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

    public bool collidedWithWrongSide;

	bool rewarded;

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

        if (myChild != null)
        {
            // Re-parents myChild to this sign's parent, making it a sibling, so SetActive calls on
            // this object alone do not carry to it.
            myChild.parent = transform.parent;
        }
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

        if (col.gameObject.tag == "Car" && !isStopper)
        {
            playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car" && !isStopper && playerCar != null)
        {
            if(isYieldStopSign == true)
            {
				// Yield signs accept any speed up to 20; full stop signs below need a speed of at
				// most 1.
				if(playerCar.speed <= 20f)
                {
                    carStopped = true;
                    if (myChild != null)
                        myChild.gameObject.SetActive(false);

					// Both flags are set together, so the reward fires once; exit clears
					// collidedWithWrongSide but not rewarded, so this instance pays at most once.
					if (!rewarded && !collidedWithWrongSide)
					{
						rewarded = true;
                        collidedWithWrongSide = true;
						ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.RoadSignsCoinsReward);
						GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
                        // Deactivating the parent takes down the sign group, including this
                        // trigger, right after the reward.
                        transform.parent.gameObject.SetActive(false);
						UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Yield sign followed!");
					}
                }
            }
            else
            {
                if (playerCar.speed <= 1)
                {
                    carStopped = true;

                    if (myChild != null)
                        myChild.gameObject.SetActive(false);

                    if (!rewarded && !collidedWithWrongSide) 
                    {
                        transform.parent.gameObject.SetActive(false);
                        collidedWithWrongSide = true;
                        rewarded = true;
						ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.RoadSignsCoinsReward);
						UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Stop sign followed!");
						GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car" && !isStopper)
        {
            collidedWithWrongSide = false;
            print("Car Stopped " + col.gameObject.name);
            playerCar = null;
			carStopped = false;
            if (myChild != null)
            {
                myChild.gameObject.SetActive(true);
                // Resets the StopSign on myChild too, so myChild must carry one or GetComponent
                // yields null here.
                myChild.gameObject.GetComponent<StopSign>().carStopped = false;
            }
        }
    }
}
