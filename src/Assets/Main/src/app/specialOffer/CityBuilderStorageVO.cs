/*
 * Serializable saved state for the city builder: one list per building VO kind, per-definition
 * records, two string id lists and level counters. Lists are created inline, so a new instance
 * never has null collections.
 */
using System;
using System.Collections.Generic;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.storage;

namespace Assets.Main.src.app.specialOffer
{
	[Serializable]
	public class CityBuilderStorageVO
	{
		public int UniqIdCounter;
		public List<BuildingVO> _BuildingVOs = new List<BuildingVO>();
		public List<IncomeBuildingVO> _IncomeBuildingVOs = new List<IncomeBuildingVO>();
		public List<FireworksBuildingVO> _FireworksBuildingVOs = new List<FireworksBuildingVO>();
		public List<BuildingDefinitionVO> _BuildingDefinitionVOs = new List<BuildingDefinitionVO>();
		public List<string> _NewPointerShiftDefinition = new List<string>();
		public List<string> _NewPointerShiftBuildingOnScene = new List<string>();
		/// <summary>
		/// A new save starts with LastCityLvl 1 and LastWheelLvl 0.
		/// </summary>
		public int LastCityLvl = 1;
		public int LastWheelLvl = 0;
		public CityBuilderStorageVO()
			: base()
		{
		}
	}
}
