/*
 * Reward popup in which the player opens a box, watches the amount count up, then collects it as
 * soft currency. SetParams must run before the popup is shown, to set the amount and reset the
 * buttons and text. OpenBoxClick starts the box animation and count-up; CollectClick pays out,
 * closes the popup and can report the win to LevelEngine. CanClose returns false, so the player
 * leaves the popup through Collect.
 */
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("AngelMysticBoxPopup")]
    public class AngelMysticBoxView : ScreenView
    {
        public GameObject Panel;
        public GameObject PointsMove;
        public Button OpenBoxButton;
        public Button CollectButton;
        public AnimationBasic AnimationBasic;
        public TextHelper _TextHelper;
        private long m_AddCurrency;
        /// <summary>
        /// When true, collecting also reports the amount to LevelEngine.JackpotWinComplete.
        /// </summary>
        public bool m_DispatchToLevelEngine;

        protected override void Awake()
        {
            base.Awake();
            OpenBoxButton.onClick.AddListener(OpenBoxClick);
            CollectButton.onClick.AddListener(CollectClick);
        }

        public void SetParams(long addCurrency, bool dispatchToLevelEngine = false)
        {
            m_AddCurrency = addCurrency;
            m_DispatchToLevelEngine = dispatchToLevelEngine;

            // Resets the text so a reused popup does not show the previous amount before the box
            // is opened.
            _TextHelper.gameObject.SetActive(false);
            _TextHelper.SetNumber(0);

            OpenBoxButton.gameObject.SetActive(true);
            PointsMove.SetActive(true);
            
            CollectButton.gameObject.SetActive(false);
        }
        void CollectClick()
        {
            // Currency is added first, then the popup is closed, then LevelEngine is notified with
            // the same amount and 0.
            ProfileHelper.AddSoftCurrency(m_AddCurrency,"DEFAULT",false, 0.4f);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ScreenHolder.Instance.CloseLastPopup(true);

            if (m_DispatchToLevelEngine)
            {
                LevelEngine.Instance.JackpotWinComplete(m_AddCurrency, 0);
            }
        }

        void OpenBoxClick()
        {
            OpenBoxButton.gameObject.SetActive(false);
            PointsMove.SetActive(false);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            // Plays animation index 1 when the box opens, while the counter runs from its reset
            // value of 0 up to the amount with a '$' prefix.
            AnimationBasic.PlayOnIndex(1,true);
            
            _TextHelper.SetPrefix("$");
            _TextHelper.SetNumberWithAnimation(m_AddCurrency,10.05f);
        }
        
        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // Slides the panel in from 250 units below its local origin after a 0.1 second delay.
            Panel.transform.DOLocalMoveY(-250, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.1f).OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {

        }

        public override bool CanClose()
        {
            return false;
        }
    }
}
