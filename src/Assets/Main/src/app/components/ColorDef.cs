/*
 * Holds shared Color values, each built from a hex string through ColorHelper when the class is
 * first used.
 */
namespace Assets.Main.src.app.components
{
	using Assets.External_Assets.Utils;
	using UnityEngine;

	public static class ColorDef
	{
		public static Color COLOR_DISABLED = ColorHelper.HexToColor("80808080");

		public static Color COLOR_DISABLED2 = ColorHelper.HexToColor("C8C8C880");

		public static Color COLOR_WHITE = ColorHelper.HexToColor("FFFFFFFF");
	}
}
