/*
 * Sets the canvas scaler's width/height match value once at wake, choosing it by device type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;

	public float matchValueNormal;
	public bool matchWidth = true;
	
	[Header ("iOS 18:9")]
	public float matchValueIPhoneX = 0.5f;
	
	[Header ("Android 18:9")]
	public float matchValueAndroid = 0.5f;
	public bool applySafeArea = true;

	Rect lastSafeArea = new Rect (0, 0, 0, 0);

	void Awake ()
	{
		// When matchWidth is false, the CanvasScaler keeps whatever value it already had.
		if (matchWidth) {
			if (RALVENIXGameConstants.isPhoneX) {
				GetComponent<CanvasScaler> ().matchWidthOrHeight = matchValueAndroid;
			} else {
				GetComponent<CanvasScaler> ().matchWidthOrHeight = matchValueNormal;
			}
		}
	}

	void ApplySafeArea (Rect area)
	{
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;
		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;
		lastSafeArea = area;
	}
}
