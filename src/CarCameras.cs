/*
 * Third-person chase camera for the player's vehicle, attached to the main camera. Start loads
 * per-vehicle-type offsets into carTypeData and finds the target. Each Update, unless a fixed view
 * (camPosition 1, 2 or 3) is active, the camera snaps to the target and then eases its yaw,
 * distance, height and look point toward the car-type values. LateUpdate runs afterwards and
 * adjusts the field of view by speed. The view buttons (NormalCam, BackCam, CharacterCam,
 * CamReady) change yawAngle and the shared GameConstants.camPosition, then fire
 * Cars.instance.OnCamPosSet so that Cars.ChangeCamera either parents the camera to a fixed point
 * or hands it back to this follow logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	public enum CameraPoses
	{
		back,
		reverse,
		front,
		near
	}

	public enum Cameras
	{
		SmoothLookAt,
		MouseOrbit,
		FixedTo,
		Map,
		Temp,
		Interior,
		Near,
		Interior2
	}

	/// <summary>
	/// Per-vehicle-type offsets and FOV read by Update; LoadCarTypeData falls back to Init
	/// defaults, so once loaded this is not null.
	/// </summary>
	private CarTypeData carTypeData;

	public Cameras mycamera;

	private Transform target;

	public float distance;

	public float height;

	/// <summary>
	/// Degrees added to the target's heading: 0 places the camera behind the car, 180 in front of
	/// it looking back (the reverse view).
	/// </summary>
	public float yawAngle;

	/// <summary>
	/// Used as a vertical offset rather than an angle: Update adds it to the camera height to get
	/// the look point's y, in world units.
	/// </summary>
	public float pitchAngle;

	/// <summary>
	/// Also drives the pitch easing. Start sets it to 1.5, and LateUpdate raises it to 5 once speed
	/// reaches 25.
	/// </summary>
	public float rotationDamping;

	public float distanceDamping = 0.75f;

	public float heightDamping;

	[HideInInspector]
	public bool dampFixedCamera;

	[HideInInspector]
	public bool mouseOrbitFixedCamera;

	[HideInInspector]
	public bool driverView;

	[HideInInspector]
	public float distanceMin = 4f;

	[HideInInspector]
	public float distanceMax = 30f;

	/// <summary>
	/// Smoothed values carried between frames; each frame moves them a fraction of the way (damping
	/// times deltaTime) toward the wanted values.
	/// </summary>
	private float currentYawRotationAngle;

	private float wantedYawRotationAngle;

	private float currentHeight;

	private float wantedHeight;

	/// <summary>
	/// Seeded from the camera's local euler angles in Start, except in time-trial and multi-parking
	/// levels.
	/// </summary>
	[HideInInspector]
	public float x;

	[HideInInspector]
	public float y;

	/// <summary>
	/// Starts at 0, so on the first frames the camera begins at the target and slides out to
	/// distance.
	/// </summary>
	private float currentDistance;

	private float currentPitchAngle;

	private Vector3 deltaMovement;

	private Vector3 oldVelocity;

	private Vector3 deltaVelocity;

	private Vector3 velocity;

	private Vector3 accel;

	private float centrifugalAccel;

	private float resetCam;

	private Vector3 newpos;

	private Vector3 oldpos;

	[HideInInspector]
	public Transform myTransform;

	[HideInInspector]
	public Transform mtarget;

	private Quaternion rotation;

	public CameraPoses curPos;

	private RaycastHit hit;

	public float wallDistanceOffset;

	public bool demoCam;

	[HideInInspector]
	public bool isWaiting = true;

	[HideInInspector]
	public bool allowMovement;

	private float startTime;

	private bool cameraReset;

	public bool isInGameCameraPreview;

	private CarData _cardata;

	public static CarCameras instance;

	public float wantedFOV = 50f;

	public bool isDynamicFOV = true;

	public float FOVDamping = 0.1f;

	public float FOVSpeedThreshold = 50f;

	public Vector2 FOVRange = new Vector2(45f, 60f);

	private Camera MainCam;

	/// <summary>
	/// The first VehicleControl found in Start; while it is null, Update does nothing.
	/// </summary>
	public Transform Target;

	public Cars car;

	public bool enableAutocam;

	private bool isBigVehicle;

	private VehicleTypes currentCarType;

	public bool startUpdatingCamera;

	public bool isCharacterCam;

	/// <summary>
	/// True while NormalCam's reverse view is on; the view it replaced is held in
	/// GameConstants.tempCamPosition.
	/// </summary>
	private bool isReverseView;

	/// <summary>
	/// Disabled VehicleControl components are destroyed here, ahead of Start's Target lookup.
	/// </summary>
	private void Awake()
	{
		foreach (VehicleControl vehicleControl in FindObjectsOfType<VehicleControl>())
		{
			if (!vehicleControl.enabled)
			{
				Destroy(vehicleControl);
			}
		}
		instance = this;
	}

	/// <summary>
	/// Runs RefreshVehicle first, then sets the fixed damping values. yawAngle stays at 160 until
	/// CamReady or a view button sets it, because Update only assigns yawAngle for the character
	/// camera.
	/// </summary>
	public void Start()
	{
		RefreshVehicle();
		rotationDamping = 1.5f;
		heightDamping = 2.5f;
		distanceDamping = 0.75f;
		yawAngle = 160f;
		distance = 6f;
		MainCam = Camera.main;
		MainCam.nearClipPlane = 0.1f;
		if (!GameManager.gameManager.isTimetrial && !GameManager.gameManager.multiParkingLevel)
		{
			Vector3 localEulerAngles = transform.localEulerAngles;
			x = localEulerAngles.y;
			y = localEulerAngles.x;
		}
		myTransform = transform;
		car = FindObjectOfType<Cars>();
		Target = FindObjectOfType<VehicleControl>().transform;
		_cardata = Resources.Load<CarData>("Car_Data/Car_Data");
		if (RALVENIXGameConstants.CurrentCar != "TS_911_014" && RALVENIXGameConstants.CurrentCar != "TS_911_016")
		{
			Instantiate(Resources.Load("XRayVision"), transform);
		}
	}

	/// <summary>
	/// Loads CarTypeData/&lt;type&gt; from Resources; if the asset is absent, an initialised
	/// default instance keeps carTypeData usable.
	/// </summary>
	private void LoadCarTypeData(string CarTyp)
	{
		string path = "CarTypeData/" + CarTyp;
		carTypeData = Resources.Load<CarTypeData>(path);
		if (carTypeData == null)
		{
			carTypeData = ScriptableObject.CreateInstance<CarTypeData>();
			carTypeData.Init();
		}
	}

	public void StartCam()
	{
	}

	public void StartFreeCam()
	{
		// CamReady runs two seconds later.
		Invoke("CamReady", 2f);
	}

	/// <summary>
	/// Ends the character camera: restores the view saved in tempCamPosition, turns the camera back
	/// behind the car, and fires OnCamPosSet so that Cars reparents the camera for that view.
	/// </summary>
	public void CamReady()
	{
		RALVENIXGameConstants.Log("CamReady");
		isCharacterCam = false;
		GameConstants.camPosition = GameConstants.tempCamPosition;
		yawAngle = 0f;
		Cars.instance.OnCamPosSet.Invoke();
		if ((RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) && UIManager.ui)
		{
			UIManager.ui.onScreenUIPanel.SetActive(true);
		}
	}

	private void CamReady2()
	{
		yawAngle = 0f;
	}

	/// <summary>
	/// The loop does not break, so the last matching entry wins. With no match, carTypeData and
	/// currentCarType keep their previous values.
	/// </summary>
	public void RefreshVehicle()
	{
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == RALVENIXGameConstants.CurrentCar)
			{
				_DynamicCarProperties sortedDynamicCar = CarDynamicData.carDynamicData.SortedDynamicCars[i];
				LoadCarTypeData(sortedDynamicCar._CarType.ToString());
				currentCarType = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType;
			}
		}
		if (UIManager.ui && UIManager.ui.carTypetext)
		{
			UIManager.ui.carTypetext.text = currentCarType.ToString() + " " + RALVENIXGameConstants.CurrentCar;
		}
	}

	private void Update()
	{
		if (Target == null)
		{
			return;
		}
		// Views 1 and 3, and view 2 when the car has an interior object, are positioned by
		// Cars.ChangeCamera, so the follow logic stands aside.
		if (GameConstants.camPosition == 1 || (GameConstants.camPosition == 2 && Cars.instance.interior) || GameConstants.camPosition == 3)
		{
			return;
		}
		// Because each frame starts at the target, and the lines below subtract the eased distance
		// and replace y, no offset builds up between frames.
		transform.position = Target.position;
		bool flag = false;
		if (!flag)
		{
			// Retries the type lookup every frame until a match loads.
			if (!carTypeData)
			{
				RefreshVehicle();
			}
			// The preview re-reads the current car's type and reloads its data every frame, so a
			// change to CurrentCar takes effect at once.
			if (isInGameCameraPreview)
			{
				RALVENIXGameConstants.Log("Current car - " + RALVENIXGameConstants.CurrentCar);
				if (_cardata.cardata.Exists((_DynamicCarProperties x) => x._CarName == RALVENIXGameConstants.CurrentCar))
				{
					int index = _cardata.cardata.FindIndex((_DynamicCarProperties x) => x._CarName == RALVENIXGameConstants.CurrentCar);
					currentCarType = _cardata.cardata[index]._CarType;
					LoadCarTypeData(currentCarType.ToString());
				}
			}
			if (isCharacterCam)
			{
				pitchAngle = carTypeData._charactercampitchAngle;
				height = carTypeData._charactercamheight;
				distance = carTypeData._characterdistance;
				SetYawAngleBasedOnSide(carTypeData._characteryawangle);
			}
			else
			{
				pitchAngle = carTypeData._pitchAngle;
				height = carTypeData._height;
				distance = carTypeData._distance;
			}
		}
		else
		{
			StartCoroutine(LerpDistance(0.67f, 4f));
			StartCoroutine(LerpHeight(0.67f, 0.4f));
			pitchAngle = 0f;
		}
		// Example: rotationDamping 1.5 at 60 fps gives t≈0.025, so each frame closes about 2.5% of
		// the remaining yaw gap. LerpAngle takes the short way across 360.
		wantedYawRotationAngle = Target.eulerAngles.y + yawAngle;
		currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);
		Quaternion yawRotation = Quaternion.Euler(0f, currentYawRotationAngle, 0f);
		// At distanceDamping 0.75 and 60 fps, the first step from 0 toward 6 is about 0.075.
		currentDistance = Mathf.Lerp(currentDistance, distance, distanceDamping * Time.deltaTime);
		myTransform.position -= yawRotation * Vector3.forward * currentDistance;
		wantedHeight = Target.position.y + height;
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Vector3 position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);
		myTransform.position = position;
		currentPitchAngle = Mathf.Lerp(currentPitchAngle, pitchAngle, rotationDamping * Time.deltaTime);
		// The look point sits currentPitchAngle above the camera's own height, so a negative
		// pitchAngle tilts the view down.
		myTransform.LookAt(new Vector3(Target.position.x, currentHeight + currentPitchAngle, Target.position.z));
		// LateUpdate runs after this and may overwrite the FOV.
		MainCam.fieldOfView = carTypeData._inGameFOV;
	}

	/// <summary>
	/// Steps height by a tenth of the gap every 0.025 s until it passes to. It starts from the
	/// current height rather than from, and can overshoot by less than one step. Update reassigns
	/// height from carTypeData on every frame it runs the follow logic.
	/// </summary>
	public IEnumerator LerpHeight(float from, float to)
	{
		float difference = Mathf.Abs(from - to);
		float step = difference / 10f;
		if (to > from)
		{
			while (height < to)
			{
				height += step;
				yield return new WaitForSeconds(0.025f);
			}
		}
		else if (to < from)
		{
			while (height > to)
			{
				height -= step;
				yield return new WaitForSeconds(0.025f);
			}
		}
	}

	/// <summary>
	/// Same stepping, applied to distance every 0.1 s: LerpDistance(0.67, 4) uses steps of 0.333,
	/// so it takes ten steps, about one second, when starting at 0.67.
	/// </summary>
	public IEnumerator LerpDistance(float from, float to)
	{
		float difference = Mathf.Abs(from - to);
		float step = difference / 10f;
		if (to > from)
		{
			while (distance < to)
			{
				distance += step;
				yield return new WaitForSeconds(0.1f);
			}
		}
		else if (to < from)
		{
			while (distance > to)
			{
				distance -= step;
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	/// <summary>
	/// Same stepping for pitchAngle; equal from and to values do nothing.
	/// </summary>
	public IEnumerator LerpPitch(float from, float to)
	{
		float difference = Mathf.Abs(from - to);
		float step = difference / 10f;
		if (to > from)
		{
			while (pitchAngle < to)
			{
				pitchAngle += step;
				yield return new WaitForSeconds(0.025f);
			}
		}
		else if (to < from)
		{
			while (pitchAngle > to)
			{
				pitchAngle -= step;
				yield return new WaitForSeconds(0.025f);
			}
		}
	}

	/// <summary>
	/// Showcase orbit: every 5 s of level time the camera jumps to a random point near the target
	/// and drifts toward another. The integer Random.Range excludes its max, so offsets run from -7
	/// to 6 and heights from 2 to 4 (start) or 1 to 4 (destination).
	/// </summary>
	public void RotateCamAround()
	{
		transform.LookAt(Target);
		if (Time.timeSinceLevelLoad > 5f)
		{
			transform.LookAt(Target);
			// 0.05 times deltaTime is about 0.0008 per frame at 60 fps, so the drift is very slow.
			transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);
		}
		else if (Time.timeSinceLevelLoad > 2f)
		{
			Quaternion lookRotation = Quaternion.LookRotation(Target.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 0.5f);
			transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);
		}
		// resetCam starts at 0, so the first jump comes after 5 s.
		if (Time.timeSinceLevelLoad > resetCam + 5f)
		{
			oldpos = new Vector3(Target.position.x + UnityEngine.Random.Range(-7, 7), Target.position.y + UnityEngine.Random.Range(2, 5), Target.position.z + UnityEngine.Random.Range(-7, 7));
			transform.position = oldpos;
			newpos = new Vector3(Target.position.x + UnityEngine.Random.Range(-7, 7), Target.position.y + UnityEngine.Random.Range(1, 5), Target.position.z + UnityEngine.Random.Range(-7, 7));
			resetCam = Time.timeSinceLevelLoad;
		}
	}

	/// <summary>
	/// Wraps by at most one turn: 400 becomes 40 before clamping, while 800 becomes 440 and then
	/// clamps to max.
	/// </summary>
	private static float ClampAngle(float yawAngle, float min, float max)
	{
		if (yawAngle < -360f)
		{
			yawAngle += 360f;
		}
		else if (yawAngle > 360f)
		{
			yawAngle -= 360f;
		}
		return Mathf.Clamp(yawAngle, min, max);
	}

	public void SideCam()
	{
	}

	/// <summary>
	/// Entering reverse view saves the current view and forces view 0 with yaw 180. Leaving
	/// restores the saved view with yaw 0.
	/// </summary>
	public void NormalCam()
	{
		if (!TunnelCameraPosChanger.isInsideTunnel)
		{
			isCharacterCam = false;
			if (!isReverseView)
			{
				isReverseView = true;
				GameConstants.tempCamPosition = GameConstants.camPosition;
				GameConstants.camPosition = 0;
				GameConstants.TriggerGACamPosition();
				yawAngle = 180f;
				GAHelper.LogEvent("Reverse View", "Tapped");
			} else if (isReverseView)
			{
				isReverseView = false;
				GameConstants.camPosition = GameConstants.tempCamPosition;
				GameConstants.TriggerGACamPosition();
				yawAngle = 0f;
				GAHelper.LogEvent("Third Person View", "Tapped");
			}
			Cars.instance.OnCamPosSet.Invoke();
		}
	}

	/// <summary>
	/// Outside reverse view this advances the shared view index by one. Update and
	/// Cars.ChangeCamera treat any value other than 1, 2 and 3 as the follow view.
	/// </summary>
	public void BackCam()
	{
		if (!TunnelCameraPosChanger.isInsideTunnel)
		{
			yawAngle = 0f;
			if (isReverseView)
			{
				isReverseView = false;
				GameConstants.camPosition = GameConstants.tempCamPosition;
				GameConstants.TriggerGACamPosition();
				Cars.instance.OnCamPosSet.Invoke();
			} else
			{
				isCharacterCam = false;
				Cars targetCar = Target.GetComponent<Cars>();
				if (mycamera == Cameras.Interior)
				{
					mycamera = Cameras.SmoothLookAt;
				}
				GameConstants.camPosition++;
				GameConstants.TriggerGACamPosition();
				Cars.instance.OnCamPosSet.Invoke();
			}
		}
	}

	public void InitialCam()
	{
		isCharacterCam = false;
		yawAngle = carTypeData._yawAngle_side_initial;
	}

	/// <summary>
	/// A non-zero view is saved before view 0 is forced, so repeated calls keep the first saved
	/// view. The next Update then switches to character offsets.
	/// </summary>
	public void CharacterCam()
	{
		if (GameConstants.camPosition != 0)
		{
			GameConstants.tempCamPosition = GameConstants.camPosition;
			GameConstants.camPosition = 0;
		}
		Cars.instance.OnCamPosSet.Invoke();
		isCharacterCam = true;
	}

	public void stopAnim(GameObject obj)
	{
		obj.GetComponent<Animator>().Play("Empty");
	}

	/// <summary>
	/// Mirrors the yaw by side: with angle 120, LEFT gives -120 and RIGHT gives 120. Parking
	/// settings take precedence; if they name neither side, yawAngle is left unchanged.
	/// </summary>
	private void SetYawAngleBasedOnSide(float angle)
	{
		if (CharacterManager.instance.currentSettingsFromParking)
		{
			if (CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side == VehicleSide.LEFT)
			{
				yawAngle = 0f - angle;
			} else if (CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side == VehicleSide.RIGHT)
			{
				yawAngle = angle;
			}
		} else if (CharacterManager.instance.StartVehicleSide == VehicleSide.LEFT)
		{
			yawAngle = 0f - angle;
		} else
		{
			yawAngle = angle;
		}
	}

	/// <summary>
	/// Parents the camera to the target at a fixed local pose; BackCam clears the Interior mark
	/// again.
	/// </summary>
	public void InteriorCam()
	{
		transform.parent = Target.transform;
		mycamera = Cameras.Interior;
		transform.localPosition = new Vector3(-0.299f, 0.5655f, -0.199f);
		transform.localEulerAngles = new Vector3(-1.081f, 0f, 0f);
	}

	private void LateUpdate()
	{
		if (car == null)
		{
			return;
		}
		// Nothing in this class lowers the value again after Start.
		if (car.myCar && car.myCar.speed >= 25f && rotationDamping < 5f)
		{
			RALVENIXGameConstants.Log("Rot Damp");
			rotationDamping = 5f;
		}
		// Fixed views get fixed FOVs and skip the speed-based FOV.
		if (GameConstants.camPosition == 1)
		{
			MainCam.fieldOfView = 50f;
		}
		else if (GameConstants.camPosition == 2 || GameConstants.camPosition == 3)
		{
			MainCam.fieldOfView = 45f;
		}
		if (GameConstants.camPosition == 1 || GameConstants.camPosition == 2 || GameConstants.camPosition == 3)
		{
			return;
		}
		if (isDynamicFOV && car.myCar)
		{
			// Eases toward FOVRange.y at or above FOVSpeedThreshold, otherwise toward the car
			// type's _inGameFOV, which Update sets each frame.
			if (car.myCar.speed >= FOVSpeedThreshold)
			{
				// FOVDamping 0.1 at 60 fps gives t≈0.0017, so the FOV changes over many seconds;
				// wantedFOV carries the eased value across frames.
				wantedFOV = Mathf.Lerp(wantedFOV, FOVRange.y, FOVDamping * Time.deltaTime);
			} else
			{
				wantedFOV = Mathf.Lerp(wantedFOV, carTypeData._inGameFOV, FOVDamping * Time.deltaTime);
			}
			MainCam.fieldOfView = wantedFOV;
		}
	}
}
