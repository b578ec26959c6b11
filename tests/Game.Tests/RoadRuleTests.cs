using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 9: the road-rule triggers of a level reward, fine and damage as their code says, with their messages on the HUD.
    public class RoadRuleTests
    {
        static readonly int Reward = RALVENIXGameConstants.RoadSignsCoinsReward;
        static readonly int Penalty = RALVENIXGameConstants.RoadSignsCoinsPenalty;

        // Home, then level 1 of chapter 1 started and the first tap given.
        static GameRun Level()
        {
            GameRun game = new GameRun();
            game.Home();
            game.Run("call Level1.Press", "wait 1", "touch");
            return game;
        }

        // Online at home with the coins saved for chapter 2, the chapter bought (which unlocks its car), then its level 1 by its button: the level gives the bus's place to the chapter's car.
        static GameRun CarLevel()
        {
            GameRun game = new GameRun(Server.GameServer.Start());
            Prime31.P31Prefs.SetInt("RALVENIX_CoinBalance", ScoreManager.ChapterUnlockCoins(GameMode.Chapter2));
            game.Home().Run("call ChapterSelect.SelectChapter 1", "call ChapterLockedTrigger.CheckChapterStatus", "call TryNowButton.Press", "frames 1", "call Level1.Press", "wait 1", "touch");
            Assert.Equal("Car_01", RALVENIXGameConstants.CurrentCar);
            return game;
        }

        static void Drive(GameRun game)
        {
            game.Run("call UIManager.Brake 0", "call UIManager.Accelerator 1", "wait 2");
            Assert.True(GameManager.gameManager.myCar.speed > 30f);
        }

        static void Stop(GameRun game)
        {
            game.Run("call UIManager.Brake 1", "wait 1", "call UIManager.Brake 0", "wait 3");
            Assert.True(GameManager.gameManager.myCar.speed <= 1f);
        }

        // The last coin notification: its amount and its reason.
        static void Shown(string coins, string reason)
        {
            Assert.Equal(coins, UIManager.ui.rewardPenaltyCoinsText.text);
            Assert.Equal(reason, UIManager.ui.rewardPenaltyReasonText.text);
            Assert.True(UIManager.ui.rewardPenaltyPanel.activeSelf);
        }

        static T Component<T>(string name) where T : Component
        {
            return Host.Player.Named(name).GetComponent<T>();
        }

        [Fact]
        public void StopAndYieldSignsPayWhenObeyedAndTheStopperCountsARunSign()
        {
            using (GameRun game = Level())
            {
                GameManager gm = GameManager.gameManager;
                int balance = ScoreManager.CoinBalance;
                int health = (int)gm.currentDamage;

                // Through the correct entry first: the code pays nothing on that pass.
                game.Run("enter CorrectEntry Body", "enter StopSign Body", "stay StopSign Body");
                Assert.Equal(balance, ScoreManager.CoinBalance);
                // A fresh pass, stopped inside: the reward, and the sign group goes.
                game.Run("exit StopSign Body", "enter StopSign Body", "stay StopSign Body");
                Assert.Equal(balance + Reward, ScoreManager.CoinBalance);
                Shown("+" + Reward, "Stop sign followed!");
                Assert.False(game.Active("StopSignGroup"));

                // The yield sign pays nothing while fast, and pays once slowed down.
                Drive(game);
                game.Run("enter YieldSign Body", "stay YieldSign Body");
                Assert.Equal(balance + Reward, ScoreManager.CoinBalance);
                // The detector-and-stopper pair: reaching the stopper without stopping is a broken rule.
                int signals = GameConstants.signaldemage;
                game.Run("enter StopSign1 Body", "stay StopSign1 Body", "enter StopSign1Stopper Body");
                Assert.Equal(signals + 1, GameConstants.signaldemage);
                Assert.True(gm.ignoredRule);
                game.Run("exit StopSign1 Body");

                Stop(game);
                game.Run("stay YieldSign Body");
                Assert.Equal(balance + 2 * Reward, ScoreManager.CoinBalance);
                Shown("+" + Reward, "Yield sign followed!");
                // Stopped at the detector: its stopper is put away for this pass.
                game.Run("enter StopSign1 Body", "stay StopSign1 Body");
                Assert.False(game.Active("StopSign1Stopper"));
                Assert.Equal(signals + 1, GameConstants.signaldemage);
                Assert.Equal(health, gm.currentDamage);
            }
        }

        [Fact]
        public void OneWayTurnNoPassingUTurnDoubleLineAndWrongSideFineOrWarn()
        {
            using (GameRun game = Level())
            {
                GameManager gm = GameManager.gameManager;
                int balance = ScoreManager.CoinBalance;
                int health = (int)gm.currentDamage;
                Drive(game);

                // Into the one-way road through its entry: no fine; straight in from the wrong end: the fine.
                game.Run("enter OneWayEntry Body", "enter OneWay Body", "exit OneWayEntry Body", "exit OneWay Body");
                Assert.Equal(balance, ScoreManager.CoinBalance);
                game.Run("enter OneWay Body");
                Assert.Equal(balance - Penalty, ScoreManager.CoinBalance);
                Shown("-" + Penalty, "Entry restricted on this road!");

                game.Run("enter NoPassing Body");
                Shown("-" + Penalty, "Overtaking not allowed on this road!");
                game.Run("enter NoUTurnSign Body");
                Shown("-" + Penalty, "U-Turn not allowed here!");
                Assert.Equal(balance - 3 * Penalty, ScoreManager.CoinBalance);

                // The turn sign fines only after the car came through its detector area.
                game.Run("enter NoTurn Body");
                Assert.Equal(balance - 3 * Penalty, ScoreManager.CoinBalance);
                game.Run("enter TurnDetector Body", "enter NoTurn Body");
                Assert.Equal(balance - 4 * Penalty, ScoreManager.CoinBalance);
                Shown("-" + Penalty, "Turn restrictions not followed!");

                // The double line fines once.
                game.Run("enter DoubleLine Body", "enter DoubleLine Body");
                Assert.Equal(balance - 5 * Penalty, ScoreManager.CoinBalance);
                Shown("-" + Penalty, "Double line crossed!");

                // The U-turn: the correct side says nothing; the forbidden one warns by the health left.
                game.Run("enter UTurnCorrectSide Body");
                Assert.False(UIManager.ui.notificationPanel.activeSelf);
                game.Run("enter UTurn Body");
                Assert.True(UIManager.ui.notificationPanel.activeSelf);
                Assert.Equal(Component<UTurn>("UTurn").msg1, UIManager.ui.notificationText.text);

                // Facing the wrong way: the warning with the angry face.
                game.Run("wait 6", "enter WrongSide Body");
                Assert.Equal("You are on the wrong side of the road!", UIManager.ui.notificationText.text);
                Assert.Same(UIManager.ui.angryFace, UIManager.ui.instructorFace.sprite);
                Assert.Equal(balance - 5 * Penalty, ScoreManager.CoinBalance);
                Assert.Equal(health, gm.currentDamage);
            }
        }

        [Fact]
        public void SpeedZonesFineTooFastCostALifeTooSlowAndTheSkidZoneLosesGrip()
        {
            using (GameRun game = CarLevel())
            {
                GameManager gm = GameManager.gameManager;
                int balance = ScoreManager.CoinBalance;
                int health = (int)gm.currentDamage;

                // Standing still: within the speed limit, grip kept.
                game.Run("stay SpeedLimit Body", "stay SpeedLimit Body", "stay SkidSign Body");
                Assert.Equal(balance, ScoreManager.CoinBalance);
                Assert.Equal(3f, gm.myCar.carSetting.stiffness);
                game.Run("exit SpeedLimit Body");

                // Fast: one fine per pass, and the skid zone takes the grip until the car leaves it; at its top speed the car meets the minimum speed.
                Drive(game);
                game.Run("stay SpeedLimit Body", "stay SpeedLimit Body");
                Assert.Equal(balance - Penalty, ScoreManager.CoinBalance);
                Shown("-" + Penalty, "Speed limit exceeded!");
                game.Run("stay SkidSign Body");
                Assert.Equal(0.5f, gm.myCar.carSetting.stiffness);
                game.Run("exit SkidSign Body");
                Assert.Equal(3f, gm.myCar.carSetting.stiffness);
                game.Run("wait 2", "stay MinSpeedLimit Body", "stay MinSpeedLimit Body", "exit MinSpeedLimit Body");
                Assert.Equal(health, gm.currentDamage);
                Assert.True(game.Active("MinSpeedLimit"));

                // Too slow: a life, and the zone is done.
                Stop(game);
                game.Run("stay MinSpeedLimit Body", "stay MinSpeedLimit Body");
                Assert.Equal(health - 1, gm.currentDamage);
                Assert.False(UIManager.ui.hearts[health - 1].activeSelf);
                Shown("", "Speed check missed!\n You are too slow.");
                Assert.False(game.Active("MinSpeedLimit"));
            }
        }

        [Fact]
        public void RestrictedAreaWarnsTheSignalCostsALifeARedLightWarnsAndTheCrossingWalks()
        {
            using (GameRun game = Level())
            {
                GameManager gm = GameManager.gameManager;
                int balance = ScoreManager.CoinBalance;
                int health = (int)gm.currentDamage;

                game.Run("enter RestrictedArea Body");
                Assert.Equal("This area is restricted!", UIManager.ui.notificationText.text);
                Assert.Same(UIManager.ui.angryFace, UIManager.ui.instructorFace.sprite);
                Assert.False(game.Active("RestrictedBlock"));
                Assert.Equal(health, gm.currentDamage);

                game.Run("enter SignalZone Body");
                Assert.Equal(health - 1, gm.currentDamage);
                Assert.False(UIManager.ui.hearts[health - 1].activeSelf);
                Assert.Equal("Breaking the signal will cost you a life!", UIManager.ui.notificationText.text);

                // Green: nothing. Red (its detector passed): the warning, counted as a broken signal.
                int signals = GameConstants.signaldemage;
                game.Run("wait 2", "enter TrafficLight Body");
                Assert.Equal(signals, GameConstants.signaldemage);
                game.Run("enter RedLightDetector Body", "enter TrafficLight Body");
                Assert.Equal(signals + 1, GameConstants.signaldemage);
                Assert.Contains(UIManager.ui.notificationText.text, new[] { "Breaking the signal will cost you a life!", "Oh no! You lose a life for breaking the signal!" });
                Assert.True(UIManager.ui.notificationPanel.activeSelf);
                Assert.Same(UIManager.ui.angryFace, UIManager.ui.instructorFace.sprite);
                Assert.Equal(balance, ScoreManager.CoinBalance);

                // The crossing: the pedestrian starts walking when the car comes, and stops at the kerb.
                GameObject walker = Host.Player.Named("LevelPedestrian");
                game.Run("enter LevelPedestrianTrigger Body", "frames 2");
                Assert.True(walker.GetComponent<Animator>().GetBool("walking"));
                Assert.True(walker.GetComponent<MoveForward>().enabled);
                game.Run("enter LevelPedestrian PedestrianStop");
                Assert.False(walker.GetComponent<Animator>().GetBool("walking"));
                Assert.False(walker.GetComponent<MoveForward>().enabled);
            }
        }

        [Fact]
        public void BlinkersPayWithTheRightSignalAndFineWithTheWrongOne()
        {
            using (GameRun game = Level())
            {
                VehicleControl car = GameManager.gameManager.myCar;
                int balance = ScoreManager.CoinBalance;

                // From the south arm, left blinker on, out through the west arm: a correct left turn.
                game.Run("call LeftBlinker.StartBlinker");
                Assert.True(car.isLeftBlinkerOn);
                Assert.True(game.Active("LeftBlinkerOn"));
                Assert.False(BlinkerReward.blinkerTutorialComplete);
                game.Run("enter ArmSouth Body", "enter Crossroad Body");
                Assert.True(UIManager.ui.blinkersNotification.activeSelf);
                Assert.True(BlinkerReward.blinkerTutorialComplete);
                game.Run("stay Crossroad Body", "enter ArmWest Body", "exit Crossroad Body");
                Assert.Equal(balance + RALVENIXGameConstants.BlinkersCoinsReward, ScoreManager.CoinBalance);
                Shown("+" + RALVENIXGameConstants.BlinkersCoinsReward, "Blinkers used correctly!");

                // The same turn with the right blinker: the fine.
                game.Run("call RightBlinker.StartBlinker");
                Assert.False(car.isLeftBlinkerOn);
                Assert.True(car.isRightBlinkerOn);
                Assert.False(game.Active("LeftBlinkerOn"));
                game.Run("enter ArmSouth Body", "enter Crossroad Body", "stay Crossroad Body", "enter ArmWest Body", "exit Crossroad Body");
                Assert.Equal(balance + RALVENIXGameConstants.BlinkersCoinsReward - RALVENIXGameConstants.BlinkersCoinsPenalty, ScoreManager.CoinBalance);
                Shown("-" + RALVENIXGameConstants.BlinkersCoinsPenalty, "Use correct blinkers at cross roads!");

                // Tapped off and on again: the signal keeps its full seven seconds.
                game.Run("call RightBlinker.StartBlinker", "wait 4", "call RightBlinker.StartBlinker", "wait 4");
                Assert.True(car.isRightBlinkerOn);
                Assert.True(game.Active("RightBlinkerOn"));
            }
        }
    }
}
