using UnityEngine;

/// <summary>
/// DynamicMaterial2 with its colour and brightness values readable under the names the older
/// callers use.
/// </summary>
public class DynamicMaterial : DynamicMaterial2
{
	/// <summary>
	/// Setting it goes through SetColor, so shader and renderer follow.
	/// </summary>
	public Color _Color
	{
		get { return Color; }
		set { SetColor(value); }
	}

	public float _Brightness
	{
		get { return BrightnessAdd; }
	}

	public float _BrightnessM
	{
		get { return BrightnessMultiply; }
	}
}
