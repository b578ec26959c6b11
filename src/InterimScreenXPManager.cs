/*
 * Runs the XP panel on the interim screen after a level. It computes the XP level from stars; when
 * the integer level has risen above the value saved under currentXPValue, it opens the panel,
 * hides the scene's vehicle and offers bonus coins. The fill animation starts only when
 * StartXPAnim calls StartXPAnim, which runs XPProgress and then reveals the OK button. GiveBonus
 * credits the coins, animates the total and schedules CloseXpPanel, which hands off to CoinFlow
 * for the level's earned coins unless the rate-us panel is open. Unlock checks and the shared XP
 * fields follow the same rules as CalculateXP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using System.Globalization;
using Prime31;

public class InterimScreenXPManager : MonoBehaviour {
    public static InterimScreenXPManager _inst;

    public GameObject XPPanel;
    [Space(10)]
    public Slider XPFillSlider;
    public Text XPLevelText;
    public Text BonusCoinsText;
    public Text TotalCoinsDisplay;
    public GameObject okButton;
    public GameObject XPBarGlow;
    [Space(10)]
    public int duration = 3;

    int bonusCoinsValue;
    public ParticleSystem CoinAnimation;
    float xpLevel;
    int xpLevelUP;
    float xpLevelInc;
    int carBonus;

    void Awake() {
        if (_inst == null) {
            _inst = this;
        }
    }

    void Start() {
        carBonus = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus;
        // The counter starts at CoinBalance minus this level's coins and the current car's bonus,
        // which is the figure TotalCoinUpdateAnimation counts up from.
        TotalCoinsDisplay.text = (ScoreManager.CoinBalance - RALVENIXGameConstants.totallevelCoinsEarned - carBonus).ToString();
        XPFillSlider.value = RALVENIXGameConstants.previousXPFloat;
        xpLevelInc = RALVENIXGameConstants.previousXPFloat;
        xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier;
        RALVENIXGameConstants.totalXPCount = (int)xpLevel + 1;

        Debug.Log("Bonus coins " + RALVENIXGameConstants.totallevelCoinsEarned + " " + RALVENIXGameConstants.carBonusCoins + " " + RALVENIXGameConstants.XPBonusMultiplier);

        string xpLevelString = xpLevel.ToString("0.00", CultureInfo.InvariantCulture);
        string[] xpLevelParts = xpLevelString.Split('.');
        xpLevelUP = int.Parse(xpLevelParts[0]);
        float xpLevelDown = float.Parse("." + xpLevelParts[1]);
        BonusCoinsText.gameObject.SetActive(xpLevelUP > P31Prefs.GetInt("currentXPValue", 0));
        // The panel and bonus appear only when the integer level beats the one saved on the
        // previous visit: with 3 saved, an xpLevel of 4.2 qualifies and 3.9 does not.
        if (xpLevelUP > P31Prefs.GetInt("currentXPValue", 0)) {
            XPPanel.SetActive(true);
            // While this flag is up, CalculateXP on GameOver does not start its own animation.
            RALVENIXGameConstants.isIntroXPAnimPlayed = true;
            float tempStart = RALVENIXGameConstants.previousXPFloat;
            float tempMax = tempStart + (xpLevel - RALVENIXGameConstants.previousXP);
            // The shared fill and XP advance here, before any animation runs, keeping only the
            // fraction past a full bar: 0.8 plus 0.5 stores 0.3.
            RALVENIXGameConstants.previousXPFloat = tempMax;
            if (RALVENIXGameConstants.previousXPFloat >= 1) {
                RALVENIXGameConstants.previousXPFloat--;
            }
            RALVENIXGameConstants.previousXP = xpLevel;
            if (FindObjectOfType<VehicleControl>() != null) {
                interimCar = FindObjectOfType<VehicleControl>().gameObject;
                interimCar.SetActive(false);
            }

            int carBonusScript = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar)._CarBonus;
            // The bonus is level coins plus car bonus, times XPBonusMultiplier, rounded down to a
            // multiple of 10: (230 + 50) times 0.5 gives 140.
            bonusCoinsValue = (int)((RALVENIXGameConstants.totallevelCoinsEarned + carBonusScript) * RALVENIXGameConstants.XPBonusMultiplier / 10.0f) * 10;

            BonusCoinsText.text = bonusCoinsValue.ToString();
        } else {
            RALVENIXGameConstants.isIntroXPAnimPlayed = false;
        }

        // Update XP Level value
        P31Prefs.SetInt("currentXPValue", xpLevelUP);
        // currentXPValue was just saved on every visit, so the next screen compares against this
        // level even when no panel was shown.
        RALVENIXGameConstants.previousXPInterimInt = xpLevelUP;

        XPLevelText.text = (1f + xpLevelUP).ToString();

        CheckForChapterUnlock();
        CheckForCarUnlock();

        GAHelper.LogEvent(string.Format("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "closing_xp_balance", RALVENIXGameConstants.totalXPCount.ToString(), 1);
    }

    public void StartXPAnim() {
        RALVENIXGameConstants.isIntroXPAnimPlayed = true;
        StartCoroutine("XPProgress", (xpLevel - RALVENIXGameConstants.previousXP));
    }

    IEnumerator XPProgress(float target) {
        Debug.Log("XP target " + target);
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);

        XPBarGlow.SetActive(true);
        float start = RALVENIXGameConstants.previousXPFloat;
        float totaltarget = start + target;
        RALVENIXGameConstants.previousXPFloat = totaltarget;
        if (RALVENIXGameConstants.previousXPFloat > 1) {
            RALVENIXGameConstants.previousXPFloat--;
        }
        RALVENIXGameConstants.previousXP = xpLevel;
        float timer = 0;
        while (timer < duration) {
            float progress = timer / duration;
            xpLevelInc = Mathf.Lerp(start, totaltarget, progress);

            // On crossing 0.99 the lerp restarts from 0 toward a target one lower, and the level
            // label is refreshed.
            if (xpLevelInc > 0.99f) {
                start = 0;
                totaltarget--;
                XPLevelText.text = (1f + xpLevelUP).ToString();
            }
            XPFillSlider.value = xpLevelInc;
            yield return null;
            timer += Time.deltaTime;
        }
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        Debug.Log("XP totaltarget " + totaltarget);

        XPBarGlow.SetActive(false);
        // The OK button appears only once the fill has finished, and the flag drops so later
        // screens may animate again.
        okButton.SetActive(true);
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
    }

    GameObject interimCar;
    public void OK() {
        // interimCar is set only when Start hid a vehicle, so OK does nothing when no panel was
        // shown.
        if (interimCar != null) {
            interimCar.SetActive(true);
        }
    }

    void CheckForChapterUnlock() {
        foreach (GameMode chapter in Enum.GetValues(typeof(GameMode))) {
            if (!ScoreManager.IsChapterUnlocked(chapter)) {
                RALVENIXGameConstants.Log("Unlock XP - " + ScoreManager.ChapterUnlockXP(chapter) + " " + RALVENIXGameConstants.totalXPCount);
                if (RALVENIXGameConstants.totalXPCount >= ScoreManager.ChapterUnlockXP(chapter)) {
                    if (chapter != GameMode.FREE_DRIVE) {
                        ScoreManager.UnlockChapter(chapter);
                    }
                }
            }
        }
    }

    public void GiveBonus() {
        RALVENIXGameConstants.Log("Give XP Bonus");

        // Destroys the effect spawned by ParticleSpawner before the coin burst; FindObjectOfType
        // must find a spawner, or this line throws.
        if (FindObjectOfType<ParticleSpawner>().spawnedParticle) {
            Destroy(FindObjectOfType<ParticleSpawner>().spawnedParticle);
        }
        CoinAnimation.Play();
        StartCoroutine("TotalCoinUpdateAnimation", bonusCoinsValue);

        ScoreManager.UpdateCoinBalance(bonusCoinsValue);
        RALVENIXGameConstants.CoinsEarned += bonusCoinsValue;
        GAHelper.LogEvent("winlevel_" + RalvenixCrossGame.CurrentChapterLevelGA, "xp_coins_collected", bonusCoinsValue.ToString(), 1);
        Invoke("CloseXpPanel", 3.0f);
    }

    IEnumerator TotalCoinUpdateAnimation(int coins) {
        int prevCoinBalance = ScoreManager.CoinBalance - RALVENIXGameConstants.totallevelCoinsEarned - carBonus;
        int coinsWon = coins;

        int targetcoinbalance = prevCoinBalance + coins;
        // Counts up 10 coins per frame; bonusCoinsValue is a multiple of 10, so the display lands
        // on the target.
        while (coins > 0) {
            coins -= 10;

            prevCoinBalance += 10;
            TotalCoinsDisplay.text = prevCoinBalance.ToString();
            // If the coin particles stop before the count finishes, the text jumps straight to the
            // target balance.
            if (!CoinAnimation.isEmitting) {
                TotalCoinsDisplay.text = targetcoinbalance.ToString();
                CoinAnimation.Stop();
                yield return null;
            }
            yield return null;
        }
        yield break;
    }

    void CheckForCarUnlock() {
        if (CarDynamicData.carDynamicData) {
            for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
                _DynamicCarProperties carDynamic = CarDynamicData.carDynamicData.SortedDynamicCars[i];
                bool carUnlocked = CarDynamicData.IsCarUnlocked(carDynamic._CarName);
                // A car unlocks by XP only when its threshold is met, it is flagged _UnlockByXP
                // and it is not yet unlocked; PlayerPrefs.Save persists each unlock at once.
                if (carDynamic._XPValue <= RALVENIXGameConstants.totalXPCount && carDynamic._UnlockByXP == true && !carUnlocked) {
                    Debug.Log(carDynamic._CarName + " Car XP " + carDynamic._XPValue + ": Total XP " + RALVENIXGameConstants.totalXPCount);
                    _DynamicCarProperties tempCar = CarDynamicData.carDynamicData.SortedDynamicCars[i];
                    CarDynamicData.UnlockCar(tempCar._CarName);
                    PlayerPrefs.Save();

                    tempCar._IsCarUnlocked = true;
                    tempCar._UnlockByXP = false;
                    tempCar._UnlockByIAP = false;
                    tempCar._UnlockByCoin = false;
                    // Writing tempCar back at index i keeps the sorted list in step with the saved
                    // unlock and clears its other unlock routes.
                    CarDynamicData.carDynamicData.SortedDynamicCars[i] = tempCar;
                }
            }
        }
    }

    public void CloseXpPanel() {
        XPPanel.SetActive(false);
        // The earned-coin animation is skipped while the rate-us panel is showing.
        if (!InterimScreen.instance.rateUsPanel.activeInHierarchy) {
            CoinFlow.instance.StartEarnedCoinAnimation(RALVENIXGameConstants.totallevelCoinsEarned);
        }
    }
}
