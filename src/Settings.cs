/*
 * Runs the settings screen. Start copies stored preferences and static game constants into the
 * widgets, and the public handlers, wired to UI controls, write the player's choices back to
 * PlayerPrefs and the static constants. The control handlers keep the Steering, Touch and Tilt
 * buttons in step with CurrentControl (0 steering, 1 buttons, 2 tilt) by disabling the selected
 * one. They then push the change into a running GameManager or UIManager and raise
 * SettingsButton.buttonUpdateEvent. GoBack steps out of sub-panels first, then restores the pause
 * or level-end screen and unloads the Settings scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;
using System;

public class Settings : MonoBehaviour
{
	[HeaderAttribute("Gameobjects")]
	public GameObject settingsHome;
	public GameObject controlsPanel;
	public GameObject tutorialsPanel;
	public GameObject audioPanel;
	public GameObject restoreButton;
	public GameObject selectInstructorPanel;
	public GameObject Manual_on;
	public GameObject Manual_off;
	public GameObject icloudText;
	public GameObject leftHandPanel;
	public GameObject rightHandPanel;
	public GameObject tiltPanel;
	
	
	[HeaderAttribute("UI")]
	public Slider volumeController;

	public Button Steering;
	public Button Touch;
	public Button Tilt;

	public Button audioButton;
	public Button musicButton;
	public Slider tiltSensitivitySlider;

	public Button switchButton;
	public Text reviveCountText;
	public Button ControlPanelButton;
	public Button TutorialPanelButton;
	
	[HeaderAttribute("Values")]
	string currentPanel=string.Empty;

	public Text SelectInstructor_p1;
	public Text SelectInstructor_p2;

	public Toggle flipControlsToggle;

	public Button okButton;

	/// <summary>
	/// Assigned in Awake to the most recently awakened instance, so other scripts reach the live
	/// screen through it.
	/// </summary>
	public static Settings settings;

	public Image buttonControlsImage;
	public Image steeringCongrolImage;
	public Image tiltCongrolImage;

	public Slider musicSlider;


	[HeaderAttribute("Assets")]
	public Sprite audioMuteButton;
	public Sprite audioOnButton;

	public Sprite leftButton;
	public Sprite rightButton;
	public Sprite leftSteering;
	public Sprite rightSteering;
	public Sprite leftTilt;
	public Sprite rightTilt;
	
	/// <summary>
	/// Set when the app loses focus or the more-games link opens, and cleared on enable and on
	/// focus regain.
	/// </summary>
	private bool externalLinkclicked;

	void Awake()
	{
		settings = this;
	}
	void Start()
	{
		currentPanel = "control";
		// The music slider starts at the stored music level; UpdateMusic writes it back.
		musicSlider.value = RALVENIXGameConstants.music;
		restoreButton.SetActive(false);
		// Opened from pause: the pause overlay is resumed and the GameManager AudioSource
		// silenced. inPause is set after Resume, so it ends up true whatever Resume does to it.
		if(Pause.pause!=null)
		{
			Pause.pause.Resume();
			GameManager.gameManager.GetComponent<AudioSource>().enabled = false;
		    Pause.inPause = true;
		}
		
        if(GameManager.gameManager!=null)
        {
            // In state OTHER the level-end panel is hidden here, and GoBack shows it again.
            if (GameManager.gameManager.currentGameState == AllGameStates.OTHER)
            {
				UIManager.ui.levelEndPanel.SetActive(false);
				
			}
			if(UIManager.ui != null)
			UIManager.ui.HideOnScreenUI();
		}
		
		// Disables the button of the active scheme so only the other two can be picked; a value
		// outside 0 to 2 leaves all three as set in the editor.
		if(RALVENIXGameConstants.CurrentControl==0)
		{
			Steering.interactable = false;
			Touch.interactable = true;
			Tilt.interactable = true;
			
		}
		else if(RALVENIXGameConstants.CurrentControl==1)
		{
			Steering.interactable = true;
			Touch.interactable = false;
			Tilt.interactable = true;
		}
		else if(RALVENIXGameConstants.CurrentControl==2)
		{
			Steering.interactable = true;
			Touch.interactable = true;
			Tilt.interactable = false;
		}
		
		
		// A missing drive key reads as 1 (left layout). A stored value other than 1 or 2 leaves
		// the toggle as it was, but the call below treats it as right and rewrites drive as 2.
		if (PlayerPrefs.GetInt("drive",1) == 1) 
		{
			flipControlsToggle.isOn = true;
		} 
		else if (PlayerPrefs.GetInt("drive",1) == 2)
		{
			flipControlsToggle.isOn = false;
		}

		// Applies the layout without analytics events, so opening the screen logs nothing. It also
		// saves drive and refreshes the on-screen UI.
		FlipControlsNoEvents (PlayerPrefs.GetInt("drive",1) == 1);

		// A missing MUSIC_STATE shows the music button as on; stored 0 shows muted and any other
		// value shows on.
		if(!PlayerPrefs.HasKey("MUSIC_STATE")){
		{
			musicButton.image.sprite = audioOnButton;
		}
		}
		else
		{
			if(PlayerPrefs.GetInt("MUSIC_STATE")==0)
			{
				musicButton.image.sprite = audioMuteButton;
			}
			else
			{
				musicButton.image.sprite = audioOnButton;
			}
		}
		

		tiltSensitivitySlider.GetComponent<Slider>().value=RALVENIXGameConstants.tiltSensitivity;

		if(!RALVENIXGameConstants.IsManualTransmission)
		{
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
		}
		else
		{
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
		}
		// The banner is hidden and SettingsOpen raised for as long as the screen is enabled;
		// OnDisable undoes both.
		RALVENIXAdHelper.ToggleBanner(false);
		RALVENIXGameConstants.SettingsOpen=true;
		icloudText.SetActive(false);

		// The OK button stays disabled until a tilt, right-hand steering or right-hand buttons
		// choice is made, the only handlers that enable it.
		if(okButton!=null)
			okButton.interactable = false;

		SettingsButton.buttonUpdateEvent ();
	}

	void OnDisable()
	{
		// The banner returns only in the GameOver scene or a scene whose name contains "City", and
		// only while the store is not loaded.
		if(SceneManager.GetActiveScene().name=="GameOver" || SceneManager.GetActiveScene().name.Contains("City"))
		{
			if(!RALVENIXGameConstants.isStoreLoaded)
				RALVENIXAdHelper.ToggleBanner(true);
			else
				RALVENIXAdHelper.ToggleBanner(false);
		}
		RALVENIXGameConstants.SettingsOpen=false;
	}

	/// <summary>
	/// Flips IsManualTransmission, swaps the on/off indicator objects and logs the new state. In
	/// game it also refreshes the drive UI.
	/// </summary>
	public void MaultransmissionBtn()
	{
		if(!RALVENIXGameConstants.IsManualTransmission)
		{
			RALVENIXGameConstants.IsManualTransmission=true;
			Manual_on.SetActive(true);
			Manual_off.SetActive(false);
			GAHelper.LogEvent("controls", "manual_drive", "on", 1);
		}
		else
		{
			RALVENIXGameConstants.IsManualTransmission=false;
			GAHelper.LogEvent("controls", "manual_drive", "off", 1);
			Manual_on.SetActive(false);
			Manual_off.SetActive(true);
		}
		if (GameManager.gameManager != null && UIManager.ui!=null) 
		{
			UIManager.ui.UpdateDrive ();
		}
		SettingsButton.buttonUpdateEvent ();
	}

	/// <summary>
	/// Works in layers. An open tutorials or controls panel closes back to the home panel and
	/// returns. Only from the home panel does it reopen the level-end panel or the pause scene and
	/// unload Settings.
	/// </summary>
	public void GoBack()
	{
		print ("Go back");
		//Back From Tutorials Panel
		if (tutorialsPanel.activeSelf) {
			tutorialsPanel.SetActive (false);
			settingsHome.SetActive (true);
			return;
		}
		//Back fron controls
		if (controlsPanel.activeSelf) {
			controlsPanel.SetActive (false);
			settingsHome.SetActive (true);
			return;
		}

		if (GameManager.gameManager != null) {
			if (GameManager.gameManager.currentGameState == AllGameStates.OTHER) { 
				print ("from here");
				UIManager.ui.levelEndPanel.SetActive (true);
			}
		}

		// The flag is cleared first, so a later opening not made from pause won't reload the pause
		// scene. Pause is reloaded only during play (state not OTHER), with time frozen at scale
		// 0.
		if (RALVENIXGameConstants.isSettingsFromPause) {
			RALVENIXGameConstants.isSettingsFromPause=false;
			if (GameManager.gameManager != null) {
				if (GameManager.gameManager.currentGameState != AllGameStates.OTHER) { 
					SceneManager.LoadScene ("Pause", LoadSceneMode.Additive);
					Time.timeScale = 0;
				}
			}
		}

		SceneManager.UnloadSceneAsync ("Settings");
	}
	public void ShowControlsPanel()
	{
		controlsPanel.SetActive (true);
		tutorialsPanel.SetActive (false);
		settingsHome.SetActive (false);

	}
	public void ShowTutorials()
	{
		controlsPanel.SetActive (false);
		tutorialsPanel.SetActive (true);
		settingsHome.SetActive (false);

		GAHelper.LogEvent ("screen_button_tap","how_to_play","setting_screen",1);
	}
	/// <summary>
	/// Toggles master volume between 0 and 1. Any nonzero level counts as on, so a slider level of
	/// 0.4 becomes 0 on tap. Volume and MUSIC_STATE are both written, so the music state follows
	/// this mute.
	/// </summary>
	public void ShowAudioPanel()
	{
		if (AudioListener.volume == 0) 
		{
			AudioListener.volume = 1;
			audioButton.image.sprite = audioOnButton;
			GAHelper.LogEvent ("Sound ON", "Tapped");
			PlayerPrefs.SetInt ("Volume", 1);
			PlayerPrefs.SetInt("MUSIC_STATE", 1);
			PlayerPrefs.Save ();
		} 
		else 
		{
			AudioListener.volume = 0;
			audioButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("Sound OFF", "Tapped");
			PlayerPrefs.SetInt ("Volume", 0);
			PlayerPrefs.SetInt("MUSIC_STATE", 0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// The slider value (0 to 1 for AudioListener) becomes the master volume and is stored as a
	/// float under Volume.
	/// </summary>
	public void ChangeAudioVolume()
	{
		AudioListener.volume = volumeController.GetComponent<Slider> ().value;
		PlayerPrefs.SetFloat ("Volume", volumeController.GetComponent<Slider> ().value);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Hiding only closes the instructor panel; the panels closed when it was shown stay closed.
	/// </summary>
	public void ShowInstructorSelect(bool show)
	{
		if (show) {
			tutorialsPanel.SetActive (false);
			controlsPanel.SetActive (false);
			selectInstructorPanel.SetActive (true);
		} 
		else{
			selectInstructorPanel.SetActive (false);
		}
	}

	/// <summary>
	/// Steering with the left layout: drive 1, CurrentControl 0 and LEFT_HAND drive in a running
	/// game.
	/// </summary>
	public void SelectLHC()
	{
		Steering.interactable=false;
		Touch.interactable=true;
		Tilt.interactable=true;
		PlayerPrefs.SetInt("drive",1);
		PlayerPrefs.Save();
		RALVENIXGameConstants.CurrentControl=0;
		GAHelper.LogEvent("Controls Selected - Steering - LHD (Settings menu)", "Tapped");
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = AllDrives.LEFT_HAND; 
			UIManager.ui.UpdateDrive ();
		}
		SettingsButton.buttonUpdateEvent ();
	}
	/// <summary>
	/// Tilt scheme, CurrentControl 2. The stored drive only picks the analytics label (2 logs RHD,
	/// anything else LHD) and is not changed.
	/// </summary>
	public void SelectAccelerometer()
	{
		Steering.interactable=true;
		Touch.interactable=true;
		Tilt.interactable=false;
		if(PlayerPrefs.GetInt("drive",1)==2)
		{
			GAHelper.LogEvent("Controls Selected - Tilt - RHD (Settings menu)", "Tapped");
		}
		else
		{
			GAHelper.LogEvent("Controls Selected - Tilt - LHD (Settings menu)", "Tapped");
		}
		RALVENIXGameConstants.CurrentControl=2;
		if (GameManager.gameManager != null) {
			if (UIManager.ui != null) {
				UIManager.ui.UpdateDrive ();
			}
			GameManager.gameManager.currentDrive = AllDrives.ACCELEROMETER; 
		}
		if(okButton!=null)
			okButton.interactable = true;

		SettingsButton.buttonUpdateEvent ();
	}
	/// <summary>
	/// Steering with the right layout: drive 2, CurrentControl 0 and RIGHT_HAND drive, refreshing
	/// the UI only when UIManager exists.
	/// </summary>
	public void SelectRHC()
	{
		Steering.interactable=false;
		Touch.interactable=true;
		Tilt.interactable=true;
		PlayerPrefs.SetInt("drive",2);
		PlayerPrefs.Save();
		
		RALVENIXGameConstants.CurrentControl=0;
		GAHelper.LogEvent("Controls Selected - Steering - RHD (Settings menu)", "Tapped");
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = AllDrives.RIGHT_HAND; 
			if (UIManager.ui != null) {
				UIManager.ui.UpdateDrive ();
			}
		}

		if(okButton!=null)
			okButton.interactable = true;

		SettingsButton.buttonUpdateEvent ();
	}
	/// <summary>
	/// Routes by the stored side: 1 or missing goes to SelectLHC, anything else to SelectRHC. The
	/// update event therefore fires twice per tap.
	/// </summary>
	public void SelectSteering()
	{
		if(PlayerPrefs.GetInt("drive",1)==1)
		{
			SelectLHC ();
		}
		else
		{
			SelectRHC ();
		}
		SettingsButton.buttonUpdateEvent ();
	}
	/// <summary>
	/// Without internet the shared no-internet event is raised with its message and nothing opens.
	/// </summary>
	public void OpenPrivacyPolicy()
	{
		if(!RALVENIXGameConstants.IsInternetAvailable())
		{
			EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
			return;
		}
		GAHelper.LogEvent("Open Privacy Policy", "Tapped");
		Application.OpenURL("http://www.studio.example/corporate/privacy-policy.asp");
	}
	
	/// <summary>
	/// Same internet guard as the privacy link; the flag is raised before the browser takes focus.
	/// </summary>
	public void MoreGames()
	{
		if(!RALVENIXGameConstants.IsInternetAvailable())
		{
			EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
			return;
		}

		if(!externalLinkclicked)
			externalLinkclicked = true;
		Application.OpenURL("http://www.studio.example/?utm_source=game&utm_medium=super_school_driver_android&utm_campaign=android_more_games");
		GAHelper.LogEvent("screen_button_tap", "more_games", "setting_screen", 1); 
	}

    public void OnGameCenter()
    {
        GameServicesHelper.ShowAchievementsUI();
    }

	void OnEnable()
	{
		externalLinkclicked = false;
	}

	/// <summary>
	/// The flag mirrors focus: raised when the app goes to the background, cleared when it returns.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if(!focus)
		{
			externalLinkclicked = true;
			return;
		}
		else
		{
			externalLinkclicked = false;
			return;
		}
		
	}

	/// <summary>
	/// The slider value is truncated to int, so 3.7 stores 3. It is saved per car under
	/// "sensitivity" plus CurrentCar, so car 2 uses "sensitivity2".
	/// </summary>
	public void ChangeSensitivity()
	{

		 RALVENIXGameConstants.tiltSensitivity=(int)tiltSensitivitySlider.GetComponent<Slider>().value;
		PlayerPrefs.SetFloat("sensitivity"+RALVENIXGameConstants.CurrentCar,RALVENIXGameConstants.tiltSensitivity);
		PlayerPrefs.Save();

	}

	/// <summary>
	/// Buttons scheme, CurrentControl 1, with LEFT_HAND drive; the stored side only chooses the
	/// analytics label.
	/// </summary>
	public void SelectButtons ()
	{
		Steering.interactable=true;
		Touch.interactable=false;
		Tilt.interactable=true;
		if(PlayerPrefs.GetInt("drive",1)==2)
		{
			GAHelper.LogEvent("Controls Selected - Buttons - RHD (Settings menu)", "Tapped");
		}
		else
		{
			GAHelper.LogEvent("Controls Selected - Buttons - LHD (Settings menu)", "Tapped");
		}
		RALVENIXGameConstants.CurrentControl=1;
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = AllDrives.LEFT_HAND; 
			UIManager.ui.UpdateDrive ();
		}
		SettingsButton.buttonUpdateEvent ();
	}

	/// <summary>
	/// Buttons scheme with RIGHT_HAND drive; unlike SelectButtons it logs nothing and enables OK.
	/// </summary>
	public void SelectButtonsRight ()
	{
		Steering.interactable=true;
		Touch.interactable=false;
		Tilt.interactable=true;
		RALVENIXGameConstants.CurrentControl=1;
		if (GameManager.gameManager != null) {
			GameManager.gameManager.currentDrive = AllDrives.RIGHT_HAND; 
			if (UIManager.ui != null) {
				UIManager.ui.UpdateDrive ();
			}
		}
		if(okButton!=null)
			okButton.interactable = true;

		SettingsButton.buttonUpdateEvent ();
	}

	/// <summary>
	/// Flips the revive flag and colours the switch green for on, red for off.
	/// </summary>
	public void SwitchRevive()
	{
		GameConstants.isReviveOn=!GameConstants.isReviveOn;
		if(GameConstants.isReviveOn)
			switchButton.image.color=Color.green;
		else
			switchButton.image.color=Color.red;
		print(" is revive on "+GameConstants.isReviveOn);
	
	}

	public void RestorePurchases()
	{
		GAHelper.LogEvent("Restore", "Tapped");
		G2WIAPHelper.instance.RestorePurchases();
	}
	/// <summary>
	/// After an internet check, asks Prime31 to restore past transactions. The callback gets a
	/// product id and unlocks any car whose _IAP_id matches it. The combo id unlocks every car and
	/// sets combo and no-ads, the no-ads id sets no-ads, and both remove the banner.
	/// </summary>
	public void InAppPurchases()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			EventManager.NoInternetEvent.Invoke(true,RALVENIXGameConstants.NoInternetText);
			return;
		}

		Prime31.IAP.restoreCompletedTransactions(productId =>
		                                         {
			// A ref foreach over the span yields each element by reference, so the field writes
			// change the stored entries rather than copies.
			foreach(ref _DynamicCarProperties DCP in CarDynamicData.carDynamicData.DynamicCars.AsSpan())
			{
				if(productId == DCP._IAP_id
				  )
				{
					CarDynamicData.UnlockCar(DCP._CarName);
					PlayerPrefs.Save();
					DCP._IsCarUnlocked =true;
					DCP._UnlockByCoin=false;
					DCP._UnlockByIAP =false;
				}
			}
			if (productId == "com.ralnovan.dpt.combo")
			{
				foreach(ref _DynamicCarProperties DCP in CarDynamicData.carDynamicData.DynamicCars.AsSpan())
				{
					CarDynamicData.UnlockCar(DCP._CarName);
					PlayerPrefs.Save();
					DCP._IsCarUnlocked =true;
					DCP._UnlockByCoin=false;
					DCP._UnlockByIAP =false;
				}
				RALVENIXGameConstants.ComboPurchased =true;
				RALVENIXGameConstants.NoAdsPurchased =true;
				RALVENIXAdHelper.DestroyBanner();
			}
			if(productId== "com.ralnovan.dpt.noads")
			{
				RALVENIXGameConstants.NoAdsPurchased=true;
				RALVENIXAdHelper.DestroyBanner();
			}
		});
	}

	
	void OnRestorePurchasesFailed(string errMessage)
	{
		
	}
	
	void OnRestorePurchasesComplete()
	{
		Debug.Log("Store Kit : Restoring complete1");
	}
	
	/// <summary>
	/// Each of the three panel selectors shows exactly one of the right-hand, left-hand and tilt
	/// panels and hides the other two.
	/// </summary>
	public void SelectRightHandControls()
	{
		rightHandPanel.SetActive (true);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (false);
		SettingsButton.buttonUpdateEvent ();
	}
	
	public void SelectLeftHandControls()
	{
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (true);
		tiltPanel.SetActive (false);
		SettingsButton.buttonUpdateEvent ();
	}
	
	public void SelectTiltControls()
	{
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (true);
		SettingsButton.buttonUpdateEvent ();
	}
	
	/// <summary>
	/// true applies the left sprites and drive 1, false the right sprites and drive 2. Either way
	/// the scheme buttons are reset from CurrentControl and the scheme and side are logged before
	/// the drive UI refreshes.
	/// </summary>
	public void FlipControls(bool Toggle)
	{
		
		if (Toggle)
		{
			buttonControlsImage.sprite = leftButton;
			steeringCongrolImage.sprite = leftSteering;
			tiltCongrolImage.sprite = leftTilt;
			
			PlayerPrefs.SetInt ("drive", 1);
			PlayerPrefs.Save ();

			if(RALVENIXGameConstants.CurrentControl==0)
			{
				Steering.interactable = false;
				Touch.interactable = true;
				Tilt.interactable = true;
				GAHelper.LogEvent("screen_button_tap","steering","selected", 1);
				
			}
			
			else if(RALVENIXGameConstants.CurrentControl==1)
			{
				Steering.interactable = true;
				Touch.interactable = false;
				Tilt.interactable = true;
				GAHelper.LogEvent("screen_button_tap","arrows","selected", 1);
			}
			
			else if(RALVENIXGameConstants.CurrentControl==2)
			{
				Steering.interactable = true;
				Touch.interactable = true;
				Tilt.interactable = false;
				GAHelper.LogEvent("screen_button_tap","tilt","selected", 1);
			}
			
			GAHelper.LogEvent("screen_button_tap","lhd","setting_screen", 1); 
			GAHelper.LogEvent("controls", "flip_control", "on", 1);
			
		} 
		else
		{
			buttonControlsImage.sprite = rightButton;
			steeringCongrolImage.sprite = rightSteering;
			tiltCongrolImage.sprite = rightTilt;
			
			PlayerPrefs.SetInt ("drive", 2);
			PlayerPrefs.Save ();

			if(RALVENIXGameConstants.CurrentControl==0)
			{
				Steering.interactable = false;
				Touch.interactable = true;
				Tilt.interactable = true;
				GAHelper.LogEvent("screen_button_tap","steering","selected", 1);
				
			}
			
			else if(RALVENIXGameConstants.CurrentControl==1)
			{
				Steering.interactable = true;
				Touch.interactable = false;
				Tilt.interactable = true;
				GAHelper.LogEvent("screen_button_tap","arrows","selected", 1);
			}
			
			else if(RALVENIXGameConstants.CurrentControl==2)
			{
				Steering.interactable = true;
				Touch.interactable = true;
				Tilt.interactable = false;
				GAHelper.LogEvent("screen_button_tap","tilt","selected", 1);
			}
			
			GAHelper.LogEvent("screen_button_tap","rhd","setting_screen", 1); 
			GAHelper.LogEvent("controls", "flip_control", "off", 1);
		}
		
		if (UIManager.ui != null) {
			UIManager.ui.UpdateDrive ();
		}
	}
	
	/// <summary>
	/// Matches FlipControls step for step but logs no analytics, which is why Start calls this one.
	/// </summary>
	public void FlipControlsNoEvents(bool Toggle)
	{
		
		if (Toggle)
		{
			buttonControlsImage.sprite = leftButton;
			steeringCongrolImage.sprite = leftSteering;
			tiltCongrolImage.sprite = leftTilt;
			
			PlayerPrefs.SetInt ("drive", 1);
			PlayerPrefs.Save ();
			
			if(RALVENIXGameConstants.CurrentControl==0)
			{
				Steering.interactable = false;
				Touch.interactable = true;
				Tilt.interactable = true;
			}
			
			else if(RALVENIXGameConstants.CurrentControl==1)
			{
				Steering.interactable = true;
				Touch.interactable = false;
				Tilt.interactable = true;
			}
			
			else if(RALVENIXGameConstants.CurrentControl==2)
			{
				Steering.interactable = true;
				Touch.interactable = true;
				Tilt.interactable = false;
			}
		} 
		else
		{
			buttonControlsImage.sprite = rightButton;
			steeringCongrolImage.sprite = rightSteering;
			tiltCongrolImage.sprite = rightTilt;
			
			PlayerPrefs.SetInt ("drive", 2);
			PlayerPrefs.Save ();
			
			if(RALVENIXGameConstants.CurrentControl==0)
			{
				Steering.interactable = false;
				Touch.interactable = true;
				Tilt.interactable = true;
			}
			
			else if(RALVENIXGameConstants.CurrentControl==1)
			{
				Steering.interactable = true;
				Touch.interactable = false;
				Tilt.interactable = true;
			}
			
			else if(RALVENIXGameConstants.CurrentControl==2)
			{
				Steering.interactable = true;
				Touch.interactable = true;
				Tilt.interactable = false;
			}
		}
		
		if (UIManager.ui != null) {
			UIManager.ui.UpdateDrive ();
		}
	}

	/// <summary>
	/// Stores the slider value as the global music level, then has every ControlMusic in the scene
	/// re-read its volume.
	/// </summary>
	public void UpdateMusic ()
	{
		RALVENIXGameConstants.music = musicSlider.value;
		// set all music background to new value
		ControlMusic[] musicPlayers = FindObjectsOfType<ControlMusic> ();
		if (musicPlayers.Length > 0) {
			for (int i = 0; i < musicPlayers.Length; i++) {
				musicPlayers [i].UpdateVolume ();
			}
		}
	}

	/// <summary>
	/// Flips MUSIC_STATE between 0 and 1, swaps the button sprite, and then refreshes all music
	/// players so the change is heard at once.
	/// </summary>
	public void MuteMusic()
	{
		// A missing MUSIC_STATE reads as on, as ControlMusic reads it.
		if(PlayerPrefs.GetInt("MUSIC_STATE",1)==0)
		{
			GAHelper.LogEvent ("Music - Off", "Tapped");
			PlayerPrefs.SetInt("MUSIC_STATE", 1);
			PlayerPrefs.Save();
			musicButton.image.sprite = audioOnButton;
		}
		else
		{
			musicButton.image.sprite = audioMuteButton;
			GAHelper.LogEvent ("Music - On", "Tapped");
			PlayerPrefs.SetInt("MUSIC_STATE", 0);
			PlayerPrefs.Save();
		}

		ControlMusic[] musicPlayers = FindObjectsOfType<ControlMusic> ();
		if (musicPlayers.Length > 0) {
			for (int i = 0; i < musicPlayers.Length; i++) {
				musicPlayers [i].UpdateVolume ();
			}
		}
	}

	/// <summary>
	/// Clears the no-ads and combo flags and marks store packs 0 and 2 unpurchased; Store_IAPPacks
	/// needs at least three entries.
	/// </summary>
	public void DeletePurchases()
	{
		RALVENIXGameConstants.NoAdsPurchased = false;
		RALVENIXGameConstants.ComboPurchased = false;
		G2WIAPHelper.instance.Store_IAPPacks[0].IsPurchased = false;
		G2WIAPHelper.instance.Store_IAPPacks[2].IsPurchased = false;
	}
}
