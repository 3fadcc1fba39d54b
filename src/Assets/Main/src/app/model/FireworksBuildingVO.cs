/*
 * Serializable saved state for a fireworks building, adding two integer settings to the inherited
 * ids.
 */
using System;
using Assets.Main.src.app.screens.cityBuilder.storage;

namespace Assets.Main.src.app.model
{
	[Serializable]
	public class FireworksBuildingVO : ABuildingVO
	{
		public int Synchronization;
		public int TimeInterval;
		public FireworksBuildingVO()
			: base()
		{
		}
	}
}
