using System;
using System.Collections.Generic;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Debug buttons registered by name; the debug overlay that draws them is engine rendering.
	/// </summary>
	public static class GuiButtonManager {
		private static readonly Dictionary<string, Action> m_Buttons = new Dictionary<string, Action>();

		/// <summary>
		/// A second button with the same name replaces the first.
		/// </summary>
		public static void AddButton(string name, Action action) {
			m_Buttons[name] = action;
		}
	}
}
