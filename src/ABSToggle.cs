/*
 * Keeps a UI toggle in step with the global ABS flag and logs two analytics events whenever the
 * user changes it. OnEnable copies the flag into the toggle before it subscribes, so that copy
 * logs nothing. OnDisable removes every listener, so enabling the object again does not stack
 * duplicate handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABSToggle : MonoBehaviour 
{
	private Toggle absToggle;
    /// <summary>
    /// To find the GA event male screen wise
    /// </summary>
    public string Screenname=string.Empty;
	void Awake()
	{
		absToggle = GetComponent<Toggle>();
	}

	void OnEnable()
	{
		if (absToggle) 
		{
			absToggle.isOn = RALVENIXGameConstants.ABSOn;	
			absToggle.onValueChanged.AddListener( (a)=>{ ToggleABS();});
		}


	}

	void OnDisable()
	{
		if (absToggle) 
		{
			absToggle.onValueChanged.RemoveAllListeners();
		}
	}

	public void ToggleABS()
	{		
		RALVENIXGameConstants.ABSOn = absToggle.isOn;

		if (RALVENIXGameConstants.ABSOn) 
		{
            GAHelper.LogEvent("screen_button_tap", "abs_on", Screenname, 1);
            GAHelper.LogEvent("controls", "abs", "on", 1);
		} 
		else 
		{
            GAHelper.LogEvent("screen_button_tap", "abs_off", Screenname, 1);
            GAHelper.LogEvent("controls", "abs", "off", 1);
		}


	}
}
