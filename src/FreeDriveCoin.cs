/*
 * Shows a "+N COINS" text and fires an animation trigger; the first instance to start becomes the
 * static instance, and each instance hides its text at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDriveCoin : MonoBehaviour {

    public Animator myAnimator;
    public Text myText;

    public static FreeDriveCoin instance;


    void OnEnable()
    {
        
    }

    // Use this for initialization
    void Start () {

        if (instance == null)
        {
            instance = this;
        }
        myText.enabled = false;

    }

    public void PlayCoinAnimation ()
    {
        // For example, a collection value of 10 gives "+10 COINS".
        myText.text = string.Format("+{0} COINS", RALVENIXGameConstants.FreeDrive_Coin_Collection);
        myAnimator.SetTrigger("FreeDriveCoinTake");
    }
}
