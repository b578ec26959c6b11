// The level's scenes: the HUD and Pause scenes, the level scenes ChapterN_Level_M (level 5 of each chapter is a two-car timed level),
// and free drive's spawn scenes FreeDrive_<mode>_S<n> with the StarSpawn and Tunnel scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The level number of each chapter played with two cars against the clock (TimeTrail).
        public const int TimeTrailLevel = 5;
        // The level number of each chapter whose second spot shows the car's reverse pointer once the first is done.
        public const int ReversePointerLevel = 3;

        static partial void AddLevelScenes(Dictionary<string, Action> scenes)
        {
            scenes["HUD"] = () => CameraButtons(Hud(), UnityEngine.Object.FindObjectOfType<CarCameras>());
            scenes["Pause"] = Pause;
            scenes["StarSpawn"] = StarSpawn;
            scenes["Loader"] = () => Obj("Loader", null);
            scenes["Tunnel"] = () => Obj("TunnelTrigger", null, typeof(BoxCollider), "TunnelCameraPosChanger").GetComponent<BoxCollider>().isTrigger = true;
        }

        // Free drive's star coins: the spawner's trigger travels with the car and takes the "Star" points it meets;
        // a star falls until it stands on the ground, then shows its coin.
        static void StarSpawn()
        {
            GameObject spawner = Obj("StarSpawner", Obj("StarRig", null).transform, typeof(BoxCollider), "StarSpawner");
            spawner.GetComponent<BoxCollider>().isTrigger = true;
            GameObject star = PlayerLoop.Asset(new GameObject("Star", Find("StarObj")));
            GameObject coin = Obj("StarCoin", star.transform, typeof(BoxCollider), "StarPickup");
            coin.GetComponent<BoxCollider>().isTrigger = true;
            Set(star, "StarObj", "myStar", coin);
            Set(spawner, "StarSpawner", "starToSpawn", star);
            for (int i = 1; i <= 3; i++)
            {
                GameObject point = Obj("StarPoint" + i, null);
                point.tag = "Star";
                point.transform.position = new Vector3(10f * i, 0.5f, 20f);
            }
        }

        static void Pause()
        {
            Transform canvas = Obj("PauseCanvas", null, typeof(Canvas)).transform;
            GameObject pause = Obj("Pause", canvas, "Pause");
            GameObject panel = Obj("PausePanel", pause.transform);
            Set(pause, "Pause", "pausePanel", panel);
            // The music and tilt sliders as the Settings scene has them.
            Pause p = pause.GetComponent<Pause>();
            p.musicSlider = MusicSlider(panel.transform, p.UpdateMusic);
            p.sensitivitySlider = SensitivitySlider("sensitivitySlider", panel.transform);
            p.sensitivitySliderFreeDrive = SensitivitySlider("sensitivitySliderFreeDrive", panel.transform);
            // The hand buttons, each with its side's controls pictured on it.
            GameObject[] hands = Fields(p, panel.transform, "LHC", "RHC");
            p.LHC.onClick.AddListener(() => p.SelectLHC());
            p.RHC.onClick.AddListener(() => p.SelectRHC());
            Fields(p, hands[0].transform, "leftHandControlImage");
            Fields(p, hands[1].transform, "rightHandControlImage");
            GameObject quit = Obj("ReallyWantToQuitPanel", pause.transform);
            GameObject restart = Obj("ReallyWantToRestartPanel", pause.transform);
            Set(pause, "Pause", "reallyWantToQuitPanel", quit);
            Set(pause, "Pause", "reallyWantToRestartPanel", restart);
            quit.SetActive(false);
            restart.SetActive(false);
        }

        // The HUD: the driving panel (speed, timer, hearts, steering wheels, brake), the instructor's notification, the revive offer.
        static UIManager Hud()
        {
            Transform canvas = Obj("HUDCanvas", null, typeof(Canvas)).transform;
            UIManager ui = Obj("UIManager", canvas, "UIManager").GetComponent<UIManager>();
            Transform panel = Obj("OnScreenUI", canvas).transform;
            ui.onScreenUIPanel = panel.gameObject;
            ui.speedText = Obj("Speed", panel, typeof(Text)).GetComponent<Text>();
            ui.timer = Obj("Timer", panel, typeof(Text)).GetComponent<Text>();
            ui.multiCarText = Obj("MultiCar", panel, typeof(Text)).GetComponent<Text>();
            ui.carTypetext = Obj("CarType", panel, typeof(Text)).GetComponent<Text>();
            Fields(ui, panel, "distanceText");
            Transform hearts = Obj("Hearts", panel).transform;
            ui.hearts = Enumerable.Range(1, 4).Select(i => Obj("Heart" + i, hearts, typeof(Image))).ToArray();
            ui.leftSteering = Obj("LeftSteering", panel, "Steering");
            ui.rightSteering = Obj("RightSteering", panel, "Steering");
            ui.leftButtons = Obj("LeftButtons", panel);
            ui.rightButtons = Obj("RightButtons", panel);
            ui.brakeButton = Obj("BrakeButton", panel, typeof(Button)).GetComponent<Button>();
            ui.RearCamButton = Obj("RearCamButton", panel, typeof(Button), typeof(Animator), "CamAutoStop").GetComponent<Button>();
            ui.revivePanel = Obj("RevivePanel", canvas);
            ui.revivePanel.SetActive(false);
            ui.notificationPanel = Obj("NotificationPanel", canvas);
            ui.notificationText = Obj("NotificationText", ui.notificationPanel.transform, typeof(Text)).GetComponent<Text>();
            ui.instructorFace = Obj("InstructorFace", ui.notificationPanel.transform, typeof(Image)).GetComponent<Image>();
            ui.notificationPanel.SetActive(false);
            ui.goodText = Obj("GoodText", canvas);
            ui.goodText.SetActive(false);
            // The road rules' reward or fine with its reason, and the blinkers' reminder.
            Fields(ui, Fields(ui, canvas, "rewardPenaltyPanel", "blinkersNotification")[0].transform, "rewardPenaltyCoinsText", "rewardPenaltyReasonText");
            // Free drive's coin popup and ad break.
            GameObject coin = Obj("FreeDriveCoin", canvas, typeof(Animator), "FreeDriveCoin");
            Set(coin, "FreeDriveCoin", "myAnimator", coin.GetComponent<Animator>());
            Set(coin, "FreeDriveCoin", "myText", Obj("CoinText", canvas, typeof(Text)).GetComponent<Text>());
            GameObject adBreak = Obj("FreeDriveAdBreak", canvas, "FreeDriveAdBreak");
            Fields(adBreak.GetComponent<FreeDriveAdBreak>(), adBreak.transform, "adBreakPanel", "gameStartPanel");
            return ui;
        }

        static readonly System.Text.RegularExpressions.Regex levelScene = new System.Text.RegularExpressions.Regex(@"^Chapter[1-8]_Level_(\d+)$");

        // A city: a wall. Free drive: its start and the gates between the cities. A level: its camera, the Game Manager, the passengers, the car's spawn point, the arrow, the parking spots and the HUD.
        // The special scenes hold nothing the level's code needs.
        static partial void BuildWorld(string name)
        {
            if (name.StartsWith("City"))
            {
                // Something in the streets to crash into (WorldScenes.cs), and the streets' traffic (TrafficScenes.cs).
                Wall();
                BuildTraffic(name);
                return;
            }
            if (name.StartsWith("FreeDrive_"))
            {
                FreeDrive();
                CityGates(name);
                return;
            }
            System.Text.RegularExpressions.Match m = levelScene.Match(name);
            if (!m.Success)
            {
                return;
            }
            int level = int.Parse(m.Groups[1].Value);
            bool timeTrail = level == TimeTrailLevel;

            GameObject gameManager = Obj("Game Manager", null, typeof(AudioSource), "GameManager");
            GameManager gm = gameManager.GetComponent<GameManager>();
            gm.thisLevelNumber = level;
            // A chapter's last level has no next one.
            gm.nextLevelNumber = level < RALVENIXGameConstants.NUM_LEVELS_PER_CHAPTERS ? level + 1 : 0;
            gm.arrow = Obj("Arrow", null).transform;
            // The camera that draws the arrow over the view, which the Game Manager puts in the scene.
            gm.ArrowCam = PlayerLoop.Asset(new GameObject("ArrowCam", typeof(Camera)));

            GameObject spawn = Obj("SpawnPoint", Obj("AllCarsContainer", null, "AllCarsContainer").transform);
            Set(spawn.transform.parent.gameObject, "AllCarsContainer", "allCars", new[] { spawn });

            // Passengers get in at the first spot and out at the last one, which ends a won level.
            gm.allParkings = new[] { Spot("Parking1", new Vector3(0f, 0f, 40f), timeTrail ? ParkingType.NONE : ParkingType.ENTER),
                Spot("Parking2", new Vector3(30f, 0f, 60f), timeTrail ? ParkingType.NONE : ParkingType.EXIT) };
            gm.allParkings[1].showReversePointer = level == ReversePointerLevel;

            CharacterManager characters = Obj("CharacterManager", null, "CharacterManager").GetComponent<CharacterManager>();
            characters.isCharacterVisibleatStart = false;
            characters.charLimit = 1;
            characters.InGameCharacter = Passengers();

            if (timeTrail)
            {
                gm.multiParkingLevel = true;
                gm.isTimetrial = true;
                gm.maxTimeInSeconds = 60;
                TimeTrail tt = Obj("TimeTrail", null, "TimeTrail").GetComponent<TimeTrail>();
                tt.cars = new[] { RALVENIXGameConstants.defaultBus, "Bus_02" }.Select((car, i) =>
                {
                    GameObject go = (GameObject)UnityEngine.Object.Instantiate(Prefabs.Get(car), new Vector3(4f * i, 0f, 0f), Quaternion.identity);
                    go.name = car;
                    return go;
                }).ToArray();
                gm.tt = tt;
            }

            // The road-rule triggers on the way (RoadRuleScenes.cs).
            BuildRoadRules(name);

            GameObject camera = ChaseCamera();
            // Each spot points at the HUD's rear-view button, which blinks once the car is in.
            UIManager hud = CameraButtons(Hud(), camera.GetComponent<CarCameras>());
            GameObject rearCam = hud.RearCamButton.gameObject;
            foreach (MainParker spot in gm.allParkings)
            {
                spot.cameraBtn = rearCam;
            }
            // The compass before the camera hides itself at the start; the HUD's compass button shows it again.
            GameObject compass = Obj("Compass", camera.transform, "Compass");
            Fields(compass.GetComponent<Compass>(), compass.transform, "distance");
            Obj("CompassButton", hud.onScreenUIPanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => compass.SetActive(true));
            Navigation(camera, hud);
        }

        // The HUD's rear-view button turns the reverse view on and off, and its view button steps through the camera views.
        static UIManager CameraButtons(UIManager hud, CarCameras cameras)
        {
            hud.RearCamButton.onClick.AddListener(cameras.NormalCam);
            Obj("ViewButton", hud.onScreenUIPanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(cameras.BackCam);
            return hud;
        }

        static partial void BuildTraffic(string name);

        static partial void BuildRoadRules(string scene);

        // A free-drive start: the ground, the Game Manager and the car's spawn point; the Game Manager adds the HUD, stars and tunnel.
        static void FreeDrive()
        {
            Obj("Ground", null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(1000f, 1f, 1000f);
            GameObject.Find("Ground").transform.position = new Vector3(0f, -0.5f, 0f);
            Set(Obj("Game Manager", null, typeof(AudioSource), "GameManager"), "GameManager", "ArrowCam", PlayerLoop.Asset(new GameObject("ArrowCam", typeof(Camera))));
            GameObject spawn = Obj("SpawnPoint", Obj("AllCarsContainer", null, "AllCarsContainer").transform);
            Set(spawn.transform.parent.gameObject, "AllCarsContainer", "allCars", new[] { spawn });
            ChaseCamera();
        }

        // A parking spot: four corner triggers that the car's body must all be inside, and where its passengers get in or out.
        static MainParker Spot(string name, Vector3 position, ParkingType type)
        {
            GameObject spot = Obj(name, null, "MainParker", "PSCharacterAnimationSettings");
            spot.transform.position = position;
            MainParker parker = spot.GetComponent<MainParker>();
            parker.notificationText = "Well parked!";
            Obj("CheckPoint", spot.transform);
            for (int i = 1; i <= 4; i++)
            {
                Obj(name + "_Check" + i, spot.transform, typeof(BoxCollider), "ParkCheck").GetComponent<BoxCollider>().isTrigger = true;
            }
            PSCharacterAnimationSettings settings = spot.GetComponent<PSCharacterAnimationSettings>();
            settings.parkType = type;
            settings.Entry_Exit_side = VehicleSide.RIGHT;
            settings.EntryExitPos = Obj(name + "_Wait", spot.transform).transform;
            return parker;
        }

        // The passenger prefab: one passenger whose animator walks in on GetIn and out on GetOut, its state behaviours reporting back.
        static GameObject Passengers()
        {
            GameObject root = PlayerLoop.Asset(new GameObject("InGameCharacter"));
            GameObject group = Obj("Passengers", root.transform, "InGameCharacterSettings");
            GameObject passenger = Obj("Passenger1", group.transform, typeof(Animator), "CharacterToggleMesh");
            Obj("Mesh", passenger.transform, typeof(SkinnedMeshRenderer));
            RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "InGameCharacter" };
            controller.states.Add(new AnimatorState { name = "GettingIn", whenTrue = "GetIn", length = 1f, next = "Seated", behaviours = { ScriptableObject.CreateInstance<CharacterGettingIn>() } });
            controller.states.Add(new AnimatorState { name = "Seated", behaviours = { ScriptableObject.CreateInstance<CharacterInGameSmb>() } });
            controller.states.Add(new AnimatorState { name = "GettingOut", whenTrue = "GetOut", length = 1f, next = "Standing", behaviours = { ScriptableObject.CreateInstance<CharacterGettingOut>() } });
            controller.states.Add(new AnimatorState { name = "Standing", behaviours = { ScriptableObject.CreateInstance<CharacterInGameSmb>() } });
            passenger.GetComponent<Animator>().runtimeAnimatorController = controller;
            InGameCharacterSettings settings = group.GetComponent<InGameCharacterSettings>();
            settings.isCharGroup = true;
            settings.Characters.Add(passenger.GetComponent<Animator>());
            return root;
        }
    }
}
