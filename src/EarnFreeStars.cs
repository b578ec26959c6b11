/*
 * Backs the offers screen. Escape closes the "Offers" scene, ShowAd counts watched ads, and
 * ShowThankYou shows the stars earned. The ad count lives in PlayerPrefs, so it survives restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using Prime31;

using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class EarnFreeStars : MonoBehaviour {
    public GameObject congratsPopUp;
    public Text starsText;

    /// <summary>
    /// Every write saves PlayerPrefs at once, so numOfAdsWatched++ reads the stored value, adds one
    /// and saves it; for example, 4 becomes 5.
    /// </summary>
    public int numOfAdsWatched
    {
        get
        {
            return PlayerPrefs.GetInt("numOfAdsWatched", 0);
        }

        set
        {
            PlayerPrefs.SetInt("numOfAdsWatched", value);
            PlayerPrefs.Save();
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Closing waits 0.5 s before unloading the additive "Offers" scene; a second press
            // restarts the wait rather than unloading twice.
            CancelInvoke("CloseOffers");
            Invoke("CloseOffers", 0.5f);
        }
    }

    public void CloseOffers()
    {
        SceneManager.UnloadSceneAsync("Offers");
    }

    /// <summary>
    /// Always shows the no-connection alert, whatever the network state.
    /// </summary>
    public void ShowOffers()
    {
         string[] buttons = { "OK" };
        EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
    }

    public void CloseThankYouPopUp()
    {
        congratsPopUp.SetActive(false);
    }

    public void ShowThankYou(int stars)
    {
        congratsPopUp.SetActive(true);
        // For example, stars 5 gives "You have earned 5 stars!".
        starsText.text = "You have earned " + stars + " stars!";
    }

    public void ShowAd()
    {
        // In the Windows editor, 3 stars are added directly and the UI is refreshed; the online
        // branch below still runs afterwards.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            GameConstants.collectedStars += 3;

            if (UIManager.ui != null)
            {
                UIManager.ui.UpdateStars();
            }
        }

        // The watch is counted only when online; offline shows the no-connection alert and leaves
        // the count unchanged.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            numOfAdsWatched++;
            parameters.Add("Property", numOfAdsWatched.ToString());
         }
        else
        {
            string[] buttons = { "OK" };
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

}
