/*
 * Turns the player's star total into an XP level on the XP screen, animates the fill bar from the
 * last stored fraction, then unlocks the chapters and cars the new XP reaches. All state is shared
 * through RALVENIXGameConstants. Start writes totalXPCount, and on GameOver it starts XPProgress
 * only if isIntroXPAnimPlayed is false; InterimScreenXPManager raises that flag when it takes over
 * the animation. XPProgress saves the new fill and XP before animating, so the next screen starts
 * where this one ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Globalization;

public class CalculateXP : MonoBehaviour {
    [Space(10)]
    public Image XPFillSlider;
    public Text XPLevelText;
    public GameObject XPBarGlow;
    /// <summary>
    /// Seconds the fill-bar animation runs; it is an int, so only whole seconds, and zero skips the
    /// animation loop entirely.
    /// </summary>
    public int duration = 3;

    int xpLevelUP;
    float xpLevel;
    float xpLevelInc;

    void Start() {
        XPFillSlider.fillAmount = RALVENIXGameConstants.previousXPFloat;
        xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier;
        // The level is the integer part of xpLevel plus one: 37 stars at a multiplier of 0.1 give
        // 3.7, so totalXPCount becomes 4.
        RALVENIXGameConstants.totalXPCount = (int)xpLevel + 1;

        Debug.Log("Active scene " + SceneManager.GetActiveScene());
        // && binds tighter than ||, so InterimScreen always logs, while GameOver logs only after a
        // won level.
        if ((SceneManager.GetActiveScene().name == "InterimScreen") ||
           (SceneManager.GetActiveScene().name == "GameOver") && RALVENIXGameConstants.didWinLevel) {
            GAHelper.LogEvent(string.Format("winlevel_{0}", RalvenixCrossGame.CurrentChapterLevelGA), "xp_earned", xpLevel.ToString(), 1);

        }

        Debug.Log("XP xpLevel " + xpLevel + " " + RALVENIXGameConstants.totalStarCount + " " + RALVENIXGameConstants.XPMultiplier);
        // Formatting with the invariant culture guarantees a '.' separator for the split: 3.7
        // becomes "3.70", so xpLevelUP is 3 and the label reads LVL 4.
        string xpLevelString = xpLevel.ToString("0.00", CultureInfo.InvariantCulture);
        string[] xpLevelParts = xpLevelString.Split('.');
        xpLevelUP = int.Parse(xpLevelParts[0]);
        float xpLevelDown = float.Parse("." + xpLevelParts[1]);

        XPLevelText.text = "LVL " + (1f + xpLevelUP).ToString();

        if (SceneManager.GetActiveScene().name == "GameOver" && RALVENIXGameConstants.isIntroXPAnimPlayed == false) {
            StartCoroutine("XPProgress", (xpLevel - RALVENIXGameConstants.previousXP));
        }

        CheckForChapterUnlock();
        CheckForCarUnlock();
    }

    IEnumerator XPProgress(float target) {
        Debug.Log("XP target " + target);
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);

        float start = RALVENIXGameConstants.previousXPFloat;
        float totaltarget = start + target;
        // The stored fill keeps only the fractional part: 0.8 plus 0.5 gives 1.3, saved as 0.3.
        RALVENIXGameConstants.previousXPFloat = totaltarget;
        if (RALVENIXGameConstants.previousXPFloat > 1) {
            RALVENIXGameConstants.previousXPFloat--;
        }
        RALVENIXGameConstants.previousXP = xpLevel;
        float timer = 0;
        while (timer < duration) {
            float progress = timer / duration;
            xpLevelInc = Mathf.Lerp(start, totaltarget, progress);

            // Crossing the top of the bar restarts the lerp from 0 toward a target one lower, so a
            // run from 0.8 to 1.3 wraps and finishes at 0.3.
            if (xpLevelInc > 0.99f) {
                start = 0;
                totaltarget--;
            }
            XPFillSlider.fillAmount = xpLevelInc;
            yield return null;
            timer += Time.deltaTime;
        }
        Debug.Log("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
        Debug.Log("XP totaltarget " + totaltarget);
    }

    void CheckForChapterUnlock() {
        foreach (GameMode chapter in Enum.GetValues(typeof(GameMode))) {
            if (!ScoreManager.IsChapterUnlocked(chapter)) {
                if (RALVENIXGameConstants.totalXPCount >= ScoreManager.ChapterUnlockXP(chapter)) {
                    // FREE_DRIVE is never unlocked by XP here.
                    if (chapter != GameMode.FREE_DRIVE) {
                        ScoreManager.UnlockChapter(chapter);
                    }
                }
            }
        }
    }

    void CheckForCarUnlock() {
        if (CarDynamicData.carDynamicData) {
            for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) {
                _DynamicCarProperties carDynamic = CarDynamicData.carDynamicData.SortedDynamicCars[i];
                bool carUnlocked = CarDynamicData.IsCarUnlocked(carDynamic._CarName);
                if (carDynamic._XPValue <= RALVENIXGameConstants.totalXPCount && carDynamic._UnlockByXP == true && !carUnlocked) {
                    Debug.Log(carDynamic._CarName + " Car XP " + carDynamic._XPValue + ": Total XP " + RALVENIXGameConstants.totalXPCount);
                    _DynamicCarProperties tempCar = CarDynamicData.carDynamicData.SortedDynamicCars[i];
                    CarDynamicData.UnlockCar(tempCar._CarName);
                    PlayerPrefs.Save();

                    tempCar._IsCarUnlocked = true;
                    tempCar._UnlockByXP = false;
                    tempCar._UnlockByIAP = false;
                    tempCar._UnlockByCoin = false;
                    // Writing tempCar back at index i keeps the sorted list entry in step with the
                    // saved unlock and clears its other unlock routes.
                    CarDynamicData.carDynamicData.SortedDynamicCars[i] = tempCar;
                }
            }
        }
    }
}
