using System;

namespace Assets.Scripts.Core.EditorUtils.EditorAtributes {
	/// <summary>
	/// Editor hint: shows the field only while the bool field named conditionalSourceField is true
	/// (false with inverse); hideInInspector hides it instead of greying it out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class ConditionalHideAttribute : Attribute {
		public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector = false, bool inverse = false, bool indent = false) {
		}
	}
}
