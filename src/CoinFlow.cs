/*
 * Drives the on-screen coin total with a particle burst. Start shows the balance minus the coins
 * earned in the level, and the static instance set in Awake lets other code reach this component.
 * Either Start...Animation method plays its own particle system and runs the shared coroutine,
 * which counts the displayed value up toward ScoreManager.CoinBalance in steps of 10 per frame.
 * This assumes CoinBalance already includes the awarded coins when the animation starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CoinFlow : MonoBehaviour {
    
    public static CoinFlow instance;

    public ParticleSystem EarnedCoins;
    public ParticleSystem DoubleCoins;


    public Text TotalCoinsDisplay;

    private void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {

        TotalCoinsDisplay.text = (ScoreManager.CoinBalance - RALVENIXGameConstants.totallevelCoinsEarned).ToString();
    }

    public void StartEarnedCoinAnimation(int coins)
    {
        Debug.Log("Playing Earned Coins Anim");
        IEnumerator EarnedCoinsUpdateAnim=TotalCoinUpdateAnimation(coins, EarnedCoins);
        StartCoroutine(EarnedCoinsUpdateAnim);
    }

    public void StartDoubleCoinAnimation(int coins)
    {
        Debug.Log("Playing Double Coins Anim");
        IEnumerator DoubleCoinsUpdateAnim = TotalCoinUpdateAnimation(coins, DoubleCoins);
        StartCoroutine(DoubleCoinsUpdateAnim);
    }

    IEnumerator TotalCoinUpdateAnimation(int coins, ParticleSystem CoinAnimation)
    {
        // The start value is rebuilt by subtracting the award from the current balance. With a
        // balance of 125 and 25 coins, the display reads 110, then 120, then 130 clamped to 125,
        // and the loop ends once coins reaches -5.
        int prevCoinBalance = ScoreManager.CoinBalance - coins;

        int coinsWon = coins;
        int targetcoinbalance = prevCoinBalance + coins;
        CoinAnimation.Play();
        while (coins > 0)
        {
            coins -= 10;
            prevCoinBalance += 10;

            prevCoinBalance = Mathf.Clamp(prevCoinBalance, 0, targetcoinbalance);
            TotalCoinsDisplay.text = prevCoinBalance.ToString();
            if (!CoinAnimation.isEmitting)
            {
                TotalCoinsDisplay.text = targetcoinbalance.ToString();
                CoinAnimation.Stop();
                yield return null;
            }
            yield return null;
        }
    }
}
