using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The in-level HUD: pedals, steering controls, speed, health hearts, instructor notifications,
/// the revive offer and the pause button.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager ui;
	public static bool IsEscapePause;
	public static bool isAppPaused;
	// Raised when the star count changes; nothing in the HUD listens, but RALVENIXAdHelper invokes
	// it without a null check after a revive.
	public static Action updateMedalEvent = delegate { };

	[Header("Panels")]
	public GameObject onScreenUIPanel;
	public GameObject revivePanel;
	public GameObject InstructionPanel;
	public GameObject levelEndPanel;
	public GameObject feedbackPanel;
	public GameObject map;

	[Header("Driving")]
	public Text speedText;
	public Text timer;
	public Text distanceText;
	public Text carTypetext;
	public Text multiCarText;
	public Text starsText;
	public Button brakeButton;
	public Button RearCamButton;
	public GameObject[] hearts;

	[Header("Controls")]
	public GameObject leftSteering;
	public GameObject rightSteering;
	public GameObject leftButtons;
	public GameObject rightButtons;
	public GameObject steeringWheel;
	public Steering steering;

	[Header("Notifications")]
	public GameObject notificationPanel;
	public Text notificationText;
	public Image instructorFace;
	public Sprite happyFace;
	public Sprite angryFace;
	public GameObject goodText;
	public GameObject rewardPenaltyPanel;
	public Text rewardPenaltyCoinsText;
	public Text rewardPenaltyReasonText;
	public GameObject blinkersNotification;

	// Nothing in the game switches the engine on or off, so the tachometer runs from the start.
	public bool engineStarted = true;
	[HideInInspector]
	public bool bGameWon;
	[HideInInspector]
	public int originalMaxTimeInSec;

	private void Awake()
	{
		ui = this;
		// Pause's Home and Restart leave the level without clearing this, and while it is set the
		// back button cannot pause the next level.
		IsEscapePause = false;
	}

	private void Start()
	{
		// RALVENIXAdHelper adds this back to the time limit when a time trial is revived.
		originalMaxTimeInSec = GameManager.gameManager.maxTimeInSeconds;
		// Fills timeRemaining before GameManager's first time-out check.
		GameManager.gameManager.settimer();
		UpdateDrive();
		UpdateCharacter();
		UpdateDamage();
	}

	private void Update()
	{
		// Nothing else runs the time trial clock: settimer counts it only while timerStarted.
		if (GameManager.gameManager.isTimetrial && GameManager.gameManager.currentGameState == AllGameStates.INGAME)
		{
			GameManager.gameManager.timerStarted = true;
			GameManager.gameManager.settimer();
		}
		// A won level goes on to the result screen when its passengers are out
		// (InGameCharacterSettings.CallGameOver); a multi-car level has none, so it goes on here.
		if (bGameWon && GameManager.gameManager.multiParkingLevel)
		{
			bGameWon = false;
			SceneManager.LoadScene("InterimScreen");
		}
	}

	public void _Pause()
	{
		// Pause.Resume sets the time scale back to 1, shows the HUD again and unloads the scene.
		Time.timeScale = 0;
		onScreenUIPanel.SetActive(false);
		SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
	}

	public void Accelerator(float value)
	{
		GameManager.gameManager.myCar.motorInput = value;
	}

	/// <summary>
	/// The brake pedal pulls the car back: it slows the car and then reverses it, which parking in
	/// reverse needs.
	/// </summary>
	public void Brake(float value)
	{
		GameManager.gameManager.myCar.motorInput = -value;
	}

	public void UpdateSpeed(int speed)
	{
		speedText.text = speed.ToString();
	}

	/// <summary>
	/// Shows one heart per point of health left. At zero health in play it starts the revive offer
	/// (GameManager's lose state) or, with revive off, the final lose; when a revive has given the
	/// health back, play resumes.
	/// </summary>
	public void UpdateDamage()
	{
		GameManager gm = GameManager.gameManager;
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i].SetActive(i < gm.currentDamage);
		}
		if (gm.currentDamage <= 0 && gm.currentGameState == AllGameStates.INGAME)
		{
			if (GameConstants.isReviveOn)
			{
				gm.currentGameState = AllGameStates.GAMELOSE;
			}
			else
			{
				NoThanksOnRevive();
			}
		}
		// RALVENIXAdHelper's revive restores health and the time limit and hides the revive panel
		// before calling here; a declined offer sets timeOver instead.
		else if (gm.currentGameState == AllGameStates.REVIVE && gm.currentDamage > 0 && !revivePanel.activeSelf && !gm.timeOver)
		{
			gm.currentGameState = AllGameStates.INGAME;
			gm.settimer();
		}
	}

	public void ShowRevivePanel(bool show)
	{
		if (show)
		{
			onScreenUIPanel.SetActive(false);
		}
		revivePanel.SetActive(show);
	}

	/// <summary>
	/// Declines the revive: with timeOver set, GameManager's lose state ends the level and loads
	/// GameOver.
	/// </summary>
	public void NoThanksOnRevive()
	{
		GameManager.gameManager.timeOver = true;
		GameManager.gameManager.currentGameState = AllGameStates.GAMELOSE;
	}

	public void ShowGoodText()
	{
		goodText.SetActive(true);
	}

	public void HideGoodText()
	{
		goodText.SetActive(false);
	}

	/// <summary>
	/// Shows the message for GameManager's notificationTime seconds. With setFace false the caller
	/// sets the instructor's face itself.
	/// </summary>
	public void ShowNotificationPanel(string message, bool setFace, CharacterFaceType face)
	{
		notificationText.text = message;
		if (setFace)
		{
			instructorFace.sprite = face == CharacterFaceType.Happy ? happyFace : angryFace;
		}
		notificationPanel.SetActive(true);
		CancelInvoke("HideNotificationPanel");
		Invoke("HideNotificationPanel", GameManager.gameManager.notificationTime);
	}

	public void HideNotificationPanel()
	{
		notificationPanel.SetActive(false);
	}

	/// <summary>
	/// Coins are shown as "+N" for a reward and "-N" for a fine; zero shows only the reason.
	/// </summary>
	public void ShowRewardPenaltyNotification(int coins, string reason)
	{
		rewardPenaltyCoinsText.text = coins == 0 ? string.Empty : coins.ToString("+#;-#");
		rewardPenaltyReasonText.text = reason;
		rewardPenaltyPanel.SetActive(true);
		CancelInvoke("HideRewardPenaltyNotification");
		Invoke("HideRewardPenaltyNotification", GameManager.gameManager.notificationTime);
	}

	private void HideRewardPenaltyNotification()
	{
		rewardPenaltyPanel.SetActive(false);
	}

	public void ShowBlinkersNotification()
	{
		blinkersNotification.SetActive(true);
		Invoke("HideBlinkersNotification", GameManager.gameManager.notificationTime);
	}

	private void HideBlinkersNotification()
	{
		blinkersNotification.SetActive(false);
	}

	public void HideOnScreenUI()
	{
		onScreenUIPanel.SetActive(false);
	}

	/// <summary>
	/// CurrentControl 0 is the steering wheel, 1 the buttons and 2 tilt (no on-screen steering);
	/// "drive" 2 puts the steering on the right, anything else on the left. GameManager steers by
	/// currentDriveLocal, whose values are in the same order as CurrentControl.
	/// </summary>
	public void UpdateDrive()
	{
		int control = RALVENIXGameConstants.CurrentControl;
		bool rightHand = PlayerPrefs.GetInt("drive", 1) == 2;
		leftSteering.SetActive(control == 0 && !rightHand);
		rightSteering.SetActive(control == 0 && rightHand);
		leftButtons.SetActive(control == 1 && !rightHand);
		rightButtons.SetActive(control == 1 && rightHand);
		steeringWheel = rightHand ? rightSteering : leftSteering;
		steering = steeringWheel.GetComponent<Steering>();
		GameManager.gameManager.steer = steering;
		GameManager.gameManager.currentDriveLocal = (AllDrivesLocal)control;
	}

	/// <summary>
	/// Takes the instructor's faces from Resources, named like the character sprites:
	/// "Katie_Happy", "Katie_Angry". With no instructor chosen the faces set in the scene stay.
	/// </summary>
	public void UpdateCharacter()
	{
		string character = RALVENIXGameConstants.CurrentlyChosenCharacter;
		if (character == string.Empty)
		{
			return;
		}
		happyFace = Resources.Load<Sprite>(character + "_" + CharacterFaceType.Happy);
		angryFace = Resources.Load<Sprite>(character + "_" + CharacterFaceType.Angry);
		instructorFace.sprite = happyFace;
	}

	public void UpdateStars()
	{
		starsText.text = GameConstants.collectedStars.ToString();
	}

	/// <summary>
	/// current is TimeTrail's index of the car being driven, counted from 0.
	/// </summary>
	public void UpdateMultiCarText(int current, int total)
	{
		multiCarText.text = (current + 1) + "/" + total;
	}

	public void HideFeedbackPanel()
	{
		feedbackPanel.SetActive(false);
	}
}
