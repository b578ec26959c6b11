/*
 * At Start, hides this rate-us button and any StarsRequired object when the dynamic rate-us flag
 * is off or the saved rated value is 1.
 */
using UnityEngine;

public class RateUsButton : MonoBehaviour {


    public void Start()
    {
        if(!GameConstants.dynamic_rateus)
        {
            if(FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }
            print("here");
            gameObject.SetActive(false);
        }

        // A missing rated key reads as 0, so the button stays visible.
        if(PlayerPrefs.GetInt("rated") == 1)
        {
            if (FindObjectOfType<StarsRequired>() != null)
            {
                FindObjectOfType<StarsRequired>().gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        
    }
}
