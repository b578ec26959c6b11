/*
 * Shows the rate button when the dynamic_rateus flag is set and the device is online; being
 * offline clears the flag for later checks, and the purchase button appears instead.
 */
using UnityEngine;

public class DynamicRateUs : MonoBehaviour {
    public GameObject puchaseButton;
	public GameObject rateUsButton;
	// Use this for initialization
	void Start () {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameConstants.dynamic_rateus = false;
        }
        if (GameConstants.dynamic_rateus)
        {
			rateUsButton.SetActive(true);
        }
        else
        {
			puchaseButton.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
