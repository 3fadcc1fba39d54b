/*
 * Serializable data types for slot configuration, feature games and win prototypes. WinPrototypeVo
 * keeps its numeric parameters as a list of key/value entries instead of a dictionary, and it
 * creates that list lazily, so it may arrive null after deserialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace Assets.Main.src.game.common
{
    [System.Serializable]
    public class SlotSettings
    {
        //  Serializable
        public Vector2IntSer Size = new Vector2IntSer();
        /// <summary>
        /// With StringEnumConverter, Newtonsoft writes and reads the enum by its name instead of
        /// its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ELinesDefinitions LineDefinition;

        public EFeatureGameType FeatureGameType;
        public List<float> WantedMulitpliers = new List<float>();
    }

    [System.Serializable]
    public class FeatureGame
    {
        public EFeatureGameType Type;
        /// <summary>
        /// An empty array rather than null, so callers can iterate without a null check.
        /// </summary>
        public FeatureSymbol[] FeatureSymbols = new FeatureSymbol[0];
    }

    [System.Serializable]
    public class FeatureSymbol
    {
        public int Type;
        public int MinOccurance;
    }

    [System.Serializable]
    public class Vector2IntSer
    {
        public int x;
        public int y;
    }

    [System.Serializable]
    public class WinPrototypeVo
    {
        public bool IsWin;
        public float BetWinMultiplier;

        public List<int> SymbolTypes;
        public List<Parameter> Parameters;

        public static class BreinType
        {
            /// <summary>
            /// Has the same value as WinExpectationVo.WIN_EXPECTATION_BRAIN_NORMAL.
            /// </summary>
            public const int FeatureMultiplierBrain = WinExpectationVo.WIN_EXPECTATION_BRAIN_NORMAL;
        }

        public WinPrototypeVo()
        {
            SymbolTypes = new List<int>();
        }

        public float GetParameter(int key)
        {
            EnsurePrametersInstance();
            // Returns the value of the first entry whose key matches.
            return Parameters.Find(x => x.Key == key).Value;
        }

        public void SetParameter(int key, float value)
        {
            EnsurePrametersInstance();
            
            // Removing before adding keeps one entry per key when entries come only through this
            // method. Calling SetParameter(3, 1.5) and then SetParameter(3, 2) leaves a single
            // entry with value 2.
            RemoveParameter(key);
            Parameters.Add(new Parameter
            {
                Key = key,
                Value = value
            });
        }

        public void RemoveParameter(int key)
        {
            EnsurePrametersInstance();
            
            var index = Parameters.FindIndex(x => x.Key == key);
            // A key that isn't present is a no-op. Only the first match is removed.
            if (index < 0) return;
            Parameters.RemoveAt(index);
        }

        private void EnsurePrametersInstance()
        {
            if (Parameters == null)
                Parameters = new List<Parameter>();
        }
    }
}
