// The host's scenes after a level: the result screen, the end screen and the rewards screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Maps each result scene's name to the method that builds it, in the table that Scenes.Get
        /// reads.
        /// </summary>
        static partial void AddResultScenes(Dictionary<string, Action> scenes)
        {
            scenes["InterimScreen"] = InterimScreen;
            scenes["GameOver"] = GameOver;
            scenes["Rewards"] = Rewards;
        }

        static void InterimScreen()
        {
            Camera();
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject interim = Obj("InterimScreen", canvas, "InterimScreen");
            Set(interim, "InterimScreen", "doubleCoinCharSprites", Sprites("DoubleCoinCharacter", 3));
            // A promo popup for every pack the upsell orders name, holding the tile of the store pack of that name.
            Type promo = Find("IAPComboPromo");
            // IAPComboPromo is found by name at runtime, so its list is built by reflection as a
            // List of that type to match the screen's field.
            System.Collections.IList popups = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(promo));
            // One popup per name in originalStoreIAPOrder, nine in all, each holding its pack name
            // and its own object under the canvas.
            foreach (string pack in RALVENIXGameConstants.originalStoreIAPOrder)
            {
                object popup = Activator.CreateInstance(promo);
                promo.GetField("storeComboName").SetValue(popup, pack);
                GameObject popUp = Obj(pack + "_popup", canvas);
                // The tile's IAP_StorePacks value is the pack's position in Store_IAPPacks, found
                // by displayName; FindIndex gives -1 when no entry matches.
                StorePackTile(pack, popUp.transform, Enum.ToObject(Find("IAP_StorePacks"), G2WIAPHelper.instance.Store_IAPPacks.FindIndex(x => x.displayName == pack)));
                promo.GetField("PopUp").SetValue(popup, popUp);
                popUp.SetActive(false);
                popups.Add(popup);
            }
            Set(interim, "InterimScreen", "comboPromoPopups", popups);
            // The result panel: caption, coins, fuel reward and refill, the popups the screen opens, each with its texts and buttons, and replay.
            InterimScreen screen = interim.GetComponent<InterimScreen>();
            // Fields returns the objects in the order named, so panel[5] is fuelAddButton,
            // panel[6] is fuelRefillPanel and panel[7] is FreeGiftPopup, up to panel[13], which is
            // ReplayButton. The lines below rely on these indexes.
            GameObject[] panel = Fields(screen, interim.transform, "captionText", "EarnedCoinsCaptionText", "CoinsEarnedText", "fuelRewardText", "fuelRewardIcon", "fuelAddButton",
                "fuelRefillPanel", "FreeGiftPopup", "DoubleCoinPopUp", "adFreePopup", "individualCarPromo", "chapterUnlockedPopup", "rateUsPanel", "ReplayButton");
            Fields(screen, panel[5].transform, "fuelAddImage");
            // Nested fields hang under their parent objects; fuelCoinText, for example, sits under
            // fuelRefillCoinsBtn inside fuelRefillPanel.
            Fields(screen, Fields(screen, panel[6].transform, "fuelRefillCoinsBtn")[0].transform, "fuelCoinText");
            GameObject gift = Fields(screen, panel[7].transform, "FreeGiftCollectButton")[0];
            GameObject[] doubleCoins = Fields(screen, panel[8].transform, "doubleCoinCharacter", "DoubleCoinCollectButton", "DoubleCoinCollectedText");
            GameObject[] adFree = Fields(screen, panel[9].transform, "adFreeText", "adFreewatchVideoBtn", "adFreeCollectedText");
            Fields(screen, adFree[0].transform, "AdFreeText");
            GameObject[] car = Fields(screen, panel[10].transform, "individualCarPromoImage", "busDescription", "individualBusBuyBtn");
            Fields(screen, car[2].transform, "individualBusBuyBtnText");
            GameObject[] chapter = Fields(screen, panel[11].transform, "chapterUnlockPopupIcon", "chapterUnlockedInfoText", "unlockChapterBtn", "unlockedChapterDriveBtn");
            // Replay, the gift and video buttons and the chapter unlock button start active so
            // they can be pressed; the rest keep their built state.
            foreach (GameObject shown in new[] { panel[13], gift, doubleCoins[1], adFree[0], adFree[1], chapter[2] })
            {
                shown.SetActive(true);
            }
            // Each handler is added as a listener, so a press runs the InterimScreen method of
            // that name.
            ResultButton(panel[13], screen.Replay);
            ResultButton(gift, screen.CollectFreeReward);
            ResultButton(panel[5], screen.ToggleFuelpanel);
            // screen.fuelRefillCoinsBtn is read here and has been set by the Fields call on
            // fuelRefillPanel above, so that call must come first.
            ResultButton(screen.fuelRefillCoinsBtn.gameObject, screen.BuyFuelWithCoins);
            ResultButton(doubleCoins[1], screen.WatchVideoToDoubleCoin);
            ResultButton(adFree[1], screen.WatchVideoAdFree);
            ResultButton(car[2], screen.IndividualCarPurchase);
            ResultButton(chapter[2], screen.UnlockChapter);
            ResultButton(chapter[3], screen.ChapterUnlockedDriveNow);
            // The level-up panel with its XP bar and bonus, the coin counter with its coin bursts, and the XP level.
            GameObject xpManager = Obj("XPManager", canvas, "InterimScreenXPManager", "StartXPAnim");
            InterimScreenXPManager xp = xpManager.GetComponent<InterimScreenXPManager>();
            Fields(xp, Fields(xp, xpManager.transform, "XPPanel")[0].transform, "XPFillSlider", "XPLevelText", "BonusCoinsText", "TotalCoinsDisplay", "okButton", "XPBarGlow", "CoinAnimation");
            GameObject coinFlow = Obj("CoinFlow", canvas, "CoinFlow");
            // CoinFlow gets its own TotalCoinsDisplay, separate from the XP panel's field of the
            // same name.
            Fields(coinFlow.GetComponent<CoinFlow>(), coinFlow.transform, "TotalCoinsDisplay", "EarnedCoins", "DoubleCoins");
            Bars("FuelBar", canvas);
            XPLevel(canvas);
            GameObject confetti = PlayerLoop.Asset(new GameObject("Confetti", typeof(ParticleSystem)));
            Set(Obj("ParticleSpawner", canvas, "ParticleSpawner"), "ParticleSpawner", "_particleSystems", new[] { confetti });
            GameObject promos = Obj("Promos", canvas, "CycleEnabler");
            Component cycle = promos.GetComponent(Find("CycleEnabler"));
            // The CycleEnabler's _listOfChildObjects is read by reflection, and the new buttons
            // are appended to that same list object.
            List<Button> buttons = (List<Button>)cycle.GetType().GetField("_listOfChildObjects").GetValue(cycle);
            // Each promo button plays its video.
            UnityEngine.Events.UnityAction[] videos = { screen.WatchVideoToDoubleCoin, screen.WatchVideoAdFree };
            string[] names = { "double_coins_video", "ad_free_video" };
            // videos and names pair by index: double_coins_video runs WatchVideoToDoubleCoin, and
            // ad_free_video runs WatchVideoAdFree.
            for (int i = 0; i < names.Length; i++)
            {
                Button button = Obj(names[i], promos.transform, typeof(Button)).GetComponent<Button>();
                button.onClick.AddListener(videos[i]);
                buttons.Add(button);
            }
        }

        static void GameOver()
        {
            Camera();
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameOver gameOver = Obj("GameOver", canvas, "GameOver").GetComponent<GameOver>();
            // The fuel panel: buy a refill with coins, its price on the button.
            GameObject refill = Fields(gameOver, gameOver.transform, "fuelRefillPanel")[0];
            // fuelRefillCoins is the price text inside the refill button, which GameOver.Start
            // fills from FuelRefillCoins.
            Fields(gameOver, Fields(gameOver, refill.transform, "fuelRefillCoinsBtn")[0].transform, "fuelRefillCoins");
            // fuelRefillCoinsBtn is set by the Fields call just before, which must run first; the
            // button calls GameOver.BuyFuelWithCoins.
            ResultButton(gameOver.fuelRefillCoinsBtn.gameObject, gameOver.BuyFuelWithCoins);
            Bars("FuelBar", canvas);
            XPLevel(canvas);
        }

        // The XP level and its bar.
        static void XPLevel(Transform canvas)
        {
            // Shared by the result and end screens, each of which gets its own CalculateXP with
            // its slider and level text.
            GameObject xp = Obj("CalculateXP", canvas, "CalculateXP");
            Fields(xp.GetComponent<CalculateXP>(), xp.transform, "XPFillSlider", "XPLevelText");
        }

        // A button of these screens, pressed through the screen's handler.
        static void ResultButton(GameObject button, UnityEngine.Events.UnityAction onClick)
        {
            (button.GetComponent<Button>() ?? button.AddComponent<Button>()).onClick.AddListener(onClick);
        }

        static void Rewards()
        {
            // Unlike the other two screens, no camera is built here.
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject rewards = Obj("RewardInterface", canvas, "RewardInterface");
            Transform screen = Obj("rewardScreen", canvas).transform;
            Type box = Find("RewardBox");
            // A three-element array of the RewardBox type found at runtime, so it matches the
            // rewardBoxes field; the boxes are named RewardBox1 to RewardBox3.
            Array boxes = Array.CreateInstance(box, 3);
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes.SetValue(Obj("RewardBox" + (i + 1), screen, typeof(Image), typeof(Button), "RewardBox").GetComponent(box), i);
            }
            Set(rewards, "RewardInterface", "rewardScreen", screen.gameObject);
            Set(rewards, "RewardInterface", "rewardBoxes", boxes);
            // The opened box's coins with the video that doubles them, and the wait for the next gift with the video that ends it.
            RewardInterface gift = rewards.GetComponent<RewardInterface>();
            // collectedPanel and timerScreen are looked up under the canvas. Element 1 of each
            // inner Fields call is the button that gets the video handler.
            GameObject[] panels = Fields(gift, canvas, "collectedPanel", "timerScreen");
            ResultButton(Fields(gift, panels[0].transform, "collectedCoinsText", "doubleCoinsButton")[1], gift.WatchVideoToDoubleCoins);
            ResultButton(Fields(gift, panels[1].transform, "timerText", "unlockByVideoButton")[1], gift.WatchVideoToUnlock);
        }
    }
}
