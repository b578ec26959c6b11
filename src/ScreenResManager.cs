/*
 * Keeps one persistent instance that sets the screen resolution to a fraction of the stored native
 * size. The low or default fraction is chosen by useLowRes, and RevertResolution restores full
 * size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenResManager : MonoBehaviour
{

	public static ScreenResManager instance;
	public bool useLowRes = true;
	public float lowResPercent = 0.6f;
	public float defaultResPercent = 0.75f;

	void Awake ()
	{
		// The first instance survives scene loads; later copies destroy themselves.
		if (!instance) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	void Start ()
	{
		ChangeResolution ();
	}

	public void ChangeResolution ()
	{
		if (useLowRes) {
			print ("Use low res");
			StartCoroutine (UpdateResolution (lowResPercent));
		} else {
			StartCoroutine (UpdateResolution (defaultResPercent));
		}
	}

	IEnumerator UpdateResolution (float resPercent)
	{
		// The cast truncates: 1920x1080 at 0.6 gives 1152x648, and 1080 at 0.75 gives exactly 810.
		int w = (int)(RALVENIXGameConstants.ScreenRes.x * resPercent);
		int h = (int)(RALVENIXGameConstants.ScreenRes.y * resPercent);
		Screen.SetResolution (w, h, true);
		yield return new WaitForEndOfFrame ();
	}

	public void RevertResolution ()
	{
		StartCoroutine (UpdateResolution (1f));
	}
}
