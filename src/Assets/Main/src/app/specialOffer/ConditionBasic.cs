/*
 * Condition holding numeric settings for showing an offer, some per session and some overall, plus
 * _SanceToShow.
 */
using Assets.Main.src.app.screens.specialOffer.condition;

namespace Assets.Main.src.app.specialOffer
{
    public class ConditionBasic : Condition
    {
        public int _SessionMaxImpresion;
        public int _SessionEnabled;
        public float _SessionTimeSaveZone;
        public int _SessionTimeGroupId;
        public float _TimeSaveZone;
        public float _TimeGroupId;
        public float _SanceToShow;

        /// <summary>
        /// Defaults: an impression cap of int.MaxValue, sessionEnabled 1, zeros for the save zones
        /// and group ids, and _SanceToShow 1. The int timeGroupId is stored in a float field.
        /// </summary>
        public ConditionBasic(int sessionMaxImpresion = int.MaxValue, int sessionEnabled = 1, float sessionTimeSaveZone = 0, int sessionTimeGroupId = 0, float timeSaveZone = 0, int timeGroupId = 0, float sanceToShow = 1)
        {
            _SessionMaxImpresion = sessionMaxImpresion;
            _SessionEnabled = sessionEnabled;
            _SessionTimeSaveZone = sessionTimeSaveZone;
            _SessionTimeGroupId = sessionTimeGroupId;
            _TimeSaveZone = timeSaveZone;
            _TimeGroupId = timeGroupId;
            _SanceToShow = sanceToShow;
        }
    }
}
