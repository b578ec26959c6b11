/*
 * On Awake, replaces the placeholder "GAME_NAME" in this Text with the configured game name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameNameTextChange : MonoBehaviour {
	Text myText;
	void Awake () {
		myText = GetComponent<Text>();
		myText.text = myText.text.Replace("GAME_NAME",RalvenixCrossGame.gameName);
	}
}
