/*
 * Serializable base carrying the BuildingDefinitionId inherited by ABuildingVO and
 * BuildingDefinitionVO.
 */
using System;

namespace Assets.Main.src.app.screens.cityBuilder.storage
{
	[Serializable]
	public class BuildingIdVO
	{
		public string BuildingDefinitionId;
		public BuildingIdVO()
		{
		}
	}
}
