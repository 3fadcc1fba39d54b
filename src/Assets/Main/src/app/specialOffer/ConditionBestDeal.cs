/*
 * Condition carrying one count, _ClearImpresion, which defaults to 3.
 */
using Assets.Main.src.app.screens.specialOffer.condition;

namespace Assets.Main.src.app.specialOffer
{
    internal class ConditionBestDeal : Condition
    {
        public int _ClearImpresion;

        public ConditionBestDeal(int clearImpresion = 3)
        {
            _ClearImpresion = clearImpresion;
        }
    }
}
