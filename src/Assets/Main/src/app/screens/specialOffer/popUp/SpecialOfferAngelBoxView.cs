/*
 * Runs a one-product purchase popup that grants its reward in two steps. Init resets the popup to
 * its pre-purchase state, loads the first product of the angel-box category and caches its coin
 * value in m_Credit. A successful purchase through SpecialOfferManager hides Close, plays the
 * second animation, animates the coin text to m_Credit and makes CanClose return false. When the
 * text animation signals completion, the collect button and particles appear, and CollectClick
 * adds m_Credit as soft currency and closes the popup. Init must run before BuyClick, because
 * BuyClick reads the product list that Init fills.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.Main.src.app.screens.specialOffer.popUp
{
    [ScreenViewPath("SpecialOffer/SpecialOfferAngelBoxPopup")]
    public class SpecialOfferAngelBoxView : ScreenView
    {
        
        public GameObject Panel;
        public Button CloseButton;
        public Button BuyButton;
        public Button CollectButton;

        public Assets.External_Assets.Utils.TextHelper _CoinInfoText;
        public Text _PriceText;
        public GameObject Particle1;
        public GameObject Particle2;

        public AnimationBasic AnimationBasic;
        
        /// <summary>
        /// Filled by Init; every handler reads index 0, so it needs at least one product, or
        /// indexing throws ArgumentOutOfRangeException.
        /// </summary>
        private List<GameProductVo> _actualProductList = new List<GameProductVo>();

        /// <summary>
        /// Coin value of the shown product, set in Init from its price info; it is both the target
        /// of the text animation and the amount CollectClick grants.
        /// </summary>
        private long m_Credit = 0;
        
        /// <summary>
        /// Set when a purchase succeeds and cleared only in Init; CanClose reports its negation.
        /// </summary>
        private bool m_AnimationInProgress = false;

        private const string SPECIAL_OFFER_ID = "mysteryOffer";
        private const string CATEGORY = "CATEGORY_OFFER_ANGEL_BOX";
        
        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseClick);
            BuyButton.onClick.AddListener(BuyClick);
            CollectButton.onClick.AddListener(CollectClick);
            // This subscription makes the end of the post-purchase text animation reveal the
            // collect button and particles.
            _CoinInfoText.SIGNAL_ANIMATION_TEXT_COMPLETED.AddListener(TextAnimationCompleted);
            _CoinInfoText.SetPrefix("$");
        }

        private void TextAnimationCompleted()
        {
            EffectHelper.Instance.ShowParticlesCoinsFall().GetComponent<ParticleSystemRenderer>().sortingOrder = 30;
            CollectButton.gameObject.SetActive(true);
            Particle1.SetActive(true);
            Particle2.SetActive(true);
        }

        private void CollectClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            // Credit is granted here, after the animation, not in the purchase callback.
            ProfileHelper.AddSoftCurrency(m_Credit);
            
            // Passes true here, while CloseClick uses the default argument.
            ScreenHolder.Instance.CloseLastPopup(true);
            

        }

        public override bool CanClose()
        {
            return !m_AnimationInProgress;
        }
   
        private void BuyClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"click");
            // The callback receives the product id and a success flag; on failure the popup stays
            // unchanged.
            SpecialOfferManager.Instance.BuySpecialOffer(_actualProductList[0].GameProductId,SPECIAL_OFFER_ID,(productId, succes) =>
            {
                if (succes)
                {
                    CloseButton.gameObject.SetActive(false);
                    // Index 1 plays only after a purchase; Init plays index 0.
                    AnimationBasic.PlayOnIndex(1);
                    _CoinInfoText.SetNumberWithAnimation(m_Credit,7,1);
                    // From here CanClose returns false until Init runs again.
                    m_AnimationInProgress = true;
                    
                    // Each successful purchase stores a new random multiplier, bounded by the two
                    // AngelSlot constants, in the shared game state, then saves with instantSave
                    // false.
                    GameModel.Instance._GameState.SpecialOfferAngelBoxCurrentRandomBonusMultiplier = UnityEngine.Random.Range(AllDefinitions.AngelSlot.ANGEL_BOX_OFFER_RANDOM_MIN_MULTIPLIER, AllDefinitions.AngelSlot.ANGEL_BOX_OFFER_RANDOM_MAX_MULTIPLIER); 
                    GameModel.Instance.Save(instantSave: false);
                    AnalyticsWrapper.TrackOfferConversion(GetType().Name,productId,"buy");
                }
            });
        }
        
        protected void CloseClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void FadeIn()
        {
            // DOTween From() starts the panel at local y 800 and moves it to its placed position
            // over 0.4 s after a 0.2 s delay; OutBack overshoots slightly before it settles.
            Panel.transform.DOLocalMoveY(800,0.4f).From().SetEase(DG.Tweening.Ease.OutBack).SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            
        }

        protected override void Update()
        {
        }


        public override void Init()
        {
            base.Init();
            
            // Resets state left by an earlier purchase, so a reopened popup starts with Close
            // shown, Collect and particles hidden and animation index 0 playing.
            m_AnimationInProgress = false;
            CollectButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(true);
            Particle1.SetActive(false);
            Particle2.SetActive(false);
            AnimationBasic.PlayOnIndex(0);
            
            ProfileHelper.AddImpressionBuySomething();
            
            _actualProductList = PurchaseHelper.GetActualSpecialOfferProducts(CATEGORY);
            
            AnalyticsWrapper.TrackOfferConversion(GetType().Name,_actualProductList[0].GameProductId,"show");
            var priceInfo = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(_actualProductList[0]);
            _PriceText.text = "for " + priceInfo.Price ;
            m_Credit = priceInfo.CoinsValue;
        }
    }
}
