/// <summary>
/// Contains Achievement Id's from Google Play Game Services
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// The ids are const, so each value is compiled into the code that uses it; changing one means
    /// recompiling those callers, not just this class.
    /// </summary>
    public const string achievement_professional_bus_driver = "ACHIEVEMENT_ID_PROFESSIONAL_BUS_DRIVER";
    public const string achievement_kids_favorite = "ACHIEVEMENT_ID_KIDS_FAVORITE";
    public const string achievement_celebrity_driver = "ACHIEVEMENT_ID_CELEBRITY_DRIVER";
    public const string achievement_mr_dependable = "ACHIEVEMENT_ID_MR_DEPENDABLE";
    public const string achievement_owned_the_city = "ACHIEVEMENT_ID_OWNED_THE_CITY";
}
