/*
 * Stores per-chapter settings. It maps 1-based level numbers to scene names, intro text and intro
 * characters, and it checks whether a level is listed as ITS for this chapter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ChapterConfiguration/ChapterConfig")]
public class ChapterConfig : ScriptableObject {

	[ReadOnly]
	public string chapterName;

	private int cityIndex = 0;
	/// <summary>
	/// Indexed by level number minus one; 20 slots by default.
	/// </summary>
	public CharIntroSettings[] IntroSettings= new CharIntroSettings[20];
	[SerializeField]
	public CityScenes[] cityScenes;
	[SerializeField]
	public SpecialScenes[] specialScenes;

	[Header("Vehicle")]
	public GameObject DefaultVehiclePrefab;
	public VehicleCategory _vehicleCategory;
	public Sprite defaultVehicleSprite;

    [Header("Popup")]
    public Sprite ChapterPopupImage;

    [Header("Intro")]
    public string ChapterIntroText;

	public LevelMedalDuration[] medalDurations;


	[Header("FOR DEBUG")]
	[SerializeField]
	[ReadOnly]
	private List<string> _ITSLevels = new List<string>();

    [Serializable]
    public struct CharIntroSettings
    {
        public string IntroText;
        public IntroChars introChar;
    }
    
	private void Awake()
	{
	}
	private  void OnEnable()
	{
	}
	private  void OnValidate()
	{
	}

	/// <summary>
	/// levelNo is 1-based; the enum member's name is returned as the scene name. A number outside
	/// the array throws.
	/// </summary>
	public string GetCityScene(int levelNo)
	{

		return cityScenes[levelNo - 1].ToString();
	}

	public string GetSpecialScene(int levelNo)
	{
		return specialScenes[levelNo - 1].ToString();
	}

	/// <summary>
	/// Matches entries built from the asset name, with either capitalisation of "Level". For
	/// example, an asset named Chapter1 and level 3 matches "Chapter1_Level_3" or
	/// "Chapter1_level_3".
	/// </summary>
	public bool isITS(int levelNo)
	{
		for (int i = 0; i < _ITSLevels.Count; i++)
		{
			if (_ITSLevels[i] == this.name + "_Level_" + levelNo || _ITSLevels[i] == this.name + "_level_" + levelNo)
			{
				return true;
			}
		}
		return false;
	}
	public string GetIntroTexts(int levelNo)
	{
        // Levels outside 1 to Length return an empty string instead of throwing.
        if (levelNo <= IntroSettings.Length && levelNo > 0)
        {
            return IntroSettings[levelNo - 1].IntroText;
        }
        else
        {
            return string.Empty;
        }
    }
    public string GetIntroChar(int levelNo)
    {
        if (levelNo <= IntroSettings.Length && levelNo > 0)
        {
            return IntroSettings[levelNo - 1].introChar.ToString() ;
        }
        else
        {
            // Out-of-range levels fall back to the first entry's character, so this throws only
            // when the array is empty.
            return IntroSettings[0].introChar.ToString();
        }
    }
    public bool isVehicleCategory (VehicleCategory vCategory)
    {
        if(vCategory == _vehicleCategory)
        {
            return true;
        }
        return false;
    }
	public enum CityScenes
	{
		City1_Day,
		City1_Night,
		City2_Day,
		City2_Night
	};

	public enum IntroChars
	{
		Dispatch1,
		Dispatch2,
		Dispatch3,
		Dispatch4,
		PoliceDispatch1,
		PoliceDispatch2
	}
	public enum SpecialScenes
	{
		SubwayScene_Day,
		SubwayScene_Night,
		JailScene_Day,
		JailScene_Night
	}

	[Serializable]
	public struct LevelMedalDuration
	{
		public int bronzeTime;
		public int silverTime;
		public int goldTime;
	}

}
