/*
 * Serializable pay-table entry for one symbol: lists of count-to-win occurrences for classic,
 * scatter, wild-multiplier and whole-slot cases, plus a private flags field filled from the JSON
 * key Type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ESymbolType = Assets.Main.src.game.common.ESymbolType;

namespace Assets.Main.src.game.common
{
    //beaware migration made to newtinsoft!!!

    [System.Serializable]
    public class SymbolPayTable
    {
        public int ItemType;

        public List<Occurance> ClassicOccurances;
        public List<Occurance> ScatterOccurances;
        public List<Occurance> WildMulitpliers;
        public List<Occurance> WholeSlotMultipliers;
        [JsonProperty("Type")]
        private ESymbolType m_Type;

        public bool IsType(ESymbolType type)
        {
            // Every bit of the argument must be set: if m_Type holds A|B, IsType(A) is true but
            // IsType(A|C) is false.
            return (m_Type & type) == type;
        }

        [System.Serializable]
        public class Occurance
        {
            public int Count;
            public float Win;
        }
    }
}
