/*
 * Condition with no data; its type alone marks the check.
 */
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.specialOffer.condition;
using UnityEngine;

namespace Assets.Main.src.app.specialOffer
{
	class ConditionPiggyFull : Condition
    {
        public ConditionPiggyFull()
        {

        }
    }
}
