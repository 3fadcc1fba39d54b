/*
 * Serializable saved state for one placed building, keyed by the inherited UniqId; the upgrade
 * popups read CurrentBuildingLevel and IsDestoroyed to pick prices, previews and labels.
 */
using System;
using Assets.Main.src.app.screens.cityBuilder.storage;

namespace Assets.Main.src.app.model
{
	[Serializable]
	public class BuildingVO : ABuildingVO
	{
		public int CurrentBuildingLevel;
		public int CurrentPointerOffset;
		public int RecomendPointerOffset;
		public bool IsDestoroyed;
		public long CurrentCourse;
		public long SpentExtraCurrency;
		public int LayerIndex;
		public float LocalPositionX;
		public float OrderInLayer;
		public bool RecountCourse;
		public BuildingVO()
			: base()
		{
		}
	}
}
