/*
 * Debug actions for testing: forcing a win, a hidden tap counter that turns on cheat mode and
 * unlocks all content, and a coin grant. CheatMode does nothing unless
 * RALVENIXGameConstants.CheatModeEnabled is set, and it stops counting once CheatModeON is true.
 */
using UnityEngine;

public class CheatButton : MonoBehaviour {
    /// <summary>
    /// The tap count is kept only on this instance and is not saved.
    /// </summary>
    int CheatCounter = 0;
    [SerializeField] int coinstoGive = 100000;
    public void WIN()
    {
        if (GameManager.gameManager)
        {
            GameManager.gameManager.Winthegame();
       }
    }

    public void CheatMode()
    {
        if (RALVENIXGameConstants.CheatModeEnabled)
        {
            if (!RALVENIXGameConstants.CheatModeON)
            {
                CheatCounter++;
                // This needs one tap more than CheatHitCount: with CheatHitCount 5, the sixth tap
                // turns cheat mode on.
                if (CheatCounter > RALVENIXGameConstants.CheatHitCount)
                {
                    RALVENIXGameConstants.CheatModeON = true;
                    print("CheatModeOn");
                    Prime31.EtceteraAndroid.showToast("Cheat Mode On", true);
                    UnlockAllCarsandLevels();

                }
            }
        }
    }

    public void UnlockAllCarsandLevels()
    {
        //Unlock all levels
        for (int i = 0; i < RALVENIXGameConstants.NUM_CHAPTERS; i++)
        {
            ScoreManager.UnlockChapter((GameMode)i);
            // Chapters are indexed from 0 by casting to GameMode, and levels run from 1 through
            // NUM_LEVELS_PER_CHAPTERS.
            for(int j= 1; j<= RALVENIXGameConstants.NUM_LEVELS_PER_CHAPTERS; j++)
            {
                ScoreManager.UnlockLevel((GameMode)i,j);
                PlayerPrefs.Save();
            }
        }

        // Unlock Free Drive
        ScoreManager.UnlockChapter(GameMode.FREE_DRIVE);

        //unlock all cars
        if (CarDynamicData.carDynamicData)
        {
            for (int i=0;i<CarDynamicData.carDynamicData.DynamicCars.Length;i++)
            {
                CarDynamicData.UnlockCar(CarDynamicData.carDynamicData.DynamicCars[i]._CarName);
                PlayerPrefs.Save();
                // The in-memory flags are set as well, so the loaded car list shows each car as
                // unlocked, with no coin or purchase route.
                CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
            }
        }
    }

    public void GiveCoins()
    {
        ScoreManager.UpdateCoinBalance(coinstoGive);
    }
}
