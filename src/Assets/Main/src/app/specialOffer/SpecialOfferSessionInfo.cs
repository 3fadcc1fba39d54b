/*
 * Carries one integer field, an impression counter for special offers.
 */
using Assets.Main.src.app.model;
using Assets.External_Assets.Utils;



namespace Assets.Main.src.app.specialOffer
{
	public class SpecialOfferSessionInfo
	{
		public int _SessionImpresion;
	}
}
