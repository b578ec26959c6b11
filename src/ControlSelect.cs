/*
 * Lets the player pick left-hand or right-hand drive, stored under the "drive" pref as 1 or 2,
 * with 2 used when the pref is unset. The button for the current choice is made non-interactable,
 * so only the other option can be pressed. Each select method swaps the two buttons, tells
 * GameManager and refreshes the UI. OnContinue restores time scale 1 and hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class ControlSelect : MonoBehaviour
{
    public Button LHC;
    public Button RHC;

    // Use this for initialization
    void Start ()
    {
        if (PlayerPrefs.GetInt("drive", 2) == 1)
        {
            LHC.interactable = false;
        }
        else
        {
            RHC.interactable = false;
        }

        GameManager.gameManager.gameObject.GetComponent<AudioSource>().enabled = true;
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void SelectLHC()
    {
        LHC.interactable = false;
        RHC.interactable = true;
        

        PlayerPrefs.SetInt("drive", 1);
        PlayerPrefs.Save();

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = AllDrives.LEFT_HAND;
            UIManager.ui.UpdateDrive();
            print(PlayerPrefs.GetInt("drive"));
        }

    }

    public void SelectRHC()
    {
        RHC.interactable = false;
        LHC.interactable = true;

        if (GameManager.gameManager != null)
        {
            GameManager.gameManager.currentDrive = AllDrives.RIGHT_HAND;
            UIManager.ui.UpdateDrive();

            // Unlike SelectLHC, this method saves the choice only when a GameManager exists.
            PlayerPrefs.SetInt("drive", 2);
            PlayerPrefs.Save();
            print(PlayerPrefs.GetInt("drive"));
        }
    }

    public void OnContinue()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

}
