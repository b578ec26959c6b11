/*
 * Runs the game against a started game server whose answers are files on disk, editing the init
 * config and the car table for each test. xUnit builds a new instance for every test, so the field
 * initializers read both files fresh, and Dispose writes them back and resets the statics filled
 * from the server's answers. Tests change the files before the run starts. Home and Garage then
 * bring the run to the screen being checked. The offline test works the same screens with no
 * server and shows that the bundled data stays in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 21, 22, 23 and 24: home extras, remote config and online tables, downloadable cars, push and achievements.
    public class OnlineTests : IDisposable
    {
        /// <summary>
        /// The init config sits under the host's directory in the server root; SetConfig edits its
        /// result.extras object.
        /// </summary>
        static readonly string config = Path.Combine(Server.GameServer.Root, "s01.gameserver.example", "games", "init");
        /// <summary>
        /// Read at construction, before the test writes anything, so it holds the untouched
        /// contents; originalCars does the same for the car table.
        /// </summary>
        readonly string original = File.ReadAllText(config);
        static readonly string cars = Path.Combine(Server.GameServer.Root, "s01.gameserver.example", "content", "cars", "car_data_android_1_2.json");
        readonly string originalCars = File.ReadAllText(cars);

        // The server's values stay in the game's statics: each test puts back the defaults it may have changed.
        public void Dispose()
        {
            File.WriteAllText(config, original);
            File.WriteAllText(cars, originalCars);
            RALVENIXGameConstants.LatestAppVersion = 0f;
            RALVENIXGameConstants.AssetBundleDownloadCarCount = 3;
            // A fresh array sized by NUM_CHAPTERS, all zeros, drops any chapter versions a
            // download stored.
            RALVENIXGameConstants.DynamicVersionChapters = new float[RALVENIXGameConstants.NUM_CHAPTERS];
            RALVENIXGameConstants.isAssetBundleCars = false;
            RALVENIXGameConstants.isCarsDynamicDataLoaded = false;
            RALVENIXGameConstants.isPNSURLOpened = false;
        }

        // A value changed in the stand-in's config file.
        void SetConfig(string key, JsonNode value)
        {
            // Every call starts from the original text and not from the file, so only the last key
            // set survives. A config without result.extras makes the indexer throw a
            // NullReferenceException.
            JsonNode root = JsonNode.Parse(original);
            root["result"]["extras"][key] = value;
            File.WriteAllText(config, root.ToJsonString());
        }

        static GameRun Home(bool online = true)
        {
            // Offline passes null, so nothing is served and the bundled data stays.
            GameRun game = new GameRun(online ? Server.GameServer.Start() : null);
            game.Home();
            return game;
        }

        static GameRun Garage(GameRun game)
        {
            // Opens the garage from level select and waits three seconds, long enough here for the
            // bundle car to download, as the garage test then checks.
            return game.Run("call LevelSelect.OpenGarageForRequiredCarLevel", "frames 2", "wait 3");
        }

        [Fact]
        public void HomeShowsTheUpdatePopupOpensPromoLinksPaysVideoCoinsAndShowsAchievements()
        {
            // A latest version of 1.1, above the app's own, makes home show the update popup.
            SetConfig("latest_version", 1.1);
            using (GameRun game = Home())
            {
                Assert.True(game.Active("updateGamePopup"));
                // UpdateLater with true closes the popup. The promo click and the achievements
                // screen are checked only through the host's printed output.
                game.Run("call ChapterSelect.UpdateLater true", "call ChapterSelect.promoClick1", "call ChapterSelect.OpenAchievements", "frames 2");
                Assert.False(game.Active("updateGamePopup"));
                Assert.True(game.Printed("OpenURL: https://play.example/store/apps/details?id=com.example.othergame"));
                Assert.True(game.Printed("PlayGameServices: showAchievements"));

                int balance = ScoreManager.CoinBalance;
                game.Run("call ChapterSelect.WatchVideoFreeCoins", "frames 5");
                // The coins paid must be one of the configured video rewards, e.g. 100 when the
                // list holds 50 and 100.
                Assert.Contains(ScoreManager.CoinBalance - balance, RALVENIXGameConstants.RewardVideo_Coins);
                Assert.True(game.Active("freeCoinsAmount"));
                // The back key closes the reward popup.
                game.Run("key Escape");
                Assert.False(game.Active("freeCoinsAmount"));
            }
        }

        [Fact]
        public void NewerLevelAndCarTablesReplaceTheStoredOnesAndPromoImagesAreCached()
        {
            using (GameRun game = Home())
            {
                // The server's chapter table replaces the bundled one: the level 1 gold time reads
                // 40 here and 45 offline.
                Assert.Equal(40, PlayerPrefsX.GetIntArray("Chapter1Gold")[0]);
                Assert.Equal(1.1f, RALVENIXGameConstants.DynamicVersionChapters[0]);
                Assert.False(game.Printed("ERROR: 404"));
                Assert.Equal(1.2f, RALVENIXGameConstants.dynamicVersionDynamicCars);
                // The newer car table adds the bundle car to the stored car names and the pack
                // list, and its manifest is loaded.
                Assert.Contains("MonsterBus_01", PlayerPrefsX.GetStringArray("CarName"));
                Assert.Equal(new List<string> { "MonsterBus_01" }, LevelPackManager.Instance.packNames);
                Assert.True(LevelPackManager.Instance.isCarManifestLoaded);
                // The manifest and promo images are cached under the persistent data path, and the
                // promo image URL is kept in PlayerPrefs.
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Android.bytes")));
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "alsoPlayImg_1.alsoplay")));
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "yoyoImg_0.yoyo")));
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "IntroLevelImg_0.img")));
                Assert.Equal("http://cdn.promo.example/also_play/promo.png", PlayerPrefs.GetString("also_play_image_url_1"));
            }
        }

        [Fact]
        public void ABundleCarDownloadsIsCachedSpawnsInTheGarageAndCancelDropsIt()
        {
            using (GameRun game = Garage(Home()))
            {
                // The bundle car is cached as a file named after the car, downloaded while the
                // garage opened.
                string cached = Path.Combine(Application.persistentDataPath, "MonsterBus_01");
                Assert.True(File.Exists(cached));
                Assert.Equal(LevelPackManager.Instance.IS_DOWNLOADED, PlayerPrefs.GetInt("MonsterBus_01_status"));

                // Two presses from the garage's first car reach the bundle car, which spawns as a
                // clone and is marked loaded in memory.
                game.Run("call NextButton.Press", "wait 1", "call NextButton.Press", "wait 1");
                Assert.Equal("MonsterBus_01(Clone)", BaseGarage._inst.CurrentVisibleCar.name);
                Assert.Equal(LevelPackManager.Instance.IS_LOADED_IN_MEMORY, PlayerPrefs.GetInt("MonsterBus_01_status"));

                // With its cached file gone, showing the car again downloads it again.
                game.Run("call PreviousButton.Press", "wait 1");
                File.Delete(cached);
                game.Run("call NextButton.Press", "wait 2");
                Assert.Equal("MonsterBus_01(Clone)", BaseGarage._inst.CurrentVisibleCar.name);
                Assert.True(File.Exists(cached));

                // Cancel asks first. Confirming deletes the cached file and sets the status back
                // to not downloaded.
                game.Run("call BaseGarage.CancelDownload");
                Assert.True(game.Active("DownloadingCancelConfirmPanel"));
                game.Run("call BaseGarage.CancelDownloadYes", "frames 2");
                Assert.False(game.Active("DownloadingCancelConfirmPanel"));
                Assert.False(File.Exists(cached));
                Assert.Equal(LevelPackManager.Instance.NOT_DOWNLOADED, PlayerPrefs.GetInt("MonsterBus_01_status"));
            }
        }

        [Fact]
        public void ABundleCarFetchedByThePreviousButtonStaysOnceItsDownloadIsDone()
        {
            // The server lists the bundle car between Bus_01 and Bus_02, the car the player owns and drives.
            JsonNode table = JsonNode.Parse(originalCars);
            // Entries 2 and 12 trade garage slots, which sets up the order described above.
            table["2"]["CarNumbInGarage"] = 12;
            table["12"]["CarNumbInGarage"] = 2;
            File.WriteAllText(cars, table.ToJsonString());
            using (GameRun game = new GameRun(Server.GameServer.Start()))
            {
                // Bus_02 is unlocked and made current before Home, so the garage opens on it and
                // Previous lands on the bundle car.
                Prime31.P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + "Bus_02", true);
                PlayerPrefs.SetString("CurrentCar", "Bus_02");
                game.Home();
                // No download has started: no progress, for the bundle car and for a car outside the packs.
                Assert.Equal(-1f, LevelPackManager.Instance.PackProgress("MonsterBus_01"));
                Assert.Equal(-1f, LevelPackManager.Instance.PackProgress("Bus_01"));

                // Previous from Bus_02 fetches the bundle car and shows it within two seconds.
                game.Run("call LevelSelect.OpenGarageForRequiredCarLevel", "frames 1", "call PreviousButton.Press", "wait 2");
                Assert.Equal("MonsterBus_01(Clone)", BaseGarage._inst.CurrentVisibleCar.name);
                // Sixteen seconds on, the car is still shown, no connection popup has appeared,
                // and the download has left its file.
                game.Run("wait 16");
                Assert.Equal("MonsterBus_01(Clone)", BaseGarage._inst.CurrentVisibleCar.name);
                Assert.False(game.Active("noInternetPopup"));
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "MonsterBus_01")));
            }
        }

        [Fact]
        public void WithoutSpaceForTheServersDownloadCountTheBundleCarIsNotFetched()
        {
            // The server asks for room for a count of cars far beyond the space there is, so the
            // garage must refuse the download.
            SetConfig("AssetBundleDownloadCarCount", 100000000);
            using (GameRun game = Garage(Home()))
            {
                game.Run("call NextButton.Press", "wait 1", "call NextButton.Press", "wait 1");
                // The low-memory popup appears, no file is written and another car stays shown.
                Assert.True(game.Active("LowMemoryPopup"));
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "MonsterBus_01")));
                Assert.NotEqual("MonsterBus_01(Clone)", BaseGarage._inst.CurrentVisibleCar.name);
            }
        }

        [Fact]
        public void PushRegistersWithTheServerANotificationOpensItsUrlOnceAndAChapterEndUnlocksItsAchievement()
        {
            using (GameRun game = new GameRun(Server.GameServer.Start()))
            {
                // The post log is cleared so that only this run's requests are in it.
                File.Delete(Server.GameServer.PostLog);
                // Starting the player without Home is enough for push registration within three
                // frames.
                game.Player.Start();
                game.Run("frames 3");
                // Question marks are stripped so the match ignores the query separator.
                Assert.Contains("POST /pns.example/android_devices/add registration_id=registration-id", File.ReadAllText(Server.GameServer.PostLog).Replace("?", ""));

                // The same notification sent twice opens its link only once, counted over the
                // whole output.
                game.Run("push \"New levels!\" https://play.example/promo", "push \"New levels!\" https://play.example/promo", "frames 3");
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Output.ToString(), "OpenURL: https://play.example/promo"));

                // Signed in on the first start, the chapter ended on a later one.
                game.Run("wait 3.5", "call Intro.AcceptRALVENIXPrivayPolicy", "frames 2", "wait 1");
                // Restart gives a later start of the same run; level 20 is started directly and
                // won by parking at both spots.
                game.Restart().Run("call LevelSelect.StartLevel 20", "wait 1", "touch");
                LevelTests.Park(game, "Parking1");
                game.Run("wait 2");
                LevelTests.Park(game, "Parking2");
                game.Run("wait 3");
                Assert.Equal("InterimScreen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                // The chapter's end stores the achievement as 1 and reports the unlock.
                Assert.Equal(1, PlayerPrefs.GetInt(RALVENIXGameConstants.ACH_OwnedTheCity));
                Assert.True(game.Printed("PlayGameServices: unlockAchievement " + RALVENIXGameConstants.ACH_OwnedTheCity));
            }
        }

        [Fact]
        public void OfflineTheSameScreensKeepTheBundledDataAndAlertInsteadOfOpeningLinks()
        {
            using (GameRun game = Home(false))
            {
                // Offline, the promo click shows a no-connection alert and opens no link.
                game.Run("call ChapterSelect.promoClick1", "frames 2");
                Assert.False(game.Active("updateGamePopup"));
                // The bundled table keeps level 1's gold time at 45, and neither the bundle car
                // nor the cached files appear.
                Assert.Equal(45, PlayerPrefsX.GetIntArray("Chapter1Gold")[0]);
                Assert.DoesNotContain("MonsterBus_01", PlayerPrefsX.GetStringArray("CarName"));
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Android.bytes")));
                Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "alsoPlayImg_1.alsoplay")));
                Assert.True(game.Printed("EtceteraAndroid: alert \"NO INTERNET CONNECTION.\""));
                Assert.False(game.Printed("OpenURL:"));
            }
        }
    }
}
