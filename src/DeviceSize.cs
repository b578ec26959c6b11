/*
 * Records the main camera's aspect ratio once on Awake in a static field, and offers a static
 * phone test based on the physical screen diagonal.
 */
using UnityEngine;
using System;

public class DeviceSize : MonoBehaviour {
	public enum ScreenAspect
	{
		ASPECT_3_2 = 0,	
		ASPECT_4_3 = 1,	
		ASPECT_5_3 = 2,	
		ASPECT_16_9 = 3,	
		ASPECT_16_10 = 4,
		ASPECT_80_47 = 5,
		ASPECT_128_69 = 6,
		ASPECT_128_75 = 7,	
		ASPECT_427_240 = 8,
	}
	
	private static float screenWidth;
	private static float screenHeight;
	public static double devSize;
	public static ScreenAspect m_curAspectRatio;
	
	private static bool isAspectRatio(int W, int H)
	{
		float ratio = Camera.main.aspect;
		
		// Compares W/H with the camera aspect within 0.02. For a 1.78 aspect, 16:9 gives |16 -
		// 16.02| / 9 ≈ 0.002, which matches.
		if( System.Math.Abs((W - ratio * H)/H) <= 0.02f )
			return true;
		
		return false;
	}
	
	void detectAspectRatio()
	{
		// Every check runs and later matches overwrite earlier ones. A 1.78 aspect matches both
		// 16:9 and 427:240, so it ends as ASPECT_427_240. If nothing matches, the field keeps its
		// previous value, which starts as ASPECT_3_2.
		if(isAspectRatio(3, 2))
			m_curAspectRatio = ScreenAspect.ASPECT_3_2;

		if(isAspectRatio(4, 3))
			m_curAspectRatio = ScreenAspect.ASPECT_4_3;
		
		if(isAspectRatio(5, 3))
			m_curAspectRatio = ScreenAspect.ASPECT_5_3;

		if(isAspectRatio(16, 9))
			m_curAspectRatio = ScreenAspect.ASPECT_16_9;

		if(isAspectRatio(16, 10))
			m_curAspectRatio = ScreenAspect.ASPECT_16_10;

		if(isAspectRatio(80, 47))
			m_curAspectRatio = ScreenAspect.ASPECT_80_47;

		if(isAspectRatio(128, 69))
			m_curAspectRatio = ScreenAspect.ASPECT_128_69;
		
		if(isAspectRatio(128, 75))
			m_curAspectRatio = ScreenAspect.ASPECT_128_75;

		if(isAspectRatio(427, 240))
			m_curAspectRatio = ScreenAspect.ASPECT_427_240;
	}
	
	public static bool isPhone() {
		screenWidth = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
		screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
		// Pixels divided by DPI give inches, so devSize is the diagonal in inches; above 6.5
		// counts as not a phone.
		devSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
		if (devSize > 6.5) 
		{
			return false;
		}
		return true;
	}
	void Awake () {
		DontDestroyOnLoad(gameObject);
		detectAspectRatio();
	}
	void Start () {		
		Debug.Log("Aspect Ratio: " + m_curAspectRatio);
	}
	
	
}
