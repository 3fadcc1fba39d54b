/*
 * Reuses the books offer popup but buys and times the separate "booksOfferV2" key. Init, closing
 * and layout come from SpecialOfferBooksView, so it shows the same CATEGORY_OFFER_SPECIAL product.
 */
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.specialOffer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [ScreenViewPath("SpecialOffer/SpecialOfferBooks2Popup")]
    public class SpecialOfferBooksV2View : SpecialOfferBooksView
    {
        protected override void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            // GetType().Name is the runtime type, so this logs "SpecialOfferBooksV2View/BuyClick".
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"click");
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId,"booksOfferV2",(productId, succes) =>
            {
                if (succes)
                {
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
            
        }

        protected override void Update()
        {
            // Rewritten every frame with the time left on the V2 key, replacing the base class's
            // "booksOffer" countdown.
            _TimerText.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer("booksOfferV2");
        }
    }
}
