/*
 * Runs the garage scene. It keeps the car list for the current category and shows one car at a
 * time under the orbit camera's base object. The player can page through cars and categories,
 * unlock cars with coins or in-app purchases, refill fuel, tint the paint and pick a car to leave
 * with. Cars come either from Resources prefabs or from downloadable asset bundles; bundle cars
 * are requested through LevelPackManager, and InstantiateAssetBundleCarDependency and
 * InstantiateAssetBundleCar are the public entry points that place them once loaded. Shared state
 * is mostly static on RALVENIXGameConstants: Last_Current_Index picks the shown entry in
 * LocalGarageOrder, CurrentCarCategory picks the category, and the GarageFrom* flags decide where
 * SelectCar and BackToChapterSelectButton send the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class BaseGarage : MonoBehaviour {

	/// <summary>
	/// Set in Awake only while empty, so the first garage instance to wake keeps the slot.
	/// </summary>
	public static BaseGarage _inst;
	/// <summary>
	/// Raised with the list entry at Last_Current_Index whenever CurrentVisibleCar is assigned, and
	/// again by InitialiseCars after its delay.
	/// </summary>
	public VehicleEvent _vehicleChanged;
	public VehicleEvent _vehicleSelected;
	private Cars _currentCarScript;
	public float GarageCamMargin;
	public float HeightOffset;
	private GameObject _currentVisibleCar;
	/// <summary>
	/// Static, written by SetCameraAngleAndColor and read every frame by SetCamera3 to pick the
	/// camera preset for the shown vehicle's type.
	/// </summary>
	public static VehicleTypes curVehicleType;
	private VehicleColorTypes curVehicleColorTypes;
	/// <summary>
	/// Reloaded from Resources on every frame by SetCamera3, or replaced by a fresh initialised
	/// instance when no asset exists for the type.
	/// </summary>
	private CarTypeData carTypeData;
	public Transform carSpawnPoint;
	[SerializeField]
	private bool AutoAdjustCam;
	private int counter;
	/// <summary>
	/// Parsed remote car data; only its "Version" field is read here, compared against the locally
	/// known version.
	/// </summary>
	public JSONNode carDynamic_Data;
	public JSONNode root_values;
	private string json_carDynamic_Data_string;
	private string rootjsonstring;
	private int carCategoryNum;

	[Header("BUTTONS")]
	public Button NextButton;
	public Button PreviousButton;
	public GameObject CategoryUpBtn;
	public GameObject CategoryDownBtn;
	public GameObject CarCategoryScroll;
	public GameObject CarCategoryIAPButton;
	public Text coinBalance;
	public Text ComboPrice;
	public GameObject ComboButton;
	public Button BackButton;

	[Header("POPUPS")]
	public GameObject noInternelLevelPanel;
	public GameObject GarageGreetingsPopup;
	public GameObject CarLockedPopUp;
	public GameObject NotEnoughCoinsSlider;

	[Header("Download Section")]
	public bool startDownloadAnim;
	private string persistentPath;
	/// <summary>
	/// Count of cars the download panel reports as "x/y"; ShowDownloadProgress reads it,
	/// CancelDownloadYes zeroes it, and a value below 1 makes ShowDownloadProgress close the panel
	/// through DelayPopup.
	/// </summary>
	public float tempCarCounter;
	public GameObject GarageLoadingPopup;
	public Text GarageLoadingPopupText;
	public Image FillImage;
	public GameObject DownloadingPanel;
	public Text DownloadingText;
	public Text DownloadingPercentageText;
	public GameObject DownloadingCancelConfirmPanel;
	public GameObject noInternetPopup;
	public GameObject LowMemoryPopup;
	public GameObject CarRedownloadPopup;
	private GameObject tempCar;
	/// <summary>
	/// Index into LevelPackManager.packNames of the car last queued by StartBackgroundDownload;
	/// DownloadNextCar advances it by one per call, and SelectCar and BackToChapterSelectButton
	/// reset it.
	/// </summary>
	private int downloadingCarNo;
	public Text downloadingCarNoText;
	private int tempNoOfCar;
	/// <summary>
	/// Serves both as the finished count shown in the label and, once a fill image exists, as a
	/// derived fraction; CheckProgress treats any change in it as proof the download is moving.
	/// </summary>
	public float progressToAdd;
	private MouseOrbitImproved _mouseRotator;

	[Header("Fuel")]
	public BarPanel carFuel;
	public GameObject fuelRefillPanel;
	public Text fuelRefillCoins;
	/// <summary>
	/// Static label added to car view and purchase analytics.
	/// </summary>
	public static string garageSource;
	/// <summary>
	/// Animation parameter for ShowDownloadAnim; it only grows, so it carries over into later
	/// animations.
	/// </summary>
	private float t;
	/// <summary>
	/// Value of progressToAdd at the last CheckProgress tick.
	/// </summary>
	private float previousProgress;

	[Header("VEHICLE DATA")]
	public List<_DynamicCarProperties> LocalGarageOrder = new List<_DynamicCarProperties>();
	/// <summary>
	/// Divisor for GetSpeedBars: each bar stands for this many speed units.
	/// </summary>
	public float speedbarvalue = 37f;
	/// <summary>
	/// Field of view the main camera eases toward each frame; SetCamera3 overwrites it from the
	/// type data unless AutoAdjustCam is set.
	/// </summary>
	public float newFOV = 50f;
	public bool ShowNextPrevButton = true;
	/// <summary>
	/// Messages shown in rotation while cars load; RALVENIXGameConstants.DownloadingTextCount is
	/// the index and wraps to 0 after the last one.
	/// </summary>
	private string[] DownloadingCarText = new string[] {
		"WE’RE REVVING UP THE ENGINES. \nGET READY TO ZOOM!",
		"A FEW SECONDS MORE. YOUR MEAN MACHINE IS GETTING BUFFED!",
		"HOLD ON… WE’RE ADDING THE FINISHING TOUCHES TO YOUR CAR!",
		"ALMOST DONE… \nTHE POLISH JOB WILL MAKE YOUR CAR AS GOOD AS NEW!",
		"HANG ON… WE ARE GETTING ALL FUELED UP!"
	};
	public int totalcars = 22;
	/// <summary>
	/// Starts empty so the first SetCarCategory call always proceeds; later calls with the same
	/// name return at once.
	/// </summary>
	private string previousCategory = string.Empty;

	[HideInInspector]
	public GameObject CurrentVisibleCar {
		get {
			return _currentVisibleCar;
		}
		set {
			RALVENIXGameConstants.Log ("Current_visible_Car: " + value);
			_currentVisibleCar = value;
			// The event payload comes from the list index, not from the assigned object.
			_DynamicCarProperties carData = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
			_currentCarScript = value.GetComponent<Cars> ();
			_vehicleChanged.Invoke (carData);
		}
	}

	public Vector3 camTargetPos { get; set; }

	public Cars CurrentCarScript {
		get {
			return _currentCarScript;
		}
		set {
			_currentCarScript = value;
		}
	}

	/// <summary>
	/// Runs before Start: resets time scale, clears the loaded flag and loads the local garage data
	/// so Start has a car list even offline. The remote version check starts only with a connection
	/// and bundle cars enabled.
	/// </summary>
	void Awake () {
		if (_inst == null) {
			_inst = this;
		}
		Time.timeScale = 1f;
		RALVENIXGameConstants.isCarsDynamicDataLoaded = false;
		CarDynamicData.carDynamicData.LoadGarageData (false);
		if (RALVENIXGameConstants.IsInternetAvailable () && RALVENIXGameConstants.isAssetBundleCars) {
			StartCoroutine ("checkForManifestVersion");
		}
		RALVENIXGameConstants.stopAutoDownload = false;
		// Derives the category string from the car currently selected.
		RALVENIXGameConstants.SetCurrentVehicleCategoryString (RALVENIXGameConstants.CurrentCar);
	}

	/// <summary>
	/// Fetches the root configuration, follows it to the car data, and falls back to the bundled
	/// offline JSON if that second request fails. A failure of the first request ends the coroutine
	/// with nothing changed. A higher fetched "Version" shows a loading popup and reloads the
	/// garage data; otherwise background downloading of bundle cars begins. LocalGarageOrder is
	/// refreshed last so it points at the current list.
	/// </summary>
	IEnumerator checkForManifestVersion () {
		RALVENIXGameConstants.Log ("FLOWS:BG CheckForManifestVersion");
		string rooturl = RALVENIXGameConstants.dynamicDataLink;
		WWW rootwww = new WWW (rooturl);
		yield return rootwww;
		if (rootwww.error == null) {
			rootjsonstring = rootwww.text;
		} else {
			RALVENIXGameConstants.Log ("ERROR: " + rootwww.error);
			yield break;
		}
		root_values = JSON.Parse (rootjsonstring);
		// Read from result.extras.car_dynamic_data_url of the root response.
		RALVENIXGameConstants.CarsDynamicDataURL = root_values ["result"] ["extras"] ["car_dynamic_data_url"];
		RALVENIXGameConstants.Log ("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);
		WWW www_CD = new WWW (RALVENIXGameConstants.CarsDynamicDataURL);
		yield return www_CD;
		if (www_CD.error == null) {
			RALVENIXGameConstants.Log ("Loaded following JSON string" + www_CD.text);
			json_carDynamic_Data_string = www_CD.text;
		} else {
			RALVENIXGameConstants.Log ("ERROR: " + www_CD.error);
			// The offline copy is a TextAsset in Resources whose name comes from
			// OfflineGarageJsonFileName.
			TextAsset offlineData = (TextAsset)Resources.Load (RALVENIXGameConstants.OfflineGarageJsonFileName (), typeof(TextAsset));
			json_carDynamic_Data_string = offlineData.text;
		}
		carDynamic_Data = JSON.Parse (json_carDynamic_Data_string);
		// Compared as floats: a fetched 1.3 against a local 1.2 takes the reload branch, while
		// equal values start background downloads.
		if (carDynamic_Data ["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars) {
			// Picks the next rotating message: with five messages, a count of 4 shows the last
			// one, becomes 5 and wraps to 0.
			GarageLoadingPopupText.text = DownloadingCarText [RALVENIXGameConstants.DownloadingTextCount];
			RALVENIXGameConstants.DownloadingTextCount++;
			if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length) {
				RALVENIXGameConstants.DownloadingTextCount = 0;
			}
			if (GarageLoadingPopup) {
				RALVENIXGameConstants.Log ("Showing Garage Loading Popup");
				GarageLoadingPopup.SetActive (true);
			}
			CarDynamicData.carDynamicData.LoadGarageData (true);
		} else {
			StartBackgroundDownload ();
		}
		UpdateLocalGarage ();
		RALVENIXGameConstants.Log ("count : " + LocalGarageOrder.Count);
	}

	/// <summary>
	/// Refreshes the fuel display for the selected car, schedules the category button refresh a
	/// tenth of a second later, and grabs the orbit script from the main camera, which GenerateCar
	/// needs to parent the car. SetCarCategory then resets Last_Current_Index to 0 and spawns a
	/// car; GenerateCar moves the index back to the selected car when the category matches the
	/// garage category.
	/// </summary>
	void Start () {
		_DynamicCarProperties currentCarData = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);
		BaseGarageUIManager.instance.UpdateFuel (currentCarData);
		Invoke ("ToggleDelayedBtnState", 0.1f);
		RALVENIXGameConstants.Log ("FLOWS:BG Start");
		// The greeting flag is cleared as it is shown, so the popup appears once per setting.
		if (RALVENIXGameConstants.isGarageGreeting) {
			RALVENIXGameConstants.isGarageGreeting = false;
			GarageGreetingsPopup.SetActive (true);
		}
		_mouseRotator = Camera.main.GetComponent<MouseOrbitImproved> ();
		ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;
		// With CarUnlockBlip set, the flag is consumed and the stored index kept; otherwise the
		// list is rebuilt and the index set to the selected car's position, which is -1 when that
		// car is not in this category's list.
		if (!RALVENIXGameConstants.CarUnlockBlip) {
			UpdateLocalGarage ();
			RALVENIXGameConstants.Last_Current_Index = LocalGarageOrder.IndexOf (LocalGarageOrder.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar));
		} else {
			RALVENIXGameConstants.CarUnlockBlip = false;
		}
		string category = CarDynamicData.carDynamicData.GetCurrentCarCategory (RALVENIXGameConstants.CurrentCar).ToString ();
		SetCarCategory (category, 0f);
		// Paired with the removal in OnDisable, so rewards only refuel while this garage is
		// enabled.
		RALVENIXAdHelper.watchVideoFreeFuelEvent.AddListener (AwardFreeFuel);
		fuelRefillCoins.text = RALVENIXGameConstants.FuelRefillCoins.ToString ();
	}

	/// <summary>
	/// Removes the listener added in Start.
	/// </summary>
	void OnDisable () {
		RALVENIXAdHelper.watchVideoFreeFuelEvent.RemoveListener (AwardFreeFuel);
	}

	/// <summary>
	/// Invoked 0.1 s after Start; the null check skips the call when the static event has not been
	/// created.
	/// </summary>
	void ToggleDelayedBtnState () {
		if (CategoryButton.buttonToggleStateEvent != null) {
			CategoryButton.buttonToggleStateEvent.Invoke ();
		}
	}

	/// <summary>
	/// Counts unlocked cars over the full DynamicCars array and returns true only when every one is
	/// unlocked; an empty array also returns true, because 0 equals 0.
	/// </summary>
	public bool CheckForDriveEmAll () {
		int unlockedCount = 0;
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			if (CarDynamicData.IsCarUnlocked (CarDynamicData.carDynamicData.DynamicCars [i]._CarName)) {
				unlockedCount++;
			}
		}
		if (unlockedCount == CarDynamicData.carDynamicData.DynamicCars.Length) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looks up CarTypeData/&lt;type&gt; in Resources; when missing, a new instance is created and
	/// initialised, so carTypeData is never left null.
	/// </summary>
	void LoadCarTypeData (string CarTyp) {
		string path = "CarTypeData/" + CarTyp;
		carTypeData = Resources.Load<CarTypeData> (path);
		if (carTypeData == null) {
			carTypeData = ScriptableObject.CreateInstance<CarTypeData> ();
			carTypeData.Init ();
		}
	}

	/// <summary>
	/// Divides by 1024 while the value is at least 1024, taking the next suffix each time, and
	/// prints up to two decimals. For example 1536 takes one pass and prints "1.5 KB"; 1,600,000
	/// gives 1562.5, then 1562/1024 and prints "1.53 MB", because each pass divides the already
	/// truncated whole count. Under 1024 prints as bytes, e.g. "500 B".
	/// </summary>
	static string FormatBytes (long bytes) {
		string[] suffixes = new string[] { "B", "KB", "MB", "GB", "TB" };
		double value = bytes;
		int i = 0;
		for (; i < suffixes.Length && bytes >= 1024L; i++, bytes /= 1024L) {
			value = bytes / 1024d;
		}
		return string.Format ("{0:0.##} {1}", value, suffixes [i]);
	}

	/// <summary>
	/// Spawns the car at Last_Current_Index in one of three ways: a Resources prefab is
	/// instantiated at once; a bundle already downloaded or in memory goes to
	/// LevelPackManager.LoadBundle; otherwise the bundle is downloaded when disk space allows, or
	/// the garage steps back with _Previous and shows the low memory popup. Afterwards all
	/// navigation buttons are re-enabled and the vehicle type refreshed for the camera.
	/// </summary>
	void GenerateCar () {
		RALVENIXGameConstants.Log ("FLOWS:BG  GenerateCar" + RALVENIXGameConstants.CurrentCar);
		// An empty category has nothing to show, so nothing is spawned and the buttons stay as
		// they are.
		if (LocalGarageOrder.Count <= 0) {
			return;
		}
		RALVENIXGameConstants.Log ("GenerateCar CurrentCar ReInit " + RALVENIXGameConstants.CurrentCar);
		string garageCategory = RALVENIXGameConstants.GetCarCategoryForGarage;
		// Only in the garage's own category is the index moved to the selected car; elsewhere the
		// index set by the caller is kept.
		if (RALVENIXGameConstants.CurrentCarCategory == garageCategory) {
			RALVENIXGameConstants.Last_Current_Index = LocalGarageOrder.IndexOf (LocalGarageOrder.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar));
		}
		if (!LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle) {
			RALVENIXGameConstants.Log ("Generate car " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			CurrentVisibleCar = Instantiate (Resources.Load (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			// Parented under the orbit script's garageBaseObject, so _mouseRotator must have been
			// fetched in Start first.
			CurrentVisibleCar.transform.parent = _mouseRotator.garageBaseObject;
		} else if (LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY) {
			// No car is instantiated on this path; InstantiateAssetBundleCar is where a loaded
			// bundle car is placed.
			RALVENIXGameConstants.isCacheingFromGarage = true;
			LevelPackManager.Instance.LoadBundle (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		} else if (SimpleDiskUtils.DiskUtils.CheckAvailableSpace (true) > 20f + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f) {
			RALVENIXGameConstants.Log ("Showing Downloading Panel");
			DownloadingPanel.SetActive (true);
			progressToAdd = 0f;
			if (FillImage) {
				FillImage.fillAmount = 0f;
			}
			DownloadingText.text = DownloadingCarText [RALVENIXGameConstants.DownloadingTextCount];
			RALVENIXGameConstants.DownloadingTextCount++;
			if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length) {
				RALVENIXGameConstants.DownloadingTextCount = 0;
			}
			// Errors are logged and swallowed so the buttons below are still re-enabled.
			try {
				RALVENIXGameConstants.Log ("LCFC GenerateCar " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
				LevelPackManager.Instance.DownloadLoadBundleFromCacheInv (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			} catch (System.Exception e) {
				RALVENIXGameConstants.Log (e.ToString ());
			}
		} else {
			_Previous ();
			LowMemoryPopup.SetActive (true);
		}
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
		SetCameraAngleAndColor ();
	}

	/// <summary>
	/// Instantiates a Resources prefab by car name at the given point and parents it to that point
	/// rather than to the orbit base; CurrentVisibleCar and the index are left untouched.
	/// </summary>
	GameObject GenerateCar (_DynamicCarProperties car, Transform spawnPoint) {
		RALVENIXGameConstants.Log ("FLOWS:BG  GenerateCar_byname" + car._CarName);
		GameObject carObject = Instantiate (Resources.Load (car._CarName), spawnPoint.position, spawnPoint.rotation) as GameObject;
		carObject.transform.parent = spawnPoint;
		return carObject;
	}

	/// <summary>
	/// Looks the current slot's car up in SortedDynamicCars by name and copies its type and colour
	/// option; does nothing while no car object is shown.
	/// </summary>
	void SetCameraAngleAndColor () {
		if (CurrentVisibleCar != null) {
			_DynamicCarProperties carData = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			curVehicleType = carData._CarType;
			curVehicleColorTypes = carData._ColorOption;
		}
	}

	/// <summary>
	/// Rounds speed over speedbarvalue up, so with the default 37 a speed of 100 gives 2.7 and 3
	/// bars, 37 gives exactly 1, and 0 gives 0.
	/// </summary>
	int GetSpeedBars (int speed) {
		RALVENIXGameConstants.Log ("Speed bar " + Mathf.CeilToInt (speed / speedbarvalue) + " Speed " + speed);
		return Mathf.CeilToInt (speed / speedbarvalue);
	}

	/// <summary>
	/// Needs a connection and the same free-space margin as a foreground download. With the
	/// manifest loaded it walks SortedDynamicCars and starts the first bundle car still
	/// NOT_DOWNLOADED, recording its packNames index in downloadingCarNo for DownloadNextCar.
	/// Without the manifest it only starts LoadManifest.
	/// </summary>
	public void StartBackgroundDownload () {
		RALVENIXGameConstants.Log ("FLOWS:BG StartBackgroundDownload");
		if (Application.internetReachability != NetworkReachability.NotReachable && SimpleDiskUtils.DiskUtils.CheckAvailableSpace (true) > 20f + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f) {
			if (LevelPackManager.Instance.isCarManifestLoaded) {
				for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
					if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._IsAssetBundle) {
						if (LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName)) == LevelPackManager.Instance.NOT_DOWNLOADED) {
							// If starting a download throws, the empty catch lets the loop go on
							// to the next car.
							try {
								RALVENIXGameConstants.Log ("LCFC StartBackgroundDl " + CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
								LevelPackManager.Instance.DownloadLoadBundleFromCacheInv (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
								downloadingCarNo = LevelPackManager.Instance.packNames.IndexOf (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName);
								tempNoOfCar++;
								// tempNoOfCar is at least 1 after the increment, so the loop stops
								// after the first download it starts.
								if (tempNoOfCar > 0) {
									break;
								}
							} catch (System.Exception) {
							}
						}
					}
				}
			} else {
				StartCoroutine (LoadManifest ());
			}
		}
	}

	/// <summary>
	/// Continues the background chain with the next name in packNames, so it follows packNames
	/// order rather than garage order. Once downloadingCarNo passes the end of packNames, the index
	/// throws inside the try and the call ends quietly. The label shows the 1-based position, e.g.
	/// index 3 shows "4".
	/// </summary>
	public void DownloadNextCar () {
		RALVENIXGameConstants.Log ("FLOW : DownloadNextCar");
		if (Application.internetReachability != NetworkReachability.NotReachable && SimpleDiskUtils.DiskUtils.CheckAvailableSpace (true) > 20f + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f && LevelPackManager.Instance.isCarManifestLoaded) {
			try {
				downloadingCarNo++;
				RALVENIXGameConstants.Log ("downloadingCarNo " + downloadingCarNo + " " + LevelPackManager.Instance.packNames [downloadingCarNo]);
				LevelPackManager.Instance.DownloadLoadBundleFromCacheInv (LevelPackManager.Instance.packNames [downloadingCarNo]);
				if (downloadingCarNoText) {
					downloadingCarNoText.text = (downloadingCarNo + 1).ToString ();
				}
			} catch (System.Exception) {
			}
		}
	}

	/// <summary>
	/// Re-applies unlock flags and re-points LocalGarageOrder, then after a quarter second fires
	/// _vehicleChanged for the current slot with the refreshed data; an empty list ends it early.
	/// Unlock and purchase paths start it afterwards.
	/// </summary>
	public IEnumerator InitialiseCars () {
		SetUnlockCars ();
		UpdateLocalGarage ();
		if (LocalGarageOrder.Count <= 0) {
			yield break;
		}
		yield return new WaitForSeconds (0.25f);
		_vehicleChanged.Invoke (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]);
	}

	/// <summary>
	/// Uses the current category number as an index into SortedCategoryCars; later edits to that
	/// list show through LocalGarageOrder.
	/// </summary>
	void UpdateLocalGarage () {
		int categoryIndex = RALVENIXGameConstants.GetCurrentVehicleCategoryInt ();
		LocalGarageOrder = CarDynamicData.carDynamicData.SortedCategoryCars [categoryIndex]._SortedCarsList;
	}

	/// <summary>
	/// For each car the unlock store reports as unlocked, sets _IsCarUnlocked and clears the coin
	/// and purchase flags, so it is no longer offered for sale.
	/// </summary>
	void SetUnlockCars () {
		for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
			if (CarDynamicData.IsCarUnlocked (CarDynamicData.carDynamicData.DynamicCars [i]._CarName)) {
				CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
				CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
			}
		}
	}

	/// <summary>
	/// Switches the garage to a category. A repeated name is ignored; otherwise the shown car is
	/// destroyed, the index goes to 0, the list is re-pointed and a car_view is logged for the
	/// first car. With a delay the spawn is scheduled through Invoke; without one InitialiseCars
	/// starts and GenerateCar runs at once. _Next and _Previous call it when stepping past either
	/// end, so both land on the new category's first car.
	/// </summary>
	public void SetCarCategory (string Category, float delay = 0f) {
		if (previousCategory != Category) {
			previousCategory = Category;
		} else {
			return;
		}
		RALVENIXGameConstants.CurrentCarCategory = Category;
		if (CurrentCarScript != null) {
			DestroyCurrentCar (_currentCarScript.carName);
		}
		RALVENIXGameConstants.Last_Current_Index = 0;
		UpdateLocalGarage ();
		// Logged twice: once against the chapter level and once against garageSource.
		GAHelper.LogEvent ("car_view", GetCarDetailsGA (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		GAHelper.LogEvent ("car_view", GetCarDetailsGA (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]), garageSource, 1L);
		if (delay > 0f) {
			Invoke ("GenerateCar", delay);
		} else {
			StartCoroutine (InitialiseCars ());
			GenerateCar ();
		}
		ContentScroll2.contentScrollEvent.Invoke ();
	}

	/// <summary>
	/// Destroys the shown car, frees unreferenced assets and unloads the named bundle; does nothing
	/// while no car is shown. Callers pass the name of the car being left.
	/// </summary>
	void DestroyCurrentCar (string carName) {
		if (CurrentVisibleCar != null) {
			Destroy (CurrentVisibleCar);
			Resources.UnloadUnusedAssets ();
			LevelPackManager.Instance.UnloadAB_bundle (carName);
			Destroy (CurrentVisibleCar);
		}
	}

	/// <summary>
	/// Called every frame; for a bundle car at a valid index it turns the next and previous buttons
	/// back on if they are hidden.
	/// </summary>
	void ActivatePrevNextButtons () {
		if (RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count) {
			if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle) {
				if (!NextButton.gameObject.activeInHierarchy) {
					NextButton.gameObject.SetActive (true);
				}
				if (!PreviousButton.gameObject.activeInHierarchy) {
					PreviousButton.gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Per frame: button state, camera easing, and the fill animation while startDownloadAnim is
	/// set.
	/// </summary>
	void Update () {
		ActivatePrevNextButtons ();
		SetCamera3 ();
		if (startDownloadAnim) {
			ShowDownloadAnim ();
		}
	}

	/// <summary>
	/// Eases the camera's local position toward a fixed point per vehicle type, moving deltaTime of
	/// the remaining gap each frame (about 1.6% at 60 fps), so it approaches the point without
	/// landing on it exactly. Unlisted types leave the camera where it is.
	/// </summary>
	void SetCamera () {
		Transform camTransform = Camera.main.transform;
		if (curVehicleType == VehicleTypes.BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.7f, -17f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.MINI_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.3f, -16f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.21f, -15.2f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.21f, -15.2f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_SUV) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.4f, -16f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.6f, 0f, -10.7f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_MINI_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-0.8f, -1.4f, -11.5f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.MONSTER_CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.6f, 0f, -10.7f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.SUV) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-5.65f, 1.4f, -16f), 1f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Same easing as SetCamera with a second set of fixed points per vehicle type.
	/// </summary>
	void SetCamera2 () {
		Transform camTransform = Camera.main.transform;
		if (curVehicleType == VehicleTypes.BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.56f, -0.86f, -10.17f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.MINI_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.56f, -0.86f, -10.17f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-0.43f, -2.06f, -11.95f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-0.43f, -2.06f, -11.95f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_SUV) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.03f, -1.28f, -10.74f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.56f, -0.86f, -10.17f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.NEW_MINI_BUS) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.56f, -0.86f, -10.17f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.MONSTER_CAR) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-3.78f, 0.9f, -6.66f), 1f * Time.deltaTime);
		} else if (curVehicleType == VehicleTypes.SUV) {
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, new Vector3 (-1.03f, -1.28f, -10.74f), 1f * Time.deltaTime);
		}
	}

	/// <summary>
	/// The preset Update uses: reads the target position and field of view for the vehicle type
	/// from CarTypeData and eases position toward it unless AutoAdjustCam is on. The field of view
	/// always eases toward newFOV; with FOV 60, target 50 and deltaTime 0.02 the next frame shows
	/// 59.8.
	/// </summary>
	void SetCamera3 () {
		Transform camTransform = Camera.main.transform;
		LoadCarTypeData (curVehicleType.ToString ());
		if (!AutoAdjustCam) {
			camTargetPos = carTypeData._camTargetPositon;
			camTransform.localPosition = Vector3.Lerp (camTransform.localPosition, camTargetPos, 1f * Time.deltaTime);
			newFOV = carTypeData._garageFOV;
		}
		float currentFOV = camTransform.GetComponent<Camera> ().fieldOfView;
		camTransform.GetComponent<Camera> ().fieldOfView = Mathf.Lerp (currentFOV, newFOV, Time.deltaTime);
	}

	/// <summary>
	/// Receives a finished bundle asset request. Every call advances the progress display; only a
	/// request whose asset name matches the current slot's car marks that pack as loaded in memory
	/// and starts loading its dependencies. Results for other cars in a batch only count toward
	/// progress.
	/// </summary>
	public void InstantiateAssetBundleCarDependency (AssetBundleRequest request) {
		RALVENIXGameConstants.Log ("FLOWS:BG InstantiateAssetBundleCarDependency");
		ShowDownloadProgress ();
		if (request.asset.name == LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName) {
			LevelPackManager.Instance.SetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), LevelPackManager.Instance.IS_LOADED_IN_MEMORY);
			StartCoroutine (LevelPackManager.Instance.LoadDependencyForGarage (request));
		}
	}

	/// <summary>
	/// Places a loaded bundle car at the spawn point under the orbit base and clears the caching
	/// flag. A null object takes the garage back to the previous car. Either way the camera type
	/// and all navigation buttons are restored.
	/// </summary>
	public void InstantiateAssetBundleCar (GameObject carGO) {
		RALVENIXGameConstants.Log ("FLOWS:BG InstantiateAssetBundleCar");
		if (carGO != null) {
			// The property setter fires _vehicleChanged for the entry at Last_Current_Index, which
			// must still be this car's slot.
			CurrentVisibleCar = Instantiate (carGO, carSpawnPoint.position, carSpawnPoint.rotation);
			CurrentVisibleCar.transform.parent = _mouseRotator.garageBaseObject;
			RALVENIXGameConstants.isCacheingFromGarage = false;
		} else {
			NextButton.gameObject.SetActive (true);
			PreviousButton.gameObject.SetActive (true);
			CategoryUpBtn.SetActive (true);
			CategoryDownBtn.SetActive (true);
			_Previous ();
		}
		SetCameraAngleAndColor ();
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
	}

	/// <summary>
	/// Moves to the next car. The old car is destroyed and its bundle unloaded; stepping past the
	/// last entry switches to the next category, wrapping to the first, at its first car. A
	/// Resources car spawns at once. A bundle car hides navigation and is loaded if already on
	/// disk; otherwise, with a connection and enough space, a batch of up to
	/// AssetBundleDownloadCarCount cars from this slot on is downloaded under the progress panel.
	/// Low space or no connection falls back to the previous car with a popup.
	/// </summary>
	public void _Next () {
		ContentScroll2.contentScrollEvent.Invoke ();
		RALVENIXGameConstants.Log ("FLOWS:BG _Next - Last curent index " + RALVENIXGameConstants.Last_Current_Index);
		// Kept because the index is changed before the old car's bundle is unloaded.
		int previousIndex = RALVENIXGameConstants.Last_Current_Index;
		RALVENIXGameConstants.Last_Current_Index++;
		Destroy (CurrentVisibleCar);
		Resources.UnloadUnusedAssets ();
		Destroy (CurrentVisibleCar);
		LevelPackManager.Instance.UnloadAB_bundle (LocalGarageOrder [previousIndex]._CarName);
		if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count) {
			SetCarCategory (GetCategory (true), 0f);
			if (CategoryButton.buttonToggleStateEvent != null) {
				CategoryButton.buttonToggleStateEvent.Invoke ();
			}
			// Runs after SetCarCategory, so it overrides the visible state its GenerateCar just
			// set.
			CategoryUpBtn.SetActive (false);
			CategoryDownBtn.SetActive (false);
			return;
		}
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
		if (!LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle) {
			RALVENIXGameConstants.Log ("Instantiate car " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			CurrentVisibleCar = Instantiate (Resources.Load (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			CurrentVisibleCar.transform.parent = _mouseRotator.garageBaseObject;
			NextButton.gameObject.SetActive (true);
			PreviousButton.gameObject.SetActive (true);
		} else {
			NextButton.gameObject.SetActive (false);
			PreviousButton.gameObject.SetActive (false);
			CategoryUpBtn.SetActive (false);
			CategoryDownBtn.SetActive (false);
			if (LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY) {
				RALVENIXGameConstants.isCacheingFromGarage = true;
				LevelPackManager.Instance.LoadBundle (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
			} else if (RALVENIXGameConstants.IsInternetAvailable ()) {
				if (SimpleDiskUtils.DiskUtils.CheckAvailableSpace (true) > 20f + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f) {
					RALVENIXGameConstants.Log ("Showing Downloading Panel");
					// Starts the fill animation that Update drives until the bar passes 0.6.
					startDownloadAnim = true;
					if (DownloadingPanel) {
						DownloadingPanel.SetActive (true);
					}
					progressToAdd = 0f;
					if (FillImage) {
						FillImage.fillAmount = 0f;
					}
					// Set while the foreground batch runs; SelectCar clears it again.
					RALVENIXGameConstants.stopAutoDownload = true;
					if (LevelPackManager.Instance.isCarManifestLoaded) {
						// Skips slots past the list end and cars not marked NOT_DOWNLOADED. E.g.
						// at index 5 of a 7-car list with a batch of 4, only slots 5 and 6 are
						// tried.
						for (int i = 0; i < RALVENIXGameConstants.AssetBundleDownloadCarCount; i++) {
							if (RALVENIXGameConstants.Last_Current_Index + i < LocalGarageOrder.Count) {
								if (LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName)) == LevelPackManager.Instance.NOT_DOWNLOADED) {
									try {
										RALVENIXGameConstants.Log ("LCFC Next " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName);
										LevelPackManager.Instance.DownloadLoadBundleFromCacheInv (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName);
									} catch (System.Exception e) {
										Debug.Log (e, this);
									}
								}
							}
						}
					} else {
						StartCoroutine (LoadManifest ());
					}
					RALVENIXGameConstants.Log ("tempCarCounter " + tempCarCounter);
					if (DownloadingPercentageText) {
						// Singular "Car" when one or fewer is pending, e.g. "0/1 Car"; otherwise
						// "0/3 Cars".
						if (tempCarCounter > 1f) {
							DownloadingPercentageText.text = progressToAdd + "/" + tempCarCounter + " Cars";
						} else {
							DownloadingPercentageText.text = progressToAdd + "/" + tempCarCounter + " Car";
						}
					}
					if (DownloadingText) {
						DownloadingText.text = DownloadingCarText [RALVENIXGameConstants.DownloadingTextCount];
					}
					RALVENIXGameConstants.DownloadingTextCount++;
					if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length) {
						RALVENIXGameConstants.DownloadingTextCount = 0;
					}
					RALVENIXGameConstants.isCacheingFromGarage = true;
				} else {
					// The low-space path restores every button and goes back before showing the
					// popup.
					NextButton.gameObject.SetActive (true);
					PreviousButton.gameObject.SetActive (true);
					CategoryUpBtn.SetActive (true);
					CategoryDownBtn.SetActive (true);
					_Previous ();
					LowMemoryPopup.SetActive (true);
				}
			} else {
				// ShowNoInternetPopup also goes back to the previous car.
				ShowNoInternetPopup ();
			}
		}
		// Logged for whichever slot the index points at after the branches above, which after a
		// fallback is the previous car.
		GAHelper.LogEvent ("car_view", GetCarDetailsGA (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		GAHelper.LogEvent ("car_view", GetCarDetailsGA (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]), garageSource, 1L);
		SetCameraAngleAndColor ();
	}

	/// <summary>
	/// Steps the current category number by one, wraps across NUM_CHAPTERS and returns the
	/// VehicleCategory name with that number. With 5 chapters, next from 4 gives 0 and previous
	/// from 0 gives 4. VehicleCategory values are taken to run 0 to NUM_CHAPTERS - 1.
	/// </summary>
	string GetCategory (bool isNext) {
		int categoryIndex;
		if (isNext) {
			categoryIndex = RALVENIXGameConstants.GetCurrentVehicleCategoryInt ();
			categoryIndex++;
			if (categoryIndex > RALVENIXGameConstants.NUM_CHAPTERS - 1) {
				categoryIndex = 0;
			}
		} else {
			categoryIndex = RALVENIXGameConstants.GetCurrentVehicleCategoryInt ();
			categoryIndex--;
			RALVENIXGameConstants.Log ("Current index ** " + categoryIndex);
			if (categoryIndex < 0) {
				categoryIndex = RALVENIXGameConstants.NUM_CHAPTERS - 1;
			}
			RALVENIXGameConstants.Log ("Current index -- " + categoryIndex);
		}
		return ((VehicleCategory)categoryIndex).ToString ();
	}

	/// <summary>
	/// Mirror of _Next, also used as the rollback after failed loads, cancelled downloads and
	/// missing space. Stepping below 0 switches to the previous category; since SetCarCategory
	/// resets the index to 0, that lands on the category's first car, not its last. Bundle cars go
	/// through HandleAssetBundle.
	/// </summary>
	public void _Previous () {
		ContentScroll2.contentScrollEvent.Invoke ();
		RALVENIXGameConstants.Log ("FLOWS:BG _Previous");
		int previousIndex = RALVENIXGameConstants.Last_Current_Index;
		RALVENIXGameConstants.Last_Current_Index--;
		Debug.Log ("last index " + RALVENIXGameConstants.Last_Current_Index);
		// Uses the index from before the decrement, so the bundle of the car being left is the one
		// unloaded.
		DestroyCurrentCar (LocalGarageOrder [previousIndex]._CarName);
		if (RALVENIXGameConstants.Last_Current_Index < 0) {
			SetCarCategory (GetCategory (false), 0f);
			if (CategoryButton.buttonToggleStateEvent != null) {
				CategoryButton.buttonToggleStateEvent.Invoke ();
			}
			return;
		}
		carSpawnPoint.position = new Vector3 (carSpawnPoint.position.x, 2.5f, carSpawnPoint.position.z);
		if (!LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle) {
			CurrentVisibleCar = Instantiate (Resources.Load (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			CurrentVisibleCar.transform.parent = _mouseRotator.garageBaseObject;
			NextButton.gameObject.SetActive (true);
			PreviousButton.gameObject.SetActive (true);
		} else {
			NextButton.gameObject.SetActive (false);
			PreviousButton.gameObject.SetActive (false);
			CategoryUpBtn.SetActive (false);
			CategoryDownBtn.SetActive (false);
			HandleAssetBundle ();
		}
		SetCameraAngleAndColor ();
		// Built as category:position:name with the category enum name, not the vehicle name
		// GetCarDetailsGA uses; the position is 1-based.
		string carDetails = string.Format ("{0}:{1}:{2}", CarDynamicData.carDynamicData.GetCurrentCarCategory (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName), RALVENIXGameConstants.Last_Current_Index + 1, LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		GAHelper.LogEvent ("car_view", carDetails, RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		GAHelper.LogEvent ("car_view", carDetails, garageSource, 1L);
	}

	/// <summary>
	/// Advances with Mathf.Repeat over the enum's size and recurses past categories with no cars.
	/// With 4 categories, 3 wraps to 0; if 0 is empty it tries 1, and so on. At least one category
	/// must hold cars or the recursion does not end.
	/// </summary>
	int GetNextCategoryNumber (string currCategory) {
		int current = (int)EnumHelper.ToEnum<VehicleCategory> (currCategory, VehicleCategory.Vehicle_Cat_1);
		int next = (int)Mathf.Repeat (current + 1, System.Enum.GetValues (typeof(VehicleCategory)).Length);
		RALVENIXGameConstants.Log ("Next Category" + next);
		if (CarDynamicData.carDynamicData.SortedCategoryCars [next]._SortedCarsList.Count > 0) {
			return next;
		}
		return GetNextCategoryNumber (System.Enum.GetNames (typeof(VehicleCategory)) [next]);
	}

	/// <summary>
	/// Same walk backwards: Repeat(-1, 4) is 3, so category 0 wraps to the last one.
	/// </summary>
	int GetPrevCategoryNumber (string currCategory) {
		int current = (int)EnumHelper.ToEnum<VehicleCategory> (currCategory, VehicleCategory.Vehicle_Cat_1);
		int prev = (int)Mathf.Repeat (current - 1, System.Enum.GetValues (typeof(VehicleCategory)).Length);
		RALVENIXGameConstants.Log ("prev Category" + prev);
		if (CarDynamicData.carDynamicData.SortedCategoryCars [prev]._SortedCarsList.Count > 0) {
			return prev;
		}
		return GetPrevCategoryNumber (System.Enum.GetNames (typeof(VehicleCategory)) [prev]);
	}

	/// <summary>
	/// Loads or downloads the bundle car at the current slot like _Next's bundle branch. It also
	/// runs CheckProgress every 15 seconds, after a first 15-second wait, so a stalled download
	/// gets cancelled. The batch loop has no range or status check; a car that fails to start,
	/// including a slot past the list end, is skipped by the empty catch.
	/// </summary>
	void HandleAssetBundle () {
		RALVENIXGameConstants.Log ("FLOWS:BG HandleAssetBundle");
		if (LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus (LevelPackManager.Instance.packNames.IndexOf (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY) {
			RALVENIXGameConstants.Log ("File Downloaded ");
			RALVENIXGameConstants.isCacheingFromGarage = true;
			LevelPackManager.Instance.LoadBundle (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		} else if (RALVENIXGameConstants.IsInternetAvailable ()) {
			if (SimpleDiskUtils.DiskUtils.CheckAvailableSpace (true) > 20f + RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f) {
				RALVENIXGameConstants.Log ("Showing Downloading Panel");
				// CancelDownloadYes, DelayPopup and CheckProgress itself stop this repeat.
				InvokeRepeating ("CheckProgress", 15f, 15f);
				startDownloadAnim = true;
				if (DownloadingPanel) {
					DownloadingPanel.SetActive (true);
				}
				progressToAdd = 0f;
				if (FillImage) {
					FillImage.fillAmount = 0f;
				}
				RALVENIXGameConstants.stopAutoDownload = true;
				if (LevelPackManager.Instance.isCarManifestLoaded) {
					for (int i = 0; i < RALVENIXGameConstants.AssetBundleDownloadCarCount; i++) {
						try {
							RALVENIXGameConstants.Log ("LCFC HandleAssetBundle " + LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName);
							LevelPackManager.Instance.DownloadLoadBundleFromCacheInv (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName);
						} catch (System.Exception) {
						}
					}
				} else {
					StartCoroutine (LoadManifest ());
				}
				RALVENIXGameConstants.Log ("tempCarCounter " + tempCarCounter);
				if (DownloadingPercentageText) {
					if (tempCarCounter > 1f) {
						DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Cars";
					} else {
						DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Car";
					}
				}
				if (DownloadingText) {
					DownloadingText.text = DownloadingCarText [RALVENIXGameConstants.DownloadingTextCount];
				}
				RALVENIXGameConstants.DownloadingTextCount++;
				if (RALVENIXGameConstants.DownloadingTextCount >= DownloadingCarText.Length) {
					RALVENIXGameConstants.DownloadingTextCount = 0;
				}
				RALVENIXGameConstants.isCacheingFromGarage = true;
			} else {
				// This path re-enables only the next and previous buttons before stepping back.
				NextButton.gameObject.SetActive (true);
				PreviousButton.gameObject.SetActive (true);
				_Previous ();
				LowMemoryPopup.SetActive (true);
			}
		} else {
			ShowNoInternetPopup ();
		}
	}

	/// <summary>
	/// Restores all navigation, returns to the previous car and shows the popup if one is assigned.
	/// </summary>
	public void ShowNoInternetPopup () {
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
		_Previous ();
		if (noInternetPopup) {
			noInternetPopup.SetActive (true);
		}
	}

	/// <summary>
	/// Same rollback as ShowNoInternetPopup, then shows the redownload popup.
	/// </summary>
	public void ShowRedownloadCarPopup () {
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
		_Previous ();
		CarRedownloadPopup.SetActive (true);
	}

	/// <summary>
	/// Logs the attempt with session, install age, play count and product id. When online, and the
	/// car is unlockable by purchase and has an id, it is bought as a non-consumable product. On
	/// success the car is unlocked, store pack 2 marked purchased, prefs saved, the owned count
	/// raised and InitialiseCars refreshes the garage; failure is only logged. Offline raises the
	/// no-internet event instead.
	/// </summary>
	public void IAPPurchaseButton () {
		_DynamicCarProperties carProperty = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty), garageSource, 1L);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty) + " session", RALVENIXGameConstants.SessionCounter.ToString (), 1L);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty) + " days_since_install", DateMaster.instance.returnDays ().ToString (), 1L);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
		GAHelper.LogEvent ("car_get", GetCarDetailsGA (carProperty) + " product_id", carProperty._IAP_id, 1L);
		if (RALVENIXGameConstants.IsInternetAvailable ()) {
			if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP) {
				if (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAP_id != null) {
					Prime31.IAP.purchaseNonconsumableProduct (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._IAP_id, (bool didSucceed, string error) => {
						if (!didSucceed) {
							RALVENIXGameConstants.Log ("purchase error: " + error);
						} else {
							CarDynamicData.UnlockCar (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
							G2WIAPHelper.instance.Store_IAPPacks [2].IsPurchased = true;
							PlayerPrefs.Save ();
							Profile.CarsOwned++;
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty), garageSource, 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty) + " session", RALVENIXGameConstants.SessionCounter.ToString (), 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty) + " days_since_install", DateMaster.instance.returnDays ().ToString (), 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty) + " product_id", carProperty._IAP_id, 1L);
							GAHelper.LogEvent ("car_buy", GetCarDetailsGA (carProperty) + " iap_price", carProperty._IAPValue, 1L);
							StartCoroutine (InitialiseCars ());
						}
					});
				}
			}
		} else {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
		}
	}

	/// <summary>
	/// Online it only disables scrolling of the category list; offline it shows a native alert.
	/// </summary>
	public void IAP_CarCategory () {
		string currentCategory = RALVENIXGameConstants.CurrentCarCategory;
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			CarCategoryScroll.GetComponent<ScrollRect> ().enabled = false;
		} else {
			Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		}
	}

	/// <summary>
	/// Only coin-unlockable cars go through here. With enough coins the price is deducted, the car
	/// unlocked and saved, analytics logged with the coin source, and InitialiseCars refreshes the
	/// garage; a balance of 500 and a price of 300 leaves 200. Short of coins, the locked popup is
	/// shown instead.
	/// </summary>
	public void CoinPurchaseButton () {
		_DynamicCarProperties carData = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		if (carData._UnlockByCoin) {
			RALVENIXGameConstants.Log ("coin blanc :" + ScoreManager.CoinBalance + "current coins : " + carData._CoinValue);
			if (ScoreManager.CoinBalance >= carData._CoinValue) {
				ScoreManager.UpdateCoinBalance (-carData._CoinValue);
				Profile.CarsOwned++;
				// Worked out after the deduction, for the analytics below.
				string coinSource = RALVENIXGameConstants.IsCoinsBought (carData._CoinValue);
				CarDynamicData.UnlockCar (carData._CarName);
				PlayerPrefs.Save ();
				GAHelper.LogEvent ("garage_action", "action", "unlock_with_coins", 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData), carData._CoinValue.ToString (), 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData), coinSource, 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData) + "sessions", RALVENIXGameConstants.SessionCounter.ToString (), 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData) + " days_since_install", DateMaster.instance.returnDays ().ToString (), 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
				GAHelper.LogEvent ("car_unlock", GetCarDetailsGA (carData), garageSource, 1L);
				GAHelper.LogEvent ("coin_spent " + RalvenixCrossGame.CurrentChapterLevelGA, "car:" + coinSource, carData._CoinValue.ToString (), 1L);
				StartCoroutine (InitialiseCars ());
			} else {
				CarLockedPopUp.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Switches the current car to colour slot 0; a car script must be set.
	/// </summary>
	public void ColorButtonPinkLambo () {
		int colorIndex = 0;
		_currentCarScript.SwitchColor (colorIndex);
	}

	/// <summary>
	/// Closes the not-enough-coins popup and logs the choice.
	/// </summary>
	public void LaterCar () {
		RALVENIXGameConstants.Log ("FLOWS:BG  LaterCar");
		GAHelper.LogEvent ("not_enough_coins_popup_garage", "action", "later", 1L);
		CarLockedPopUp.SetActive (false);
	}

	/// <summary>
	/// Closes the popup, logs the choice and opens the store on top of the garage.
	/// </summary>
	public void CarPopUpStore () {
		RALVENIXGameConstants.Log ("FLOWS:BG  CarPopUpStore");
		GAHelper.LogEvent ("not_enough_coins_popup_garage", "action", "get_now", 1L);
		CarLockedPopUp.SetActive (false);
		OpenStore ();
	}

	public void LaterColorSlider () {
		NotEnoughCoinsSlider.SetActive (false);
	}

	/// <summary>
	/// Downloads the platform's asset bundle manifest, writes it to persistent storage as
	/// &lt;platform&gt;.bytes, loads it as a bundle and stores its AssetBundleManifest in
	/// LevelPackManager. isCarManifestLoaded becomes true only after that succeeds, and false on a
	/// download error.
	/// </summary>
	public IEnumerator LoadManifest () {
		RALVENIXGameConstants.Log ("FLOWS:BG LoadManifest");
		WWW wwwManifest = new WWW ("https://cdn.assets.example/content/ssd/android/1_3/Android/" + AssetBundles.Utility.GetPlatformName ());
		yield return wwwManifest;
		if (wwwManifest.error != null) {
			RALVENIXGameConstants.Log ("Manifest download had an error:" + wwwManifest.error);
			LevelPackManager.Instance.isCarManifestLoaded = false;
			yield break;
		}
		string manifestPath = Application.persistentDataPath + System.IO.Path.DirectorySeparatorChar + AssetBundles.Utility.GetPlatformName () + ".bytes";
		// AssetBundle.LoadFromFile reads from a path, so the bytes are saved first.
		System.IO.File.WriteAllBytes (manifestPath, wwwManifest.bytes);
		AssetBundle manifestBundle = AssetBundle.LoadFromFile (manifestPath);
		LevelPackManager.m_AssetBundleManifest = (AssetBundleManifest)manifestBundle.LoadAsset ("AssetBundleManifest");
		LevelPackManager.Instance.isCarManifestLoaded = true;
	}

	public void LowMemoryPopupOk () {
		LowMemoryPopup.SetActive (false);
	}

	public void ColorSliderStore () {
		NotEnoughCoinsSlider.SetActive (false);
		OpenStore ();
	}

	/// <summary>
	/// Reports which purchase made the car available: store pack 0 wins when bought; otherwise the
	/// current category's pack, indexed by its enum number, is reported when bought.
	/// </summary>
	void GA_IAPUsedEvent () {
		string packName = string.Empty;
		if (G2WIAPHelper.instance.Store_IAPPacks [0].IsPurchased) {
			packName = G2WIAPHelper.instance.Store_IAPPacks [0].displayName;
			GAHelper.LogEvent ("iap_car_used", "pack_name", packName, 1L);
		} else {
			VehicleCategory category = EnumHelper.ToEnum<VehicleCategory> (RALVENIXGameConstants.CurrentCarCategory, VehicleCategory.Vehicle_Cat_1);
			if (G2WIAPHelper.instance.Category_IAPPacks.Count > 0 && G2WIAPHelper.instance.Category_IAPPacks [(int)category].IsPurchased) {
				packName = G2WIAPHelper.instance.Category_IAPPacks [(int)category].displayName;
				GAHelper.LogEvent ("iap_car_used", "car_id", packName, 1L);
			}
		}
	}

	/// <summary>
	/// Makes the shown car the selected one, stops downloads, unloads bundles and routes by entry
	/// flag. From level end: a car outside the chapter, or a level at MaxLevelsInChapter or beyond,
	/// goes to chapter select; offline past the grace plays shows a panel; a locked next level
	/// replays the current one. Level select does the same without the last two checks; pause
	/// reloads the current level. Free drive restarts; no flag goes to chapter select. Each flag is
	/// cleared first, so it applies once.
	/// </summary>
	public void SelectCar () {
		_DynamicCarProperties carData = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index];
		RALVENIXGameConstants.CurrentCar = carData._CarName;
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (carData), RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (carData), "garage", 1L);
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (carData) + " session", RALVENIXGameConstants.SessionCounter.ToString (), 1L);
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (carData) + " days_since_install", DateMaster.instance.returnDays ().ToString (), 1L);
		GAHelper.LogEvent ("car_select", GetCarDetailsGA (carData) + " gameplays", RALVENIXGameConstants.GamePlayCounter.ToString (), 1L);
		GAHelper.LogEvent ("startlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "source", "replay_interim", 1L);
		GA_IAPUsedEvent ();
		LevelPackManager.Instance.CancelDownload ();
		RALVENIXGameConstants.stopAutoDownload = false;
		// Resets the background chain, so the next DownloadNextCar call starts at packNames index
		// 1.
		downloadingCarNo = 0;
		LevelPackManager.Instance.UnloadAB_bundle (string.Empty);
		VehicleCategory currentCategory = CarDynamicData.carDynamicData.GetCurrentCarCategory (RALVENIXGameConstants.CurrentCar);
		bool isCategoryInChapter = false;
		// In free drive no chapter config is loaded and the flag stays false; the free drive
		// branches below never read it.
		if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE) {
			// The config asset is named after the game mode.
			ChapterConfig chapterConfig = Resources.Load<ChapterConfig> (RALVENIXGameConstants.gameMode.ToString ());
			if (chapterConfig != null) {
				isCategoryInChapter = chapterConfig.isVehicleCategory (carData._CarCategory);
			}
		}
		if (RALVENIXGameConstants.GarageFromLevelEnd) {
			RALVENIXGameConstants.GarageFromLevelEnd = false;
			if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE) {
				if (!isCategoryInChapter || RALVENIXGameConstants.currentLevelNumber >= RALVENIXGameConstants.MaxLevelsInChapter ()) {
					// _ChapterAssigned is 1-based: chapter 3 gives index 2, which is also cast to
					// GameMode, so the two numberings must line up.
					ChapterSelect.currentChapterToShow = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._ChapterAssigned - 1;
					RALVENIXGameConstants.clickedLevelSelectBtn = true;
					RALVENIXGameConstants.gameMode = (GameMode)ChapterSelect.currentChapterToShow;
					SceneManager.LoadScene ("ChapterLevelSelect");
					return;
				}
				if (!RALVENIXGameConstants.IsInternetAvailable () && RALVENIXGameConstants.nextLevelNumber > RALVENIXGameConstants.Grace_plays) {
					noInternelLevelPanel.SetActive (true);
					return;
				}
				if (!ScoreManager.IsLevelUnlocked (RALVENIXGameConstants.gameMode, RALVENIXGameConstants.nextLevelNumber)) {
					LevelDataManager.instance.LoadNextLevel (RALVENIXGameConstants.currentLevelNumber);
					return;
				}
				LevelDataManager.instance.LoadNextLevel (RALVENIXGameConstants.nextLevelNumber);
			} else if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) {
				LevelDataManager.instance.RestartFreeDrive ();
			}
		} else if (RALVENIXGameConstants.GarageFromLevelSelect) {
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE) {
				if (!isCategoryInChapter) {
					ChapterSelect.currentChapterToShow = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._ChapterAssigned - 1;
					RALVENIXGameConstants.gameMode = (GameMode)ChapterSelect.currentChapterToShow;
					RALVENIXGameConstants.clickedLevelSelectBtn = true;
					SceneManager.LoadScene ("ChapterLevelSelect");
					return;
				}
				if (!ScoreManager.IsLevelUnlocked (RALVENIXGameConstants.gameMode, RALVENIXGameConstants.nextLevelNumber)) {
					LevelDataManager.instance.LoadNextLevel (RALVENIXGameConstants.currentLevelNumber);
					return;
				}
				LevelDataManager.instance.LoadNextLevel (RALVENIXGameConstants.nextLevelNumber);
			} else if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) {
				LevelDataManager.instance.RestartFreeDrive ();
			}
		} else if (RALVENIXGameConstants.GarageFromPause) {
			RALVENIXGameConstants.GarageFromPause = false;
			if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE) {
				LevelDataManager.instance.RestartFreeDrive ();
			} else {
				if (!isCategoryInChapter) {
					ChapterSelect.currentChapterToShow = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._ChapterAssigned - 1;
					RALVENIXGameConstants.gameMode = (GameMode)ChapterSelect.currentChapterToShow;
					RALVENIXGameConstants.clickedLevelSelectBtn = true;
					SceneManager.LoadScene ("ChapterLevelSelect");
					return;
				}
				LevelDataManager.instance.LoadNextLevel (RALVENIXGameConstants.currentLevelNumber);
			}
		} else {
			ChapterSelect.currentChapterToShow = LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._ChapterAssigned - 1;
			RALVENIXGameConstants.gameMode = (GameMode)ChapterSelect.currentChapterToShow;
			RALVENIXGameConstants.clickedLevelSelectBtn = true;
			SceneManager.LoadScene ("ChapterLevelSelect");
		}
	}

	/// <summary>
	/// Slot 4 is the slider colour: it becomes current only when the picker is bought and is not
	/// switched here. Any other slot, e.g. 2, switches the car's colour directly.
	/// </summary>
	public void ColorButton_MultipleColor_func (int MatNo) {
		if (MatNo != 4) {
			_currentCarScript.SwitchColor (MatNo);
		} else {
			GAHelper.LogEvent ("Color Palette - Expand", "Tapped");
			if (RALVENIXGameConstants.IsColorPickerPurchased) {
				_currentCarScript.currentColor = MatNo;
			}
		}
	}

	/// <summary>
	/// Tints material 4 of the current car and switches to it. With the picker bought, that colour
	/// becomes current and its red, green and blue are saved under per-car keys; alpha is not
	/// stored. Does nothing while no car script is set.
	/// </summary>
	public void SliderColorApplication (Color SliderVal) {
		if (_currentCarScript != null) {
			_currentCarScript.myMaterials [4].color = SliderVal;
			_currentCarScript.SwitchColor (4);
			string carName = _currentCarScript.carName;
			print ("Car name " + carName);
			if (RALVENIXGameConstants.IsColorPickerPurchased) {
				_currentCarScript.currentColor = 4;
				PlayerPrefs.SetFloat ("ColorCodeOf5thMat_red_" + carName, SliderVal.r);
				PlayerPrefs.SetFloat ("ColorCodeOf5thMat_green_" + carName, SliderVal.g);
				PlayerPrefs.SetFloat ("ColorCodeOf5thMat_blue_" + carName, SliderVal.b);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Stops background downloads, unloads the current car's bundle and leaves by the first
	/// matching flag, checked in the order level select, level end, chapter select, store, pause.
	/// From level select or level end in free drive the flag is cleared but no scene loads. With no
	/// flag, GarageFromChapterSelect is set before chapter select loads.
	/// </summary>
	public void BackToChapterSelectButton () {
		RALVENIXGameConstants.Log ("FLOWS:BG  BackToChapterSelectButton");
		RALVENIXGameConstants.stopAutoDownload = true;
		downloadingCarNo = 0;
		LevelPackManager.Instance.UnloadAB_bundle (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		if (RALVENIXGameConstants.GarageFromLevelSelect) {
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE) {
				RALVENIXGameConstants.clickedLevelSelectBtn = true;
				SceneManager.LoadScene ("ChapterLevelSelect");
			}
		} else if (RALVENIXGameConstants.GarageFromLevelEnd) {
			RALVENIXGameConstants.GarageFromLevelSelect = false;
			RALVENIXGameConstants.GarageFromLevelEnd = false;
			if (RALVENIXGameConstants.gameMode != GameMode.FREE_DRIVE) {
				RALVENIXGameConstants.clickedLevelSelectBtn = true;
				SceneManager.LoadScene ("ChapterLevelSelect");
			}
		} else if (RALVENIXGameConstants.GarageFromChapterSelect) {
			RALVENIXGameConstants.GarageFromChapterSelect = false;
			RALVENIXGameConstants.clickedLevelSelectBtn = true;
			SceneManager.LoadScene ("ChapterLevelSelect");
		} else if (RALVENIXGameConstants.GarageFromStore) {
			RALVENIXGameConstants.GarageFromStore = false;
			RALVENIXGameConstants.clickedLevelSelectBtn = true;
			SceneManager.LoadScene ("ChapterLevelSelect");
		} else if (RALVENIXGameConstants.GarageFromPause) {
			RALVENIXGameConstants.GarageFromPause = false;
			RALVENIXGameConstants.GarageFromChapterSelect = false;
			RALVENIXGameConstants.clickedLevelSelectBtn = true;
			SceneManager.LoadScene ("ChapterLevelSelect");
		} else {
			RALVENIXGameConstants.GarageFromChapterSelect = true;
			SceneManager.LoadScene ("ChapterLevelSelect");
		}
	}

	void BuyCarCategory (VehicleCategory carCategory) {
	}

	/// <summary>
	/// With enough coins, swaps the palette for the slider, marks the picker bought, applies red
	/// and deducts the price; otherwise shows the not-enough-coins slider. The flag is set before
	/// SliderColorApplication so the default red is saved for the car.
	/// </summary>
	public void ColorSliderPurchaseButton () {
		if (ScoreManager.CoinBalance >= RALVENIXGameConstants.colorsliderunlock_coins) {
			BaseGarageUIManager.instance.PurchaseSliderUnlockCoins.SetActive (false);
			BaseGarageUIManager.instance.ColorPallete.SetActive (false);
			BaseGarageUIManager.instance.PurchaseSlider.SetActive (true);
			RALVENIXGameConstants.IsColorPickerPurchased = true;
			Color defaultColor = new Color (1f, 0f, 0f, 1f);
			SliderColorApplication (defaultColor);
			ScoreManager.UpdateCoinBalance (-RALVENIXGameConstants.colorsliderunlock_coins);
			string coinSource = RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.colorsliderunlock_coins);
		} else {
			NotEnoughCoinsSlider.SetActive (true);
		}
	}

	/// <summary>
	/// Loads the store additively with the coin preference, so the garage scene stays loaded
	/// underneath.
	/// </summary>
	public void OpenStore () {
		GAHelper.LogEvent ("garage_action", "action", "store", 1L);
		RALVENIXGameConstants._storepreference = StorePreference.COINS;
		SceneManager.LoadScene ("Store", LoadSceneMode.Additive);
	}

	/// <summary>
	/// Buys the combo pack when online. On success banners are removed, combo and no-ads flagged
	/// and the button hidden. Every car is then unlocked with its coin, purchase and XP unlock
	/// options cleared, and InitialiseCars refreshes the view. Failure is only logged.
	/// </summary>
	public void IAP_Combo () {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Prime31.IAP.purchaseNonconsumableProduct ("com.ralnovan.dpt.combo", (bool didSucceed, string error) => {
				RALVENIXGameConstants.Log ("Purchasing: com.ralnovan.dpt.combo");
				if (!didSucceed) {
					RALVENIXGameConstants.Log ("Purchase Error: " + error);
					return;
				}
				RALVENIXAdHelper.DestroyBanner ();
				RALVENIXGameConstants.ComboPurchased = true;
				RALVENIXGameConstants.NoAdsPurchased = true;
				ComboButton.SetActive (false);
				for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
					CarDynamicData.UnlockCar (CarDynamicData.carDynamicData.DynamicCars [i]._CarName);
					PlayerPrefs.Save ();
					CarDynamicData.carDynamicData.DynamicCars [i]._IsCarUnlocked = true;
					CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByCoin = false;
					CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP = false;
					CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByXP = false;
				}
				StartCoroutine (InitialiseCars ());
			});
		} else {
			RALVENIXGameConstants.ShowNoInternetPopup ();
		}
	}

	/// <summary>
	/// Only opens the confirmation; CancelDownloadYes or CancelDownloadNo finishes it.
	/// </summary>
	public void CancelDownload () {
		RALVENIXGameConstants.Log ("FLOWS:BG  CancelDownload");
		DownloadingCancelConfirmPanel.SetActive (true);
	}

	/// <summary>
	/// Restores navigation, closes both panels, stops the watchdog and the download, marks each
	/// slot of the batch from the current one as cancelled, zeroes the car counter and returns to
	/// the previous car. Slots past the list end are skipped.
	/// </summary>
	public void CancelDownloadYes () {
		RALVENIXGameConstants.Log ("FLOWS:BG  CancelDownloadYes");
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
		DownloadingPanel.SetActive (false);
		DownloadingCancelConfirmPanel.SetActive (false);
		CancelInvoke ("CheckProgress");
		LevelPackManager.Instance.CancelDownload ();
		for (int i = 0; i < RALVENIXGameConstants.AssetBundleDownloadCarCount; i++) {
			try {
				RALVENIXGameConstants.Log ("SetStatusofCancelledCars " + (RALVENIXGameConstants.Last_Current_Index + i + 1));
				if (RALVENIXGameConstants.Last_Current_Index + i < LocalGarageOrder.Count) {
					LevelPackManager.Instance.SetStatusofCancelledCars (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index + i]._CarName);
				}
			} catch (System.Exception) {
			}
		}
		tempCarCounter = 0f;
		_Previous ();
	}

	public void CancelDownloadNo () {
		RALVENIXGameConstants.Log ("FLOWS:BG  CancelDownloadNo");
		DownloadingCancelConfirmPanel.SetActive (false);
	}

	/// <summary>
	/// Called from InstantiateAssetBundleCarDependency per finished request. The counter is raised
	/// and shown. With a fill image it becomes fill + 0.3 / tempCarCounter × counter, and the fill
	/// becomes 0.6 + 0.4 × (6 − tempCarCounter) / 6. With 3 pending, fill 0.6 and counter 0, the
	/// label reads "1/3 Cars", the counter becomes 0.7 and the fill 0.8. Fewer than one pending
	/// starts DelayPopup.
	/// </summary>
	public void ShowDownloadProgress () {
		progressToAdd++;
		if (DownloadingPercentageText) {
			if (tempCarCounter > 1f) {
				DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Cars";
			} else {
				DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Car";
			}
		}
		if (FillImage) {
			progressToAdd = FillImage.fillAmount + 0.3f / tempCarCounter * progressToAdd;
			FillImage.fillAmount = 0.6f + 0.4f * ((6f - tempCarCounter) / 6f);
		}
		// The label is rewritten with the recomputed value once it reaches 0.92.
		if (DownloadingPercentageText && progressToAdd >= 0.92f) {
			if (tempCarCounter > 1f) {
				DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Cars";
			} else {
				DownloadingPercentageText.text = progressToAdd.ToString () + "/" + tempCarCounter + " Car";
			}
		}
		if (tempCarCounter < 1f) {
			StartCoroutine ("DelayPopup");
		}
	}

	/// <summary>
	/// Adds 0.7 × t to the fill each frame while t grows by 0.0006, so from t = 0 the bar passes
	/// 0.6 after about 54 frames and the animation stops. t is never reset, so later runs take
	/// bigger steps.
	/// </summary>
	void ShowDownloadAnim () {
		if (!FillImage) {
			return;
		}
		FillImage.fillAmount += Mathf.Lerp (0f, 0.7f, t);
		t += 0.0006f;
		if (FillImage.fillAmount > 0.6f) {
			startDownloadAnim = false;
		}
	}

	/// <summary>
	/// Stops the watchdog, loads the current car's bundle, and after one second hides both panels
	/// and resets the bar and counter.
	/// </summary>
	IEnumerator DelayPopup () {
		RALVENIXGameConstants.Log ("FLOWS:BG  DelayPopup");
		CancelInvoke ("CheckProgress");
		LevelPackManager.Instance.LoadBundle (LocalGarageOrder [RALVENIXGameConstants.Last_Current_Index]._CarName);
		yield return new WaitForSeconds (1f);
		StopCoroutine ("DelayPopup");
		RALVENIXGameConstants.Log ("after 1 sec");
		if (DownloadingPanel) {
			DownloadingPanel.SetActive (false);
		}
		DownloadingCancelConfirmPanel.SetActive (false);
		progressToAdd = 0f;
		if (FillImage) {
			FillImage.fillAmount = 0f;
		}
	}

	public void StartCheckProgress () {
	}

	/// <summary>
	/// Restores all navigation buttons and returns to the previous car.
	/// </summary>
	public void TakeBackToThePreviousCar () {
		NextButton.gameObject.SetActive (true);
		PreviousButton.gameObject.SetActive (true);
		CategoryUpBtn.SetActive (true);
		CategoryDownBtn.SetActive (true);
		_Previous ();
	}

	/// <summary>
	/// Stall watchdog run every 15 seconds by HandleAssetBundle: if progressToAdd has not changed
	/// since the last tick, the download is cancelled and the no-internet popup shown. For the
	/// first download previousProgress is 0, so if no bundle finishes within 15 seconds the first
	/// tick cancels.
	/// </summary>
	void CheckProgress () {
		if (progressToAdd == previousProgress) {
			RALVENIXGameConstants.Log ("download error");
			CancelInvoke ("CheckProgress");
			CancelDownloadYes ();
			noInternetPopup.SetActive (true);
		} else {
			previousProgress = progressToAdd;
		}
	}

	/// <summary>
	/// Starts ReLoadLocalGarageOrder by name.
	/// </summary>
	public void ReLoadLocalGarage () {
		RALVENIXGameConstants.Log ("FLOWS:BG  ReLoadLocalGarage");
		StartCoroutine ("ReLoadLocalGarageOrder");
	}

	/// <summary>
	/// Waits a tenth of a second, re-points LocalGarageOrder at the current category and refreshes
	/// through InitialiseCars.
	/// </summary>
	IEnumerator ReLoadLocalGarageOrder () {
		RALVENIXGameConstants.Log ("FLOWS:BG  ReLoadLocalGarageOrder");
		yield return new WaitForSeconds (0.1f);
		UpdateLocalGarage ();
		RALVENIXGameConstants.Log ("count : " + LocalGarageOrder.Count);
		StartCoroutine (InitialiseCars ());
	}

	/// <summary>
	/// Bounds from the shown car's VehicleCharacterSettings, which the object must carry; with no
	/// car shown, falls back to the static instance.
	/// </summary>
	public Bounds GetCurrentCarBounds () {
		if (CurrentVisibleCar) {
			return CurrentVisibleCar.GetComponent<VehicleCharacterSettings> ().vehicleBound;
		}
		return VehicleCharacterSettings.instance.vehicleBound;
	}

	/// <summary>
	/// Length is the bounds' z size, with the same fallback.
	/// </summary>
	public float GetCurrentCarLength () {
		if (CurrentVisibleCar) {
			return CurrentVisibleCar.GetComponent<VehicleCharacterSettings> ().vehicleBound.size.z;
		}
		return VehicleCharacterSettings.instance.vehicleBound.size.z;
	}

	public float GetCurrentVehicleAspect () {
		if (CurrentVisibleCar) {
			return CurrentVisibleCar.GetComponent<VehicleCharacterSettings> ().VehicleAspect;
		}
		return VehicleCharacterSettings.instance.VehicleAspect;
	}

	/// <summary>
	/// Opens or closes the refill panel by its own active state and logs which.
	/// </summary>
	public void ToggleFuelPanel () {
		if (!fuelRefillPanel.activeSelf) {
			fuelRefillPanel.SetActive (true);
			GAHelper.LogEvent ("select_fuel", "source", "garage", 1L);
			GAHelper.LogEvent ("garage_action", "action", "fuel", 1L);
		} else {
			fuelRefillPanel.SetActive (false);
			GAHelper.LogEvent ("out_of_fuel_popup_close", "close", RalvenixCrossGame.CurrentChapterLevelGA, 1L);
		}
	}

	/// <summary>
	/// Offline raises the no-internet event; otherwise flags the free-fuel video and shows a
	/// rewarded ad. AwardFreeFuel is the listener Start registers on the ad helper's free-fuel
	/// event.
	/// </summary>
	public void FreeFuel () {
		if (!RALVENIXGameConstants.IsInternetAvailable ()) {
			EventManager.NoInternetEvent.Invoke (true, RALVENIXGameConstants.NoInternetText);
			return;
		}
		RALVENIXGameConstants.isWatchVideoForFreeFuel = true;
		RALVENIXAdHelper.ShowRewardedVideo ();
	}

	/// <summary>
	/// Refills the selected car by FuelRefillAmount, redraws the bars, clears the out-of-fuel flag,
	/// closes the panel, logs and refreshes the fuel UI.
	/// </summary>
	void AwardFreeFuel () {
		CarDynamicData.SetCarFuel (RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
		carFuel.SetBars (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar), false);
		CarDynamicData.IsFuelOver = false;
		fuelRefillPanel.SetActive (false);
		GAHelper.LogEvent ("out_of_fuel_popup_video", RalvenixCrossGame.CurrentChapterLevelGA, RALVENIXGameConstants.FuelRefillAmount.ToString (), 1L);
		_DynamicCarProperties carData = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);
		BaseGarageUIManager.instance.UpdateFuel (carData);
	}

	/// <summary>
	/// Returns without charging when coins are short or the tank is already at the car's _CarFuel
	/// capacity. Otherwise it refills by FuelRefillAmount, deducts FuelRefillCoins, closes the
	/// panel and logs the spend with its coin source.
	/// </summary>
	public void BuyFuelWithCoins () {
		if (ScoreManager.CoinBalance < RALVENIXGameConstants.FuelRefillCoins) {
			return;
		}
		_DynamicCarProperties carData = CarDynamicData.carDynamicData.SortedDynamicCars.Find (x => x._CarName == RALVENIXGameConstants.CurrentCar);
		if (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar) >= carData._CarFuel) {
			return;
		}
		CarDynamicData.SetCarFuel (RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
		carFuel.SetBars (CarDynamicData.GetCarFuel (RALVENIXGameConstants.CurrentCar), false);
		ScoreManager.UpdateCoinBalance (-RALVENIXGameConstants.FuelRefillCoins);
		CarDynamicData.IsFuelOver = false;
		fuelRefillPanel.SetActive (false);
		BaseGarageUIManager.instance.UpdateFuel (carData);
		GAHelper.LogEvent ("out_of_fuel_popup_coin", RalvenixCrossGame.CurrentChapterLevelGA, RALVENIXGameConstants.FuelRefillCoins.ToString (), 1L);
		string coinSource = RALVENIXGameConstants.IsCoinsBought (RALVENIXGameConstants.FuelRefillCoins);
		GAHelper.LogEvent ("out_of_fuel_popup_coin", RalvenixCrossGame.CurrentChapterLevelGA, coinSource, 1L);
		GAHelper.LogEvent ("coin_spent " + RalvenixCrossGame.CurrentChapterLevelGA, "fuel:" + coinSource, RALVENIXGameConstants.FuelRefillCoins.ToString (), 1L);
	}

	void NoInternetPopup (bool isActive) {
		noInternetPopup.SetActive (isActive);
	}

	/// <summary>
	/// Formats vehicleName:position:carName, where position is Last_Current_Index + 1, so index 2
	/// yields "…:3:…". The position comes from the current slot, not from the property passed in.
	/// </summary>
	string GetCarDetailsGA (_DynamicCarProperties property) {
		string vehicleName = RalvenixCrossGame.GetVehicleName (property._CarCategory);
		return string.Format ("{0}:{1}:{2}", vehicleName, RALVENIXGameConstants.Last_Current_Index + 1, property._CarName);
	}
}
