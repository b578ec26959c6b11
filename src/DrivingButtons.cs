/*
 * Marks an on-screen driving button as held through isDown and isUp, which set isPressed. For
 * accelerator or brake buttons, when the "First Time" pref is 1, Start stops the blinking
 * animation and makes the image white. Otherwise the brake starts hidden until
 * CustomPlayerController shows it on a trigger, and the first press stops the animation instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class DrivingButtons : MonoBehaviour {
    public bool isPressed, isAcce,isBrake;

    private bool blinked;

    private Animator myAnimator;
    private Image myImage;

	// Use this for initialization
	void Start () {
		if (isAcce || isBrake) {
            myAnimator = GetComponent<Animator>();
            myImage = GetComponent<Image>();

            if (Prime31.P31Prefs.GetInt("First Time") == 1)
            {
                if(myAnimator != null)
                {
                    myAnimator.enabled = false;
                }

                myImage.color = Color.white;
            }

            else if (isBrake) {
                gameObject.SetActive(false);
            }
        }
	}

    public void isDown ()
    {
        isPressed = true;  
        blinked = true;
        if (Prime31.P31Prefs.GetInt("First Time") == 1)
        {
            return;
        }
        if (myAnimator != null)
        {
            myAnimator.enabled = false;
        }
        if (myImage != null)
        {
            myImage.color = new Vector4(1f, 1f, 1f, 1f);
        }
    }

    public void isUp(){
        isPressed = false;
    }

}
