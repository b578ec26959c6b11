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
                Set(store, "Store", fields[i], StorePackTile(fields[i], tiles, packs.GetValue(i)).GetComponent<RectTransform>());
            }
            Transform categories = Obj("Categories", store.transform).transform;
            foreach (object category in Enum.GetValues(Find("VehicleCategory")))
            {
                GameObject tile = Obj(category.ToString(), categories, typeof(Image), typeof(Button), "IAPCategoryPackButton");
                Set(tile, "IAPCategoryPackButton", "vehicleCategory", category);
                Fields(tile.GetComponent<IAPCategoryPackButton>(), tile.transform, "_IAPValue", "_buttonText", "_descriptionText");
                tile.GetComponent<IAPCategoryPackButton>().DescriptionFormat = "{0} {1} VEHICLES";
            }
        }

        // A tile that buys its pack, with its price, button label and description; a coin pack's description tells its coins.
        static GameObject StorePackTile(string name, Transform parent, object pack)
        {
            GameObject tile = Obj(name, parent, typeof(Image), typeof(Button), "IAPStorePackButton");
            Set(tile, "IAPStorePackButton", "_packToPurchase", pack);
            Fields(tile.GetComponent<IAPStorePackButton>(), tile.transform, "_IAPValue", "_buttonText", "_descriptionText");
            tile.GetComponent<IAPStorePackButton>().DescriptionFormat = pack.ToString().StartsWith("COINPACK") ? "{0} COINS" : string.Empty;
            return tile;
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
            Settings screen = settings.GetComponent<Settings>();
            // Its panels: the home panel shows first and opens the controls and the tutorials; the volume slider sets the volume.
            GameObject[] panels = Fields(screen, settings.transform, "settingsHome", "controlsPanel", "tutorialsPanel", "selectInstructorPanel");
            panels[0].SetActive(true);
            Transform home = panels[0].transform, controls = panels[1].transform;
            Fields(screen, home, "ControlPanelButton", "TutorialPanelButton", "volumeController", "restoreButton", "icloudText");
            screen.ControlPanelButton.onClick.AddListener(screen.ShowControlsPanel);
            screen.TutorialPanelButton.onClick.AddListener(screen.ShowTutorials);
            screen.volumeController.value = 1f;
            screen.volumeController.onValueChanged.AddListener(value => screen.ChangeAudioVolume());
            // The controls: the three control buttons and their pictures, the flip toggle, the gearbox marks and the hand panels.
            Fields(screen, controls, "Steering", "Touch", "Tilt", "buttonControlsImage", "steeringCongrolImage", "tiltCongrolImage", "flipControlsToggle", "Manual_on", "Manual_off",
                "leftHandPanel", "rightHandPanel", "tiltPanel");
            screen.flipControlsToggle.isOn = true;
            screen.flipControlsToggle.onValueChanged.AddListener(screen.FlipControls);
            foreach (string button in new[] { "audioButton", "musicButton" })
            {
                Set(settings, "Settings", button, Obj(button, home, typeof(Image), typeof(Button)).GetComponent<Button>());
            }
            Set(settings, "Settings", "musicSlider", MusicSlider(home, settings.GetComponent<Settings>().UpdateMusic));
            screen.tiltSensitivitySlider = SensitivitySlider("tiltSensitivitySlider", controls);
            screen.tiltSensitivitySlider.onValueChanged.AddListener(value => screen.ChangeSensitivity());
            Obj("ControlMusic", settings.transform, typeof(AudioSource), "ControlMusic");

            // The instructor panel's Continue closes it.
            GameObject instructor = Obj("SelectInstructor", panels[3].transform, "SelectInstructor");
            GameObject[] ticks = new GameObject[4];
            for (int i = 0; i < ticks.Length; i++)
            {
                ticks[i] = Obj("Tick" + (i + 1), instructor.transform);
                ticks[i].SetActive(false);
            }
            Set(instructor, "SelectInstructor", "Chosen_CharacterTick", ticks);
            Button next = Fields(instructor.GetComponent<SelectInstructor>(), instructor.transform, "ContinueCharacterSelection")[0].GetComponent<Button>();
            instructor.GetComponent<SelectInstructor>().ContinueBtnText = next.GetComponentInChildren<Text>(true);
            next.onClick.AddListener(() => screen.ShowInstructorSelect(false));
            // The tutorial pages, stepped by Prev (off on the first page) and Next.
            GameObject tutorials = Obj("Tutorials", panels[2].transform, "Tutorials");
            GameObject[] pages = new GameObject[4];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = Obj("TutorialPage" + (i + 1), tutorials.transform);
                pages[i].SetActive(i == 0);
            }
            Set(tutorials, "Tutorials", "tutorialPages", pages);
            Tutorials steps = tutorials.GetComponent<Tutorials>();
            Fields(steps, tutorials.transform, "prevButton", "nextButton");
            steps.prevButton.interactable = false;
            steps.prevButton.onClick.AddListener(steps.ShowPrevTutorial);
            steps.nextButton.onClick.AddListener(steps.ShowNextTutorial);
            Obj("ABSToggle", controls, typeof(Toggle), "ABSToggle");
            // The ABS slider runs opposite to the dragfactor: further right is more ABS.
            GameObject drag = Obj("ABSDragSlider", controls, typeof(Slider), "ABSDragSlider");
            drag.GetComponent<ABSDragSlider>().Inverse = true;
            Fields(drag.GetComponent<ABSDragSlider>(), drag.transform, "DragValue");
            // The developer buttons: cheat mode, coins and win, switched off as a release build has it, and the reset.
            Obj("CheatButton", home, typeof(Button), "CheatButton").SetActive(false);
            GameObject clearAll = Obj("ClearAll", home, "ClearAll");
            Fields(clearAll.GetComponent<ClearAll>(), clearAll.transform, "ClearButton");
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
            Fields(profile, panel.transform, "usernameInput", "usernamePlaceholder", "GameProgressPercentage", "DistanceDriven", "WinPercentage", "TimeSpend", "CarsOwned",
                "ChallangesCompleted", "SignalsBroken", "Crash", "RevivesUsed", "GameProgress");
            profile.usernameInput.onEndEdit.AddListener(name => profile.EditNameEndEdit());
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
