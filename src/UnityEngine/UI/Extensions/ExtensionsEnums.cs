/*
 * Option enumerations for UI extension components: autocomplete search method, gradient direction
 * and scope, navigation mode, resolution mode and colour picker channels.
 */
namespace UnityEngine.UI.Extensions {
	public enum AutoCompleteSearchType {
		ArraySort, Linq
	}

	public enum GradientDir {
		Vertical, Horizontal, DiagonalLeftToRight, DiagonalRightToLeft
	}

	public enum GradientMode {
		Global, Local
	}

	public enum NavigationMode {
		Auto, Manual
	}

	public enum ResolutionMode {
		None, PerSegment, PerLine
	}
}

namespace UnityEngine.UI.Extensions.ColorPicker {
	/// <summary>
	/// RGBA and HSV channels share one list, running from R as 0 to Value as 6.
	/// </summary>
	public enum ColorValues {
		R, G, B, A, Hue, Saturation, Value
	}
}
