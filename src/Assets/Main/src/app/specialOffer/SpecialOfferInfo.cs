/*
 * Struct holding a special offer VO and its definition side by side in one value.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app.specialOffer
{
    public struct SpecialOfferInfo
    {
        public SpecialOfferVO _Vo;
        public SpecialOfferDefinition _Definition;
    }
}
