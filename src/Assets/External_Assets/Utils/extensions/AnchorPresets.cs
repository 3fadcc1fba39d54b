/*
 * Names the anchor layouts SetAnchor can apply; StretchAll is the only one.
 */
namespace Assets.External_Assets.Utils.extensions {
	public enum AnchorPresets {
		StretchAll
	}
}
