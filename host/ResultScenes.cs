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
            // A promo popup for every pack the upsell orders name.
            Type promo = Find("IAPComboPromo");
            System.Collections.IList popups = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(promo));
            foreach (string pack in RALVENIXGameConstants.originalStoreIAPOrder)
            {
                object popup = Activator.CreateInstance(promo);
                promo.GetField("storeComboName").SetValue(popup, pack);
                promo.GetField("PopUp").SetValue(popup, Obj(pack + "_popup", canvas));
                ((GameObject)promo.GetField("PopUp").GetValue(popup)).SetActive(false);
                popups.Add(popup);
            }
            Set(interim, "InterimScreen", "comboPromoPopups", popups);
            Obj("XPManager", canvas, "InterimScreenXPManager", "StartXPAnim");
            Obj("CoinFlow", canvas, "CoinFlow");
            Bars("FuelBar", canvas);
            Obj("CalculateXP", canvas, "CalculateXP");
            GameObject confetti = PlayerLoop.Asset(new GameObject("Confetti", typeof(ParticleSystem)));
            Set(Obj("ParticleSpawner", canvas, "ParticleSpawner"), "ParticleSpawner", "_particleSystems", new[] { confetti });
            GameObject promos = Obj("Promos", canvas, "CycleEnabler");
            Component cycle = promos.GetComponent(Find("CycleEnabler"));
            List<Button> buttons = (List<Button>)cycle.GetType().GetField("_listOfChildObjects").GetValue(cycle);
            // Each promo button plays its video.
            InterimScreen screen = interim.GetComponent<InterimScreen>();
            UnityEngine.Events.UnityAction[] videos = { screen.WatchVideoToDoubleCoin, screen.WatchVideoAdFree };
            string[] names = { "double_coins_video", "ad_free_video" };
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
            Obj("GameOver", canvas, "GameOver");
            Bars("FuelBar", canvas);
            Obj("CalculateXP", canvas, "CalculateXP");
        }

        static void Rewards()
        {
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject rewards = Obj("RewardInterface", canvas, "RewardInterface");
            Transform screen = Obj("rewardScreen", canvas).transform;
            Type box = Find("RewardBox");
            Array boxes = Array.CreateInstance(box, 3);
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes.SetValue(Obj("RewardBox" + (i + 1), screen, typeof(Image), typeof(Button), "RewardBox").GetComponent(box), i);
            }
            Set(rewards, "RewardInterface", "rewardScreen", screen.gameObject);
            Set(rewards, "RewardInterface", "rewardBoxes", boxes);
        }
    }
}
