/*
 * Adds a per-instance UniqId to the inherited definition id.
 */
using System;

namespace Assets.Main.src.app.screens.cityBuilder.storage
{
	[Serializable]
	public class ABuildingVO : BuildingIdVO
	{
		public string UniqId;
		public ABuildingVO()
			: base()
		{
		}
	}
}
