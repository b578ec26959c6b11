/*
 * Reports clicks on this object's Button to RewardInterface.instance with this box's coins and
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardBox : MonoBehaviour {
	
	public Button BoxButton;

	[SerializeField]
	public int coins = 0;
	public int index;

    public Sprite boxOpenedSprite;
	
	// Use this for initialization
	void Awake () {
		BoxButton = GetComponent<Button>();
	}

	void Start () {
		// Coins and index are read at click time, not when the listener is registered.
		BoxButton.onClick.AddListener (delegate {
			RewardInterface.instance.RewardBoxOpened(coins, index);
		});
	}
}
