/*
 * Serializable income building state: a timer id and stored CurrentIncome on top of the inherited
 * ids.
 */
using System;

namespace Assets.Main.src.app.screens.cityBuilder.storage
{
	[Serializable]
	public class IncomeBuildingVO : ABuildingVO
	{
		public string TimerUniqId;
		public long CurrentIncome;
		public IncomeBuildingVO()
			: base()
		{
		}
	}
}
