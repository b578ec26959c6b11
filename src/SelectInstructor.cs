/*
 * Character-selection screen logic: it shows a tick on the chosen character among
 * Chosen_CharacterTick and enables the continue button once a choice exists. The choice is stored
 * as a name in RALVENIXGameConstants.CurrentlyChosenCharacter, with indices 0 to 3 mapping to
 * Katie, Owen, Beckie and Lucas in both directions.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectInstructor : MonoBehaviour {

	public GameObject[] Chosen_CharacterTick;
	public Button ContinueCharacterSelection;
	public Text ContinueBtnText;

    void Start () {
		if (PlayerPrefs.HasKey ("CurrentlyChosenCharacter")) {
			UpdateCharacterInfo ();
		} else {
			// With no saved choice the continue button stays disabled and its label is dimmed to a
			// quarter alpha.
			ContinueCharacterSelection.interactable = false;
			ContinueBtnText.GetComponent<Text> ().color = new Color (0.96f, 0.85f, 0f,0.25f);
		}

	}

	void UpdateCharacterInfo()
	{
		
		// An unknown name leaves counter at -1, so every tick is hidden.
		int counter = -1;
		switch (RALVENIXGameConstants.CurrentlyChosenCharacter) {
		case "Katie":
			counter = 0;
			break;
		case "Owen":
			counter = 1;
			break;
		case "Beckie":
			counter = 2;
			break;
		case "Lucas":
			counter = 3;
			break;
		}

		for (int i = 0; i < Chosen_CharacterTick.Length; i++) {
			if (i == counter) {
				Chosen_CharacterTick [i].SetActive (true);
			} else {
				Chosen_CharacterTick [i].SetActive (false);
			}
		}

	}

	public void SelectCharacter(int TickNo)
	{
		switch (TickNo) {
		case 0:
			RALVENIXGameConstants.CurrentlyChosenCharacter = "Katie";
			break;
		case 1:
			RALVENIXGameConstants.CurrentlyChosenCharacter = "Owen";
			break;
		case 2:
			RALVENIXGameConstants.CurrentlyChosenCharacter = "Beckie";
			break;
		case 3:
			RALVENIXGameConstants.CurrentlyChosenCharacter = "Lucas";
			break;
		}
		for (int i = 0; i < Chosen_CharacterTick.Length; i++) {
			if (i == TickNo) {
				Chosen_CharacterTick [i].SetActive (true);
			} else {
				Chosen_CharacterTick [i].SetActive (false);
			}
		}

		if (UIManager.ui != null) {
			UIManager.ui.UpdateCharacter ();
		}

		ContinueCharacterSelection.interactable = true;
		ContinueBtnText.GetComponent<Text> ().color = new Color (0.96f, 0.85f, 0f);
	}


}
