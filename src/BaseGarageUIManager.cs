/*
 * Drives the garage screen's vehicle panel. UpdateVehicleDetails copies one car's stats, unlock
 * state, palette and camera values into the UI and BaseGarage, then calls UpdateFuel and
 * SetColorButtons to set the fuel button and choose which colour controls show.
 * UpdateCategoryDetails sets up the category purchase button and restarts BaseGarage's car setup.
 * Every frame, Update sends the picker colour to the garage while the purchase slider is visible.
 * In garage preview mode it also re-reads the shown car's palette and camera values from the
 * loaded CarData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BaseGarageUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one manager wakes, the last one wins.
    /// </summary>
    public static BaseGarageUIManager instance;

    [Header("VEHICLE DATA")]
    public Text CarSpeed;
    public Text IAPButtonText;
    public Text CoinButtonText;

    /// <summary>
    /// One-based position of the shown car, taken from the zero-based Last_Current_Index.
    /// </summary>
    int carnumb;
    public Text CarNumber;
    public Text CarName;

    public BarPanel healthBars;
    public BarPanel fuelBars;

    [Header("BUTTONS")]
    public Button IAPButton;
    public Button CoinsButton;
    public Button SelectCurrentCar;
    public Button ComboButton;
    public GameObject ColorButton;
    public GameObject ColorOptions, ColorPallete, PurchaseSlider, PurchaseSliderUnlockCoins;
    public Text ColorSliderCoins;
    public Image ColorButton_1, ColorButton_2, ColorButton_3, ColorButton_4;
    public Button MultiColorButton;
    public ColorPicker cPicker;
    public Button CarCategoryIAPButton;
    public Sprite[] CarCategory_IAPButtonImages;
    public Text CarCategoryIAPText;
    /// <summary>
    /// Read by SetColorButtons; in preview mode Update overwrites it each frame without calling
    /// SetColorButtons again.
    /// </summary>
    private VehicleColorTypes _currentColorOption;

    public GameObject UnlockByXPLabel, UnlockVehicleLabel;

    /// <summary>
    /// Loaded before Start's yield, so it is set before the first Update reads it.
    /// </summary>
    CarData _cardata;
    _DynamicCarProperties currCar;

    [Header("Fuel")]
    public Image fuelAddImage;
    public Color fuelAddEnableColor;
    public Color fuelAddDisableColor;
    public Button fuelAddButton;

    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        _cardata = Resources.Load<CarData>("Car_Data/Car_Data");
        // A real-time wait ignores Time.timeScale, so the scroll event still fires half a second
        // later while the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        ContentScroll2.contentScrollEvent.Invoke();
    }
    public void UpdateVehicleDetails(_DynamicCarProperties car)
    {
        CarSpeed.text = car._Speed.ToString() + "mph";
        IAPButtonText.text = PlayerPrefs.GetString(car._CarName + "_IAP", car._IAPValue);
        CoinButtonText.text = car._CoinValue.ToString();
        UnlockByXPLabel.GetComponentInChildren<Text>(true).text = "UNLOCK WITH\n" + "XP " + car._XPValue.ToString();
        healthBars.SetBars(car._Health, false);
        UpdateFuel(car);

        BaseGarage._inst.GarageCamMargin = car._GarageCamMargin;
        BaseGarage._inst.HeightOffset = car._heightOffset;

        // Example: Last_Current_Index 0 with 12 cars in LocalGarageOrder shows "1/ 12".
        carnumb = RALVENIXGameConstants.Last_Current_Index + 1;
        CarNumber.text = carnumb.ToString() + "/ " + BaseGarage._inst.LocalGarageOrder.Count.ToString();
        CarName.text = car._CarName;

        ColorButton_1.color = car._PalleteColor_1;
        ColorButton_2.color = car._PalleteColor_2;
        ColorButton_3.color = car._PalleteColor_3;
        ColorButton_4.color = car._PalleteColor_4;
        _currentColorOption = car._ColorOption;
        SetColorButtons();

        //Unlock and button Part
        bool IsUnlock = CarDynamicData.IsCarUnlocked(car._CarName);
        // Each purchase route shows only if the car allows it and is still locked; once the car is
        // unlocked, only the drive button remains.
        IAPButton.gameObject.SetActive(car._UnlockByIAP && !IsUnlock);
        CoinsButton.gameObject.SetActive(car._UnlockByCoin && !IsUnlock);
        UnlockByXPLabel.SetActive(car._UnlockByXP && !IsUnlock);
        Debug.Log("Selec carrrrrr " + IsUnlock + " " + car._CarName);
        SelectCurrentCar.gameObject.SetActive(IsUnlock);
        SelectCurrentCar.GetComponentInChildren<Text>(true).text = RALVENIXGameConstants.CurrentCar == car._CarName ? "DRIVING" : "DRIVE";

        // The pack list is indexed by the category's VehicleCategory value, so its order must
        // match that enum. This branch only hides the button.
        if (G2WIAPHelper.instance.Category_IAPPacks.Exists(x => x.displayName == RALVENIXGameConstants.CurrentCarCategory) &&
              G2WIAPHelper.instance.Category_IAPPacks[(int)RALVENIXGameConstants.CurrentCarCategory.ToEnum(VehicleCategory.Vehicle_Cat_1)].IsPurchased)
        {
            CarCategoryIAPButton.gameObject.SetActive(false);
        }
    }

    public void UpdateFuel(_DynamicCarProperties carProperty)
    {
        fuelBars.SetBars(CarDynamicData.GetCarFuel(carProperty._CarName), false);
        // Stored fuel at or above the car's capacity greys out the add button and disables it. For
        // example, 5 of 5 disables it and 3 of 5 enables it.
        if (CarDynamicData.GetCarFuel(carProperty._CarName) >= carProperty._CarFuel)
        {
            fuelAddImage.color = fuelAddDisableColor;
            fuelAddButton.interactable = false;
        }
        else
        {
            fuelAddImage.color = fuelAddEnableColor;
            fuelAddButton.interactable = true;
        }
    }

    public void IAPCategoryButtonShow()
    {
        // Only hides the button when the pack is bought; this method never shows it.
        if (G2WIAPHelper.instance.Category_IAPPacks[(int)RALVENIXGameConstants.CurrentCarCategory.ToEnum(VehicleCategory.Vehicle_Cat_1)].IsPurchased)
        {
            CarCategoryIAPButton.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Changing IAPCategory button of garage
    /// </summary>
    public void UpdateCategoryDetails(VehicleCategory vc)
    {

        if (G2WIAPHelper.instance.Category_IAPPacks.Exists(x => x.displayName == vc.ToString()))
        {
            if (G2WIAPHelper.instance.Category_IAPPacks[(int)vc].IsPurchased)
            {
                CarCategoryIAPButton.gameObject.SetActive(false);
            }
            // The sprite array is indexed by the same enum value, so it needs one entry per
            // category in enum order.
            CarCategoryIAPButton.GetComponent<Image>().sprite = CarCategory_IAPButtonImages[(int)vc];
            CarCategoryIAPButton.GetComponent<IAPCategoryPackButton>().VehicleCategoryToPurchase = vc;
        }

        // Cat_1 gets the bus wording and Cat_8 the truck wording; every other category uses the
        // two-argument car wording.
        if (vc == VehicleCategory.Vehicle_Cat_1 || vc == VehicleCategory.Vehicle_Cat_8)
        {
            if (vc == VehicleCategory.Vehicle_Cat_1)
                CarCategoryIAPButton.GetComponent<IAPCategoryPackButton>().DescriptionFormat = "{0} BUSES\n+ NO ADS";
            if (vc == VehicleCategory.Vehicle_Cat_8)
                CarCategoryIAPButton.GetComponent<IAPCategoryPackButton>().DescriptionFormat = "{0} TRUCKS\n+ NO ADS";
        }
        else
        {
            CarCategoryIAPButton.GetComponent<IAPCategoryPackButton>().DescriptionFormat = "{0} {1}\nCARS + NO ADS";
        }
        if (BaseGarage._inst != null)
        {
            // Started on BaseGarage's own component, so the coroutine runs for as long as that
            // object stays active.
            BaseGarage._inst.StartCoroutine(BaseGarage._inst.InitialiseCars());
        }


    }

    public void SetColorButtons()
    {
        // The options list closes on every refresh. NO_COLOR hides only the colour button and
        // leaves the palette and slider as they were.
        ColorOptions.SetActive(false);
        switch (_currentColorOption)
        {
            case VehicleColorTypes.ALL_COLOR:
                ColorButton.SetActive(true);
                ColorPallete.SetActive(true);
                PurchaseSlider.SetActive(false);
                break;

            case VehicleColorTypes.COLOR_SLIDER:
                ColorButton.SetActive(true);
                ColorPallete.SetActive(false);
                PurchaseSlider.SetActive(true);
                break;

            case VehicleColorTypes.NO_COLOR:
                ColorButton.SetActive(false);
                break;
        }
        if (BaseGarage._inst.CurrentCarScript)
        {
            Debug.Log("Color code : " + BaseGarage._inst.CurrentCarScript.currentColor);
            // Reapplies the car's stored colour so the model matches the refreshed controls.
            BaseGarage._inst.CurrentCarScript.SwitchColor(BaseGarage._inst.CurrentCarScript.currentColor);
        }


        // This runs after the switch for every mode, so an owned picker always swaps the palette
        // for the slider and hides its coin price.
        if (RALVENIXGameConstants.IsColorPickerPurchased)
        {
            ColorPallete.SetActive(false);
            PurchaseSlider.SetActive(true);
            PurchaseSliderUnlockCoins.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // activeInHierarchy is true only when the slider and all its parents are active.
        if (PurchaseSlider.activeInHierarchy)
        {
            BaseGarage._inst.SliderColorApplication(cPicker.pickedColor);

        }
        if (_cardata.isGaragePreview)
        {
            // The car is found by the name in the CarName label, so that label must match a
            // _CarName in CarData.
            currCar = _cardata.cardata.Find(x => x._CarName == CarName.text);
            ColorButton_1.color = currCar._PalleteColor_1;
            ColorButton_2.color = currCar._PalleteColor_2;
            ColorButton_3.color = currCar._PalleteColor_3;
            ColorButton_4.color = currCar._PalleteColor_4;
            _currentColorOption = currCar._ColorOption;

            BaseGarage._inst.GarageCamMargin = currCar._GarageCamMargin;
            BaseGarage._inst.HeightOffset = currCar._heightOffset;
        }
    }
}


/// <summary>
/// Serializable, so Unity can show and save the category name and its car list in the Inspector.
/// </summary>
[System.Serializable]
public class _SortedCarsPerCategory
{
    public string _categoryName;
    public List<_DynamicCarProperties> _SortedCarsList = new List<_DynamicCarProperties>();
}
