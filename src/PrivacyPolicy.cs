/*
 * Logs a tap event, then opens the privacy policy page externally.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicy : MonoBehaviour
{

	public void privacyPolicy ()
	{
		GAHelper.LogEvent ("Privacy Policy", "Tapped");
		Application.OpenURL ("http://www.parkinggames.example/corporate/privacy-policy-mobile.asp");
	}
}
