/*
 * A LayerParallax that also holds _DimensionLeft and _DimensionRight references.
 */
using UnityEngine;

public class LayerBuilding : Assets.Main.src.app.screens.cityBuilder.view.LayerParallax
{
	public GameObject _DimensionLeft;

	public GameObject _DimensionRight;
}
