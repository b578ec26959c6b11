/*
 * Resets progress when the assigned button is clicked: for every GameMode value it relocks levels
 * 1 to 20 and that mode's chapter flag, then relocks the loaded cars and marks them buyable by
 * coin or IAP. Nothing is wired if ClearButton is unassigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public class ClearAll : MonoBehaviour 
{
    public Button ClearButton;

    void Awake()
    {
        if (ClearButton)
        {
            ClearButton.onClick.AddListener(() =>
            {
                GameMode[] gameModes = (GameMode[])Enum.GetValues(typeof(GameMode));

                foreach (GameMode mode in gameModes)
                {
                    for (int i = 1; i <= 20; i++)
                    {
                        // Each key joins the mode name, the level-unlock constant, "_Level_" and
                        // the number, so levels above 20 keep their state.
                        PlayerPrefs.SetInt(mode.ToString() + RALVENIXGameConstants.KEY_ISLEVELUNLOCKED + "_Level_" + i, 0);
                        PlayerPrefs.Save();
                    }

                    P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + mode.ToString(), false);
                }

                if (CarDynamicData.carDynamicData)
                {
                    // The loop starts at index 1, so the car at index 0 keeps its unlock state.
                    for (int k = 1; k < CarDynamicData.carDynamicData.SortedDynamicCars.Count; k++)
                    {
                        P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.DynamicCars[k]._CarName, false);
                        PlayerPrefs.Save();

                        CarDynamicData.carDynamicData.DynamicCars[k]._IsCarUnlocked = false;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByCoin = true;
                        CarDynamicData.carDynamicData.DynamicCars[k]._UnlockByIAP = true;
                    }
                }
            });
        }
    }   
}
