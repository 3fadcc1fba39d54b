/*
 * Serializable per-definition state, keyed by the inherited BuildingDefinitionId rather than by a
 * building instance.
 */
using System;

namespace Assets.Main.src.app.screens.cityBuilder.storage
{
	[Serializable]
	public class BuildingDefinitionVO : BuildingIdVO
	{
		public int PointerOffset;
		public long UnlockCourse;
		public bool RecountCourse;
		public BuildingDefinitionVO()
			: base()
		{
		}
	}
}
