/*
 * Builds the game's car catalogue and keeps it in one persistent object that holds unlock, fuel
 * and flag state. At start it always parses the bundled JSON from Resources. When online and not
 * yet loaded, a coroutine fetches a root JSON whose result.extras.car_dynamic_data_url points to
 * the car data, and falls back to the bundled file if that request fails. PopulateValues writes
 * the data into parallel PlayerPrefsX arrays, one per field, only when its Version is newer than
 * the one held in RALVENIXGameConstants. Either way, GenerateDynamicCarList rebuilds DynamicCars
 * and the sorted lists from those stored arrays. Unlock, fuel, unlimited-fuel and invincibility
 * state live in PlayerPrefs or P31Prefs keys, so the static helpers read and write storage rather
 * than the in-memory car entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Only one instance survives scene loads, and static helpers such as UnlockCar and SetCarFuel
/// reach the loaded car lists through it.
/// </summary>
public class CarDynamicData : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake. Static helpers check it, or use it directly, to look
	/// up car data.
	/// </summary>
	public static CarDynamicData carDynamicData;

	/// <summary>
	/// Passed to LoadGarageData in Start. When true, it allows a download and an IAP product query
	/// after the lists are built.
	/// </summary>
	[SerializeField]
	bool isOnline;

	[Range(0f, 1f)]
	public float dragfactor = 0.45f;

	/// <summary>
	/// P31Prefs key behind IsUnlimitedFuel. While it reads true, SetCarFuel leaves stored fuel
	/// untouched.
	/// </summary>
	const string UNLIMITED_FUEL_KEY = "IsUnlimitedFuel";
	public static string currencycode = "";

	/// <summary>
	/// Rebuilt by GenerateDynamicCarList with one entry per stored CarName, in the order the cars
	/// were read from the JSON.
	/// </summary>
	public _DynamicCarProperties[] DynamicCars;
	/// <summary>
	/// DynamicCars reordered by _CarNumbInGarage. All lookups by name use Find, so the first car
	/// with a matching name wins.
	/// </summary>
	public List<_DynamicCarProperties> SortedDynamicCars = new List<_DynamicCarProperties>();
	/// <summary>
	/// One entry per VehicleCategory. Entry j takes the j-th enum name and the cars whose category
	/// has integer value j, so the two line up when the enum values run 0, 1, 2… in declaration
	/// order.
	/// </summary>
	public _SortedCarsPerCategory[] SortedCategoryCars = new _SortedCarsPerCategory[NoOfCategories];
	public JSONNode carDynamic_Data;
	public JSONNode root_values;
	string rootjsonstring;
	string json_carDynamic_Data_string;
	bool isPaused;
	/// <summary>
	/// Static, so it is already set when the instance field initializer above sizes
	/// SortedCategoryCars.
	/// </summary>
	static int NoOfCategories = Enum.GetValues(typeof(VehicleCategory)).Length;

	/// <summary>
	/// Subscribes to the billing callbacks while enabled. OnDisable removes the same handlers so a
	/// disabled object is not called.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}

	void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
	}

	void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	/// <summary>
	/// Keeps the first instance across scene loads and destroys any later copy. A duplicate in a
	/// new scene therefore never replaces the existing catalogue.
	/// </summary>
	void Awake()
	{
		if (carDynamicData == null)
		{
			DontDestroyOnLoad(gameObject);
			carDynamicData = this;
		}
		else if (carDynamicData != this)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		LoadGarageData(isOnline);
		// Stores 141 false entries on every Start, which overwrites any earlier popup-shown flags.
		PlayerPrefsX.SetBoolArray("isCarUnlockPopUpShown", new bool[141]);
	}

	/// <summary>
	/// Both branches load the bundled data first, so the lists exist before any download finishes.
	/// </summary>
	public void LoadGarageData(bool isOn)
	{
		RALVENIXGameConstants.Log("LoadGarageData Start");
		if (!isOn)
		{
			LoadValuesOffline();
		}
		else
		{
			LoadValuesOffline();
			// Downloads at most once per session. The coroutine sets the loaded flag only when it
			// reaches the end, so an early failure lets a later call try again.
			if (!RALVENIXGameConstants.isCarsDynamicDataLoaded && Application.internetReachability != NetworkReachability.NotReachable)
			{
				StartCoroutine("LoadValuesOnline");
			}
			// Runs right away against the bundled data, not after the download. It unlocks the car
			// with garage number 1, along with its chapter.
			UnlockCar(SortedDynamicCars.Find(x => x._CarNumbInGarage == 1)._CarName);
		}
	}

	/// <summary>
	/// Two chained requests. The root JSON supplies the URL of the car data, then that data is
	/// fetched and passed to PopulateValues with isOnline true.
	/// </summary>
	IEnumerator LoadValuesOnline()
	{
		string rooturl = RALVENIXGameConstants.dynamicDataLink;
		WWW rootwww = new WWW(rooturl);
		yield return rootwww;

		if (rootwww.error == null)
		{
			rootjsonstring = rootwww.text;
		}
		else
		{
			// If the root request fails, the coroutine stops here. The bundled data already loaded
			// stays in use, and the loaded flag stays false.
			yield break;
		}

		root_values = JSON.Parse(rootjsonstring);

		RALVENIXGameConstants.CarsDynamicDataURL = (string)root_values["result"]["extras"]["car_dynamic_data_url"];
		RALVENIXGameConstants.Log("car_dynamic_data_url " + RALVENIXGameConstants.CarsDynamicDataURL);
		WWW www_CD = new WWW(RALVENIXGameConstants.CarsDynamicDataURL);
		yield return www_CD;
		if (www_CD.error == null)
		{
			RALVENIXGameConstants.Log("Loaded following JSON string" + www_CD.text);
			json_carDynamic_Data_string = www_CD.text;
		}
		else
		{
			RALVENIXGameConstants.Log("ERROR: " + www_CD.error);
			TextAsset textAsset = (TextAsset)Resources.Load(RALVENIXGameConstants.OfflineGarageJsonFileName(), typeof(TextAsset));
			json_carDynamic_Data_string = textAsset.text;
		}
		PopulateValues(true);
		RALVENIXGameConstants.isCarsDynamicDataLoaded = true;
	}

	void LoadValuesOffline()
	{
		TextAsset textAsset = (TextAsset)Resources.Load(RALVENIXGameConstants.OfflineGarageJsonFileName(), typeof(TextAsset));
		json_carDynamic_Data_string = textAsset.text;
		PopulateValues(false);
	}

	/// <summary>
	/// Version decides the path. For example, with a stored version of 1.2, data at 1.3 raises the
	/// stored version and rewrites all the arrays. Data at 1.2 or lower only rebuilds the lists
	/// from the arrays already saved.
	/// </summary>
	void PopulateValues(bool isOnline)
	{
		carDynamic_Data = JSON.Parse(json_carDynamic_Data_string);
		RALVENIXGameConstants.Log("Cardataversion " + carDynamic_Data["Version"].AsFloat);

		if (carDynamic_Data["Version"].AsFloat > RALVENIXGameConstants.dynamicVersionDynamicCars)
		{
			RALVENIXGameConstants.dynamicVersionDynamicCars = carDynamic_Data["Version"].AsFloat;
			LoadTargetsDynamicCars(isOnline);
		}
		else
		{
			GenerateDynamicCarList(isOnline);
		}
	}


	/// <summary>
	/// Flattens every car into one list per field and saves each list as a PlayerPrefsX array.
	/// Index i in every array describes the same car, which GenerateDynamicCarList relies on.
	/// </summary>
	void LoadTargetsDynamicCars(bool isOnline)
	{
		List<string> tempCarName = new List<string>();
		List<string> tempCarAssetName = new List<string>();
		List<int> tempCarNumbInGarage = new List<int>();
		List<float> tempGarageCamMargin = new List<float>();
		List<float> tempHeightOffset = new List<float>();
		List<int> tempHealth = new List<int>();
		List<int> tempSpeed = new List<int>();
		List<string> tempCarType = new List<string>();
		List<string> tempColorOption = new List<string>();
		List<string> tempPalleteColor_1 = new List<string>();
		List<string> tempPalleteColor_2 = new List<string>();
		List<string> tempPalleteColor_3 = new List<string>();
		List<string> tempPalleteColor_4 = new List<string>();
		List<int> tempSelectedColor = new List<int>();
		List<bool> tempIsCarUnlocked = new List<bool>();
		List<bool> tempUnlockByCoin = new List<bool>();
		List<bool> tempUnlockByIAP = new List<bool>();
		List<bool> tempUnlockByXP = new List<bool>();
		List<string> tempIAP_id = new List<string>();
		List<string> tempIAPValue = new List<string>();
		List<int> tempCoinValue = new List<int>();
		List<int> tempXPValue = new List<int>();
		List<bool> tempIsAssetBundle = new List<bool>();
		List<string> tempCarCategory = new List<string>();
		List<int> tempCarFuel = new List<int>();
		List<int> tempCarBonus = new List<int>();
		List<int> tempChapterAssigned = new List<int>();

		// Cars are read from keys "1" up to Count-2, so the top-level object is expected to hold
		// two entries besides the numbered cars, one of them Version. For example, Count 12 reads
		// cars "1" to "10".
		for (int i = 1; i < carDynamic_Data.Count - 1; i++)
		{
			tempCarName.Add((string)carDynamic_Data[i.ToString()]["CarName"]);
			tempCarAssetName.Add((string)carDynamic_Data[i.ToString()]["CarAssetName"]);
			tempCarNumbInGarage.Add((int)carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt);
			tempGarageCamMargin.Add((float)carDynamic_Data[i.ToString()]["GarageCamMargin"].AsFloat);
			tempHeightOffset.Add((float)carDynamic_Data[i.ToString()]["HeightOffset"].AsFloat);
			tempHealth.Add((int)carDynamic_Data[i.ToString()]["Health"].AsInt);
			tempSpeed.Add((int)carDynamic_Data[i.ToString()]["Speed"].AsInt);
			tempCarType.Add((string)carDynamic_Data[i.ToString()]["CarType"]);
			tempColorOption.Add((string)carDynamic_Data[i.ToString()]["ColorOption"]);
			tempPalleteColor_1.Add(carDynamic_Data[i.ToString()]["PalleteColor_1"]);
			tempPalleteColor_2.Add(carDynamic_Data[i.ToString()]["PalleteColor_2"]);
			tempPalleteColor_3.Add(carDynamic_Data[i.ToString()]["PalleteColor_3"]);
			tempPalleteColor_4.Add(carDynamic_Data[i.ToString()]["PalleteColor_4"]);
			tempSelectedColor.Add((int)carDynamic_Data[i.ToString()]["SelectedColor"].AsInt);
			tempIsCarUnlocked.Add((bool)carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool);
			tempUnlockByCoin.Add((bool)carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool);
			tempUnlockByIAP.Add((bool)carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool);
			tempUnlockByXP.Add((bool)carDynamic_Data[i.ToString()]["UnlockByXP"].AsBool);
			tempIAP_id.Add((string)carDynamic_Data[i.ToString()]["IAP_id"]);
			tempIAPValue.Add((string)carDynamic_Data[i.ToString()]["IAPValue"]);
			tempCoinValue.Add((int)carDynamic_Data[i.ToString()]["CoinValue"].AsInt);
			tempXPValue.Add((int)carDynamic_Data[i.ToString()]["XPValue"].AsInt);
			tempIsAssetBundle.Add((bool)carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool);
			tempCarCategory.Add((string)carDynamic_Data[i.ToString()]["CarCategory"]);
			tempCarFuel.Add((int)carDynamic_Data[i.ToString()]["CarFuel"]);
			tempCarBonus.Add((int)carDynamic_Data[i.ToString()]["CarBonus"]);
			tempChapterAssigned.Add((int)carDynamic_Data[i.ToString()]["ChapterAssigned"]);
		}

		// Every array is written, so the stored set always has one entry per car for every field.
		PlayerPrefsX.SetStringArray("CarName", tempCarName.ToArray());
		PlayerPrefsX.SetStringArray("CarAssetName", tempCarAssetName.ToArray());
		PlayerPrefsX.SetIntArray("CarNumbInGarage", tempCarNumbInGarage.ToArray());
		PlayerPrefsX.SetFloatArray("GarageCamMargin", tempGarageCamMargin.ToArray());
		PlayerPrefsX.SetFloatArray("HeightOffset", tempHeightOffset.ToArray());
		PlayerPrefsX.SetIntArray("Health", tempHealth.ToArray());
		PlayerPrefsX.SetIntArray("Speed", tempSpeed.ToArray());
		PlayerPrefsX.SetStringArray("CarType", tempCarType.ToArray());
		PlayerPrefsX.SetStringArray("ColorOption", tempColorOption.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_1", tempPalleteColor_1.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_2", tempPalleteColor_2.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_3", tempPalleteColor_3.ToArray());
		PlayerPrefsX.SetStringArray("PalleteColor_4", tempPalleteColor_4.ToArray());
		PlayerPrefsX.SetIntArray("SelectedColor", tempSelectedColor.ToArray());
		PlayerPrefsX.SetBoolArray("IsCarUnlocked", tempIsCarUnlocked.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByCoin", tempUnlockByCoin.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByIAP", tempUnlockByIAP.ToArray());
		PlayerPrefsX.SetBoolArray("UnlockByXP", tempUnlockByXP.ToArray());
		PlayerPrefsX.SetStringArray("IAP_id", tempIAP_id.ToArray());
		PlayerPrefsX.SetStringArray("IAPValue", tempIAPValue.ToArray());
		PlayerPrefsX.SetIntArray("CoinValue", tempCoinValue.ToArray());
		PlayerPrefsX.SetIntArray("XPValue", tempXPValue.ToArray());
		PlayerPrefsX.SetBoolArray("IsAssetBundle", tempIsAssetBundle.ToArray());
		PlayerPrefsX.SetStringArray("CarCategory", tempCarCategory.ToArray());
		PlayerPrefsX.SetIntArray("CarFuel", tempCarFuel.ToArray());
		PlayerPrefsX.SetIntArray("CarBonus", tempCarBonus.ToArray());
		PlayerPrefsX.SetIntArray("ChapterAssigned", tempChapterAssigned.ToArray());

		tempCarName.Clear();
		tempCarAssetName.Clear();
		tempCarNumbInGarage.Clear();
		tempGarageCamMargin.Clear();
		tempHeightOffset.Clear();
		tempHealth.Clear();
		tempSpeed.Clear();
		tempCarType.Clear();
		tempColorOption.Clear();
		tempPalleteColor_1.Clear();
		tempPalleteColor_2.Clear();
		tempPalleteColor_3.Clear();
		tempPalleteColor_4.Clear();
		tempSelectedColor.Clear();
		tempIsCarUnlocked.Clear();
		tempUnlockByCoin.Clear();
		tempUnlockByIAP.Clear();
		tempUnlockByXP.Clear();
		tempIAP_id.Clear();
		tempIAPValue.Clear();
		tempCoinValue.Clear();
		tempXPValue.Clear();
		tempIsAssetBundle.Clear();
		tempCarCategory.Clear();
		tempCarFuel.Clear();
		tempCarBonus.Clear();
		tempChapterAssigned.Clear();

		// The lists are rebuilt from the arrays just saved before fuel is seeded.
		// SetIndividualCarFuel walks SortedDynamicCars, so this order matters.
		GenerateDynamicCarList(isOnline);

		SetIndividualCarFuel();
	}

	/// <summary>
	/// Reads every field array back from PlayerPrefsX and turns it into typed car entries. It then
	/// rebuilds the sorted lists and, when online, queries IAP products and applies packs already
	/// bought.
	/// </summary>
	public void GenerateDynamicCarList(bool isOnline)
	{
		string[] CarName;
		string[] CarAssetName;
		int[] CarNumbInGarage;
		float[] GarageCamMargin;
		float[] HeightOffset;
		int[] Health;
		int[] Speed;
		string[] CarType;
		string[] ColorOption;
		string[] PalleteColor_1;
		string[] PalleteColor_2;
		string[] PalleteColor_3;
		string[] PalleteColor_4;
		int[] SelectedColor;
		bool[] IsCarUnlocked;
		bool[] UnlockByCoin;
		bool[] UnlockByIAP;
		bool[] UnlockByXP;
		string[] IAP_id;
		string[] IAPValue;
		int[] CoinValue;
		int[] XPValue;
		bool[] IsAssetBundle;
		string[] CarCategory;
		int[] CarFuel;
		int[] CarBonus;
		int[] ChapterAssigned;

		CarName = PlayerPrefsX.GetStringArray("CarName");
		CarAssetName = PlayerPrefsX.GetStringArray("CarAssetName");
		CarNumbInGarage = PlayerPrefsX.GetIntArray("CarNumbInGarage");
		GarageCamMargin = PlayerPrefsX.GetFloatArray("GarageCamMargin");
		HeightOffset = PlayerPrefsX.GetFloatArray("HeightOffset");
		Health = PlayerPrefsX.GetIntArray("Health");
		Speed = PlayerPrefsX.GetIntArray("Speed");
		CarType = PlayerPrefsX.GetStringArray("CarType");
		ColorOption = PlayerPrefsX.GetStringArray("ColorOption");
		PalleteColor_1 = PlayerPrefsX.GetStringArray("PalleteColor_1");
		PalleteColor_2 = PlayerPrefsX.GetStringArray("PalleteColor_2");
		PalleteColor_3 = PlayerPrefsX.GetStringArray("PalleteColor_3");
		PalleteColor_4 = PlayerPrefsX.GetStringArray("PalleteColor_4");
		SelectedColor = PlayerPrefsX.GetIntArray("SelectedColor");
		IsCarUnlocked = PlayerPrefsX.GetBoolArray("IsCarUnlocked");
		UnlockByCoin = PlayerPrefsX.GetBoolArray("UnlockByCoin");
		UnlockByIAP = PlayerPrefsX.GetBoolArray("UnlockByIAP");
		UnlockByXP = PlayerPrefsX.GetBoolArray("UnlockByXP");
		IAP_id = PlayerPrefsX.GetStringArray("IAP_id");
		IAPValue = PlayerPrefsX.GetStringArray("IAPValue");
		CoinValue = PlayerPrefsX.GetIntArray("CoinValue");
		XPValue = PlayerPrefsX.GetIntArray("XPValue");
		IsAssetBundle = PlayerPrefsX.GetBoolArray("IsAssetBundle");
		CarCategory = PlayerPrefsX.GetStringArray("CarCategory");
		CarFuel = PlayerPrefsX.GetIntArray("CarFuel");
		CarBonus = PlayerPrefsX.GetIntArray("CarBonus");
		ChapterAssigned = PlayerPrefsX.GetIntArray("ChapterAssigned");

		// CarName sets the car count. Every other array must be at least this long, or the
		// indexing below throws.
		DynamicCars = new _DynamicCarProperties[CarName.Length];

		for (int i = 0; i < PlayerPrefsX.GetStringArray("CarName").Length; i++)
		{
			DynamicCars[i]._CarName = CarName[i];
			DynamicCars[i]._CarAssetName = CarAssetName[i];
			DynamicCars[i]._CarNumbInGarage = CarNumbInGarage[i];
			DynamicCars[i]._GarageCamMargin = GarageCamMargin[i];
			DynamicCars[i]._heightOffset = HeightOffset[i];
			DynamicCars[i]._Health = Health[i];
			// Enum.Parse throws if a stored type, colour option or category name is not a member
			// of its enum.
			DynamicCars[i]._CarType = (VehicleTypes)Enum.Parse(typeof(VehicleTypes), CarType[i].ToString());
			DynamicCars[i]._ColorOption = (VehicleColorTypes)Enum.Parse(typeof(VehicleColorTypes), ColorOption[i].ToString());
			DynamicCars[i]._PalleteColor_1 = (Color32)hexToColor(PalleteColor_1[i]);
			DynamicCars[i]._PalleteColor_2 = (Color32)hexToColor(PalleteColor_2[i]);
			DynamicCars[i]._PalleteColor_3 = (Color32)hexToColor(PalleteColor_3[i]);
			DynamicCars[i]._PalleteColor_4 = (Color32)hexToColor(PalleteColor_4[i]);
			DynamicCars[i]._Speed = Speed[i];
			DynamicCars[i]._SelectedColor = SelectedColor[i];
			DynamicCars[i]._IsCarUnlocked = IsCarUnlocked[i];
			DynamicCars[i]._UnlockByCoin = UnlockByCoin[i];
			DynamicCars[i]._UnlockByIAP = UnlockByIAP[i];
			DynamicCars[i]._UnlockByXP = UnlockByXP[i];
			DynamicCars[i]._IAP_id = IAP_id[i];
			DynamicCars[i]._IAPValue = IAPValue[i];
			DynamicCars[i]._CoinValue = CoinValue[i];
			DynamicCars[i]._XPValue = XPValue[i];
			DynamicCars[i]._IsAssetBundle = IsAssetBundle[i];
			DynamicCars[i]._CarCategory = (VehicleCategory)Enum.Parse(typeof(VehicleCategory), CarCategory[i].ToString());
			DynamicCars[i]._CarFuel = CarFuel[i];
			DynamicCars[i]._CarBonus = CarBonus[i];
			DynamicCars[i]._ChapterAssigned = ChapterAssigned[i];
			// Becomes true as soon as any car is an asset bundle. Nothing here sets it back to
			// false.
			if (DynamicCars[i]._IsAssetBundle && !RALVENIXGameConstants.isAssetBundleCars)
			{
				RALVENIXGameConstants.isAssetBundleCars = true;
			}
		}

		// The sorted lists are rebuilt before LevelPackManager.Initialize and before the IAP
		// checks, because both steps read them.
		ClearAndAddSortedDynamicCars();
		LevelPackManager.Instance.Initialize();
		if (isOnline)
		{
			G2WIAPHelper.instance.QueryProducts();
			CheckForAddedCarsUnlocked();	
		}
	}

	/// <summary>
	/// Seeds fuel only for cars with no stored fuel key, filling them to their _CarFuel maximum.
	/// Fuel already stored is kept, and nothing is written while unlimited fuel is on.
	/// </summary>
	void SetIndividualCarFuel()
	{
		for (int i = 0; i < SortedDynamicCars.Count; i++)
		{
			if (!PlayerPrefs.HasKey(RALVENIXGameConstants.KEY_CAR_FUEL + SortedDynamicCars[i]._CarName))
			{
				SetCarFuel(SortedDynamicCars[i]._CarName, SortedDynamicCars[i]._CarFuel, 0);
			}
		}
	}

	/// <summary>
	/// Store pack 0 unlocks every car. Otherwise each bought category pack, indexed by the enum's
	/// integer value, unlocks its category. The loop stops if there are no category packs.
	/// </summary>
	public void CheckForAddedCarsUnlocked()
	{
		if (G2WIAPHelper.instance.Store_IAPPacks[0].IsPurchased)
		{
			UnlockAllCars();
		}
		else
		{
			foreach (VehicleCategory v in Enum.GetValues(typeof(VehicleCategory)))
			{
				if (G2WIAPHelper.instance.Category_IAPPacks.Count == 0)
				{
					return;
				}
				if (G2WIAPHelper.instance.Category_IAPPacks[(int)v].IsPurchased)
				{
					UnlockAllCategoryCars((int)v);
				}
			}
		}
	}

	/// <summary>
	/// Accepts 6 or 8 hex digits, with an optional 0x or # prefix. For example, "#FF8000" gives r
	/// 255, g 128, b 0 and alpha 255, and an 8-digit string supplies its own alpha. The literal
	/// "NULL" gives transparent black, and a string shorter than 6 digits makes Substring throw.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		if (hex != "NULL")
		{
			hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
			hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
			byte a = 255;//assume fully visible unless specified in hex
			byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
			//Only use alpha if the string has enough characters
			if (hex.Length == 8)
			{
				a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
			}
			return new Color32(r, g, b, a);
		}
		else
		{
			return new Color32(0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Looks the car up by name in SortedDynamicCars. The first match is used.
	/// </summary>
	public VehicleTypes GetCurrentCarType(string carName)
	{
		return SortedDynamicCars.Find(x => x._CarName == carName)._CarType;
	}

	public VehicleCategory GetCurrentCarCategory(string carName)
	{
		return SortedDynamicCars.Find(x => x._CarName == carName)._CarCategory;
	}

	/// <summary>
	/// Finds the entry whose name equals RALVENIXGameConstants.CurrentCar.
	/// </summary>
	public _DynamicCarProperties GetCurrentCarProperty()
	{
		return SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar);
	}

	/// <summary>
	/// Rebuilds SortedDynamicCars from DynamicCars, then fills each category list. OrderBy is
	/// stable, so cars with the same garage number keep their DynamicCars order.
	/// </summary>
	public void ClearAndAddSortedDynamicCars()
	{
		SortedDynamicCars.Clear();

		for (int i = 0; i < DynamicCars.Length; i++)
		{
			SortedDynamicCars.Add(DynamicCars[i]);
		}
		SortedDynamicCars = SortedDynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();
		for (int j = 0; j < SortedCategoryCars.Length; j++)
		{
			SortedCategoryCars[j]._SortedCarsList.Clear();
			SortedCategoryCars[j]._categoryName = Enum.GetNames(typeof(VehicleCategory))[j];
			SortedCategoryCars[j]._SortedCarsList = SortedDynamicCars.Where(x => (int)x._CarCategory == j).ToList();
			SortedCategoryCars[j]._SortedCarsList = SortedCategoryCars[j]._SortedCarsList.OrderBy(x => x._CarNumbInGarage).ToList();
		}	
	}

	/// <summary>
	/// Each UnlockCar call also unlocks that car's chapter and its default vehicle. Afterwards the
	/// in-memory entry is marked unlocked and its coin, IAP and XP unlock routes are cleared.
	/// </summary>
	public void UnlockAllCars()
	{
		Debug.Log("Unlocking all cars");
		for (int i=0; i < DynamicCars.Length; i++)
		{
			UnlockCar(DynamicCars[i]._CarName);
			PlayerPrefs.Save();
			DynamicCars[i]._IsCarUnlocked = true;
			DynamicCars[i]._UnlockByCoin = false;
			DynamicCars[i]._UnlockByIAP = false;
			DynamicCars[i]._UnlockByXP = false;
		}

		G2WIAPHelper.instance.Store_IAPPacks[0]._isUnlocked = true;
		foreach (VehicleCategory v in Enum.GetValues(typeof(VehicleCategory)))
		{
			// Category packs are indexed by the enum value only when more than one pack is listed.
			// The per-category purchase flag is stored either way.
			if (G2WIAPHelper.instance.Category_IAPPacks.Count > 1)
			{
				G2WIAPHelper.instance.Category_IAPPacks[(int)v]._isUnlocked = true;
			}
			// The key suffix here is the enum name of the category.
			P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARCATEGORYPURCHASED + v.ToString(), true);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// v is the category's integer value and indexes SortedCategoryCars directly. Only the category
	/// list is updated in memory, and each changed copy is stored back into its slot.
	/// </summary>
	public void UnlockAllCategoryCars(int v)
	{
		for (int i = 0; i < SortedCategoryCars[v]._SortedCarsList.Count; i++)
		{
			_DynamicCarProperties tempCar = SortedCategoryCars[v]._SortedCarsList[i];
			UnlockCar(tempCar._CarName);
			PlayerPrefs.Save();
			tempCar._IsCarUnlocked = true;
			tempCar._UnlockByCoin = false;
			tempCar._UnlockByIAP = false;
			tempCar._UnlockByXP = false;
			SortedCategoryCars[v]._SortedCarsList[i] = tempCar;
		}
		// The key suffix here is the category number as text. For example, v = 2 appends "2".
		P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARCATEGORYPURCHASED + v.ToString(), true);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True when at least one car that is still locked in storage has a positive coin price
	/// strictly below the balance. For example, a price of 500 with a balance of 500 gives false,
	/// and a balance of 501 gives true.
	/// </summary>
	public bool CheckifCarIsUnlockablebyCoinBalance()
	{
		bool tempCoinCheck = false;
		tempCoinCheck = SortedDynamicCars.Exists(x => !IsCarUnlocked(x._CarName) && x._CoinValue < ScoreManager.CoinBalance && x._CoinValue > 0);
		return tempCoinCheck;
	}

	/// <summary>
	/// Stores the car's unlock flag first, so the flag is kept even when no instance exists. With
	/// an instance, the car's chapter is unlocked as well.
	/// </summary>
	public static void UnlockCar(string carName)
	{
		P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + carName, true);
		PlayerPrefs.Save();

		if (carDynamicData != null)
		{
			var tempDynPropCar = carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName);
			Debug.Log("Chapter assigned " + tempDynPropCar._ChapterAssigned + " " + tempDynPropCar._CarName);
			// ChapterAssigned counts from 1 and game modes from 0. For example, chapter 3 maps to
			// GetGameMode(2) and loads the Resources asset "Chapter3".
			ScoreManager.UnlockChapter(RALVENIXGameConstants.GetGameMode(tempDynPropCar._ChapterAssigned - 1));

			// The popup status is set to 0 when in InterimScreen and to 2 in any other scene.
			if (SceneManager.GetActiveScene().name == "InterimScreen")
			{
				RALVENIXGameConstants.SetChapterUnlockPopupStatus(RALVENIXGameConstants.GetGameMode(tempDynPropCar._ChapterAssigned - 1), 0);
			}
			else
			{
				RALVENIXGameConstants.SetChapterUnlockPopupStatus(RALVENIXGameConstants.GetGameMode(tempDynPropCar._ChapterAssigned - 1), 2);
			}

			ChapterSelect.currentChapterToShow = tempDynPropCar._ChapterAssigned - 1;

			RALVENIXGameConstants.chapterUnlockedName = RALVENIXGameConstants.GetChapterName(tempDynPropCar._ChapterAssigned - 1);
			RALVENIXGameConstants.chapterUnlockedNum = tempDynPropCar._ChapterAssigned;

			// The chapter's default vehicle prefab is unlocked by its prefab name, in addition to
			// the car passed in.
			var tempCHapConfig = Resources.Load<ChapterConfig>("Chapter" + tempDynPropCar._ChapterAssigned);
			string tempDefCarName = tempCHapConfig.DefaultVehiclePrefab.name;
			P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + tempDefCarName, true);
			PlayerPrefs.Save();
		}
	}

	public static bool IsCarUnlocked(string carName)
	{
		return P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + carName);
	}

	/// <summary>
	/// With shouldIncrease 1, value is added and capped at the car's _CarFuel: maximum 5, current
	/// 4, add 3 gives 5. With -1, value is subtracted and floored at 0. Any other value stores
	/// value as is, with no cap. Nothing is written while unlimited fuel is on.
	/// </summary>
	public static void SetCarFuel(string carName, int value, int shouldIncrease)
	{
		if (IsUnlimitedFuel)
			return;
		
		if (shouldIncrease == 1)
		{
			// Needs the singleton instance to find the car's fuel maximum.
			int maxFuel = carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName)._CarFuel;
			int newFuelToSet = GetCarFuel(carName) + value;
			if (newFuelToSet > maxFuel)
				newFuelToSet = maxFuel; 
			
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + carName, newFuelToSet);
		}
		else if (shouldIncrease == -1)
		{
			int newFuelToSet = GetCarFuel(carName) - value;
			if (newFuelToSet < 0)
				newFuelToSet = 0; 
			
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + carName, newFuelToSet);
		}
		else
		{
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + carName, value);
		}

		PlayerPrefs.Save();
	}

	public static int GetCarFuel(string carName)
	{
		// Returns 3 when the car has no stored fuel key.
		return PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_CAR_FUEL + carName, 3);
	}

	/// <summary>
	/// A persisted flag. The setter saves PlayerPrefs immediately.
	/// </summary>
	public static bool IsFuelOver {
		get
		{
			return PlayerPrefsX.GetBool("IsFuelOver", false);
		}

		set
		{
			PlayerPrefsX.SetBool("IsFuelOver", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Writes every car's maximum fuel straight to PlayerPrefs without going through SetCarFuel.
	/// Setting IsUnlimitedFuel afterwards calls PlayerPrefs.Save, which also saves these fuel
	/// values.
	/// </summary>
	public void SetUnlimitedFuel()
	{
		for (int i = 0; i < carDynamicData.SortedDynamicCars.Count; i++)
		{
			int maxFuel = carDynamicData.SortedDynamicCars[i]._CarFuel;
			PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + carDynamicData.SortedDynamicCars[i]._CarName, maxFuel);
		}
		// Listeners run before the flag is stored, so IsUnlimitedFuel still reads false inside
		// them.
		G2WIAPHelper.unlimitedFuelUpdateEvent.Invoke();
		IsUnlimitedFuel = true;

		Debug.Log("Current Fuel - SetUnlimitedFuel");
	}

	/// <summary>
	/// Read by SetCarFuel on every call. Once true, it makes every later fuel change a no-op.
	/// </summary>
	public static bool IsUnlimitedFuel
	{
		get
		{
			return P31Prefs.getBool(UNLIMITED_FUEL_KEY);
		}

		set
		{
			P31Prefs.setBool(UNLIMITED_FUEL_KEY, value);
			PlayerPrefs.Save();
		}
	}

	public void SetInvincibility()
	{
		IsInvincible = true;
	}

	/// <summary>
	/// A persisted flag stored through P31Prefs. The setter saves PlayerPrefs immediately.
	/// </summary>
	public static bool IsInvincible
	{
		get
		{
			return P31Prefs.getBool("IsInvincible");
		}

		set
		{
			P31Prefs.setBool("IsInvincible", value);
			PlayerPrefs.Save();
		}
	}
}
