/*
 * Vehicle enumerations plus a serializable struct that holds one car's settings: names, garage
 * slot, stats, garage camera values, palette colours, and its coin, in-app-purchase or XP unlock
 * terms.
 */
using UnityEngine;

public enum VehicleSide { LEFT, RIGHT};

public enum VehicleTypes {
	
	CAR, SUV, BUS, MINI_BUS, NEW_CAR, NEW_SUV, NEW_BUS, NEW_MINI_BUS, SMALL_BUS, MEGA_BUS, MONSTER_CAR, OTHER
}

public enum VehicleCategory{
	Vehicle_Cat_1,Vehicle_Cat_2,Vehicle_Cat_3,Vehicle_Cat_4,Vehicle_Cat_5,Vehicle_Cat_6,Vehicle_Cat_7,Vehicle_Cat_8
}

public enum VehicleColorTypes{
	ALL_COLOR, COLOR_SLIDER, NO_COLOR, OTHER
}

/// <summary>
/// Serializable lets Unity save this struct in serialized fields such as inspector arrays; being a
/// struct, it is copied on assignment, so editing a copy leaves the stored entry unchanged.
/// </summary>
[System.Serializable]
public struct _DynamicCarProperties{

	[SerializeField] public string _CarName;
	[SerializeField] public string _CarAssetName;
	[SerializeField] public int _CarNumbInGarage;
	/// <summary>
	/// Range only limits the inspector slider, here to 1 to 10; values assigned from code are not
	/// clamped, and the same holds for the other Range fields.
	/// </summary>
	[Range(1,10)] public int _Health;
	[SerializeField] public int _Speed;
	[SerializeField] public float _GarageCamMargin;
	[SerializeField] public float _heightOffset;
	[SerializeField] public VehicleTypes _CarType;
	[SerializeField] public VehicleColorTypes _ColorOption;
	/// <summary>
	/// Four palette colours are stored as separate Color32 fields rather than as an array.
	/// </summary>
	[SerializeField] public Color32 _PalleteColor_1;
	[SerializeField] public Color32 _PalleteColor_2;
	[SerializeField] public Color32 _PalleteColor_3;
	[SerializeField] public Color32 _PalleteColor_4;
	[SerializeField] public int _SelectedColor;
	[SerializeField] public bool _IsCarUnlocked;
	[SerializeField] public bool _UnlockByCoin;
	[SerializeField] public bool _UnlockByIAP;
	[SerializeField] public bool _UnlockByXP;
	[SerializeField] public string _IAP_id;
	[SerializeField] public string _IAPValue;
	[SerializeField] public int _CoinValue;
	[Range(2,25)] public int _XPValue;
	[SerializeField] public bool _IsAssetBundle;
	[SerializeField] public VehicleCategory _CarCategory;
	[Range(1,10)] public int _CarFuel;
	[SerializeField] public int _CarBonus;
	[Range(1,10)] public int _ChapterAssigned;
};
