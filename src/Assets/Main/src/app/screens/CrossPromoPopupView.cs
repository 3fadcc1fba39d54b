/*
 * Popup that advertises another app with a reward amount and a picture for the active local promo.
 * Init fetches the promo, logs the show and fills in the text and image. Install marks the promo
 * accepted, saves the profile, opens a link and closes the popup, while Later only closes it. Both
 * buttons are wired once in Awake.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.components;
using Assets.Main.src.app.specialOffer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Main.src.app.screens
{
    [ScreenViewPath("CrossPromoPopUp")]
    public class CrossPromoPopupView : ScreenView
    {
        public GameObject Panel;

        public Button Install;
        public Button Later;
        public TextMeshProUGUI RewardText;
        public LoadExternalTexture _LoadExternalTexture;

        /// <summary>
        /// Set only in Init when a promo is found; InstallAppClick reads it directly.
        /// </summary>
        private CrossPromoAppVO m_CrossPromoApp = null;

        protected override void Awake()
        {
            base.Awake();

            Later.onClick.AddListener(LaterClick);
            Install.onClick.AddListener(InstallAppClick);
        }

        void InstallAppClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            m_CrossPromoApp._InstallAccepted = true;
            UserModel.Instance.UserProfileVo.Save();

            // Only an exactly empty custom link falls back to a store page built from the package
            // name; any other value is opened as given.
            if (m_CrossPromoApp._UrlCustomLink == string.Empty)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + m_CrossPromoApp._PackageName);
            }
            else
            {
                Application.OpenURL(m_CrossPromoApp._UrlCustomLink);
            }

            SpecialOfferManager.Instance.CancelAllContinueActions();

            ScreenHolder.Instance.CloseLastPopup();
        }

        public void LaterClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void Init()
        {
            var item = CrossPromo.Instance.GetActiveLocalPromo();
            // The show is logged before the null check, so it is logged even when no promo is
            // active.
            CrossPromo.Instance.TrackShowCross(item);

            if (item != null)
            {
                m_CrossPromoApp = item;

                // The reward scales with the player's basic hourly income: a server reward of 3
                // and an hourly income of 1000 display as 3000, formatted as currency.
                var value = m_CrossPromoApp._LastServerReward * ProfileHelper.GetIncomecHourlyCreditsBasic();
                RewardText.text = StringHelper.FormatCurrency(value);
                _LoadExternalTexture.SetTextureAsych(m_CrossPromoApp._LastServerPictureURL);
            }

            base.Init();
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = new Vector3(0, 0, 0);
            Panel.transform.localScale = new Vector3(0, 0, 0);

            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f)
                 .SetEase(Ease.OutBack)
                 .OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {
        }
    }
}
