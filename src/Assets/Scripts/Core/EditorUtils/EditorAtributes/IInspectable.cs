namespace Assets.Scripts.Core.EditorUtils.EditorAtributes {
	/// <summary>
	/// Marks a class whose methods tagged with ShowAsButton are offered as buttons in the inspector.
	/// </summary>
	public interface IInspectable {
	}
}
