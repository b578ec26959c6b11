// The host's menu scenes: the store and the settings (both additive), the profile panel on the home screen and the feedback panel on the end screen.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void AddMenuScenes(Dictionary<string, Action> scenes)
        {
            scenes["Store"] = Store;
            scenes["Settings"] = Settings;
            Action home = scenes["ChapterLevelSelect"];
            scenes["ChapterLevelSelect"] = () => { home(); ProfilePanel(); };
            if (scenes.TryGetValue("GameOver", out Action gameOver))
            {
                scenes["GameOver"] = () => { gameOver(); FeedbackPanel(); };
            }
        }

        // The store's tiles, one for each of Store's pack fields, each an IAPStorePackButton of its pack; and the category packs.
        static void Store()
        {
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject store = Obj("Store", canvas, "Store");
            Transform tiles = Obj("Packs", store.transform).transform;
            string[] fields = { "allinone", "unlimitedFuel", "noAds", "coinPack1", "coinPack2", "coinPack3", "coinPack4", "coinPack5", "unlimitedHealth" };
            Array packs = Enum.GetValues(Find("IAP_StorePacks"));
            for (int i = 0; i < fields.Length; i++)
            {
                GameObject tile = Obj(fields[i], tiles, typeof(Image), typeof(Button), "IAPStorePackButton");
                Set(tile, "IAPStorePackButton", "_packToPurchase", packs.GetValue(i));
                Set(store, "Store", fields[i], tile.GetComponent<RectTransform>());
            }
            Transform categories = Obj("Categories", store.transform).transform;
            foreach (object category in Enum.GetValues(Find("VehicleCategory")))
            {
                GameObject tile = Obj(category.ToString(), categories, typeof(Image), typeof(Button), "IAPCategoryPackButton");
                Set(tile, "IAPCategoryPackButton", "vehicleCategory", category);
            }
        }

        // The category packs in the order of VehicleCategory, as the inspector lists them.
        static object CategoryPacks()
        {
            Type pack = game.GetType("IAPCategoryPack");
            System.Collections.IList packs = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(pack));
            foreach (object category in Enum.GetValues(Find("VehicleCategory")))
            {
                object p = Activator.CreateInstance(pack, category);
                PlayerLoop.InitSerializedFields(p);
                pack.GetField("IAP").SetValue(p, category.ToString());
                pack.GetField("_productID").SetValue(p, "com.example.drivinggame." + category.ToString().ToLowerInvariant());
                packs.Add(p);
            }
            return packs;
        }

        static void Settings()
        {
            Transform canvas = Obj("Canvas", null, typeof(Canvas)).transform;
            GameObject settings = Obj("Settings", canvas, "Settings");
            foreach (string button in new[] { "audioButton", "musicButton" })
            {
                Set(settings, "Settings", button, Obj(button, settings.transform, typeof(Image), typeof(Button)).GetComponent<Button>());
            }
            Set(settings, "Settings", "musicSlider", MusicSlider(settings.transform, settings.GetComponent<Settings>().UpdateMusic));
            Set(settings, "Settings", "tiltSensitivitySlider", SensitivitySlider("tiltSensitivitySlider", settings.transform));
            Obj("ControlMusic", settings.transform, typeof(AudioSource), "ControlMusic");

            GameObject instructor = Obj("SelectInstructor", settings.transform, "SelectInstructor");
            GameObject[] ticks = new GameObject[4];
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i] = Obj("Tick" + (i + 1), instructor.transform);
                ticks[i].SetActive(false);
            }
            Set(instructor, "SelectInstructor", "Chosen_CharacterTick", ticks);
            GameObject tutorials = Obj("Tutorials", settings.transform, "Tutorials");
            GameObject[] pages = new GameObject[4];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = Obj("TutorialPage" + (i + 1), tutorials.transform);
                pages[i].SetActive(i == 0);
            }
            Set(tutorials, "Tutorials", "tutorialPages", pages);
            Obj("ABSToggle", settings.transform, typeof(Toggle), "ABSToggle");
            Obj("ABSDragSlider", settings.transform, typeof(Slider), "ABSDragSlider");
            // The developer buttons: cheat mode, coins, win and the reset.
            Obj("CheatButton", settings.transform, typeof(Button), "CheatButton");
            Obj("ClearAll", settings.transform, "ClearAll");
        }

        // The music slider runs over the music setting (0 to 6) and hands each change to its screen's UpdateMusic.
        static Slider MusicSlider(Transform parent, UnityEngine.Events.UnityAction updateMusic)
        {
            Slider music = Obj("musicSlider", parent, typeof(Slider)).GetComponent<Slider>();
            music.maxValue = 6f;
            music.wholeNumbers = true;
            music.onValueChanged.AddListener(value => updateMusic());
            return music;
        }

        // A tilt slider runs over the sensitivity steps.
        static Slider SensitivitySlider(string name, Transform parent)
        {
            Slider tilt = Obj(name, parent, typeof(Slider)).GetComponent<Slider>();
            tilt.maxValue = RALVENIXGameConstants.sensitivity.Length - 1;
            tilt.wholeNumbers = true;
            return tilt;
        }

        // The profile panel of the home screen: the name field, which keeps the name when its editing ends, and the stats.
        static void ProfilePanel()
        {
            GameObject panel = Obj("ProfileUI", SceneCanvas(), "ProfileUI");
            ProfileUI profile = panel.GetComponent<ProfileUI>();
            profile.usernameInput = Obj("usernameInput", panel.transform, typeof(InputField)).GetComponent<InputField>();
            profile.usernameInput.onEndEdit.AddListener(name => profile.EditNameEndEdit());
            foreach (string field in new[] { "usernamePlaceholder", "GameProgressPercentage", "DistanceDriven", "WinPercentage", "TimeSpend", "CarsOwned", "ChallangesCompleted",
                "SignalsBroken", "Crash", "RevivesUsed" })
            {
                Set(panel, "ProfileUI", field, Obj(field, panel.transform, typeof(Text)).GetComponent<Text>());
            }
            profile.GameProgress = Obj("GameProgress", panel.transform, typeof(Image)).GetComponent<Image>();
        }

        // GameOver's feedback panel is the feedback form, with its text field, the age and gender dropdowns showing their choice, and the submit button's label.
        static void FeedbackPanel()
        {
            Transform canvas = SceneCanvas();
            GameObject panel = Obj("FeedbackPanel", canvas, "FeedbackScript");
            Set(panel, "FeedbackScript", "feedbackText", Obj("FeedbackText", panel.transform, typeof(InputField)).GetComponent<InputField>());
            FeedbackScript form = panel.GetComponent<FeedbackScript>();
            foreach (GameObject dropdown in Fields(form, panel.transform, "age", "gender"))
            {
                dropdown.GetComponent<Dropdown>().captionText = Obj("Label", dropdown.transform, typeof(Text)).GetComponent<Text>();
            }
            Button submit = Obj("SubmitButton", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            submit.onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), panel.GetComponent(Find("FeedbackScript")), "feedback"));
            Set(panel, "FeedbackScript", "submitButton", submit);
            Fields(form, submit.transform, "SubmitButtonText");
            panel.SetActive(false);
            Set(canvas.Find("GameOver").gameObject, "GameOver", "FeedbackPanel", panel);
        }

        // The Canvas of the scene being built (a single load: the active scene).
        static Transform SceneCanvas()
        {
            return Array.Find(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "Canvas").transform;
        }
    }
}
