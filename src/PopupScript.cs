using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The no-internet popup. It lives in the first scene, Intro, and survives scene loads; anything
/// raises EventManager.NoInternetEvent with (true, message) to show it and (false, ...) to hide it.
/// </summary>
public class PopupScript : MonoBehaviour
{
    public static PopupScript instance;

    public GameObject noInternetPopup;
    public Text messageText;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        EventManager.NoInternetEvent.AddListener(NoInternetPopup);
    }

    void OnDisable()
    {
        EventManager.NoInternetEvent.RemoveListener(NoInternetPopup);
    }

    void NoInternetPopup(bool show, string message)
    {
        messageText.text = message;
        noInternetPopup.SetActive(show);
    }

    // The popup's OK and close buttons.
    public void HidePopup()
    {
        noInternetPopup.SetActive(false);
    }
}
