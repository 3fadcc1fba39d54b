/*
 * Holds one joker's settings: a collect multiplier stored as a double, a lucky wheel time override
 * in seconds, and the two timing values documented below. The constructor copies all four values
 * as given, without checks.
 */
using UnityEngine;

namespace Assets.Main.src.app.definitions
{
    public class JokerFriendDefinition
    {
        public double _CollectMultiplier;
        public float _OverrideTimeForLuckyWheelSeconds;

        /// <summary>Na kolik sekund se joker aktivuje</summary>
        public float _ActiveTime;
        /// <summary>Za kolik sekund se joker deaktivuje</summary>
        public float _DeactiveTimeAfter;

        public JokerFriendDefinition(double collectMultiplier, float overrideTimeForLuckyWheelSeconds, float activeTime, float deactiveTimeAfter)
        {
            _CollectMultiplier = collectMultiplier;
            _OverrideTimeForLuckyWheelSeconds = overrideTimeForLuckyWheelSeconds;
            _ActiveTime = activeTime;
            _DeactiveTimeAfter = deactiveTimeAfter;
        }
    }
}
