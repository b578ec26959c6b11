/*
 * Supplies the intro character's face sprite for the current chapter and level, or a random sprite
 * from the inspector array, and decides how the character's first appearance plays.
 * CheckForCharacterAnimation branches on the visibility flags: a visible character goes straight
 * to StartCharacterEntryAnim; otherwise the car camera starts first. After that, the character
 * either enters or has its mesh toggled, followed by a parking spot check. The Start step and this
 * method both depend on the flags being set in the inspector first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterManager : MonoBehaviour
{

	public static CharacterManager instance;
	public bool isCharacterVisibleatStart = true;
	[TooltipAttribute ("Ignored when character is visible at start")]
	public bool isCharacterAlreadyInside;
	[RangedTooltip ("Select values", 1f, 10f)]
	public int charLimit = 4;
	public GameObject InGameCharacter;
	public GameObject IntroCharacter;
	public VehicleSide StartVehicleSide;
	public PSCharacterAnimationSettings currentSettingsFromParking;
	public int IntroAnimationNumber;

	public Sprite[] CharacterSprites;

	public Sprite GetCharacterSprite (CharacterFaceType f)
	{
		var chapterConfig = Resources.Load<ChapterConfig> (RALVENIXGameConstants.gameMode.ToString ());
		// IntroSettings is indexed by currentLevelNumber - 1, so level 1 reads entry 0; the
		// resource name is introChar, an underscore, then the enum member's name.
		Sprite characterSprite = Resources.Load<Sprite> (chapterConfig.IntroSettings [RALVENIXGameConstants.currentLevelNumber - 1].introChar + "_" + f);

		RALVENIXGameConstants.Log ("Char sprite " + chapterConfig.IntroSettings [RALVENIXGameConstants.currentLevelNumber - 1].introChar + "_" + f);
		RALVENIXGameConstants.Log ("Char sprite " + characterSprite.name + " " + f);
		return characterSprite;
	}

	public Sprite GetRandomCharacterSprite ()
	{
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length - 1.
		return CharacterSprites [Random.Range (0, CharacterSprites.Length)];
	}

	void Awake ()
	{
		// Each Awake overwrites the static, so the last instance to wake is the one used.
		instance = this;
	}

	void Start ()
	{
		if (isCharacterVisibleatStart) {
			// Clears the inside flag whenever the character is visible at start, as the tooltip
			// describes.
			isCharacterAlreadyInside = false;
		}
	}

	public void CheckForCharacterAnimation ()
	{
		RALVENIXGameConstants.Log ("Checking for character animation");
		if (isCharacterVisibleatStart) {

			VehicleCharacterSettings.instance.StartCharacterEntryAnim (true, 1f);

		} else {
			CarCameras.instance.InitialCam ();
			VehicleCharacterSettings.instance._characterManager.StartCarCamera (2f);
			if (instance.isCharacterAlreadyInside) {
				VehicleCharacterSettings.instance.StartCharacterEntryAnim (false, .3f); // enter and show
			} else {
				VehicleCharacterSettings.instance._characterManager.ToggleMesh (instance.isCharacterVisibleatStart);
				GameManager.gameManager.CheckParkingSpotType (0);
			}
		}
	}


}
