/*
 * Runs one driving level: it spawns the player's vehicle, routes steering input to it, moves the
 * player through a fixed order of parking spots, and settles the win or loss. Awake stores the
 * instance in the static gameManager field and records the level numbers in RALVENIXGameConstants.
 * Start then spawns the car and either activates the first parking spot or, in free drive, loads
 * the extra scenes. Each frame, Update switches on currentGameState: INGAME steers the car,
 * GAMELOSE and REVIVE stop the car and lead to GameOver, and GAMEWIN computes stars, fuel and
 * coins once before moving to OTHER. Parked is called as spots are reached and sets GAMEWIN once
 * no spot is still enabled; results are saved under PlayerPrefs keys built from the game mode name
 * and the level number.
 */
using System;
using System.IO;
using SelvoDor;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs an AudioSource on the same GameObject, because Awake, StartAudio and the clip choice all
/// fetch it with GetComponent.
/// </summary>
public class GameManager : MonoBehaviour
{
	public GameObject ArrowCam;
	/// <summary>
	/// Update runs the branch for this state every frame. The first touch sets INGAME; Parked and
	/// Winthegame set GAMEWIN; Update itself moves between GAMELOSE, REVIVE and OTHER.
	/// </summary>
	public AllGameStates currentGameState;
	[HideInInspector]
	public int timeRemaining;
	[HideInInspector]
	public int timeToStartGame;
	public AllDrives currentDrive;
	/// <summary>
	/// Chooses the steering source in Update: ACCELEROMETER uses device tilt, BUTTONS uses
	/// buttonSensitivity, and any other value reads the on-screen Steering wheel.
	/// </summary>
	public AllDrivesLocal currentDriveLocal;
	public bool isFirstLevel;
	[HideInInspector]
	public Rigidbody myCarRigidbody;
	/// <summary>
	/// Spots in the order they must be completed. InitCheckpoints writes each spot's array index
	/// into its myParkingNumber, and Parked relies on that index matching the array position.
	/// </summary>
	public MainParker[] allParkings;
	public Transform arrow;
	public string startupText;
	/// <summary>
	/// Static, so it keeps its value across scene loads. Start clears it; the win, loss and time-up
	/// paths set it.
	/// </summary>
	public static bool levelEnd;
	public bool manualSelect;
	public int carCounter;
	/// <summary>
	/// Overwritten with the spawned car's _Health. currentDamage is reset to this value, and
	/// CalculateStarOnDamage clamps against it.
	/// </summary>
	public int maxDamage = 3;
	public int maxTimeInSeconds = 120;
	public GameObject pointercompass;
	private GameObject tempObject;
	[HideInInspector]
	public GameObject currentParkingspot;
	[HideInInspector]
	public MainParker mainParker;
	[HideInInspector]
	public VehicleControl myCar;
	[HideInInspector]
	public Steering steer;
	[HideInInspector]
	public Cars curCar;
	private int currentCarNumber;
	public bool isRaining;
	public bool hasTimer;
	public bool isTimetrial;
	public TimeTrail tt;

	[HideInInspector]
	public float currentDamage = 5f;
	public int notificationTime = 6;
	[HideInInspector]
	public int minSpeedLimit = 140;
	private int successCount;
	private AllCarsContainer carsContainer;
	[HideInInspector]
	public int carNumber;
	[HideInInspector]
	public int starCollectedInFreeDrive;
	public characterSlect CompanionSelect;
	public bool isFreeMode;
	/// <summary>
	/// Holds Time.timeSinceLevelLoad at the moment REVIVE is entered. The REVIVE branch loads
	/// GameOver once 3 seconds have passed since then.
	/// </summary>
	private float reviveStartTimer;
	[HideInInspector]
	public bool ignoredRule;
	public bool headlightsON;
	LevelPackManager levelPackManager;
	/// <summary>
	/// When true, running out of time in a time trial no longer opens the revive flow.
	/// </summary>
	bool revived;
	[HideInInspector]
	public bool addedNewHud;
	[HideInInspector]
	public int HudCounter;
	[HideInInspector]
	public bool hasStartButton;
	public Sprite normalInstructorImage, happyInstructorImage, angryInstructorImage;
	public GameObject map;
	public bool hasInstructor;
	private string _Text = "STAY TUNED TO EXPLORE MORE OF CITY WITH YOUR FRIENDS!";
	public int thisLevelNumber;
	public int nextLevelNumber;
	public bool multiParkingLevel;
	private enum DOWNLOAD_ASSET_TYPE
	{
		PACK_1 = 0,
		PACK_2 = 1,
		PACK_3 = 2,
		ASSET_TYPE_NONE = 3
	}
	
	DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

	/// <summary>
	/// Serializable, so the Unity inspector shows and saves these fields nested inside GameManager.
	/// It holds one flag and one sprite set for each companion.
	/// </summary>
	[Serializable]
	public class characterSlect
	{
		public bool justin = true;
		public bool olivia;
		public bool micheal;
		public bool Mia;
		public Sprite[] sp_justin;
		public Sprite[] sp_olivia;
		public Sprite[] sp_micheal;
		public Sprite[] sp_mia;
	}


	[HideInInspector]
	public int coinsDeductedForSeatBelt;
	[HideInInspector]
	public int coinsDeductedForBlinker;
	[HideInInspector]
	public int coinsDeductedForRoadsigns;
	[HideInInspector]
	public int totalCreditsDeducted;
	[HideInInspector]
	public int coinsAddedForBlinkers;
	[HideInInspector]
	public int coinsAddedForSeatBelt;
	[HideInInspector]
	public int coinsAddedForRoadSigns;
	[HideInInspector]
	public int totalCreditsEarned;
	public bool isChallengeLevel;
	

	[HideInInspector]
	public float buttonSensitivity;


	[HideInInspector]
	public bool timerStarted;

    public static int totalCoinsEarnedInThisLevel;
	public bool isSpeedLimitLevel;
	/// <summary>
	/// Static handle to the current level's manager. It is assigned in Awake, so the most recently
	/// loaded GameManager replaces any earlier one.
	/// </summary>
	public static GameManager gameManager = null;
	private float startTime;

	/// <summary>
	/// Runs before any Start in the loaded scene, so the static handle and level numbers are ready
	/// by the time other objects start.
	/// </summary>
	private void Awake()
	{
		gameManager = this;

		levelTime = 0;

        
        // The random pick happens only when there is more than one clip; otherwise the AudioSource
        // keeps its own clip. The integer Random.Range excludes its upper bound, so the index lies
        // between 0 and Length - 1.
        if (AudioManager.aud != null && AudioManager.aud.BGAudio.Length > 1)
            GetComponent<AudioSource>().clip = AudioManager.aud.BGAudio[UnityEngine.Random.Range(0, AudioManager.aud.BGAudio.Length)];
		// A spatialBlend of 0 makes the music fully 2D, so its volume does not depend on where the
		// listener is.
		GetComponent<AudioSource>().spatialBlend = 0;

		gameObject.AddComponent<ControlMusic>();

        // Cached once so Update can skip passenger animation in free drive without reading the
        // static mode each frame.
        isFreeMode = RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE;

        arrowNew = Instantiate(ArrowCam);
        RALVENIXGameConstants.NoOFAdsWatchedPerLevel = 0;
        if (GameConstants.constants != null)
		{
			GameConstants.constants.currentScene = Scenes.LEVEL_SELECT;
		}
		if (tempCompass == null)
		{
			tempCompass = FindObjectOfType<Compass>();
		}
		RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.CurrentCar;

		
		// Published to the static constants so code that runs after this scene is gone can still
		// read which level was played and which comes next.
		RALVENIXGameConstants.currentLevelNumber = thisLevelNumber;
		RALVENIXGameConstants.nextLevelNumber = nextLevelNumber;
		RALVENIXGameConstants.levelBonusCoins = 0;
    }
	
	/// <summary>
	/// Instant win, reached from the editor LeftShift shortcut in Update. Unlike the GAMEWIN branch
	/// it fixes 3 stars, pays all three star rewards plus the level and car bonus, writes the stars
	/// without comparing to the saved best, grants no fuel, and loads InterimScreen straight away.
	/// </summary>
	public void Winthegame()
	{
		UIManager.ui.HideGoodText();
		GameData.levelWon = true;
		currentGameState = AllGameStates.GAMEWIN;

		RALVENIXGameConstants.didWinLevel = true;
		RALVENIXGameConstants.currentStarCount = 3;
		// returnDays is truncated to an int. Only days 1, 2 and 3 have counters; any other value
		// changes nothing.
		switch( (int)(DateMaster.instance.returnDays ()))
		{
		case 1:
			RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
			break;
		case 2:
			RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
			break;
			case 3:
			RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
			break;
		}
		RALVENIXGameConstants.XPEarned = RALVENIXGameConstants.currentStarCount * RALVENIXGameConstants.XPMultiplier;
		int coinsWon = 0;
		// Reward tables are stored per game mode, with one entry per level. They are indexed by
		// thisLevelNumber - 1, so level 1 reads element 0, and each array must hold at least
		// thisLevelNumber entries.
		int[] star1Rewards = PlayerPrefsX.GetIntArray( RALVENIXGameConstants.gameMode.ToString() +"_star_1");
		int[] star2Rewards = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_star_2");
		int[] star3Rewards = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_star_3");
		int[] levelBonuses = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_bonus");
		
		RALVENIXGameConstants.levelBonusCoins= levelBonuses[thisLevelNumber-1];
		

		RALVENIXGameConstants.rewardCoins = star1Rewards[thisLevelNumber-1]+star2Rewards[thisLevelNumber-1]+star3Rewards[thisLevelNumber-1];

		// Assumes RALVENIXGameConstants.CurrentCar names an entry in SortedDynamicCars.
		int carBonus=CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName==RALVENIXGameConstants.CurrentCar)._CarBonus;

		coinsWon =RALVENIXGameConstants.levelBonusCoins + RALVENIXGameConstants.rewardCoins+carBonus;
		ScoreManager.UpdateCoinBalance (coinsWon);
		
		PlayerPrefs.SetInt( RALVENIXGameConstants.gameMode.ToString()+RALVENIXGameConstants.KEY_LEVELSTARS +thisLevelNumber, RALVENIXGameConstants.currentStarCount);
		ScoreManager.UnlockLevel (RALVENIXGameConstants.gameMode, gameManager.nextLevelNumber);
		levelEnd = true;
		SceneManager.LoadScene("InterimScreen");
	}
	
	/// <summary>
	/// Only the first spot starts active; Parked activates each following spot in turn. Numbering
	/// each spot by its index lets Parked index allParkings directly with the number a spot
	/// reports.
	/// </summary>
	private void InitCheckpoints()
	{
		for (int i = 0; i < allParkings.Length; i++)
		{
			allParkings[i].gameObject.SetActive(i == 0);
			allParkings[i].myParkingNumber = i;
		}
	}
		/// <summary>
		/// Cycles to the next car in SortedDynamicCars and wraps to the start. For example, with 5
		/// cars and carIndex 4, the increment gives 5, which is above 4, so it wraps to 0. The old
		/// instance in temp is destroyed before the new one spawns, and then the cameras are
		/// pointed at it.
		/// </summary>
		public void ChangeCarCheat()
	{
		carIndex++;
		if (carIndex > CarDynamicData.carDynamicData.SortedDynamicCars.Count-1)
		{
			carIndex = 0;
		}
		RALVENIXGameConstants.CurrentCar=CarDynamicData.carDynamicData.SortedDynamicCars[carIndex]._CarName;
		
		Destroy(temp);
		InstantiateCar();
		CarCameras.instance.RefreshVehicle();
	}
	
	/// <summary>
	/// Free drive carries no passengers, so no character is placed in the vehicle.
	/// </summary>
	void InstantiateCharacter()
	{
		if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
			return;
		VehicleCharacterSettings.instance.InstantiateCharacterInGame();
	}
	PapaTrumpManager trumpManager;
	GameObject PtrumpManager;
	
	/// <summary>
	/// Looks up CurrentCar by name to decide how to spawn it. count starts at 1 and grows on every
	/// name that does not match, so it passes DynamicCars.Length only when nothing matched. For
	/// example, with 4 cars and no match, count ends at 5 and the default bus is spawned from
	/// Resources. The loop bounds on DynamicCars.Length but indexes SortedDynamicCars, so both must
	/// have the same length.
	/// </summary>
	void InstantiateCar()
	{
		// Multi-parking levels take their cars through SwitchCar or chagecarfortimetrial, so this
		// method spawns nothing for them.
		if (multiParkingLevel)
		{
			
			return;
		}
		carNumber = Prime31.P31Prefs.GetInt("Car", 0);
		if (RALVENIXGameConstants.CurrentCar == null || RALVENIXGameConstants.CurrentCar == string.Empty)
		{
			RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.defaultBus;
		}
		int count = 1;
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == RALVENIXGameConstants.CurrentCar)
			{
				// A bundle car whose file is already in persistentDataPath is loaded
				// asynchronously through LevelPackManager. No instance exists when this method
				// returns; InstantiateAssetBundleCar builds it from the loaded prefab later.
				if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
				{
					persistentPath=Application.persistentDataPath+"/"+RALVENIXGameConstants.CurrentCar;
					if(File.Exists(persistentPath))
					{
						RALVENIXGameConstants.isCacheingFromGarage=false;
						LevelPackManager.Instance.LoadBundle(RALVENIXGameConstants.CurrentCar);
					}
					else
					{
						// The bundle file has not been downloaded, so the default bus is used. The
						// index passed is not used for the lookup, because InstantiateCar(int)
						// searches again by the new name.
						RALVENIXGameConstants.CurrentCar=RALVENIXGameConstants.defaultBus;
						InstantiateCar(i);
					}
					
					break;
				}
				else
				{
					InstantiateCar(i);
					break; 
				}
			}
			else
			{
				count++;
			}
		}
		RALVENIXGameConstants.Log("Instantiate Car - tempcount" + count);
		
		if (count > CarDynamicData.carDynamicData.DynamicCars.Length)
		{
			RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.defaultBus;
			// Every spawn path uses the first car slot in carsContainer as its position and
			// rotation, parents the car under the container, and raises it 0.55 units so it does
			// not start inside the ground.
			temp = (GameObject)Instantiate(Resources.Load(RALVENIXGameConstants.CurrentCar), carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation);
			temp.transform.parent = carsContainer.gameObject.transform;
			temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y + 0.55f, temp.transform.position.z);
			temp.SetActive(true);
			myCar = temp.GetComponent<VehicleControl>();
			curCar = temp.GetComponent<Cars>();
			myCarRigidbody = myCar.GetComponent<Rigidbody>();
			// If several entries share the name, the last match sets the health and speed.
			for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
			{
				if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == RALVENIXGameConstants.CurrentCar)
				{
					maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Health;
					myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Speed;
				}
			}
			InstantiateCharacter();
			
		}
	}
	
	/// <summary>
	/// The carListIndex argument is replaced by a fresh lookup by name, because the block below may
	/// switch CurrentCar to the chapter's default vehicle.
	/// </summary>
	void InstantiateCar(int carListIndex)
	{
		
		RALVENIXGameConstants.Log("Instantiate Car " + RALVENIXGameConstants.IsGameModePlayed + " " +RALVENIXGameConstants.gameMode);
		
		// Applies only on the first play of level 1 in a non-default mode. Chapters are numbered
		// from 1 and modes from 0, hence the - 1; for example, mode value 2 matches chapter 3. If
		// the car belongs to another chapter, the chapter's default vehicle is used when it is
		// unlocked. IsGameModePlayed is set first, so this check runs only once.
		if(thisLevelNumber==1 && RALVENIXGameConstants.IsGameModePlayed==false && RALVENIXGameConstants.gameMode!=default(GameMode) )
		{
			int chapterAssigned=CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName==RALVENIXGameConstants.CurrentCar)._ChapterAssigned;

			if((int)RALVENIXGameConstants.gameMode!=(chapterAssigned-1))
			{
				RALVENIXGameConstants.IsGameModePlayed=true;
				
				// Each mode has a ChapterConfig asset in Resources whose name is the mode's name.
				string defaultVehicleName= Resources.Load<ChapterConfig>(RALVENIXGameConstants.gameMode.ToString()).DefaultVehiclePrefab.name;

				if(CarDynamicData.IsCarUnlocked(defaultVehicleName))
				{
					RALVENIXGameConstants.CurrentCar=defaultVehicleName;
				}
			}
		}
		temp = (GameObject)Instantiate(Resources.Load(RALVENIXGameConstants.CurrentCar), carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation);
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y + 0.55f, temp.transform.position.z);
		temp.SetActive(true);

		myCar = temp.GetComponent<VehicleControl>();
		curCar = temp.GetComponent<Cars>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		carListIndex = CarDynamicData.carDynamicData.SortedDynamicCars.FindIndex(x => x._CarName == RALVENIXGameConstants.CurrentCar);
		maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[carListIndex]._Health;
		myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[carListIndex]._Speed;
		InstantiateCharacter();
	}

	/// <summary>
	/// The coroutine is started on this MonoBehaviour, so it stops if this GameManager is destroyed
	/// or its GameObject is deactivated.
	/// </summary>
	public void InstantiateAssetBundleCarDependency(AssetBundleRequest request)
	{
		
		StartCoroutine(LevelPackManager.Instance.LoadDependencyForInGame(request));
	}
	/// <summary>
	/// Spawns a bundle car the same way the Resources path does. It must also reset currentDamage
	/// and refresh the damage UI here, because Start already copied maxDamage into currentDamage
	/// before this car's health was known.
	/// </summary>
	public void InstantiateAssetBundleCar(GameObject carGO)
	{
		
		RALVENIXGameConstants.Log("IABC");
		temp = Instantiate(carGO, carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation);
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y + 0.55f, temp.transform.position.z);
		temp.SetActive(true);
		myCar = temp.GetComponent<VehicleControl>();
		curCar = temp.GetComponent<Cars>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		InstantiateCharacter();
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == RALVENIXGameConstants.CurrentCar)
			{
				maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Health;
				myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Speed;
			}
		}
		currentDamage = maxDamage;
		if (UIManager.ui)
		{
			UIManager.ui.UpdateDamage();
		}
		
	}

	/// <summary>
	/// Waits half a second, then spawns from the loaded request's asset. Unlike
	/// InstantiateAssetBundleCar, it places no passenger character and does not refresh the damage
	/// UI.
	/// </summary>
	IEnumerator DelayInstantiateAssetBundleCar(AssetBundleRequest request)
	{
		yield return new WaitForSeconds(.5f);
		temp = Instantiate(request.asset, carsContainer.allCars[0].transform.position, carsContainer.allCars[0].transform.rotation) as GameObject;
		temp.transform.parent = carsContainer.gameObject.transform;
		temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y + 0.55f, temp.transform.position.z);
		temp.SetActive(true);
		myCar = temp.GetComponent<VehicleControl>();
		curCar = temp.GetComponent<Cars>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		
		for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++)
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName == RALVENIXGameConstants.CurrentCar)
			{
				maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Health;
				myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[j]._Speed;
			}
		}
		currentDamage = maxDamage;
	}
	
	/// <summary>
	/// Called by the Invoke in Start 2 seconds into the level. CancelInvoke drops any other pending
	/// StartAudio calls before the music source is enabled.
	/// </summary>
	private void StartAudio()
	{
		CancelInvoke("StartAudio");
		GetComponent<AudioSource>().enabled = true;
	}
	[HideInInspector]
	 public float timer;
	
	
	private void Start()
	{
		GAHelper.LogEvent("Start Screen", "Tapped");
        GAHelper.LogRichEvent("Start Screen");

        if (RALVENIXGameConstants.IsInGameBannerOn == 1)
        {
            RALVENIXAdHelper.ToggleBanner(true);
        }
        else
        {
            RALVENIXAdHelper.ToggleBanner(false);
        }

        // Time.timeScale is static and survives scene loads, so the level resets it to normal
        // speed whatever an earlier scene left it at.
        Time.timeScale = 1;
		levelStartTime = DateTime.Now;
		// Must run before InstantiateCar, because the bundle path calls
		// LevelPackManager.Instance.LoadBundle.
		LevelPackManager.Instance.Initialize();
		// Must be found before InstantiateCar, which takes the spawn pose from
		// carsContainer.allCars[0].
		carsContainer = FindObjectOfType<AllCarsContainer>();

		timeOver = false;
		InstantiateCar();
		// A bundle car is spawned only once its file has loaded, so myCar can still be unset here.
		if (isRaining && myCar != null)
		{
            // Parenting the rain to the car makes it follow the vehicle. Rain levels need an
            // active object named Rain, because GameObject.Find only returns active objects.
            GameObject.Find("Rain").transform.parent = myCar.transform;
		}
        GameObject trafficCarContainer = GameObject.Find("TrafficCarsContainer");
        GameObject trafficLights = GameObject.Find("trafficlights");
        GameObject cam = GameObject.Find("Camera");
        GameObject manager = GameObject.Find("iTSManager");
        if (trafficLights == null)
        {
            trafficLights = GameObject.Find("trafficlights (1)");
        }
        
        if (trafficCarContainer != null)
        {
            // The traffic container is moved into a newly created scene named traffic.
            // SceneManager.MoveGameObjectToScene only accepts root objects, so
            // TrafficCarsContainer must sit at the scene root.
            Scene trafficSampleScene = SceneManager.CreateScene("traffic");
            
            SceneManager.MoveGameObjectToScene(trafficCarContainer, trafficSampleScene);
        }
        // For Resources cars, maxDamage now holds the spawned car's health. For bundle cars,
        // InstantiateAssetBundleCar sets it again later.
        currentDamage = maxDamage;
		levelEnd = false;
		RALVENIXGameConstants.didWinLevel = false;
		if (RALVENIXGameConstants.gameMode == GameMode.FREE_DRIVE)
		{

            // Scenes loaded with SceneManager.LoadScene in Additive mode only appear on the next
            // frame, so their objects cannot be found during this Start.
            SceneManager.LoadScene("Tunnel", LoadSceneMode.Additive);
            SceneManager.LoadScene("StarSpawn", LoadSceneMode.Additive);
            SceneManager.LoadScene("HUD", LoadSceneMode.Additive);
            CarCameras.instance.StartFreeCam();
            SceneManager.LoadScene("ITS_FreeDrive", LoadSceneMode.Additive);
			
			
			RALVENIXGameConstants.FreeDriveCoinsCollected = 0;
            
            if (RALVENIXGameConstants.isFreeDriveRestart)
            {
				RALVENIXGameConstants.isFreeDriveRestart = false;
			}
		}
		else
		{
			// Non-free levels need at least one spot in allParkings. The guide arrow hovers 5
			// units above the first spot.
			InitCheckpoints();
			if (arrow != null)
			{
				arrow.position = new Vector3(allParkings[0].transform.position.x, allParkings[0].transform.position.y + 5, allParkings[0].transform.position.z);
			}
			currentParkingspot = allParkings[0].gameObject ;
			mainParker = currentParkingspot.GetComponent<MainParker>();
		}
		int playCount = P31Prefs.GetInt("playcount", 0);
		P31Prefs.SetInt("playcount", (playCount + 1));
		int savedCarNumber = P31Prefs.GetInt("Car", 0);
		currentCarNumber = P31Prefs.GetInt("Car", 0);
		// If a Pause scene is still loaded, for example after restarting from the pause menu, it
		// is unloaded and normal time is restored.
		if (GetLoadedSceneByName("Pause"))
		{
			SceneManager.UnloadSceneAsync("Pause");
			Time.timeScale = 1;
		}
		starsCount = 0;
		gotHitwithAi = false;
		// The music source is enabled through StartAudio only 2 seconds into the level.
		Invoke("StartAudio", 2);
		if (UIManager.ui != null)
		{
			steer = UIManager.ui.steering;
		}
		// Accuracy tests start at 1. CalculateStarOnDamage then gives ceil(1) = 1 and one star,
		// unless the value is raised during play.
		if (isAccuracyTest)
		{
			currentDamage = 1;
		}
		GameConstants.citydamage = 0;
		GameConstants.signaldemage = 0;
		GameConstants.gameplayCount++;

		
		// GameObject.Find sees only active objects, so Map must start active to be captured and
		// hidden here.
		if(GameObject.Find("Map")!=null){
			map=GameObject.Find("Map");
			map.SetActive(false);
		}
       
		
		
		
		RALVENIXGameConstants.GamePlayCounter++;
		// Each level starts at the full 3 stars; the win branch may lower this through
		// CalculateStarOnDamage.
		RALVENIXGameConstants.currentStarCount = 3;
		timeString = string.Empty;
		startTime = Time.time;

		// The flag is stored in PlayerPrefs, so this first-level event is logged once per stored
		// profile.
		if(!PlayerPrefsX.GetBool("ftue_start_level_1",false))
		{
			GAHelper.LogEvent("ftue_start_level_1", "tap", "tap", 1);
			PlayerPrefsX.SetBool("ftue_start_level_1",true);
		}

		GAHelper.LogEvent ("startlevel_"+RalvenixCrossGame.CurrentChapterLevelGA,"opening_coin_balance",ScoreManager.CoinBalance.ToString(),1);
		GAHelper.LogEvent ("startlevel_"+RalvenixCrossGame.CurrentChapterLevelGA,"opening_xp_balance",RALVENIXGameConstants.totalXPCount.ToString(),1);
	}
	private string persistentPath;
	public Compass tempCompass;

	private void Update()
	{
		// In the editor, Debug.Break pauses play mode when Space is pressed.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Debug.Break();
		}
		switch (currentGameState)
		{
			case AllGameStates.WAITING:
				// Any touch or a left mouse click leaves the waiting screen and starts play.
				if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{
					currentGameState = AllGameStates.INGAME;
					// Play begins: the passengers and the camera take their start places. Free drive and
					// multi-car levels spawn no passengers.
					if (!isFreeMode && !multiParkingLevel)
					{
						CharacterManager.instance.CheckForCharacterAnimation();
					}
				}
				break;
			case AllGameStates.INGAME:
				// Opens pause from Escape (the Android back key) only when pause is not already
				// showing and settings are closed. IsEscapePause stops a second press from
				// reopening it.
				if (Input.GetKeyDown(KeyCode.Escape) && !UIManager.IsEscapePause && UIManager.ui != null && Pause.pause == null && !RALVENIXGameConstants.SettingsOpen)
				{
					UIManager.ui._Pause();
					UIManager.IsEscapePause = true;
				}
				
				if (currentDriveLocal == AllDrivesLocal.ACCELEROMETER)
				{
					if (myCar != null)
					{                       
						// Multiplying x by its absolute value keeps the sign but squares the size,
						// so small tilts steer gently. For example, a tilt of 0.5 gives 0.25
						// before the sensitivity table entry and the factor of 2 are applied.
						myCar.CarSteer(Input.acceleration.x * Mathf.Abs(Input.acceleration.x) * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity] * 2f);
					}
					if (curCar != null && curCar.steeringWheel)
					{
						// The visible steering wheel turns about its local z axis by the car's
						// steer value times -200 degrees.
						curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x, curCar.steeringWheel.localEulerAngles.y, -myCar.steer * 200f);
					}
				}
				else if (currentDriveLocal == AllDrivesLocal.BUTTONS)
				{
					if (myCar != null)
					{
						int sensitivity = 0;
						if (RALVENIXGameConstants.tiltSensitivity >= 4)
						{
							sensitivity = 4;
						}
						else
						{
							sensitivity = RALVENIXGameConstants.tiltSensitivity;
						}
						// Lerp from 0 with t = 2 × deltaTime gives buttonSensitivity × 10 × 2 ×
						// deltaTime while t stays at or below 1. For example, at buttonSensitivity
						// 1 and deltaTime 0.02, that is 0.4 before the sensitivity table entry, so
						// the input depends on frame time.
						myCar.CarSteer(Mathf.Lerp(0f, buttonSensitivity * 10f, 2f * Time.deltaTime) * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]);
						if (curCar != null && curCar.steeringWheel)
						{
							curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x, curCar.steeringWheel.localEulerAngles.y, -myCar.steer * 200f);
						}
						// When steer × 200 goes beyond 180 or below -180, the wheel angle set just
						// above is replaced with a fixed +200 or -200 degrees.
						if (myCar.steer * 200f > 180f)
						{
							if (curCar != null && curCar.steeringWheel)
							{
								curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x, curCar.steeringWheel.localEulerAngles.y, 200f);
							}
						}
						if (myCar.steer * 200f < -180f)
						{
							if (curCar != null && curCar.steeringWheel)
							{
								curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x, curCar.steeringWheel.localEulerAngles.y, -200f);
							}
						}
					}
				}
				else
				{
					
					// The wheel's Steering component is fetched lazily from the UI, because
					// UIManager.ui may not have existed when Start ran.
					if (steer == null && UIManager.ui!=null)
					{
						steer = UIManager.ui.steeringWheel.GetComponent<Steering>();
					}
					if (myCar != null && steer != null)
					{
						myCar.CarSteer(steer.GetAngle() * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]);
					}
					if (curCar != null && curCar.steeringWheel)
					{
						curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x, curCar.steeringWheel.localEulerAngles.y, -myCar.steer * 200f);
					}
				}
				if (myCarRigidbody != null)
				{
					// Clearing drag every frame undoes the 250/200 braking drag set when play
					// stops, so the car rolls freely while playing.
					myCarRigidbody.drag = 0f;
					myCarRigidbody.angularDrag = 0f;
				}
				// Editor-only shortcut: LeftShift wins the level at once through Winthegame.
				if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				{
					if (Input.GetKeyDown(KeyCode.LeftShift))
					{
						Winthegame();
					}
					
				}
				if (UIManager.ui != null && myCar!= null)
				{
					// Convert.ToInt16 rounds the speed to the nearest whole number and throws for
					// values outside the Int16 range.
					UIManager.ui.UpdateSpeed(Convert.ToInt16(myCar.speed));
				}
				if (UIManager.ui != null && isTimetrial)
				{
					UIManager.ui.timer.text = timeRemaining.ToString();
				}
				// When the time-trial clock runs out, the car is frozen with heavy drag and zero
				// velocity, and the player is offered a revive only when the internet is
				// reachable.
				if (timeRemaining <= 0 && isTimetrial && !revived)
				{
					print("should show revive screen");
					Time.timeScale = 1;
					if (myCarRigidbody != null)
					{
						myCarRigidbody.velocity = Vector3.zero;
						myCarRigidbody.angularVelocity = Vector3.zero;
						myCarRigidbody.drag = 250f;
						myCarRigidbody.angularDrag = 200f;
						UIManager.ui.Accelerator(0f);
						UIManager.ui.Brake(0f);
					}
					reviveStartTimer = Time.timeSinceLevelLoad;
					if (RALVENIXGameConstants.IsInternetAvailable())
					{
						UIManager.ui.ShowRevivePanel(true);
					}
					else
					{
						UIManager.ui.NoThanksOnRevive();
					}
					currentGameState = AllGameStates.REVIVE;
					UIManager.ui.HideNotificationPanel();
				}
				break;
			// GAMELOSE runs in two phases. While timeOver is false, it freezes the car and moves
			// to REVIVE. Once timeOver is true, it does the final loss bookkeeping and loads
			// GameOver.
			case AllGameStates.GAMELOSE:
				ScoreManager.oldCoinsBalance = ScoreManager.CoinBalance;
				if (UIManager.ui != null && UIManager.ui.map != null)
				{
					UIManager.ui.map.SetActive(false);
				}
				if (!timeOver)
				{
					Time.timeScale = 1;
					if (myCarRigidbody != null)
					{
						myCarRigidbody.velocity = Vector3.zero;
						myCarRigidbody.angularVelocity = Vector3.zero;
						myCarRigidbody.drag = 250f;
						myCarRigidbody.angularDrag = 200f;
						UIManager.ui.Accelerator(0f);
						UIManager.ui.Brake(0f);
					}
					reviveStartTimer = Time.timeSinceLevelLoad;
					if (currentGameState != AllGameStates.REVIVE)
					{
						// A revive is offered only with internet access and a rewarded IronSource
						// video ready, and never in free drive. Otherwise the panel opens in its
						// other mode.
						if (RALVENIXGameConstants.IsInternetAvailable() && IronSource.Agent.isRewardedVideoAvailable() && RALVENIXGameConstants.gameMode!= GameMode.FREE_DRIVE)
						{
							UIManager.ui.ShowRevivePanel(true);
						}
						else
						{
							UIManager.ui.ShowRevivePanel(false);
						}
					}
					currentGameState = AllGameStates.REVIVE;
					UIManager.ui.HideNotificationPanel();
					break;
				}
				if (UIManager.ui)
				{
					UIManager.ui.ShowRevivePanel(false);
				}
				levelEnd = true;
				myCar.GetComponent<AudioSource>().enabled = false;
				UIManager.ui.HideOnScreenUI();
				UIManager.ui.HideNotificationPanel();
				RALVENIXGameConstants.didWinLevel = false;
				if (GameObject.Find("Rate us Button") != null)
				{
					GameObject.Find("Rate us Button").SetActive(false);
				}
				// Win and loss counts and distance driven are added to the profile before the
				// scene changes.
				Profile.LoseCount++;
				myCar.UpdateDistance();
				Profile.profile.UpdateDistance((int)myCar.distance);
				currentGameState = AllGameStates.OTHER;
				RALVENIXGameConstants.didWinLevel = false;
				RALVENIXGameConstants.Log("From here");
				SceneManager.LoadScene("GameOver");
				break;
			// GAMEWIN does its work in a single frame, because the branch ends by switching to
			// OTHER.
			case AllGameStates.GAMEWIN:
				if (UIManager.ui.map != null)
				{
					UIManager.ui.map.SetActive(false);
				}
				ScoreManager.oldCoinsBalance = ScoreManager.CoinBalance;
				RALVENIXGameConstants.didWinLevel = true;
                // Stars are set from the remaining health before the fuel reward, because
                // SetFuelForCurrentCar reads the star count.
                CalculateStarOnDamage();
                SetFuelForCurrentCar();
				levelOverTime = DateTime.Now;
				RALVENIXGameConstants.XPEarned = RALVENIXGameConstants.currentStarCount * RALVENIXGameConstants.XPMultiplier;
				RALVENIXGameConstants.totalStarCount += RALVENIXGameConstants.currentStarCount;
				// XP grows with stars collected over time. For example, 10 total stars with a
				// multiplier of 5 gives 50, stored as 51 because of the + 1; a fractional product
				// is truncated by the int cast.
				float result = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier;
				RALVENIXGameConstants.totalXPCount = (int)result + 1;
				
				int tempLastSavedCollectedStars=0;
				
				// The previous best for this level is read before anything is saved, so a worse
				// result does not overwrite it.
				tempLastSavedCollectedStars=PlayerPrefs.GetInt(RALVENIXGameConstants.gameMode.ToString()+RALVENIXGameConstants.KEY_LEVELSTARS +thisLevelNumber,0);
				
				if(RALVENIXGameConstants.gameMode!=GameMode.FREE_DRIVE)
				{
					RALVENIXGameConstants.lastUnlockedLevel = gameManager.nextLevelNumber.ToString();
				
					
					int coinsWon = 0;
					int[] star1Rewards = PlayerPrefsX.GetIntArray( RALVENIXGameConstants.gameMode.ToString() +"_star_1");
					int[] star2Rewards = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_star_2");
					int[] star3Rewards = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_star_3");
					int[] levelBonuses = PlayerPrefsX.GetIntArray(RALVENIXGameConstants.gameMode.ToString() + "_bonus");
					RALVENIXGameConstants.levelBonusCoins= levelBonuses[thisLevelNumber-1];
					Debug.Log ("Coins ghafla--gst..:P "+ RALVENIXGameConstants.gameMode.ToString()+" "+levelBonuses[thisLevelNumber-1] +" "+ thisLevelNumber +" "+ levelBonuses);
					// Star rewards add up. For example, with entries of 10, 20 and 30, one star
					// pays 10, two pay 30 and three pay 60. Any other star count pays the full
					// three-star sum.
					switch (RALVENIXGameConstants.currentStarCount)
					{
						case 1:
							RALVENIXGameConstants.rewardCoins = star1Rewards[thisLevelNumber-1];
							break;
						case 2:
							RALVENIXGameConstants.rewardCoins = star1Rewards[thisLevelNumber-1] + star2Rewards[thisLevelNumber-1];
							break;
						case 3:
							RALVENIXGameConstants.rewardCoins = star1Rewards[thisLevelNumber-1] + star2Rewards[thisLevelNumber-1] + star3Rewards[thisLevelNumber-1];
							break;
						default:
							RALVENIXGameConstants.rewardCoins = star1Rewards[thisLevelNumber-1] + star2Rewards[thisLevelNumber-1] + star3Rewards[thisLevelNumber-1];
							break;
					}
					
					
					RALVENIXGameConstants.carBonusCoins = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x =>x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus;
					coinsWon = RALVENIXGameConstants.levelBonusCoins + RALVENIXGameConstants.rewardCoins + RALVENIXGameConstants.carBonusCoins;
					ScoreManager.UpdateCoinBalance(coinsWon);
					RALVENIXGameConstants.CoinsEarned += coinsWon;
					RALVENIXGameConstants.Log("Game mode  ---  - " + RALVENIXGameConstants.gameMode + " "+thisLevelNumber);
					Debug.Log ("Coins ghafla--gst..:P "+ RALVENIXGameConstants.levelBonusCoins+" "+ RALVENIXGameConstants.rewardCoins+" "+RALVENIXGameConstants.carBonusCoins);
					
					
					// A result equal to or better than the saved best is written back; a lower one
					// leaves the best in place.
					if (RALVENIXGameConstants.currentStarCount >= tempLastSavedCollectedStars)
					{
						PlayerPrefs.SetInt( RALVENIXGameConstants.gameMode.ToString()+RALVENIXGameConstants.KEY_LEVELSTARS +thisLevelNumber, RALVENIXGameConstants.currentStarCount);
					}
				}
				
				UIManager.ui.bGameWon = true;
				// The next level is unlocked in every mode, free drive included.
				ScoreManager.UnlockLevel (RALVENIXGameConstants.gameMode, gameManager.nextLevelNumber);
				UIManager.ui.HideNotificationPanel();
				UIManager.ui.HideOnScreenUI();
				Profile.WinCount++;
				myCar.UpdateDistance();
				Profile.profile.UpdateDistance((int)myCar.distance);
				int id = thisLevelNumber;
				currentGameState = AllGameStates.OTHER;
				RALVENIXGameConstants.didWinLevel = true;
				if (trumpManager != null)
				{
					trumpManager.trumpCharacter.SetBool("GetOut", true);
				}
				break;
			// Drag rises by 100 per second until it reaches 250; starting from 0, that takes 2.5
			// seconds. After 3 seconds in this state the loss is final and GameOver loads. This
			// branch needs myCarRigidbody to be set.
			case AllGameStates.REVIVE:
				Time.timeScale = 1;
				if (myCarRigidbody.drag < 250f)
				{
					myCarRigidbody.drag += Time.deltaTime * 100f;
					myCarRigidbody.angularDrag += Time.deltaTime * 100f;
				}
				Time.timeScale = 1;
				if (Time.timeSinceLevelLoad > reviveStartTimer + 3f)
				{
					RALVENIXGameConstants.didWinLevel = false;
					currentGameState = AllGameStates.GAMELOSE;
					SceneManager.LoadScene("GameOver");
				}
				break;
			// After the level ends, the same drag ramp brings the car smoothly to a stop.
			case AllGameStates.OTHER:
				if (myCarRigidbody.drag < 250f)
				{
					myCarRigidbody.drag += Time.deltaTime * 100f;
					myCarRigidbody.angularDrag += Time.deltaTime * 100f;
				}
				break;
		}
	}
	
	/// <summary>
	/// Each call increments the stored achievement counter and returns its new value under the key
	/// "Properties:", so reading the value also changes it.
	/// </summary>
	public Dictionary<string, string> achievementcount()
	{
		int achievementCount = P31Prefs.GetInt("achievementcount", 0);
		P31Prefs.SetInt("achievementcount", (achievementCount + 1));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Properties:", P31Prefs.GetInt("achievementcount", 0).ToString());
		return dictionary;
	}
	
	/// <summary>
	/// Releases the accelerator when the app is paused, so the car is not still driving when the
	/// app resumes.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		UIManager.isAppPaused = pauseStatus;
		if (pauseStatus && UIManager.ui != null)
		{
			UIManager.ui.Accelerator(0f);
		}
	}
	
	/// <summary>
	/// Groups a star count into fixed analytics ranges. For example, 12 returns "10 - 15". Any
	/// value not covered, negatives included, returns "40+".
	/// </summary>
	private string GetCollectedStarsRange(int tempCollectedStars)
	{
		if (tempCollectedStars == 0)
		{
			return "0";
		}
		else if (tempCollectedStars >= 1 && tempCollectedStars <= 3)
		{
			return "1 - 3";
		}
		else if (tempCollectedStars >= 4 && tempCollectedStars <= 6)
		{
			return "4 - 6";
		}
		else if (tempCollectedStars >= 7 && tempCollectedStars <= 9)
		{
			return "7 - 9";
		}
		else if (tempCollectedStars >= 10 && tempCollectedStars <= 15)
		{
			return "10 - 15";
		}
		else if (tempCollectedStars >= 16 && tempCollectedStars <= 20)
		{
			return "16 - 20";
		}
		else if (tempCollectedStars >= 21 && tempCollectedStars <= 25)
		{
			return "21 - 25";
		}
		else if (tempCollectedStars >= 26 && tempCollectedStars <= 30)
		{
			return "26 - 30";
		}
		else if (tempCollectedStars >= 31 && tempCollectedStars <= 35)
		{
			return "31 - 35";
		}
		else if (tempCollectedStars >= 36 && tempCollectedStars <= 40)
		{
			return "36 - 40";
		}
		else
			return "40+";
	}
	
	/// <summary>
	/// Called with the index of a reached spot. A parking spot counts only when the car is nearly
	/// still; a checkpoint counts on contact. A spot is marked done by disabling its MainParker
	/// component, and only when the previous spot is already done, so reaching spots out of order
	/// does nothing. The next spot is then activated and made current, and the win is declared once
	/// no spot remains enabled.
	/// </summary>
	public void Parked(int parkingNumber, string message, bool isCheckpoint)
	{
		currentParkingNumber = parkingNumber;
		bool allSpotsDone = true;
		if (currentGameState == AllGameStates.INGAME)
		{
			// Below 0.2 units per second, the car counts as parked rather than driving through.
			if (myCarRigidbody.velocity.magnitude < 0.2f && !isCheckpoint)
			{
                // Spot 0 can always be completed. A later spot needs its predecessor disabled
                // first; for example, reaching spot 2 while spot 1 is still enabled changes
                // nothing.
                if (parkingNumber == 0)
                {
                    allParkings[parkingNumber].enabled = false;
                    UIManager.ui.ShowGoodText();
                }
                else if (!allParkings[parkingNumber - 1].enabled)
                {
                    allParkings[parkingNumber].enabled = false;
                    UIManager.ui.ShowGoodText();
                }
                if (message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message, true, CharacterFaceType.Happy);
				}
				// Moves on only when this spot is done, the next one is still pending, and this is
				// not the last spot. For example, with 3 spots, spot 2 does not move on, because 2
				// < 2 is false.
				if (parkingNumber < allParkings.Length - 1 && !allParkings[parkingNumber].enabled && allParkings[parkingNumber + 1].enabled)
				{
					if (arrow != null)
					{
						arrow.position = new Vector3(allParkings[parkingNumber + 1].transform.position.x, allParkings[parkingNumber + 1].transform.position.y + 5, allParkings[parkingNumber + 1].transform.position.z);
					}
					
					allParkings[parkingNumber + 1].gameObject.SetActive(true);
					currentParkingspot = allParkings[parkingNumber + 1].gameObject;
					mainParker = currentParkingspot.GetComponent<MainParker>();
					
					// Turning the compass off and on makes Unity call its OnDisable and OnEnable
					// again, so it can pick up the new current spot.
					if (tempCompass != null){		
						tempCompass.enabled = false ;
						tempCompass.enabled = true ;
					}
					if(multiParkingLevel)
					{
						// In multi-parking levels, each completed spot hands control to the
						// TimeTrail car for the next index.
						FindObjectOfType<TimeTrail>().carchanging(currentParkingNumber+1);
					}
					temp_ref_obj=allParkings[parkingNumber+1].GetComponent<MainParker>().refrence_for_compass;
					// The reverse pointer aims at the next spot's compass reference when it has
					// one, and otherwise at the spot itself.
					if(allParkings[parkingNumber+1].GetComponent<MainParker>().showReversePointer)
					{
						if(temp_ref_obj!=null)
						{
							_displayPointer(temp_ref_obj.transform);
						}
						else{
							RALVENIXGameConstants.Log("No tranform object has been found for compass");
							
							_displayPointer(allParkings[parkingNumber+1].gameObject.transform);
						}
					}
					if (parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}
				}
				// Every non-checkpoint spot needs a PSCharacterAnimationSettings component,
				// because its parkType is read on the next line.
				CharacterManager.instance.currentSettingsFromParking=allParkings[parkingNumber].GetComponent<PSCharacterAnimationSettings>();
				
				if(CharacterManager.instance.currentSettingsFromParking.parkType==ParkingType.EXIT)
				{
					RALVENIXGameConstants.Log("Parking exit");
					// If the spot's left side points against the vehicle's forward direction (a
					// negative dot product), the spot is turned 180 degrees and the exit side is
					// swapped. This keeps the passenger leaving on the side that matches the car's
					// heading.
					if(Vector3.Dot(-allParkings[parkingNumber].transform.right,VehicleCharacterSettings.instance.transform.forward)<0)
					{
						allParkings[parkingNumber].transform.Rotate(Vector3.up,180);
						if(CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side==VehicleSide.LEFT)
						{
							CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side=VehicleSide.RIGHT;
						}
						else
						{
							CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side=VehicleSide.LEFT;
						}
                        
                    }
					
					VehicleCharacterSettings.instance.StartCharacterExitAnim();
				}
				else if(CharacterManager.instance.currentSettingsFromParking.parkType==ParkingType.ENTER)
				{
					RALVENIXGameConstants.Log("Parking Enter");
					VehicleCharacterSettings.instance.StartCharacterParkingEntryAnim();
                    
                }
				
				// Prepares the passengers for the next spot ahead of time. CheckParkingSpotType
				// ignores an index past the last spot.
				CheckParkingSpotType(parkingNumber+1);
			}
			else if (isCheckpoint)
			{
				if (tempCompass != null){		
                    tempCompass.enabled = false;
                    tempCompass.enabled = true;
				}
				
				if (parkingNumber == 0)
				{
					allParkings[parkingNumber].enabled = false;
				}
				else if (!allParkings[parkingNumber - 1].enabled)
				{
					allParkings[parkingNumber].enabled = false;
				}
				if(multiParkingLevel)
				{
					FindObjectOfType<TimeTrail>().carchanging(currentParkingNumber+1);
				}
				if (message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message, true, CharacterFaceType.Happy);
				}
				if (parkingNumber < allParkings.Length - 1 && !allParkings[parkingNumber].enabled && allParkings[parkingNumber + 1].enabled)
				{
					if (arrow != null)
					{
						arrow.position = new Vector3(allParkings[parkingNumber + 1].transform.position.x, allParkings[parkingNumber + 1].transform.position.y + 5, allParkings[parkingNumber + 1].transform.position.z);
					}
					allParkings[parkingNumber + 1].gameObject.SetActive(true);
					
					
					if (parkingNumber == allParkings.Length - 2 && allParkings.Length > 2)
					{
						allParkings[allParkings.Length - 1].gameObject.SetActive(true);
					}
					
					currentParkingspot = allParkings[parkingNumber + 1].gameObject;
					mainParker = currentParkingspot.GetComponent<MainParker>();
					
					
					
					if (parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}
				}
				CheckParkingSpotType(parkingNumber+1);
			}
			// Any spot still enabled, including ones never reached, blocks the win.
			for (int j = 0; j < allParkings.Length; j++)
			{
				if (allParkings[j].enabled)
				{
					allSpotsDone = false;
				}
			}
			if (allSpotsDone)
			{
                // Finishing with 0 is scored as full health. With maxDamage 3,
                // CalculateStarOnDamage then gives 3 stars.
                if (currentDamage == 0)
				{
					currentDamage = maxDamage;
				}
				UIManager.ui.HideGoodText();
				GameData.levelWon = true;
				currentGameState = AllGameStates.GAMEWIN;
				allParkings[allParkings.Length - 1].gameObject.SetActive(false);
				myCar.active = false;
				levelEnd = true;
				
			}
		}
	}
	
	/// <summary>
	/// Reads the spot's animation settings. ENTER copies its entry position to the character
	/// manager, and EXIT starts the vehicle-enter routine after 0.2 seconds. Indexes past the end
	/// and spots without the component are skipped.
	/// </summary>
	public void CheckParkingSpotType(int parkingNo)
	{
        if (parkingNo < allParkings.Length)
        {
            PSCharacterAnimationSettings tempCharAnimationSettings = allParkings[parkingNo].GetComponent<PSCharacterAnimationSettings>();

            if (tempCharAnimationSettings)
            {
                if (tempCharAnimationSettings.parkType == ParkingType.ENTER)
                {
                    RALVENIXGameConstants.Log("Parking enter");
                    VehicleCharacterSettings.instance._characterManager.EntryPositionFromParking = tempCharAnimationSettings.EntryExitPos;
                }
                else if (tempCharAnimationSettings.parkType == ParkingType.EXIT)
                {
                    RALVENIXGameConstants.Log("Parking exit");
                    StartCoroutine(VehicleCharacterSettings.instance._characterManager.VehicleEnter(0.2f));
                }
            }
        }
	}

	/// <summary>
	/// Advances the clock only while timerStarted is set and only when called, so the caller must
	/// call it once per frame. For example, with maxTimeInSeconds 120 and timer 45.7, timeRemaining
	/// is 120 - 45 = 75.
	/// </summary>
	public void settimer()
	{
		if (timerStarted)
		{
			timer += Time.deltaTime;
		}
		RALVENIXGameConstants.Log("timer :" + timer);
		timeRemaining = maxTimeInSeconds - (int)timer;
	}

	public void gamecomplete()
	{
		Next();
	}
	
	public void Next()
	{
		Application.LoadLevelAdditive("Loading");
	}
	
	/// <summary>
	/// The int overload of Application.LoadLevelAdditive loads by build index, so nextLevelNumber
	/// is used here as a scene index in the build settings.
	/// </summary>
	private IEnumerator StartLevelDelayed1()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevelAdditive(nextLevelNumber);
	}
	
	/// <summary>
	/// levelEnd is still set after the LoadScene call, because SceneManager.LoadScene finishes
	/// switching scenes only on a later frame.
	/// </summary>
	public void TimeUp()
	{
		GameData.reasonToLose =  "Time Up" ;

		RALVENIXGameConstants.Log("From here");
		SceneManager.LoadScene("GameOver");
		levelEnd = true;
	}
	
	/// <summary>
	/// Sends EnablePointer to the player's car, or, when manualSelect is on, to the car in slot
	/// carCounter. SendMessage with default options logs an error if no component on that object
	/// handles it.
	/// </summary>
	public void _displayPointer(Transform obj)
	{
		RALVENIXGameConstants.Log("it came to display");
		if (!manualSelect)
		{
			myCar.gameObject.SendMessage("EnablePointer", obj);
			
		}
		else
		{
			carsContainer.allCars[carCounter].SendMessage("EnablePointer", obj);
			
		}
	}
	
	public void SaveUnlockedCars()
	{
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Rebinds only the control and physics references to the given car; curCar stays as it was.
	/// </summary>
	public void chagecarfortimetrial(GameObject car)
	{
		myCar = car.GetComponent<VehicleControl>();
		myCarRigidbody = car.GetComponent<Rigidbody>();
		
	}
	
	/// <summary>
	/// Groups the time since the level loaded into 30-second analytics ranges, with "300+" as the
	/// catch-all.
	/// </summary>
	private string GetDuration()
	{
		if (Time.timeSinceLevelLoad >= 0 && Time.timeSinceLevelLoad <= 30)
		{
			return "0 - 30";
		}
		else if (Time.timeSinceLevelLoad >= 31 && Time.timeSinceLevelLoad <= 60)
		{
			return "31 - 60";
		}
		else if (Time.timeSinceLevelLoad >= 61 && Time.timeSinceLevelLoad <= 90)
		{
			return "61 - 90";
		}
		else if (Time.timeSinceLevelLoad >= 91 && Time.timeSinceLevelLoad <= 120)
		{
			return "91 - 120";
		}
		else if (Time.timeSinceLevelLoad >= 121 && Time.timeSinceLevelLoad <= 150)
		{
			return "121 - 150";
		}
		else if (Time.timeSinceLevelLoad >= 151 && Time.timeSinceLevelLoad <= 180)
		{
			return "151 - 180";
		}
		else if (Time.timeSinceLevelLoad >= 181 && Time.timeSinceLevelLoad <= 210)
		{
			return "181 - 210";
		}
		else if (Time.timeSinceLevelLoad >= 211 && Time.timeSinceLevelLoad <= 240)
		{
			return "211 - 240";
		}
		else if (Time.timeSinceLevelLoad >= 241 && Time.timeSinceLevelLoad <= 270)
		{
			return "241 - 270";
		}
		else if (Time.timeSinceLevelLoad >= 270 && Time.timeSinceLevelLoad <= 300)
		{
			return "270 - 300";
		}
		else
			return "300+";
	}
	
	/// <summary>
	/// Scans every loaded scene by name and reports whether one matches, for example the Pause
	/// scene checked in Start.
	/// </summary>
	public bool GetLoadedSceneByName(string name)
	{
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			if (SceneManager.GetSceneAt(i).name == name)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Takes the car for the given index from the scene's TimeTrail and makes it the player's car.
	/// localScale is reset after reparenting so the car uses the container's scale.
	/// </summary>
	public void SwitchCar(int trailCarIndex)
	{
		carNumber = PlayerPrefs.GetInt("Car", 0);
		
		GameObject tempCar = FindObjectOfType<TimeTrail>().cars[trailCarIndex];
		
		tempCar.transform.parent = carsContainer.gameObject.transform;
		tempCar.SetActive(true);
		tempCar.transform.localScale = Vector3.one;
		myCar = tempCar.GetComponent<VehicleControl>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
		
	}

	/// <summary>
	/// Compares the seconds counted in levelTime with the medal times for this mode and level. For
	/// example, with gold at 60 and silver at 90, a levelTime of 75 gives 2 stars.
	/// </summary>
	private void SetTimeBasedStars()
	{
		int timeToAchiveGold = RALVENIXGameConstants.GetMedalTime(RALVENIXGameConstants.gameMode, MedalType.Gold, thisLevelNumber);
		int timeToAchiveSilver= RALVENIXGameConstants.GetMedalTime(RALVENIXGameConstants.gameMode, MedalType.Silver, thisLevelNumber);
		if(levelTime<=timeToAchiveGold)
		{
			RALVENIXGameConstants.currentStarCount = 3;
		}
		else if(levelTime<=timeToAchiveSilver)
		{
			RALVENIXGameConstants.currentStarCount = 2;
		}
		else
		{
			RALVENIXGameConstants.currentStarCount = 1;
		}
	}

	/// <summary>
	/// Gives the fuel reward that matches the star count. If the count is outside 1 to 3, the
	/// default of 2 is used. The car is then marked as no longer out of fuel.
	/// </summary>
	private void SetFuelForCurrentCar()
	{
		int fuelToReward = 2;

        if (RALVENIXGameConstants.currentStarCount == 3)
        {
            fuelToReward = RALVENIXGameConstants.FuelRewardGold;
        }
        else if (RALVENIXGameConstants.currentStarCount == 2)
        {
            fuelToReward = RALVENIXGameConstants.FuelRewardSilver;
        }
        else if (RALVENIXGameConstants.currentStarCount == 1)
        {
            fuelToReward = RALVENIXGameConstants.FuelRewardBronze;
        }

        CarDynamicData.SetCarFuel (RALVENIXGameConstants.CurrentCar,fuelToReward,1);
		CarDynamicData.IsFuelOver=false;
	}

	/// <summary>
	/// Each call starts another counting coroutine, so calling it twice makes levelTime grow twice
	/// as fast.
	/// </summary>
	public void CalculateTime()
	{
		StartCoroutine(CalculateLevelTime());
	}
	/// <summary>
	/// Waits one second and then adds 1 to levelTime every second. It runs until it is stopped or
	/// this object is destroyed.
	/// </summary>
	public IEnumerator CalculateLevelTime()
	{
		yield return new WaitForSeconds(1f);
		while(true)
		{
			levelTime++;
			yield return new WaitForSeconds(1f);
		}
	}

    /// <summary>
    /// Turns remaining health into stars. The value is clamped to 0..maxDamage and rounded up. For
    /// example, with max 5: 2.3 rounds to 3 and gives 3 stars, 1.2 gives 2, and 0.4 gives 1.
    /// Exactly 0 leaves the current count as it is. A 3-star result also updates the day counter,
    /// and listeners on UIManager.updateMedalEvent are notified.
    /// </summary>
    public void CalculateStarOnDamage()
    {
        int damageTaken = Mathf.CeilToInt(Mathf.Clamp(gameManager.currentDamage, 0, gameManager.maxDamage));
        if (damageTaken >= 3)
        {
            RALVENIXGameConstants.currentStarCount = 3;
            switch ((int)(DateMaster.instance.returnDays()))
            {
                case 1:
                    RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
                    break;
                case 2:
                    RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
                    break;
                case 3:
                    RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
                    break;
            }
        }
        else if (damageTaken == 2)
        {
            RALVENIXGameConstants.currentStarCount = 2;
        }
        else if (damageTaken == 1)
        {
            RALVENIXGameConstants.currentStarCount = 1;
        }
        if (UIManager.updateMedalEvent != null)
        {
            UIManager.updateMedalEvent();
        }
        RALVENIXGameConstants.Log("UpdateMedal invoke "+RALVENIXGameConstants.currentStarCount);
    }

    /// <summary>
    /// Read by the GAMELOSE branch: false sends the player to revive, and true completes the loss.
    /// </summary>
    public bool timeOver;
	public bool isStartingOnPavement;
	public bool isEndingOnPavement;
	public bool isStartingPointOnLeft;
	public bool isEndingPointOnLeft;
	public GameObject secondParkingPopup;
	public GameObject page_1;
	public Text secondParkingPopupText;

	public GameObject arrowNew;
	private GameObject temp;
	private int carIndex;
	public bool isAccuracyTest;
	public bool isTrumpLoaded;
	/// <summary>
	/// Static, so the start and end times stay readable after the level scene unloads.
	/// </summary>
	public static DateTime levelStartTime;
	public static DateTime levelOverTime;
	/// <summary>
	/// Whole seconds counted by CalculateLevelTime and reset to 0 in Awake. Being static, it keeps
	/// its value across scene loads.
	/// </summary>
	public static int levelTime;
	
	int cityDrivingTimer_1;
	int cityDrivingTimer_2;
	int cityDrivingTimer_3;



	public static String timeString;
	float guiTime;
	int min;
	int sec;
	int frac;
    private GameObject temp_ref_obj;
	int starsCount;
    public int NoOfcheckpoints;
	[HideInInspector]
	public bool gotHitwithAi;
	[HideInInspector]
	public int currentParkingNumber;
}
