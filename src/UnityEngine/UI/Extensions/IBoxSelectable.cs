/*
 * Contract for items that box selection can mark, with selected and preSelected flags and the
 * item's Transform.
 */
namespace UnityEngine.UI.Extensions {
	public interface IBoxSelectable {
		bool selected { get; set; }
		bool preSelected { get; set; }
		Transform transform { get; }
	}
}
