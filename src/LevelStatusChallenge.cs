/*
 * Shows a challenge-level button's state: Unlock makes it interactable and animated, swapping the
 * animation for a check mark when ScoreManager's check status for the level is 1; Lock hides the
 * number and check and disables the button and animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStatusChallenge : MonoBehaviour
{
    int checkStatus;

    public GameObject LockImg , LevelNo , LevelCheck;

    public int CurrentLevelNumber;

    void Start()
    {
        // The check status is read once in Start, so Unlock uses the value from that moment.
        checkStatus = ScoreManager.GetCheckStatusFor(CurrentLevelNumber);
    }
    void Update()
    {

    }
    void Unlock()
    {
        GetComponent<Button>().interactable = true;
        LockImg.gameObject.SetActive(false);
        LevelNo.gameObject.SetActive(true);
        GetComponent<Animator>().enabled = true;

        if(checkStatus == 1)
        {
            LevelCheck.gameObject.SetActive(true);
            GetComponent<Animator>().enabled = false;
        }
        else
        {
            LevelCheck.gameObject.SetActive(false);
        }
    }

    void Lock()
    {
        LevelCheck.gameObject.SetActive(false);
        LockImg.gameObject.SetActive(true);
        LevelNo.gameObject.SetActive(false);
        GetComponent<Button>().interactable = false;
        GetComponent<Animator>().enabled = false;
    }


}
