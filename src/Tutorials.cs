/*
 * Pages through tutorialPages with prev and next buttons, showing only the page at counter and
 * disabling the button at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorials : MonoBehaviour {

	public GameObject[] tutorialPages;
	public Button prevButton;
	public Button nextButton;
	int counter;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowNextTutorial()
	{
		// Counter stays within 0 to Length-1, so with 3 pages, Next from page 1 reaches page 2 and
		// disables Next.
		if (counter < tutorialPages.Length - 1)
				counter ++;
		if ( counter == tutorialPages.Length - 1)
				nextButton.interactable = false;
		prevButton.interactable = true;
		for (int i =0 ; i < tutorialPages.Length; i++){
			if (i == counter){
				tutorialPages[i].SetActive(true);
			}
			else tutorialPages[i].SetActive(false);
		}
	}

	public void ShowPrevTutorial()
	{
		// Any step back re-enables Next, and reaching page 0 disables Prev.
		if (counter > 0)
						counter --;
		if ( counter == 0)
						prevButton.interactable = false;

		nextButton.interactable = true;
		for (int i =0 ; i < tutorialPages.Length; i++){
				if (i == counter){
						tutorialPages[i].SetActive(true);
				}
				else tutorialPages[i].SetActive(false);
		}
	}
}
