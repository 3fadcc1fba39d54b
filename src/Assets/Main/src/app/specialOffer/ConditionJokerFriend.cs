/*
 * Condition with three flags, on the joker prerequisite, on server enablement and on the free use.
 * The constructor sets all three and gives none a default.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.screens.specialOffer.condition;
using Assets.Main.src.app.model.user;
using UnityEngine;
using Assets.Main.src.app;

namespace Assets.Main.src.app.specialOffer
{
	class ConditionJokerFriend : Condition
	{
		public bool _PrerequisiteJokerActive;
		public bool _RequireServerEnabled;
        public bool _OnlyIfFreeNotUsed;

        public ConditionJokerFriend(bool prerequisiteJokerActive,  bool requireServerEnabled, bool onlyIfFreeNotUsed)
        {
            _PrerequisiteJokerActive = prerequisiteJokerActive;
            _RequireServerEnabled = requireServerEnabled;
            _OnlyIfFreeNotUsed = onlyIfFreeNotUsed;
        }
    }
}
