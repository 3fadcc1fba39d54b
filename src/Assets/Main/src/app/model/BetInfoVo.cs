/*
 * Serializable bet data for one slot definition: three bet lists that start empty rather than
 * null, plus minimum, maximum and maximum super bet.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class BetInfoVo
    {
        public string SlotDefinitionId;

        public List<long> BetListAll = new List<long>();
        public List<long> BetListByLevel = new List<long>();
        public List<long> BetListSuperBet = new List<long>();

        public long MinBet;
        public long MaxBet;
        public long MaxSuperBet;
    }
}
