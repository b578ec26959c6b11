// The levels' road-rule triggers: one of each sign, zone and crossroad the rules' code needs, away from the parking spots (Trigger is in TrafficScenes.cs).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void BuildRoadRules(string scene)
        {
            Transform rules = Obj("RoadRules", null).transform;
            rules.position = new Vector3(-200f, 0f, 0f);

            // Stop and yield signs: each in its group (hidden once obeyed), with its stopper child; the stop sign's correct-entry trigger.
            StopSign stop = Sign("StopSign", Obj("StopSignGroup", rules).transform, false);
            Obj("CorrectEntry", rules, typeof(BoxCollider), "CorrectEntryForStop").GetComponent<CorrectEntryForStop>().myStop = stop;
            Sign("YieldSign", Obj("YieldSignGroup", rules).transform, true);

            // The detector-and-stopper pair: the detector's first child is its stopper.
            GameObject stop1 = Trigger("StopSign1", rules, "StopSign1");
            Trigger("StopSign1Stopper", stop1.transform, "StopSign1").GetComponent<StopSign1>().isStopper = true;

            // One-way road with its allowed-entry child, the no-passing and no-U-turn signs, and a turn restriction with its detector area.
            GameObject oneWay = Trigger("OneWay", rules, "OneWay");
            Trigger("OneWayEntry", oneWay.transform, "OneWay").GetComponent<OneWay>().isTrigger = true;
            Trigger("NoPassing", rules, "OneWay").GetComponent<OneWay>().isDoNotPass = true;
            Trigger("NoUTurnSign", rules, "OneWay").GetComponent<OneWay>().isNoUTurn = true;
            TurnRestriction detector = Trigger("TurnDetector", rules, "TurnRestriction").GetComponent<TurnRestriction>();
            detector.isDetector = true;
            Trigger("TurnDetectorExit", detector.transform, "TurnRestriction").GetComponent<TurnRestriction>().isExitArea = true;
            OneWay noTurn = Trigger("NoTurn", rules, "OneWay").GetComponent<OneWay>();
            noTurn.isTurnRestriction = true;
            noTurn.myTurnDetector = detector;

            // Speed zones, the double line, the U-turn, the wrong side, the skid zone. The minimum speed (twice the speed against the
            // level's 140) is on the roads of chapter 2 only, whose cars reach 70; the buses of the other chapters top out below it.
            Trigger("SpeedLimit", rules, "SpeedLimits");
            if (scene.StartsWith("Chapter2_"))
            {
                Trigger("MinSpeedLimit", rules, "MinSpeedLimit");
            }
            Trigger("DoubleLine", rules, "DoubleLine");
            Trigger("UTurn", rules, "UTurn");
            Trigger("UTurnCorrectSide", rules, "UTurn").GetComponent<UTurn>().isCorrectSide = true;
            Trigger("WrongSide", rules, "WrongSide").GetComponent<WrongSide>().msg = "You are on the wrong side of the road!";
            Trigger("SkidSign", rules, "SkidSign");

            // A restricted area with the road block it hides, and a signal zone.
            GameObject block = Obj("RestrictedBlock", rules);
            RestrictedArea area = Trigger("RestrictedArea", rules, "RestrictedArea").GetComponent<RestrictedArea>();
            area.msg = "This area is restricted!";
            area.relatedObj = new[] { block };
            Trigger("SignalZone", rules, "RestrictedArea").GetComponent<RestrictedArea>().signalDodge = true;

            // A traffic light and the detector that turns it red.
            GameObject light = Trigger("TrafficLight", rules, "TrafficDetector");
            TrafficDetector red = Trigger("RedLightDetector", rules, "TrafficDetector").GetComponent<TrafficDetector>();
            red.detect = true;
            red.detector = light;

            // A crossroad: the blinker zone and its four arms, each knowing which arm lies to its left, right and straight on.
            GameObject cross = Trigger("Crossroad", rules, "BlinkerReward");
            string[] sides = { "South", "West", "North", "East" };
            TurnSubColliders[] arms = new TurnSubColliders[4];
            for (int i = 0; i < 4; i++)
            {
                arms[i] = Trigger("Arm" + sides[i], cross.transform, "TurnSubColliders").GetComponent<TurnSubColliders>();
            }
            for (int i = 0; i < 4; i++)
            {
                arms[i].leftSide = arms[(i + 1) % 4];
                arms[i].straightSide = arms[(i + 2) % 4];
                arms[i].rightSide = arms[(i + 3) % 4];
            }

            // The HUD's blinker buttons: each shows its child while on and switches the other off.
            Transform canvas = Obj("BlinkerCanvas", null, typeof(Canvas)).transform;
            Blinkers left = BlinkerButton("LeftBlinker", canvas, Blinkers.BlinkerType.Left);
            Blinkers right = BlinkerButton("RightBlinker", canvas, Blinkers.BlinkerType.Right);
            left.otherBlinker = right;
            right.otherBlinker = left;

            // A crossing (named apart from the city's): the pedestrian waits until the car reaches the trigger, and stops at the far kerb.
            Transform crossing = Obj("LevelCrossing", null).transform;
            crossing.position = new Vector3(-20f, 0f, 10f);
            SAICWaypointsContainer path = Obj("CrossingWaypoints", crossing, "SAICWaypointsContainer").GetComponent<SAICWaypointsContainer>();
            path.waypoints = new List<Transform> { Obj("Kerb1", path.transform).transform, Obj("Kerb2", path.transform).transform };
            path.waypoints[1].localPosition = new Vector3(10f, 0f, 0f);
            GameObject walker = Obj("LevelPedestrian", crossing, typeof(Animator), typeof(CapsuleCollider), "MoveForward", "SmartPedestrian", "PedestrianRoadSign");
            walker.tag = "Pedestrian";
            walker.GetComponent<MoveForward>().speed = 1f;
            walker.GetComponent<MoveForward>().enabled = false;
            walker.GetComponent<SmartPedestrian>().enabled = false;
            Trigger("LevelPedestrianTrigger", crossing, "PedestrianTrigger").GetComponent<PedestrianTrigger>().myPedestrian = walker.GetComponent<PedestrianRoadSign>();
            GameObject kerb = Trigger("PedestrianStop", crossing);
            kerb.tag = "Stop";
            kerb.transform.localPosition = new Vector3(10f, 0f, 0f);
        }

        static StopSign Sign(string name, Transform group, bool yield)
        {
            StopSign sign = Trigger(name, group, "StopSign").GetComponent<StopSign>();
            sign.isYieldStopSign = yield;
            StopSign stopper = Trigger(name + "Stopper", sign.transform, "StopSign").GetComponent<StopSign>();
            stopper.isStopper = true;
            sign.myChild = stopper.transform;
            return sign;
        }

        static Blinkers BlinkerButton(string name, Transform canvas, Blinkers.BlinkerType type)
        {
            GameObject button = Obj(name, canvas, typeof(Button), "Blinkers");
            GameObject on = Obj(name + "On", button.transform, typeof(Image));
            on.SetActive(false);
            Blinkers blinker = button.GetComponent<Blinkers>();
            blinker.myType = type;
            blinker.myChild = on;
            return blinker;
        }
    }
}
