/*
 * Star trigger on a child object: its parent is destroyed after the free-drive lifetime, and a car
 * touching it credits a star and a coin reward before removing the parent.
 */
using UnityEngine;

public class StarPickup : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (transform.parent.gameObject , RALVENIXGameConstants.FreeDrive_Destruct_Time);



	}




	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Car") {
			if (GameManager.gameManager != null)
				GameManager.gameManager.starCollectedInFreeDrive ++;
			print (col.gameObject.name);
			GameConstants.collectedStars ++;
			RALVENIXGameConstants.starsCollected ++;
			// The reward is read from Random_freedrive_coin_value at pickup time, then added to
			// the free-drive, balance and earned totals.
			RALVENIXGameConstants.FreeDrive_Coin_Collection =  RALVENIXGameConstants.Random_freedrive_coin_value;
			FreeDriveCoin.instance.PlayCoinAnimation ();
			RALVENIXGameConstants.FreeDriveCoinsCollected += RALVENIXGameConstants.FreeDrive_Coin_Collection;
			ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.FreeDrive_Coin_Collection);
			RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.FreeDrive_Coin_Collection ;
			gameObject.transform.parent.GetComponent <StarObj>().DestroyThisStar();

			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

}
