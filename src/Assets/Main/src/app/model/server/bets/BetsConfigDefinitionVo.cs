/*
 * Holds a serializable bet table for one slot, as a list of per-level limits under SlotId, which
 * is "default" unless set. The two-argument constructor stores the given list itself, not a copy.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model.server.bets
{
	[Serializable]
	public class BetsConfigDefinitionVo
	{
		public string SlotId = "default";

		public List<BetsConfigVo> BetsConfigList = new List<BetsConfigVo>();

		public BetsConfigDefinitionVo()
		{
		}

		public BetsConfigDefinitionVo(string slotId, List<BetsConfigVo> betsConfigList)
		{
			SlotId = slotId;
			BetsConfigList = betsConfigList;
		}
	}
}
