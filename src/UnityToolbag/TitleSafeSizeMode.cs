/*
 * Chooses whether a title-safe size is given in pixels or as a percentage.
 */
namespace UnityToolbag {
	public enum TitleSafeSizeMode {
		Pixels, Percentage
	}
}
