using System;

namespace Assets.External_Assets.Utils.EditorAtributes {
	/// <summary>
	/// Resources path of the prefab of a screen view; read with inherit, so a subclass without its
	/// own path uses its base class's.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class ScreenViewPathAttribute : Attribute {
		public string Path { get; private set; }

		public ScreenViewPathAttribute(string path) {
			Path = path;
		}
	}
}
