/*
 * Runs the end screen's fuel choices. Start shows the refill price and puts the current car's fuel
 * on the bar. The player may then buy a refill with coins or watch a rewarded video. Either way
 * the car's fuel is set, the empty-fuel flag is cleared, the bar is redrawn without animation and
 * the panel is closed. The video's reward arrives through watchVideoFreeFuelEvent, which is
 * listened to only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller of the GameOver (end) screen: the fuel panel, the feedback panel and the way home.
/// The XP bar and level are CalculateXP's, on the same screen.
/// </summary>
public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several instances the last one awakened is the one held here.
    /// </summary>
    public static GameOver _inst;

    public GameObject FeedbackPanel;

    [Header("Fuel")]
    public GameObject fuelRefillPanel;
    public BarPanel carFuel;
    public Text fuelRefillCoins;
    public Button fuelRefillCoinsBtn;

    void Awake()
    {
        _inst = this;
    }

    void OnEnable()
    {
        RALVENIXAdHelper.watchVideoFreeFuelEvent.AddListener(AwardFreeFuel);
    }

    void OnDisable()
    {
        RALVENIXAdHelper.watchVideoFreeFuelEvent.RemoveListener(AwardFreeFuel);
    }

    void Start()
    {
        fuelRefillCoins.text = RALVENIXGameConstants.FuelRefillCoins.ToString();
        carFuel.SetBars(CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar), false);
    }

    public void ToggleFuelPanel()
    {
        fuelRefillPanel.SetActive(!fuelRefillPanel.activeSelf);
        // The buy button is enabled from the balance at the moment of toggling and is not updated
        // afterwards.
        fuelRefillCoinsBtn.interactable = ScoreManager.CoinBalance >= RALVENIXGameConstants.FuelRefillCoins;
    }

    public void FreeFuel()
    {
        if (!RALVENIXGameConstants.IsInternetAvailable())
        {
            EventManager.NoInternetEvent.Invoke(true, RALVENIXGameConstants.NoInternetText);
            return;
        }
        // The flag marks what the coming reward is for, and it is set before the video is asked
        // for.
        RALVENIXGameConstants.isWatchVideoForFreeFuel = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    void AwardFreeFuel()
    {
        CarDynamicData.SetCarFuel(RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
        CarDynamicData.IsFuelOver = false;
        carFuel.SetBars(CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar), false);
        fuelRefillPanel.SetActive(false);
    }

    public void BuyFuelWithCoins()
    {
        // Too few coins returns before the car's data is read.
        if (ScoreManager.CoinBalance < RALVENIXGameConstants.FuelRefillCoins)
        {
            return;
        }
        _DynamicCarProperties carData = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar);
        // A full tank costs nothing.
        if (CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar) >= carData._CarFuel)
        {
            return;
        }
        // Fuel is set first, then FuelRefillCoins are taken from the balance; for example, 100
        // taken from 250 leaves 150.
        CarDynamicData.SetCarFuel(RALVENIXGameConstants.CurrentCar, RALVENIXGameConstants.FuelRefillAmount, 1);
        ScoreManager.UpdateCoinBalance(-RALVENIXGameConstants.FuelRefillCoins);
        CarDynamicData.IsFuelOver = false;
        carFuel.SetBars(CarDynamicData.GetCarFuel(RALVENIXGameConstants.CurrentCar), false);
        fuelRefillPanel.SetActive(false);
    }

    public void OpenFeedback()
    {
        FeedbackPanel.SetActive(true);
    }

    public void Home()
    {
        SceneManager.LoadScene("ChapterLevelSelect");
    }
}
