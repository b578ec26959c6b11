// The host's scene table: for each scene name the code loads, its root objects, their components and the few values a job needs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static readonly Assembly game = Assembly.Load("Game");

        static readonly Dictionary<string, Action> table = Table();

        static Dictionary<string, Action> Table()
        {
            Dictionary<string, Action> scenes = new Dictionary<string, Action>
            {
                { "Intro", Intro },
                { "ChapterLevelSelect", ChapterLevelSelect },
                { "Loading", () => Obj("Loading", null) },
            };
            AddLevelScenes(scenes);
            AddResultScenes(scenes);
            AddGarageScenes(scenes);
            AddMenuScenes(scenes);
            return scenes;
        }

        // The scenes of each part of the game, in the files beside this one.
        static partial void AddLevelScenes(Dictionary<string, Action> scenes);
        static partial void AddResultScenes(Dictionary<string, Action> scenes);
        static partial void AddGarageScenes(Dictionary<string, Action> scenes);
        static partial void AddMenuScenes(Dictionary<string, Action> scenes);

        // City, level, special and free-drive scenes: one rule for every name of their pattern.
        static readonly System.Text.RegularExpressions.Regex world = new System.Text.RegularExpressions.Regex(
            @"^(City[12]_(Day|Night)|(SubwayScene|JailScene)_(Day|Night)|Chapter[1-8]_Level_([1-9]|1[0-9]|20)|FreeDrive_(Day|Night)_S[1-4]|ITS_FreeDrive)$");

        public static IEnumerable<string> Names
        {
            get { return table.Keys; }
        }

        public static Action Get(string name)
        {
            if (table.TryGetValue(name, out Action build))
            {
                return build;
            }
            return world.IsMatch(name) ? () => World(name) : (Action)null;
        }

        // A city, level, special or free-drive scene (see LevelScenes.cs).
        static void World(string name)
        {
            Obj(name, null);
            BuildWorld(name);
        }

        static partial void BuildWorld(string name);

        // A component type by name: the game's own, or a stand-in's.
        public static Type Find(string name)
        {
            return game.GetType(name) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        }

        // An object with these components: engine types, or the game's by name (one not in the build yet is left out).
        public static GameObject Obj(string name, Transform parent, params object[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                if (parent.GetComponentInParent<Canvas>() != null)
                {
                    go.AddComponent<RectTransform>();
                }
            }
            foreach (object c in components)
            {
                Type type = c as Type ?? Find((string)c);
                if (type != null)
                {
                    go.AddComponent(type);
                }
            }
            return go;
        }

        // An inspector value the scene would hold.
        public static void Set(GameObject go, string component, string field, object value)
        {
            Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == component);
            if (c != null)
            {
                c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
            }
        }

        // The objects a screen's inspector fields point at, each named after its field and built under parent: a hidden panel for a
        // GameObject field, a labelled button for a Button, otherwise the field's component. Returns them in the order asked.
        public static GameObject[] Fields(Component owner, Transform parent, params string[] fields)
        {
            GameObject[] made = new GameObject[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo f = owner.GetType().GetField(fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                GameObject go = made[i] = Obj(fields[i], parent);
                object value = go;
                if (f.FieldType == typeof(GameObject))
                {
                    go.SetActive(false);
                }
                else if (f.FieldType == typeof(Transform))
                {
                    value = go.transform;
                }
                else
                {
                    value = go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType);
                    if (f.FieldType == typeof(Button))
                    {
                        Obj("Text", go.transform, typeof(Text));
                    }
                }
                f.SetValue(owner, value);
            }
            return made;
        }

        static Sprite[] Sprites(string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
        }

        // Every scene of the game has its camera.
        static void Camera()
        {
            GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
            camera.tag = "MainCamera";
        }

        static void Intro()
        {
            Camera();
            foreach (string name in new[] { "Intro", "GameConstants", "DateMaster", "Profile", "PermissionPopups", "RALVENIXAdHelper", "G2WIAPHelper", "CarDynamicData",
                "LoadDynamicData", "LoadAllLevelsData", "RALVENIXDynamic", "DynamicAlsoPlay", "RALVENIXYoYocaching", "RALVENIXBackButtonHelper", "LevelPackManager",
                "DeviceSize", "ScreenResManager", "LevelDataManager", "RewardSystem", "AudioManager", "G2WPNSAndroid" })
            {
                Obj(name, null, name);
            }
            Set(GameObject.Find("G2WIAPHelper"), "G2WIAPHelper", "Store_IAPPacks", StorePacks());
            Set(GameObject.Find("G2WIAPHelper"), "G2WIAPHelper", "Category_IAPPacks", CategoryPacks());
            // The shipped Intro loads the online car table.
            Set(GameObject.Find("CarDynamicData"), "CarDynamicData", "isOnline", true);
            GameObject popup = Obj("NoInternetPopup", null, "PopupScript");
            GameObject panel = Obj("noInternetPopup", popup.transform);
            Set(popup, "PopupScript", "noInternetPopup", panel);
            Set(popup, "PopupScript", "messageText", Obj("Message", panel.transform, typeof(Text)).GetComponent<Text>());
            panel.SetActive(false);
            // The consent popup with its accept button, and the exit panel with No and Yes.
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            Intro intro = GameObject.Find("Intro").GetComponent<Intro>();
            Transform consent = Fields(GameObject.Find("PermissionPopups").GetComponent<PermissionPopups>(), canvas, "RALVENIXConsentPopUp")[0].transform;
            Obj("AcceptButton", consent, typeof(Button)).GetComponent<Button>().onClick.AddListener(intro.AcceptRALVENIXPrivayPolicy);
            Transform exit = Fields(intro, canvas, "exitGamePanel")[0].transform;
            Obj("NoButton", exit, typeof(Button)).GetComponent<Button>().onClick.AddListener(intro.ExitGameNo);
            Obj("YesButton", exit, typeof(Button)).GetComponent<Button>().onClick.AddListener(intro.ExitGameYes);
        }

        // The store's packs in the order of IAP_StorePacks, as the inspector lists them.
        static object StorePacks()
        {
            Type pack = game.GetType("IAPPack");
            System.Collections.IList packs = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(pack));
            int[] coins = { 0, 0, 0, 1000, 2500, 6000, 15000, 40000, 0 };
            string[] names = { "all_in_one", "unlimited_fuel", "no_ads", "coin_pack_1", "coin_pack_2", "coin_pack_3", "coin_pack_4", "coin_pack_5", "unlimited_health" };
            // What a paid pack gives, through its OnPurchase listener: all cars and no ads, unlimited fuel, no ads, a coin pack its coins, invincibility.
            G2WIAPHelper helper = GameObject.Find("G2WIAPHelper").GetComponent<G2WIAPHelper>();
            CarDynamicData cars = GameObject.Find("CarDynamicData").GetComponent<CarDynamicData>();
            RALVENIXAdHelper ads = GameObject.Find("RALVENIXAdHelper").GetComponent<RALVENIXAdHelper>();
            UnityEngine.Events.UnityAction<int>[] onPurchase = { n => { cars.UnlockAllCars(); ads.RemoveAds(); }, n => cars.SetUnlimitedFuel(), n => ads.RemoveAds(),
                helper.GiveCoins, helper.GiveCoins, helper.GiveCoins, helper.GiveCoins, helper.GiveCoins, n => cars.SetInvincibility() };
            for (int i = 0; i < names.Length; i++)
            {
                object p = Activator.CreateInstance(pack);
                PlayerLoop.InitSerializedFields(p);
                pack.GetField("IAP").SetValue(p, names[i]);
                pack.GetField("displayName").SetValue(p, names[i]);
                pack.GetField("_productID").SetValue(p, "com.example.drivinggame." + names[i]);
                pack.GetField("_isConsumable").SetValue(p, coins[i] > 0);
                pack.GetField("_coinValue", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p, coins[i]);
                ((IAPPack)p).OnPurchase.AddListener(onPurchase[i]);
                packs.Add(p);
            }
            return packs;
        }

        static void ChapterLevelSelect()
        {
            Camera();
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject chapterSelect = Obj("ChapterSelect", canvas, "ChapterSelect");
            Set(chapterSelect, "ChapterSelect", "medalSprites", Sprites("Medal", 3));
            // The chapter's vehicle picture, the garage button and the update popup with its two buttons.
            ChapterSelect home = chapterSelect.GetComponent<ChapterSelect>();
            Transform update = Fields(home, canvas, "backgroundImage", "garageBtn", "updateGamePopup")[2].transform;
            Obj("UpdateNowButton", update, typeof(Button)).GetComponent<Button>().onClick.AddListener(home.UpdateNow);
            Obj("UpdateLaterButton", update, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => home.UpdateLater());
            // The free coins' popup with the amount it shows.
            Fields(home, Fields(home, canvas, "freeCoinsReceivedPopup")[0].transform, "freeCoinsAmount");
            // The level select's own no-internet popup for a level past the grace plays, closed by its OK button.
            GameObject levelSelect = Obj("LevelSelect", canvas, "LevelSelect");
            GameObject gracePlayPopup = Obj("GracePlayPopUp", canvas);
            Obj("GracePlayMessage", gracePlayPopup.transform, typeof(Text)).GetComponent<Text>().text = RALVENIXGameConstants.NoInternetText;
            Obj("GracePlayOkButton", gracePlayPopup.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => gracePlayPopup.SetActive(false));
            Set(levelSelect, "LevelSelect", "noInternetPopup", gracePlayPopup);
            gracePlayPopup.SetActive(false);
            Obj("BGChapterSelect", canvas, "BGChapterSelect");
            // The chapter tabs: one toggle a page, kept in view by ContentScroll2; a page change selects the chapter.
            GameObject pagination = Obj("Pagination", canvas, "PaginationManager");
            Transform tabs = Obj("Tabs", pagination.transform, "ContentScroll2").transform;
            for (int i = 0; i <= RALVENIXGameConstants.NUM_CHAPTERS; i++)
            {
                Obj("Tab" + (i + 1), tabs, typeof(Toggle));
            }
            Component pager = pagination.GetComponent(Find("PaginationManager"));
            object onPageChanged = pager.GetType().GetField("onPageChanged").GetValue(pager);
            onPageChanged.GetType().GetMethod("AddListener").Invoke(onPageChanged, new object[] { Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<int>), chapterSelect.GetComponent(Find("ChapterSelect")), "SelectChapter") });
            // The chapter pages: ContentAdder puts one a chapter ahead of the free-drive page, so a page's place is its mode.
            GameObject page = PlayerLoop.Asset(new GameObject("ChapterPage"));
            Obj("ChapterName", page.transform, typeof(Text));
            Obj("ChapterLockedTrigger", page.transform, typeof(Button), "ChapterLockedTrigger");
            GameObject chapters = Obj("Chapters", canvas, "ContentAdder");
            Set(chapters, "ContentAdder", "content", page);
            Set(chapters, "ContentAdder", "setText", true);
            GameObject freeDrivePage = Obj("FreeDrivePage", chapters.transform);
            FreeDriveLevel freeDrive = Obj("FreeDriveLevel", freeDrivePage.transform, "FreeDriveLevel").GetComponent<FreeDriveLevel>();
            freeDrive.freeDriveChapterSprites = Sprites("FreeDrive", 3);
            // Locked, its price, video count and buttons (buy coins, unlock, watch a video); unlocked, Drive Now.
            GameObject[] states = Fields(freeDrive, freeDrive.transform, "freeDriveChapterImage", "lockedFreeDrive", "unlockedFreeDrive");
            GameObject[] locked = Fields(freeDrive, states[1].transform, "unlockCoins", "unlockVideoCount", "buyCoinsBtn", "unlockChapterBtn");
            locked[2].AddComponent<Button>().onClick.AddListener(freeDrive.BuyCoins);
            locked[3].AddComponent<Button>().onClick.AddListener(freeDrive.UnlockChapter);
            Obj("WatchVideoButton", states[1].transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(freeDrive.WatchVideoForFDUnlock);
            Obj("DriveNowButton", states[2].transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(freeDrive.DriveNow);
            Set(Obj("FreeDriveLockedTrigger", freeDrivePage.transform, typeof(Button), "ChapterLockedTrigger"), "ChapterLockedTrigger", "isFreeDrive", true);
            Transform levels = Obj("Levels", canvas).transform;
            for (int i = 1; i <= 20; i++)
            {
                GameObject level = Obj("Level" + i, levels, typeof(Button), "LevelStatus");
                Obj("LockIcon", level.transform);
                Obj("LevelNum", level.transform, typeof(Text));
                Obj("RewardBadge", level.transform, typeof(Image));
                Obj("Tick", level.transform);
            }
            // The chapter popup: its message, the congrats popup's OK, which closes it, the free-drive picture and the TryNow and Later buttons.
            GameObject unlockPopup = Obj("ChapterUnlockPopup", canvas, "ChapterUnlockPopup");
            ChapterUnlockPopup chapterPopup = unlockPopup.GetComponent<ChapterUnlockPopup>();
            GameObject popUp = Obj("PopUp", unlockPopup.transform);
            GameObject[] popUpParts = Fields(chapterPopup, popUp.transform, "Message", "okButton", "openWorldImage", "TryNowButton", "LaterButton");
            chapterPopup.okButton.onClick.AddListener(() => popUp.SetActive(false));
            popUpParts[2].AddComponent<Image>();
            popUp.SetActive(false);
            // The free-drive video button stands beside PopUp: the popup labels it before it shows PopUp.
            Fields(chapterPopup, unlockPopup.transform, "WatchVideoAdButton");
        }
    }
}
