/// <summary>
/// Shared enums for game state, steering input, camera views, character faces and free-drive
/// lighting.
/// </summary>
public enum AllGameStates { WAITING, INGAME, PAUSED, GAMEWIN, GAMELOSE, REVIVE, OTHER }	//	Different Game states
public enum AllDrives { LEFT_HAND, RIGHT_HAND, ACCELEROMETER, BUTTONS, BUTTONS_RIGHT }
public enum AllDrivesLocal { STEERING, BUTTONS, ACCELEROMETER }
/// <summary>
/// ControlMode starts at 1, so a default zero value matches no named member.
/// </summary>
public enum ControlMode { simple = 1, touch = 2 }
public enum CharacterFaceType : int { Happy, Sad, Angry }
public enum CameraPosition { ThirdPerson, Rooftop, Interior, Bonet }
public enum FreeDriveModes { Day, Night }
