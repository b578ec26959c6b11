/*
 * Deactivates its object at start when a GameManager exists, the mode is Chapter1 and the current
 * level number is in ITSOFF_LEVELS.
 */
using UnityEngine;
using System.Collections.Generic;

public class ITSEnabler : MonoBehaviour
{
	/// <summary>
	/// Only membership matters, since Contains ignores order.
	/// </summary>
	public static List<int> ITSOFF_LEVELS = new List<int>() {1, 4, 3, 5, 7, 11, 20, 34, 36, 79 };


	void Awake()
	{}

	// Use this for initialization
	void Start ()
	{
		DisableITS ();
	}

	void DisableITS ()
	{
		if (GameManager.gameManager) 
		{
			print ( "LevelNumber " + RALVENIXGameConstants.currentLevelNumber );

			if ( RALVENIXGameConstants.gameMode == GameMode.Chapter1 && ITSOFF_LEVELS.Contains ( RALVENIXGameConstants.currentLevelNumber ) ) 
			{
				print ("itsoff" + RALVENIXGameConstants.currentLevelNumber);
				gameObject.SetActive(false);
			}	
		}	
	}
}
