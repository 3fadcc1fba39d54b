using System;

namespace Assets.Scripts.Core.EditorUtils.EditorAtributes {
	/// <summary>
	/// Editor hint: shows the field only while the bool field named ConditionalSourceField is true
	/// (false with Inverse); HideInInspector hides it instead of greying it out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ConditionalHideAttribute : Attribute {
		public string ConditionalSourceField { get; private set; }
		public bool HideInInspector { get; private set; }
		public bool Inverse { get; private set; }
		public bool Indent { get; private set; }

		public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector = false, bool inverse = false, bool indent = false) {
			ConditionalSourceField = conditionalSourceField;
			HideInInspector = hideInInspector;
			Inverse = inverse;
			Indent = indent;
		}
	}
}
