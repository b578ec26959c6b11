/*
 * Per-car component that handles paint, gauges, horn, blinker audio and camera mounting. Outside
 * the Garage, Start sets play to begin in follow view 0, applies the saved paint and subscribes
 * ChangeCamera to OnCamPosSet. CarCameras fires that event after changing
 * GameConstants.camPosition. ChangeCamera then parents the main camera to an interior or rooftop
 * point and hides exterior parts, or releases the camera to the car's parent. Paint choice and
 * unlock flags persist in PlayerPrefs under keys prefixed with carName.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Cars : MonoBehaviour
{
	public enum allCamPos
	{
		interior,
		bonet,
		normal,
		rooftop
	}

	/// <summary>
	/// Prefix of every PlayerPrefs key this class reads or writes.
	/// </summary>
	public string carName;

	public int carUnlockCost;

	public int health;

	public Renderer body;

	public Material[] myMaterials;

	public Material[] myDecalMaterials;

	/// <summary>
	/// Slot in the body's material array that receives the paint material.
	/// </summary>
	public int myMaterialNumInOrder;

	public int myDecalMaterialNum;

	public Renderer leftDoor;

	public Renderer rightDoor;

	public Renderer flag;

	public GameObject[] ToHide;

	public int leftDoorMaterilNum;

	public int rightDoorMaterialNum;

	public GameObject character;

	public Transform interiorPoint;

	public Transform interiorPoint2;

	public Transform rooftopView;

	[HideInInspector]
	public bool overrideCam;

	[HideInInspector]
	public bool overrideCam2;

	public Transform speedometer;

	public Transform tacometer;

	public float speedMultiplier = 2f;

	public VehicleControl myCar;

	private allCamPos _currentCamPos;

	private CarCameras cam;

	private Camera MainCam;

	public Transform steeringWheel;

	[HideInInspector]
	public Steering tempSteering;

	public float camFOV;

	private AudioSource honk;

	private AudioSource blinkerAudio;

	public bool unlockedByDefualt = true;

	private float originalFov;

	/// <summary>
	/// Invoked through Cars.instance by CarCameras after each view change.
	/// </summary>
	[HideInInspector]
	public UnityEvent OnCamPosSet = new UnityEvent();

	public GameObject interior;

	/// <summary>
	/// Set in Awake by each Cars component, so the last one to wake is the one CarCameras signals.
	/// </summary>
	public static Cars instance;

	[HideInInspector]
	public bool isClearSightRequired = true;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		myCar = GetComponent<VehicleControl>();
		// The saved view moves to tempCamPosition, and CamReady later restores it.
		if (SceneManager.GetActiveScene().name != "Garage")
		{
			GameConstants.tempCamPosition = GameConstants.camPosition;
			GameConstants.camPosition = 0;
		}
		if (unlockedByDefualt)
		{
			isCarUnlocked = true;
		}
		if (interiorPoint2 != null)
		{
			interiorPoint2.localPosition = new Vector3(0f, interiorPoint2.localPosition.y, interiorPoint2.localPosition.z);
		}
		// Unsaved channels read as 0. The fifth material is tinted only when the car's entry
		// allows colour and the body has at least five materials.
		Color color = new Color();
		color.r = PlayerPrefs.GetFloat("ColorCodeOf5thMat_red_" + carName);
		color.g = PlayerPrefs.GetFloat("ColorCodeOf5thMat_green_" + carName);
		color.b = PlayerPrefs.GetFloat("ColorCodeOf5thMat_blue_" + carName);
		if (CarDynamicData.carDynamicData && RALVENIXGameConstants.Last_Current_Index < CarDynamicData.carDynamicData.SortedDynamicCars.Count && CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName)._ColorOption != VehicleColorTypes.NO_COLOR && myMaterials.Length > 4)
		{
			myMaterials[4].color = color;
		}
		if (body != null)
		{
			SwitchColor(currentColor);
		}
		if (interior != null)
		{
			interior.SetActive(false);
		}
		MainCam = Camera.main;
		cam = MainCam.GetComponent<CarCameras>();
		tempSteering = FindObjectOfType<Steering>();
		originalFov = MainCam.fieldOfView;
		// The horn and blinker sources exist only when a GameManager was present here; Honk and
		// the blinker methods rely on them.
		if (GameManager.gameManager)
		{
			honk = gameObject.AddComponent<AudioSource>();
			honk.playOnAwake = false;
			honk.clip = AudioManager.aud.honkAudioCar;
			blinkerAudio = gameObject.AddComponent<AudioSource>();
		}
		OnCamPosSet.AddListener(ChangeCamera);
	}

	private void Update()
	{
		UpdateGuages();
	}

	public void UpdateGuages()
	{
		if (UIManager.ui && speedometer && tacometer)
		{
			// Needle angle is -speed*220/80, clamped to -220..0: speed 40 gives -110, and 80 or
			// more pins the needle at -220.
			speedometer.localEulerAngles = new Vector3(speedometer.localEulerAngles.x, 0f, Mathf.Clamp((0f - myCar.speed) * 220f / 80f, -220f, 0f));
			if (UIManager.ui.engineStarted)
			{
				// RPM 1000 gives -110; the -10 bound keeps the needle off zero while the engine
				// runs.
				tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x, 0f, Mathf.Clamp((0f - myCar.motorRPM) * 220f / 2000f, -220f, -10f));
			} else
			{
				tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x, 0f, 0f);
			}
		}
	}

	public void ChangeCamera()
	{
		RALVENIXGameConstants.Log("Changing Camera pos: " + GameConstants.camPosition);
		// Only the enabled car that GameManager is driving responds.
		if (GameManager.gameManager == null || !myCar.enabled || GameManager.gameManager.myCar != myCar)
		{
			return;
		}
		// Views 2 and 3 mount the camera at an interior point and hide exterior parts; if that
		// point is unset, nothing changes.
		if (GameConstants.camPosition == 2)
		{
			if (interiorPoint != null)
			{
				if (interior != null)
				{
					interior.SetActive(true);
				}
				MainCam.transform.parent = interiorPoint;
				MainCam.transform.position = interiorPoint.position;
				MainCam.transform.rotation = interiorPoint.rotation;
				ToggleCarParts(false);
			}
		} else if (GameConstants.camPosition == 3)
		{
			if (interiorPoint2 != null)
			{
				if (interior != null)
				{
					interior.SetActive(true);
				}
				MainCam.transform.parent = interiorPoint2;
				MainCam.transform.position = interiorPoint2.position;
				MainCam.transform.rotation = interiorPoint2.rotation;
				ToggleCarParts(false);
			}
		} else if (GameConstants.camPosition == 1)
		{
			MainCam.transform.parent = rooftopView;
			MainCam.transform.position = rooftopView.position;
			MainCam.transform.rotation = rooftopView.rotation;
			ToggleCarParts(true);
			if (interior != null)
			{
				interior.SetActive(false);
			}
		} else
		{
			// Any other view releases the camera to the car's parent, so CarCameras' follow logic
			// places it.
			MainCam.transform.parent = transform.parent;
			ToggleCarParts(true);
			if (interior != null)
			{
				interior.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides the body renderer, doors, flag, ToHide entries, character and blinker group for
	/// interior views, and restores them for the other views.
	/// </summary>
	private void ToggleCarParts(bool isOn)
	{
		MainCam.nearClipPlane = 0.1f;
		body.enabled = isOn;
		if (leftDoor != null)
		{
			leftDoor.gameObject.SetActive(isOn);
		}
		if (rightDoor != null)
		{
			rightDoor.gameObject.SetActive(isOn);
		}
		if (flag != null)
		{
			flag.gameObject.SetActive(isOn);
		}
		if (ToHide.Length > 0)
		{
			for (int i = 0; i < ToHide.Length; i++)
			{
				if (ToHide[i] != null)
				{
					ToHide[i].SetActive(isOn);
				}
			}
		}
		if (character != null)
		{
			character.SetActive(isOn);
		}
		if (myCar.leftBlinker.Length > 0)
		{
			myCar.leftBlinker[0].transform.parent.gameObject.SetActive(isOn);
		}
	}

	public void Honk()
	{
		honk.clip = (RALVENIXGameConstants.CurrentCarCategory == "BUS") ? AudioManager.aud.honkAudioBus : AudioManager.aud.honkAudioCar;
		honk.PlayOneShot(honk.clip);
	}

	public void StartBlinker()
	{
		blinkerAudio.clip = AudioManager.aud.blipAudio;
		// A blip plays every 0.5 s after a 0.5 s delay; StopBlinker's CancelInvoke by name stops
		// all pending repeats.
		InvokeRepeating("PlayBlinkerAudio", 0.5f, 0.5f);
	}

	public void StopBlinker()
	{
		CancelInvoke("PlayBlinkerAudio");
	}

	private void PlayBlinkerAudio()
	{
		blinkerAudio.PlayOneShot(AudioManager.aud.blipAudio);
	}

	/// <summary>
	/// colorIndex indexes myMaterials and myDecalMaterials alike, so both arrays need at least colorIndex+1
	/// entries. Only indices below 4 are persisted as the saved colour.
	/// </summary>
	public void SwitchColor(int colorIndex)
	{
		Material[] bodyMaterials = body.GetComponent<Renderer>().materials;
		if (myMaterialNumInOrder < bodyMaterials.Length)
		{
			bodyMaterials[myMaterialNumInOrder] = myMaterials[colorIndex];
		}
		if (myDecalMaterials.Length > 0)
		{
			bodyMaterials[myDecalMaterialNum] = myDecalMaterials[colorIndex];
		}
		// Renderer.materials returns a copy, so the edited array has to be assigned back.
		body.GetComponent<Renderer>().materials = bodyMaterials;
		if (colorIndex < 4)
		{
			currentColor = colorIndex;
		}
		if (leftDoor != null)
		{
			Material[] leftDoorMaterials = leftDoor.GetComponent<Renderer>().materials;
			// The doors take the same index from myMaterials.
			leftDoorMaterials[leftDoorMaterilNum] = myMaterials[colorIndex];
			leftDoor.GetComponent<Renderer>().materials = leftDoorMaterials;
		}
		if (rightDoor != null)
		{
			Material[] rightDoorMaterials = rightDoor.GetComponent<Renderer>().materials;
			rightDoorMaterials[rightDoorMaterialNum] = myMaterials[colorIndex];
			rightDoor.GetComponent<Renderer>().materials = rightDoorMaterials;
		}
	}

	/// <summary>
	/// Saved paint index, default 0; every write is saved immediately.
	/// </summary>
	public int currentColor
	{
		get
		{
			return PlayerPrefs.GetInt(carName + "Color Number", 0);
		}
		set
		{
			PlayerPrefs.SetInt(carName + "Color Number", value);
			PlayerPrefs.Save();
		}
	}

	public bool isCarUnlocked
	{
		get
		{
			// A zero-cost car counts as unlocked whatever is stored.
			if (carUnlockCost == 0)
			{
				return true;
			}
			return PlayerPrefs.GetInt(carName + "unlocked", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(carName + "unlocked", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool isColor2Unlocked
	{
		get
		{
			return PlayerPrefs.GetInt(carName + "Color2 unlocked", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(carName + "Color2 unlocked", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool isColor3Unlocked
	{
		get
		{
			return PlayerPrefs.GetInt(carName + "Color3 unlocked", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(carName + "Color3 unlocked", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public bool isColor4Unlocked
	{
		get
		{
			return PlayerPrefs.GetInt(carName + "Color4 unlocked", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(carName + "Color4 unlocked", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
