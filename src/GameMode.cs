using Prime31;

public enum GameMode {
    FREE_DRIVE,
    CAREER,
    ARCADE,
    TIME_ATTACK,
    VALVO,
    TIBRE,
    MAN
}
