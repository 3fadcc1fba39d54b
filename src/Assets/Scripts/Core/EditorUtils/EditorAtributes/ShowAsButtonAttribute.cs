using System;

namespace Assets.Scripts.Core.EditorUtils.EditorAtributes {
	/// <summary>
	/// Editor hint: shows the tagged method of an IInspectable as a button with the given caption.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ShowAsButtonAttribute : Attribute {
		public ShowAsButtonAttribute(string text = "", string methodName = "") {
		}
	}
}
