/*
 * Hides a lock overlay once its chapter is unlocked, and otherwise sends clicks to
 * ChapterUnlockPopup with the free-drive flag set first. The static remove event lets other code
 * ask every enabled trigger to recheck its chapter and hide itself if that chapter is now
 * unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChapterLockedTrigger : MonoBehaviour
{
	private Button myButton;
	private GameMode mode;
	public bool isFreeDrive;
	public static UnityEvent chapterLockedTriggerRemoveEvent = new UnityEvent();
	 

	void Start ()
	{
		myButton = GetComponent<Button>();
		// The parent's position among its siblings is passed to GetGameMode to pick the chapter,
		// so reordering the parents changes which chapter each trigger guards.
		int siblingIndex = transform.parent.GetSiblingIndex();

		mode = RALVENIXGameConstants.GetGameMode(siblingIndex);
		if(ScoreManager.IsChapterUnlocked(mode))
		{
			gameObject.SetActive(false);
			RALVENIXGameConstants.Log("Chapter lock " + mode + " " + ScoreManager.IsChapterUnlocked(mode));
		}

		myButton.onClick.AddListener(delegate { CheckChapterStatus(); });
	}

	void OnEnable()
	{
		chapterLockedTriggerRemoveEvent.AddListener(RemoveTrigger);
	}

	void OnDisable()
	{
		chapterLockedTriggerRemoveEvent.RemoveListener(RemoveTrigger);
	}

	public void CheckChapterStatus()
	{
		if (isFreeDrive)
		{
			ChapterUnlockPopup.Instance.isFreeDrive = true;
		}
		else
		{
			ChapterUnlockPopup.Instance.isFreeDrive = false;
		}
		ChapterUnlockPopup.Instance.isCurrentChapterUnlocked();
	}

	void RemoveTrigger()
	{
		if (ScoreManager.IsChapterUnlocked(mode))
		{
			gameObject.SetActive(false);
		}

	}
}
