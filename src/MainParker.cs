/*
 * Decides when the player's car counts as parked in this spot and reports it through
 * GameManager.Parked. fullParked compares the public checks count with 4, or with 1 for a
 * checkpoint, combines it with the noVelo flag and an optional direction test, and starts itself
 * again every 0.1 s while the condition holds. SingleColliderPark tests direction and speed
 * directly. Update finds the car, turns a checkpoint marker toward the camera, and fetches the
 * rear camera button from UIManager when one was expected.
 */
using UnityEngine;
using System.Collections;

public class MainParker : MonoBehaviour
{
    private int checkpoints;
    /// <summary>
    /// fullParked compares this with 4 for a normal spot and with 1 for a checkpoint.
    /// </summary>
    public int checks;
    public int cargoChecks=0;
	/// <summary>
	/// Must be true for a report on the checks == 4 paths; those paths clear it after reporting, so
	/// the 0.1 s repeats do not report again.
	/// </summary>
	public bool noVelo;
	public int myParkingNumber;
	public string notificationText;
	/// <summary>
	/// Direction rules, tested in this order: CheckDirection needs the car's forward to point along
	/// the spot's -right, checkDirection2 adds no direction test, and checkDirection3 needs a car
	/// heading between 100 and 280 degrees.
	/// </summary>
	public bool CheckDirection=false;
	public bool checkDirection2=false;
	public  bool checkDirection3=false;
	public int notificationTimer=5;
	public int minAngle;
	public int maxAngle;
	public GameObject cameraBtn;
	public bool _checkpoint= false;
	public bool isEndSpot=false;
	public bool showReversePointer =false; 
	public GameObject tickMark;
	public GameObject reversePoint;
	public GameObject refrence_for_compass;
	GameManager gm;
	public GameObject myCheckPoint;
	
	/// <summary>
	/// Set in Awake when cameraBtn is assigned in the scene; Update then takes the button from
	/// UIManager whenever the reference is null.
	/// </summary>
	public bool hadBlinkAnimation=false;
	
	/// <summary>
	/// Keeps NormalCam to at most one call per spot.
	/// </summary>
	bool changedCam=false;

	private Transform target;

	void Start()
	{
		// Every reporting path uses gm, so the scene needs an object named Game Manager.
		if (GameObject.Find ("Game Manager")) {
						this.gm = GameObject.Find ("Game Manager").GetComponent<GameManager> ();
				} else {
			Debug.LogError("Main Parker cannot find the Game Manager.");	
		}
    }

	void ShowRevMark()
	{
		if (showReversePointer && reversePoint!=null)
		{
		}
	}
	void Awake()
	{
		if(cameraBtn!=null)
		{
			hadBlinkAnimation=true;
		}
		// With a plain name, Transform.Find searches direct children only.
		if(transform.Find("CheckPoint")!=null)
		{
			myCheckPoint =transform.Find("CheckPoint").gameObject;
		}
		// A checkpoint's own Animator is disabled here.
		if(_checkpoint && myCheckPoint!=null && myCheckPoint.GetComponent<Animator>()!=null)
		{
			myCheckPoint.GetComponent<Animator>().enabled = false;
		}

	
   }



	
	// fullParked is a coroutine (a piece of code that can spread
	// on multiple frames and yield till the given task completes).

	public IEnumerator fullParked()
	{
		// Stays 0 without a car rigidbody, and 0 fails the checkDirection3 range.
		float carHeading = 0;

		if (GameManager.gameManager.myCarRigidbody != null) 
		{
			carHeading = GameManager.gameManager.myCarRigidbody.gameObject.transform.eulerAngles.y;
		}

		if (CheckDirection) 
		{
			RALVENIXGameConstants.Log("car park dot " + Vector3.Dot(-transform.right, VehicleCharacterSettings.instance.transform.forward));
			// A positive dot means the car faces the spot's -X side: forward along -right gives 1,
			// along +right gives -1.
			if(Vector3.Dot(-transform.right, VehicleCharacterSettings.instance.transform.forward)>0)
			{
				if (checks == 4) 
				{
					if (noVelo) 
					{
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText, false);
                        UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;

						noVelo = false;
					}
					yield return new WaitForSeconds(0.1f);
					// Starts a new fullParked rather than looping, so polling goes on every 0.1 s
					// while checks and direction still match; with noVelo cleared, those later
					// runs do not report.
					StartCoroutine(fullParked());
				}
			}
			else
			{
				if (checks == 4) 
				{
					if (noVelo) 
					{
						gm.notificationTime = notificationTimer;
						// This warning branch does not start another run, so each outside call
						// shows it once.
						UIManager.ui.ShowNotificationPanel("Hey! You need to park in reverse only!", true, CharacterFaceType.Happy);
					}
				}
			}
		} 
		else if (checkDirection2) 
		{
			if (checks == 4) 
			{
				if (noVelo) 
				{
					gm.notificationTime = notificationTimer;
					gm.Parked (myParkingNumber, notificationText, false);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;

					noVelo = false;
				}
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(fullParked());
			}
		}
		else if ( checkDirection3 ) 
		{
			// eulerAngles.y lies in 0..360; for example 180, facing world -Z, passes, while 90 or
			// 300 fails.
			if (carHeading > 100 && carHeading < 280) 
			{
				if (checks == 4) 
				{
					if (noVelo) 
					{
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText, false);
                        UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						
						noVelo = false;
					}
					yield return new WaitForSeconds(0.1f);
					StartCoroutine(fullParked());
				}
			}
			else
			{
				if (checks == 4) 
				{
					if (noVelo) 
					{
						gm.notificationTime = notificationTimer;
						UIManager.ui.ShowNotificationPanel("Hey! You need to park in reverse only!", true, CharacterFaceType.Happy);
					}
				}
			}
		}
		else if (checks == 4 && !_checkpoint) 
		{
			if (noVelo) 
			{
				gm.notificationTime= notificationTimer;
				gm.Parked (myParkingNumber, notificationText, false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;

				// Forces the normal camera once, then starts the button's animation and sends
				// StartIenumeratoe to it by name.
				if(cameraBtn!=null)
				{
					print("forced back cam from here");
					if(!changedCam)
					{
						CarCameras.instance.NormalCam();
						changedCam=true;
					}
					cameraBtn.GetComponent<Animator>().enabled =true;
					cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
					cameraBtn.SendMessage("StartIenumeratoe");
					
				}

			
				noVelo = false;
			}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(fullParked());
		} 
		else if (_checkpoint && checks == 1)
		{
			// A checkpoint needs one check. An end spot reports only below 0.4 speed and keeps
			// polling; an intermediate checkpoint shows its tick mark, reports at once and stops.
			if(isEndSpot)
			{
				if(gm.myCarRigidbody.velocity.magnitude< 0.4f )
				{
					RALVENIXGameConstants.Log("touch down");
					gm.notificationTime= notificationTimer;
					// Passes true, as both checkpoint paths do, where the other paths pass false.
					gm.Parked (myParkingNumber, notificationText, true);
				}
				yield return new WaitForSeconds(0.1f);
				StartCoroutine(fullParked());
			}
			else if(!isEndSpot)
			{
				if(tickMark!=null)
				{
					tickMark.SetActive(true);
					tickMark.SendMessage("showTickMark");
				}
				
				if(cameraBtn!=null)
				{
					print("forced back cam from here");
					if(!changedCam)
					{
						CarCameras.instance.NormalCam();
						changedCam=true;
					}
					cameraBtn.GetComponent<Animator>().Play("pingpong2");
					cameraBtn.SendMessage("StartIenumeratoe");

				}
					
				gm.notificationTime = notificationTimer;
				gm.Parked (myParkingNumber, notificationText, true);
				yield return null;
			}
		}
		
	}

    /// <summary>
    /// Uses the same direction flags as fullParked, without a checks count or repeats. The
    /// direction branches need speed below 0.4 to report. With neither flag set, it only forces the
    /// normal camera and animates cameraBtn.
    /// </summary>
    public void SingleColliderPark()
    {
        if (CheckDirection) 
		{
			if (Vector3.Dot(-transform.right, VehicleCharacterSettings.instance.transform.forward)>0) 
			{
				if (gm.myCarRigidbody.velocity.magnitude < 0.4f) 
				{
					gm.notificationTime = notificationTimer;
					gm.Parked (myParkingNumber, notificationText, false);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;

					noVelo = false;
				}
			}
			else
			{
                UIManager.ui.ShowNotificationPanel("Hey! You need to park in reverse only.", true, CharacterFaceType.Happy);
			}
		} 
		else if (checkDirection2) 
		{
			
			if(gm.myCarRigidbody.velocity.magnitude< 0.4f )
			{
				RALVENIXGameConstants.Log("touch down");					
				gm.notificationTime= notificationTimer;
				gm.Parked (myParkingNumber, notificationText, false);
			}
		}
		else if(cameraBtn!=null)
		{
			print("forced back cam from here");
			if(!changedCam)
			{
				Camera.main.GetComponent<CarCameras>().NormalCam();
				changedCam=true;
			}
			cameraBtn.GetComponent<Animator>().enabled =true;
			cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
			cameraBtn.SendMessage("StartIenumeratoe");
			
		}
    }
		
	/// <summary>
	/// Stops Animator playback on cameraBtn five seconds after it starts.
	/// </summary>
	IEnumerator stopanim()
	{
		yield return new WaitForSeconds(5);	
		cameraBtn.GetComponent<Animator>().StopPlayback();
	}
	
    /// <summary>
    /// Sets the lose state only if the level has not already ended.
    /// </summary>
    public void AIwin()
    {
		if (!GameManager.levelEnd) 
		{
	        gm.currentGameState = AllGameStates.GAMELOSE;
		}
    }

	void Update()
	{
		// Searches the scene every frame until a VehicleControl exists, then keeps its transform.
		if (target == null && FindObjectOfType<VehicleControl>()) 
		{
			target = FindObjectOfType<VehicleControl> ().transform;	
		}
		if (target == null) 
		{
			return;	
		}

		if (_checkpoint)
		{
			// Flattening the camera position to this object's height keeps the turn to yaw only.
			Vector3 position = Camera.main.transform.position;
			position.y =  transform.position.y; // remove the y axis value
			
			Quaternion rotation = Quaternion.LookRotation(position - transform.position); // if you need the rotation			
			if (myCheckPoint)
			{
				// At normal frame rates 500 * deltaTime is above 1, and Slerp clamps t to 1, so
				// the marker snaps to the target rotation.
				myCheckPoint.transform.rotation =  Quaternion.Slerp(transform.rotation, rotation, 500 * Time.deltaTime);
			}
		}

		if (hadBlinkAnimation && cameraBtn == null) 
		{
			if (UIManager.ui != null) 
			{
				cameraBtn = UIManager.ui.RearCamButton.gameObject;
			}
		}

	}
    #region method
    
	public void checkCargoCount()
	{
	}
    #endregion
}
