/*
 * Holds one slot of a jackpot wheel: an id, a selection probability, a credit multiplier, a
 * free-spin count and an optional jackpot id, with the last two defaulting to 0 and null.
 */
using UnityEngine;

namespace Assets.Main.src.app.definitions
{
    public class JackpotWheelDefinition
    {
        public int _Id;
        public float _Probability;
        public float _BaseCreditsMultiplicator;
        public int _FreeSpin;
        public string _JackpotId;

        public JackpotWheelDefinition(int id, float probability, float baseCreditsMultiplicator, int freeSpin = 0, string jackpotId = null)
        {
            this._Id = id;
            this._Probability = probability;
            this._BaseCreditsMultiplicator = baseCreditsMultiplicator;
            this._FreeSpin = freeSpin;
            this._JackpotId = jackpotId;
        }
    }
}
