using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// This MonoBehaviour will adjust the system Event Drag Threshold to make it suitable for VR on high-DPI mobile
/// devices. It ensures that regardless of the device used for the VR applicaiton, there is consistent ease with
/// activating UI elements when using a gaze + dwell mechanism.
/// </summary>
public class DragThresholdUtil : MonoBehaviour
{
	void Start()
	{
		//On Start, we analyze the screen DPI to get a scaled factor between the current device and the "ideal" (160) DPI.
		//This allows us to more consistently determine too small of drag movement input to be considered a drag (i.e. there needs to be enough movement on higher DPI devices
		//to ensure a press event should be downgraded into a drag). We will then reset the pixelDragThreshold to determine how large the drag bounds should be before considering
		//input to be a drag.
		int defaultDragThreshold = EventSystem.current.pixelDragThreshold;
		// With a default threshold of 10 on a 480 dpi screen this gives 30. Mathf.Max keeps the
		// threshold from dropping below the default on screens under 160 dpi, or when Screen.dpi
		// reports 0.
		EventSystem.current.pixelDragThreshold = Mathf.Max(defaultDragThreshold, (int)(defaultDragThreshold * Screen.dpi / 160f));
	}
}
