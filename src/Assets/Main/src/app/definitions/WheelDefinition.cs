/*
 * Holds one wheel entry as three public mutable fields, an int id and two floats, copied as-is
 * from the constructor.
 */
using UnityEngine;

namespace Assets.Main.src.app.definitions
{
    public class WheelDefinition
    {
		public int _Id;
		public float _Probability;
		public float _BaseCreditsMultiplicator;

		public WheelDefinition(int id, float probability, float baseCreditsMultiplicator)
		{
			_Id = id;
			_Probability = probability;
			_BaseCreditsMultiplicator = baseCreditsMultiplicator;
		}
    }
}
