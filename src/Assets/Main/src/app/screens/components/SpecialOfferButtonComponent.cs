/*
 * Shows the first timed special offer on a button, hiding the button when there is none. The icon
 * variant and hue depend on the offer id, and the stripes scroll faster with a glow near the end.
 * A CallBackManager update refreshes it every 0.25 s, and a new-offer signal refreshes it at once
 * with particles. A click asks the manager to show the offer and stops auto spin.
 */
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
 
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.specialOffer;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{

    public class SpecialOfferButtonComponent : MonoBehaviour
    {
        [Header("System")]
        [SerializeField]
        private Button offerButton;
        [SerializeField]
        private DynamicMaterial offerButtonBg;
        [SerializeField]
        private Text timerTextButton;
        [SerializeField]
        private GameObject aletGlow;
        [SerializeField]
        private InfiniteMove offerInfiniteMove;


        [SerializeField]
        private GameObject offerType1Default;
        [SerializeField]
        private GameObject offerType2Wheel;
        [SerializeField]
        private GameObject offerType3ExtraCurrency;

        [Header("Graphics - Default")]
        [SerializeField]
        private float defaultHue = -0.05f;

        [Header("Graphics - ExtraCurrency")]
        [SerializeField]
        private float extraCurrencyHue = -0.6f;

        /// <summary>
        /// Kept so the same delegate can be removed in OnDestroy; it stays null if Start never ran.
        /// </summary>
        private Action m_RefreshUpdate;

        private void Awake()
        {
            offerButton.onClick.AddListener(this.SpecialOfferButtonClick);
            SpecialOfferManager.Instance.SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP.AddListener(this.CreateNewTimeSpecialOffer);

            // Hides every variant before the first refresh.
            this.ResetToDefaults();
        }

        private void Start()
        {
            m_RefreshUpdate = () => { RefreshSpecialOffer(); };
            CallBackManager.Instance.AddUpdate(m_RefreshUpdate, 0.25f);
            RefreshSpecialOffer();
        }

        private void OnDestroy()
        {
            SpecialOfferManager.Instance.SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP.RemoveListener(this.CreateNewTimeSpecialOffer);
            if (m_RefreshUpdate != null)
            {
                CallBackManager.Instance.RemoveUpdate(m_RefreshUpdate);
            }
        }

        public void SetInteractable(bool interactable)
        {
            offerButton.interactable = interactable;
        }

        private void CreateNewTimeSpecialOffer()
        {
            RefreshSpecialOffer(true);
        }

        private void RefreshSpecialOffer(bool newCreation = false)
        {
            if (newCreation)
            {
                EffectHelper.Instance.ShowParticlesSpecialOfferActivated(offerButton.transform.position);
            }

            SpecialOfferInfo specialOfferInfo = SpecialOfferManager.Instance.GetFirstSpecialOfferTimed();

            // With no offer the button is hidden and the method returns before touching the other
            // visuals.
            this.offerButton.gameObject.SetActive(specialOfferInfo._Vo != null);
            if (specialOfferInfo._Vo == null)
            {
                return;
            }

            // Clears all variants and the hue each refresh, so only the current offer's variant
            // stays on when the offer changes.
            this.ResetToDefaults();

            switch (specialOfferInfo._Definition._SpecialOfferId)
            {
                case "dealOfFun":
                    this.ShowWheel();
                    break;
                case "gemsOffer":
                    this.ShowExtraCurrency();
                    break;
                // Building offers reuse the default icon but take the extra-currency hue.
                case "buildingOffer":
                    this.ShowBuilding();
                    break;
                default:
                    this.ShowDefault();
                    break;
            }

            // At 60 or less time left, the glow turns on and the stripes scroll at -0.2 instead of
            // -0.09.
            if (SpecialOfferManager.Instance.GetTimeLeftTimeOfferFloat(specialOfferInfo._Vo._SpecialOfferId) <= 60)
            {
                this.aletGlow.SetActive(true);
                this.offerInfiniteMove._OffsetXSpeed = -0.2f;
            }
            else
            {
                this.offerInfiniteMove._OffsetXSpeed = -0.09f;
                this.aletGlow.SetActive(false);
            }
            this.timerTextButton.text = SpecialOfferManager.Instance.GetTimeLeftTimeOffer(specialOfferInfo._Vo._SpecialOfferId);
        }


        private void ShowDefault()
        {
            offerType1Default.SetActive(true);
        }

        private void ShowWheel()
        {
            offerType2Wheel.SetActive(true);
        }

        private void ShowExtraCurrency()
        {
            offerButtonBg.SetHue(extraCurrencyHue);
            offerType3ExtraCurrency.SetActive(true);
        }

        private void ShowBuilding()
        {
            offerButtonBg.SetHue(extraCurrencyHue);
            offerType1Default.SetActive(true);
        }

        private void ResetToDefaults()
        {
            offerButtonBg.SetHue(defaultHue);

            offerType1Default.SetActive(false);
            offerType2Wheel.SetActive(false);
            offerType3ExtraCurrency.SetActive(false);
        }

        private void SpecialOfferButtonClick()
        {
            // Asks the manager to show the offer before auto spin is stopped and the click is
            // tracked.
            SpecialOfferManager.Instance.ShowOfferIfRuning();

            StopAutoSpin();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        private static void StopAutoSpin()
        {
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                LevelScreenView.Instance.CurrentLevelEngine.StopAutoSpin();
            }
        }
    }

}
