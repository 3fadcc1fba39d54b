using System;

namespace Assets.Scripts.Core.EditorUtils.EditorAtributes {
	/// <summary>
	/// Editor hint: shows the tagged method of an IInspectable as a button with the given caption.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ShowAsButtonAttribute : Attribute {
		public string Text { get; private set; }
		public string MethodName { get; private set; }

		public ShowAsButtonAttribute(string text = "", string methodName = "") {
			Text = text;
			MethodName = methodName;
		}
	}
}
