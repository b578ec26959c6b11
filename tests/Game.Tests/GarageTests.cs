/*
 * Tests the garage reached from the home screen's level select. The tests cover browsing cars and
 * categories, buying with coins, the locked-car popup leading to the store, unpaid in-app
 * purchases, palette and slider colours, fuel refills, driving a chosen car, and back navigation.
 * The Garage helper writes the coin balance and any saved prefs before going home, so the garage
 * reads them when it opens. xUnit creates a new instance per test and calls Dispose after each, so
 * the static flags reset there do not carry into the next test.
 */
using System;
using Host;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 15: the garage, opened from the home screen's level select.
    public class GarageTests : IDisposable
    {
        // The garage's flags are statics: each test puts back what the garage may have left set.
        public void Dispose()
        {
            RALVENIXGameConstants.GarageFromChapterSelect = false;
            RALVENIXGameConstants.GarageFromStore = false;
            RALVENIXGameConstants.isStoreLoaded = false;
            RALVENIXGameConstants.clickedLevelSelectBtn = false;
            // Chapter1 is put back because driving Car_01 switches the mode to Chapter2.
            RALVENIXGameConstants.gameMode = GameMode.Chapter1;
        }

        // The home screen's level select opens the garage; what the player has comes first.
        static GameRun Garage(int coins = 0, bool online = false, Action saved = null)
        {
            // A server is started only for online runs, and null leaves the run offline.
            GameRun game = new GameRun(online ? Server.GameServer.Start() : null);
            P31Prefs.SetInt("RALVENIX_CoinBalance", coins);
            // saved runs after the balance is written, for prefs such as a car's fuel or unlock
            // state.
            saved?.Invoke();
            return game.Home().Run("call LevelSelect.OpenGarageForRequiredCarLevel", "frames 2", "wait 1");
        }

        static string Text(string name)
        {
            // A named object without a Text component makes this throw instead of returning text.
            return Player.Named(name).GetComponent<Text>().text;
        }

        [Fact]
        public void BrowsingShowsEachCarOfTheCategoryAndThenTheNextCategory()
        {
            using (GameRun game = Garage())
            {
                Assert.Equal("Garage", SceneManager.GetActiveScene().name);
                Assert.Equal("Bus_01", Text("CarName"));
                // CarNumber reads position within the current category, so the first of two buses
                // is "1/ 2".
                Assert.Equal("1/ 2", Text("CarNumber"));
                Assert.Equal("55mph", Text("CarSpeed"));
                Assert.True(Player.Named("Category1").GetComponent<Toggle>().isOn);

                game.Run("call NextButton.Press", "wait 0.5");
                Assert.Equal("Bus_02", Text("CarName"));
                Assert.Equal("2/ 2", Text("CarNumber"));
                // Bus_02 is locked, so its 2500 price and the coins button show.
                Assert.Equal("2500", Text("CoinButtonText"));
                Assert.True(game.Active("CoinsButton"));
                Assert.Equal(4, BaseGarageUIManager.instance.healthBars.Value);
                // Only the shown car is instantiated, so the Bus_01 clone is gone once Bus_02
                // appears.
                Assert.NotNull(GameObject.Find("Bus_02(Clone)"));
                Assert.Null(GameObject.Find("Bus_01(Clone)"));

                // Next past a category's last car moves to the first car of the next category and
                // switches the toggles to match.
                game.Run("call NextButton.Press", "wait 0.5");
                Assert.Equal("Car_01", Text("CarName"));
                Assert.Equal("1/ 2", Text("CarNumber"));
                Assert.True(Player.Named("Category2").GetComponent<Toggle>().isOn);
                Assert.False(Player.Named("Category1").GetComponent<Toggle>().isOn);

                game.Run("call Category6.set_isOn True", "wait 0.5");
                Assert.Equal("CelebrityBus_01", Text("CarName"));
                Assert.Equal("Vehicle_Cat_6", RALVENIXGameConstants.CurrentCarCategory);

                // The category bar hidden and shown again: a toggle still chooses its category and scrolls it into view.
                GameObject bar = Player.Named("CategoryScroll");
                bar.SetActive(false);
                bar.SetActive(true);
                Transform content = bar.GetComponent<ScrollRect>().content;
                // The content's x is recorded before Category8 is chosen. A smaller x afterwards
                // means the content moved left to bring that toggle into view.
                float x = content.position.x;
                game.Run("call Category8.set_isOn True", "wait 0.5");
                Assert.Equal("Vehicle_Cat_8", RALVENIXGameConstants.CurrentCarCategory);
                Assert.True(content.position.x < x);

                // A car without colours hides the colour button; the next car with a palette shows it again.
                game.Run("call Category7.set_isOn True", "wait 0.5");
                Assert.False(game.Active("ColorButton"));
                game.Run("call NextButton.Press", "wait 0.5");
                Assert.Equal("PoliceBus_01", Text("CarName"));
                Assert.True(game.Active("ColorButton"));
            }
        }

        [Fact]
        public void BuyingACarWithCoinsLowersTheBalanceAndTheCarStaysUnlockedAfterARestart()
        {
            using (GameRun game = Garage(3000))
            {
                // 3000 minus Bus_02's 2500 leaves 500, and the owned count rises to 2.
                game.Run("call NextButton.Press", "wait 0.5", "call CoinsButton.Press", "wait 0.5");
                Assert.Equal(500, ScoreManager.CoinBalance);
                Assert.Equal(2, Profile.CarsOwned);
                Assert.True(game.Active("SelectCurrentCar"));
                Assert.False(game.Active("CoinsButton"));

                // The game restarts on the same saved prefs, so the unlock and the 500 balance
                // below must come from storage.
                SceneManager.Reset();
                game.Player.Start();
                game.Run("wait 3.5", "call LevelSelect.OpenGarageForRequiredCarLevel", "frames 2", "wait 1", "call NextButton.Press", "wait 0.5");
                Assert.Equal("Bus_02", Text("CarName"));
                Assert.True(CarDynamicData.IsCarUnlocked("Bus_02"));
                Assert.True(game.Active("SelectCurrentCar"));
                Assert.Equal(500, ScoreManager.CoinBalance);
            }
        }

        [Fact]
        public void TooFewCoinsOpenThePopupAndFromItTheStore()
        {
            using (GameRun game = Garage(100))
            {
                // 100 coins is below the 2500 price, so the popup opens and nothing is charged or
                // unlocked.
                game.Run("call NextButton.Press", "wait 0.5", "call CoinsButton.Press");
                Assert.True(game.Active("CarLockedPopUp"));
                Assert.Equal(100, ScoreManager.CoinBalance);
                Assert.False(CarDynamicData.IsCarUnlocked("Bus_02"));

                // The store loads on top while Garage stays active, and it is set to its coins
                // page.
                game.Run("call BaseGarage.CarPopUpStore", "frames 2");
                Assert.False(game.Active("CarLockedPopUp"));
                Assert.True(SceneManager.GetSceneByName("Store").isLoaded);
                Assert.Equal("Garage", SceneManager.GetActiveScene().name);
                Assert.Equal(StorePreference.COINS, RALVENIXGameConstants._storepreference);
            }
        }

        [Fact]
        public void AnIAPCarAndTheComboAnswerUnpaidAndUnlockNothing()
        {
            using (GameRun game = Garage(online: true))
            {
                game.Run("call Category6.set_isOn True", "wait 0.5", "call NextButton.Press", "wait 0.5");
                Assert.Equal("CelebrityBus_02", Text("CarName"));
                // The car, combo and category purchases are each sent, and the printed output
                // shows each answered unpaid.
                game.Run("call IAPButton.Press", "wait 0.5", "call ComboButton.Press", "wait 0.5", "call CarCategoryIAPButton.Press", "wait 0.5");
                Assert.True(game.Printed("purchaseNonconsumableProduct com.example.drivinggame.celebritybus_02 -> unpaid"));
                Assert.True(game.Printed("purchaseNonconsumableProduct com.ralnovan.dpt.combo -> unpaid"));
                Assert.True(game.Printed("purchaseNonconsumableProduct com.example.drivinggame.vehicle_cat_1 -> unpaid"));
                // An unpaid answer must leave everything locked and the purchase button still in
                // place.
                Assert.False(CarDynamicData.IsCarUnlocked("CelebrityBus_02"));
                Assert.False(RALVENIXGameConstants.ComboPurchased);
                Assert.True(game.Active("IAPButton"));
                Assert.False(game.Active("SelectCurrentCar"));
            }
        }

        [Fact]
        public void APaletteColourStaysOnThatCar()
        {
            using (GameRun game = Garage())
            {
                // Choosing palette index 2 makes that same material instance the body's first
                // material.
                game.Run("call BaseGarage.ColorButton_MultipleColor_func 2", "frames 1");
                Cars bus = BaseGarage._inst.CurrentCarScript;
                Assert.Same(bus.myMaterials[2], bus.body.materials[0]);

                // The next car starts at colour 0. Going back builds a new Bus_01 instance, which
                // must restore colour 2.
                game.Run("call NextButton.Press", "wait 0.5");
                Assert.Equal(0, BaseGarage._inst.CurrentCarScript.currentColor);
                game.Run("call PreviousButton.Press", "wait 0.5");
                Cars again = BaseGarage._inst.CurrentCarScript;
                Assert.Equal("Bus_01", again.carName);
                Assert.NotSame(bus, again);
                Assert.Equal(2, again.currentColor);
                Assert.Same(again.myMaterials[2], again.body.materials[0]);
            }
        }

        [Fact]
        public void FuelRefillsByVideoAndByCoins()
        {
            // Bus_01 is saved with 1 fuel unit, and the run is online.
            using (GameRun game = Garage(500, true, () => PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CAR_FUEL + "Bus_01", 1)))
            {
                // The free refill raises fuel from 1 to 2 and closes the panel.
                game.Run("call fuelAddButton.Press", "call BaseGarage.FreeFuel", "wait 1");
                Assert.Equal(2, CarDynamicData.GetCarFuel("Bus_01"));
                Assert.False(game.Active("fuelRefillPanel"));

                // The coin refill raises fuel from 2 to 3, shows 3 bars and takes FuelRefillCoins
                // from the 500.
                game.Run("call fuelAddButton.Press", "call BaseGarage.BuyFuelWithCoins", "frames 1");
                Assert.Equal(3, CarDynamicData.GetCarFuel("Bus_01"));
                Assert.Equal(3, BaseGarageUIManager.instance.fuelBars.Value);
                Assert.Equal(500 - RALVENIXGameConstants.FuelRefillCoins, ScoreManager.CoinBalance);
            }
        }

        [Fact]
        public void DriveWithAnUnlockedCarMakesItCurrentAndGoesToItsChapter()
        {
            // Car_01 is saved as unlocked, so its button reads DRIVE instead of a price.
            using (GameRun game = Garage(saved: () => P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + "Car_01", true)))
            {
                // Two presses from Bus_01 reach Bus_02 and then Car_01, the first car of category
                // 2.
                game.Run("call NextButton.Press", "wait 0.5", "call NextButton.Press", "wait 0.5");
                Assert.Equal("DRIVE", Player.Named("SelectCurrentCar").GetComponentInChildren<Text>().text);
                game.Run("call SelectCurrentCar.Press", "frames 2", "wait 1");
                Assert.Equal("Car_01", RALVENIXGameConstants.CurrentCar);
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                // The chapter page shown is the car's own chapter.
                Assert.Equal(GameMode.Chapter2, RALVENIXGameConstants.gameMode);
                // Chapter2 shows as page 1, so the page index is zero-based.
                Assert.Equal(1, ChapterSelect.currentChapterToShow);
            }
        }

        [Fact]
        public void BackGoesHome()
        {
            using (GameRun game = Garage())
            {
                game.Run("call BackButton.Press", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                // The flag stays set after going back, which is why Dispose clears it.
                Assert.True(RALVENIXGameConstants.GarageFromChapterSelect);
            }
        }

        // The rules the jobs rest on.

        [Fact]
        public void TheColourSliderCostsCoinsAndKeepsItsColourPerCar()
        {
            using (GameRun game = Garage(600))
            {
                // The slider costs 500 here, so 600 becomes 100.
                game.Run("call BaseGarage.ColorSliderPurchaseButton", "frames 1");
                Assert.Equal(100, ScoreManager.CoinBalance);
                Assert.True(RALVENIXGameConstants.IsColorPickerPurchased);
                Assert.True(game.Active("PurchaseSlider"));

                // Picking pure green saves each channel under keys that carry the car's name, and
                // it sets the car's colour index to 4.
                game.Run("pick 0 1 0", "frames 1");
                Assert.Equal(1f, PlayerPrefs.GetFloat("ColorCodeOf5thMat_green_Bus_01"));
                Assert.Equal(0f, PlayerPrefs.GetFloat("ColorCodeOf5thMat_red_Bus_01"));
                Assert.Equal(4, BaseGarage._inst.CurrentCarScript.currentColor);

                // With 100 coins left, a second purchase shows the not-enough panel and charges
                // nothing.
                game.Run("call BaseGarage.ColorSliderPurchaseButton");
                Assert.True(game.Active("NotEnoughCoinsSlider"));
                Assert.Equal(100, ScoreManager.CoinBalance);
            }
        }

        [Fact]
        public void AFullTankTakesNoCoinsAndTheLastCategoryWrapsToTheFirst()
        {
            using (GameRun game = Garage(500))
            {
                game.Run("call BaseGarage.BuyFuelWithCoins");
                Assert.Equal(500, ScoreManager.CoinBalance);

                // Next past the last car of category 8 wraps round to category 1.
                game.Run("call Category8.set_isOn True", "wait 0.5", "call NextButton.Press", "wait 0.5");
                Assert.Equal("Vehicle_Cat_1", RALVENIXGameConstants.CurrentCarCategory);
                Assert.True(Player.Named("Category1").GetComponent<Toggle>().isOn);
            }
        }

        [Fact]
        public void BackFromAGarageOpenedByTheStoreClearsTheStoreFlag()
        {
            // A plain run is used instead of the helper, because here the garage is reached
            // through the store.
            using (GameRun game = new GameRun())
            {
                game.Home().Run("call FreeDriveLevel.BuyCoins", "frames 2", "call Store.GarageBtn", "frames 2", "wait 1");
                Assert.True(RALVENIXGameConstants.GarageFromStore);
                game.Run("call BackButton.Press", "frames 2");
                Assert.Equal("ChapterLevelSelect", SceneManager.GetActiveScene().name);
                Assert.False(RALVENIXGameConstants.GarageFromStore);
            }
        }
    }
}
