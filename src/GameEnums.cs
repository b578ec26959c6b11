/*
 * Shared game enumerations: eight chapters plus free drive, screen states, where the garage was
 * entered from, store packs, UI item effects, medals, modes, parking direction, loss reasons,
 * scenes and store preference.
 */
using UnityEngine;

public enum GameMode {
	/// <summary>
	/// Chapters take the values 0 to 7 and FREE_DRIVE is 8.
	/// </summary>
	Chapter1, Chapter2, Chapter3, Chapter4, Chapter5, Chapter6, Chapter7, Chapter8, FREE_DRIVE
}

public enum GameStates {
	/// <summary>
	/// GAME_STATE_NONE is last, with value 10, so the default value of a GameStates field is INTRO
	/// (0), not GAME_STATE_NONE.
	/// </summary>
	INTRO, CHAPTER_SELECT, LEVEL_SELECT, STORE, GARAGE, GAME_PLAY, GAME_PAUSE, GAME_WIN, GAME_LOSE, GAME_END, GAME_STATE_NONE
}

public enum GarageEnterSource {
	chapter_select, game_over, store, pause
}

public enum IAP_StorePacks {
	ALLCARS_CHAPTERS_NOADS, UNLIMITED_FUEL, NOADS, COINPACK_1, COINPACK_2, COINPACK_3, COINPACK_4, COINPACK_5, INVINCIBILITY_PACK
}

public enum ItemEffect {
	Pulsing, Fade, None
}

public enum MedalType {
	Bronze, Silver, Gold
}

public enum Modes {
	Licence_test, Parking_garage, Car_test, City_test, Snow, Rain, Road_Signs, Free, New_City1, New_City2, New_City3
}

public enum ParkingType {
	ENTER, EXIT, NONE
}

public enum ReasonGameLose {
	Damage, PedestrianHit, OutOfFuel, TimeOver
}

public enum Scenes {
	MAIN_MENU, LEVEL_SELECT, CAR_SELECT, MODE_SELECT, FREE, INTRO
}

public enum StorePreference {
	CAR, COINS
}
