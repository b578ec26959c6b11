// The garage scene: the car stage with its orbit camera, the garage and its UI manager, the car's bars, the colour slider, and the category toggles in their scroller.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddGarageScenes(Dictionary<string, Action> scenes)
        {
            scenes["Garage"] = Garage;
        }

        static void Garage()
        {
            // The stage: the platform the shown car stands on, turned by the orbit camera, and the spot the car appears at.
            Transform platform = Obj("GaragePlatform", null).transform;
            Transform spawnPoint = Obj("CarSpawnPoint", platform).transform;
            Camera();
            GameObject camera = GameObject.Find("Main Camera");
            MouseOrbitImproved orbit = camera.AddComponent<MouseOrbitImproved>();
            orbit.garageBaseObject = platform;
            orbit.target = platform;
            orbit.platform = platform;

            BaseGarage garage = Obj("BaseGarage", null, "BaseGarage").GetComponent<BaseGarage>();
            garage.carSpawnPoint = spawnPoint;

            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            BaseGarageUIManager ui = Obj("BaseGarageUIManager", canvas, "BaseGarageUIManager").GetComponent<BaseGarageUIManager>();
            ui.healthBars = Bars("HealthBars", canvas);
            ui.fuelBars = garage.carFuel = Bars("FuelBars", canvas);
            ui.UnlockByXPLabel = Obj("UnlockByXPLabel", canvas);
            Obj("Text", ui.UnlockByXPLabel.transform, typeof(Text));
            // The unlock and drive buttons with their labels and the inspector's listener: the details panel follows the shown car.
            ui.CoinsButton = GarageButton("CoinsButton", canvas, garage.CoinPurchaseButton, "CoinButtonText");
            ui.CoinButtonText = ui.CoinsButton.GetComponentInChildren<Text>();
            ui.IAPButton = GarageButton("IAPButton", canvas, garage.IAPPurchaseButton, "IAPButtonText");
            ui.IAPButtonText = ui.IAPButton.GetComponentInChildren<Text>();
            ui.SelectCurrentCar = GarageButton("SelectCurrentCar", canvas, garage.SelectCar, "Text");
            garage._vehicleChanged.AddListener(ui.UpdateVehicleDetails);
            // The car's details, the colour button with its palette of four (the coin unlock of the slider beside it), and the fuel button, which opens the refill panel.
            GameObject[] details = Fields(ui, canvas, "CarName", "CarNumber", "CarSpeed", "ColorButton", "ColorOptions", "ColorPallete", "PurchaseSliderUnlockCoins", "fuelAddButton", "CarCategoryIAPButton");
            details[3].SetActive(true);
            details[6].SetActive(true);
            Fields(ui, details[5].transform, "ColorButton_1", "ColorButton_2", "ColorButton_3", "ColorButton_4");
            ui.fuelAddImage = details[7].AddComponent<Image>();
            ui.fuelAddButton.onClick.AddListener(garage.ToggleFuelPanel);
            // The colour slider's panel with its colour picker, which the garage reads while the panel shows.
            ui.PurchaseSlider = Obj("PurchaseSlider", canvas);
            ui.cPicker = Obj("ColorPicker", ui.PurchaseSlider.transform, typeof(ColorPicker)).GetComponent<ColorPicker>();
            ui.PurchaseSlider.SetActive(false);
            // The category's pack: the first category's, as the inspector sets it, with its price, label and description.
            IAPCategoryPackButton pack = details[8].AddComponent<IAPCategoryPackButton>();
            pack.DescriptionFormat = "{0} BUSES\n+ NO ADS";
            pack._buttonText = details[8].GetComponentInChildren<Text>();
            Fields(pack, details[8].transform, "_IAPValue", "_descriptionText");

            // The browse, back and combo buttons, the car's popups and the download panels with their texts.
            GameObject[] panels = Fields(garage, canvas, "NextButton", "PreviousButton", "BackButton", "CategoryUpBtn", "CategoryDownBtn", "ComboButton", "CarLockedPopUp", "NotEnoughCoinsSlider",
                "noInternelLevelPanel", "GarageLoadingPopup", "DownloadingPanel", "DownloadingCancelConfirmPanel", "noInternetPopup", "LowMemoryPopup", "CarRedownloadPopup", "fuelRefillPanel");
            garage.NextButton.onClick.AddListener(garage._Next);
            garage.PreviousButton.onClick.AddListener(garage._Previous);
            garage.BackButton.onClick.AddListener(garage.BackToChapterSelectButton);
            panels[5].SetActive(true);
            ui.ComboButton = panels[5].AddComponent<Button>();
            ui.ComboButton.onClick.AddListener(garage.IAP_Combo);
            Fields(garage, panels[5].transform, "ComboPrice");
            Fields(garage, panels[9].transform, "GarageLoadingPopupText");
            Fields(garage, panels[10].transform, "DownloadingText", "DownloadingPercentageText", "FillImage", "downloadingCarNoText");
            Fields(garage, panels[15].transform, "fuelRefillCoins");

            // The category toggles, one a vehicle category in enum order, kept in view between the scroller's bounds by ContentScroll2 inside the magnifying scroller.
            GameObject scroll = Obj("CategoryScroll", canvas, typeof(ScrollRect), typeof(UI_InfiniteScroll), "UIMagnifyScroller");
            GameObject content = Obj("Content", scroll.transform, typeof(ToggleGroup), "ContentScroll2");
            scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            Fields(content.GetComponent<ContentScroll2>(), scroll.transform, "leftBoundRect", "rightBoundRect");
            garage.CarCategoryScroll = scroll;
            foreach (VehicleCategory category in Enum.GetValues(typeof(VehicleCategory)))
            {
                GameObject toggle = Obj("Category" + ((int)category + 1), content.transform, typeof(Toggle), "CategoryButton");
                // In a row, as the bar's layout places them, so the content scrolls the chosen one into view.
                toggle.transform.localPosition = new Vector3((int)category * 100f, 0f, 0f);
                toggle.GetComponent<Toggle>().group = content.GetComponent<ToggleGroup>();
                Set(toggle, "CategoryButton", "CarCategory", category);
                Obj("CategoryName", toggle.transform, typeof(Text));
                GameObject checkMark = Obj("MImage", toggle.transform);
                Obj("Text", checkMark.transform, typeof(Text));
            }
        }

        // A button with its label, pressed through the garage's handler.
        static Button GarageButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label)
        {
            GameObject go = Obj(name, parent, typeof(Button));
            Obj(label, go.transform, typeof(Text));
            go.GetComponent<Button>().onClick.AddListener(onClick);
            return go.GetComponent<Button>();
        }

        // A bar panel of five segments.
        static BarPanel Bars(string name, Transform parent)
        {
            GameObject panel = Obj(name, parent, "BarPanel");
            BarPanel bars = panel.GetComponent<BarPanel>();
            bars.bars = Enumerable.Range(1, 5).Select(i => Obj("Bar" + i, panel.transform, typeof(Image)).GetComponent<Image>()).ToArray();
            return bars;
        }
    }
}
