/*
 * Static naming tables for the game. They hold chapter titles, scene name strings, and mappings
 * from VehicleCategory to a chapter title and a bus name. They also build analytics labels from
 * the current GameMode and the level numbers held in RALVENIXGameConstants. The purchase buttons
 * use these labels and titles in their analytics events and description text.
 */
using UnityEngine;

static public class RalvenixCrossGame
{
   
    public static string gameName = "Ultimate Bus Driver";

    /// <summary>
    /// Nine entries: indexes 0 to 7 follow Vehicle_Cat_1 to Vehicle_Cat_8 in GetVehicleCategory,
    /// and the last entry is never returned by it.
    /// </summary>
    public static string[] ChapterNames = { "City Drive",
                                             "Shuttle Service",
                                            "Tourist Drive",
                                            "Crazy Bus Drive",
                                            "Party Bus Drive",
                                            "Celebrity Drive",
                                            "Prisoner's Drive",
                                            "Police Drive",
                                            "Free Drive",
                                          };

    public static string City1Prefix = "City1_";
    public static string City2Prefix = "City2_";
    public static string FreeDrivePrefix = "FreeDrive_";

    public static string LevelScene = "City1_Day";
    public static string SubwaySceneDay = "SubwayScene_Day";
    public static string ITSSceneLevels = "ITS_RoadSigns";
    public static string LoadingScene = "Loading";

    /// <summary>
    /// Maps each category to the chapter title at the same position; any category outside the eight
    /// cases falls back to the first title.
    /// </summary>
    public static string GetVehicleCategory(VehicleCategory category)
    {
        switch (category)
        {
            case VehicleCategory.Vehicle_Cat_1:
                return ChapterNames[0];
            case VehicleCategory.Vehicle_Cat_2:
                return ChapterNames[1];
            case VehicleCategory.Vehicle_Cat_3:
                return ChapterNames[2];
            case VehicleCategory.Vehicle_Cat_4:
                return ChapterNames[3];
            case VehicleCategory.Vehicle_Cat_5:
                return ChapterNames[4];
            case VehicleCategory.Vehicle_Cat_6:
                return ChapterNames[5];
            case VehicleCategory.Vehicle_Cat_7:
                return ChapterNames[6];
            case VehicleCategory.Vehicle_Cat_8:
                return ChapterNames[7];
        }
        return ChapterNames[0];
    }

    /// <summary>
    /// Bus names in the same category order; unmatched categories also fall back to the first name.
    /// </summary>
    public static string GetVehicleName(VehicleCategory category)
    {
        switch (category)
        {
            case VehicleCategory.Vehicle_Cat_1:
                return "City Bus";
            case VehicleCategory.Vehicle_Cat_2:
                return "Shuttle Bus";
            case VehicleCategory.Vehicle_Cat_3:
                return "Tourist Bus";
            case VehicleCategory.Vehicle_Cat_4:
                return "Crazy Bus";
            case VehicleCategory.Vehicle_Cat_5:
                return "Party Bus";
            case VehicleCategory.Vehicle_Cat_6:
                return "Celebrity Bus";
            case VehicleCategory.Vehicle_Cat_7:
                return "Prisoner Bus";
            case VehicleCategory.Vehicle_Cat_8:
                return "Police Bus";
        }
        return "City Bus";
    }

    /// <summary>
    /// Builds the current level's analytics label: Chapter3 at level 5 gives tourist_drive_5. A
    /// mode not listed leaves the prefix empty and gives just 5.
    /// </summary>
    public static string CurrentChapterLevelGA
    {
        get
        {
            string _output = string.Empty;

            // Reads the shared gameMode at call time, so a purchase callback labels its events
            // with whatever mode is active when the callback runs.
            switch (RALVENIXGameConstants.gameMode)
            {
                // Prefixes differ from the ChapterNames wording (Chapter2 uses shuttle_drive_,
                // Chapter6 celebrity_), so label text must be edited here rather than derived from
                // titles.
                case GameMode.Chapter1:
                    _output = "city_drive_";
                    break;
                case GameMode.Chapter2:
                    _output = "shuttle_drive_";
                    break;
                case GameMode.Chapter3:
                    _output = "tourist_drive_";
                    break;
                case GameMode.Chapter4:
                    _output = "crazy_bus_";
                    break;
                case GameMode.Chapter5:
                    _output = "party_bus_";
                    break;
                case GameMode.Chapter6:
                    _output = "celebrity_";
                    break;
                case GameMode.Chapter7:
                    _output = "prisoners_";
                    break;
                case GameMode.Chapter8:
                    _output = "police_drive_";
                    break;
                case GameMode.FREE_DRIVE:
                    _output = "free_drive_";
                    break;
                default:
                    break;
            }
            // Appended for every mode, so the label always ends with the level number.
            _output += RALVENIXGameConstants.currentLevelNumber.ToString();

            return _output;
        }
    }


    /// <summary>
    /// Same prefix switch as CurrentChapterLevelGA but with nextLevelNumber: Chapter1 with next
    /// level 6 gives city_drive_6. The two switches must stay in step for one chapter's labels to
    /// match.
    /// </summary>
    public static string NextChapterLevelGA
    {
        get
        {
            string _output = string.Empty;

            switch (RALVENIXGameConstants.gameMode)
            {
                case GameMode.Chapter1:
                    _output = "city_drive_";
                    break;
                case GameMode.Chapter2:
                    _output = "shuttle_drive_";
                    break;
                case GameMode.Chapter3:
                    _output = "tourist_drive_";
                    break;
                case GameMode.Chapter4:
                    _output = "crazy_bus_";
                    break;
                case GameMode.Chapter5:
                    _output = "party_bus_";
                    break;
                case GameMode.Chapter6:
                    _output = "celebrity_";
                    break;
                case GameMode.Chapter7:
                    _output = "prisoners_";
                    break;
                case GameMode.Chapter8:
                    _output = "police_drive_";
                    break;
                case GameMode.FREE_DRIVE:
                    _output = "free_drive_";
                    break;
                default:
                    break;
            }
            _output += RALVENIXGameConstants.nextLevelNumber.ToString();

            return _output;
        }
    }

}
