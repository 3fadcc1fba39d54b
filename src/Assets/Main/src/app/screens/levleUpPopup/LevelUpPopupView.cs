/*
 * Level-up popup that shows the new level, the coin reward and the new max bet, and lets the
 * player claim the reward normally or doubled through a rewarded video. Init fills the texts and
 * resets the buttons, FadeIn scales the panel in, and either button click (or a timed auto-click)
 * ends in GetReward. GetReward grants the coins with a fly animation, slides the panel away, then
 * closes all popups and tells LevelEngine the level-up is done. The m_CanClose flag keeps the
 * popup from being closed before a reward has been claimed.
 */
using System.Reflection;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("LevelUpPopup")]
    public class LevelUpPopupView : ScreenView
    {
        public GameObject DoubleButtonSipka;
        public GameObject    Panel;
        public Button   CloseButton;
        public Button   DoubleButton;
        public Text     LevelText;
        public Text     CreditsText;
        public Text     MaxBetText;
        public Text     DoubleText;
        /// <summary>
        /// World positions where the coin fly animation starts for the normal and the doubled
        /// reward.
        /// </summary>
        public GameObject    PositionNormalCoin;
        public GameObject    PositionDoubleCoin;        
        public AnimationBasic AnimationBasic;
        
        /// <summary>
        /// False from Init until GetReward runs; CanClose returns it, so the popup reports it
        /// cannot close before a reward is claimed.
        /// </summary>
        private bool m_CanClose;

        protected override void Awake()
        {
            base.Awake();
            
            CloseButton.onClick.AddListener(NormalButtonClick);
            DoubleButton.onClick.AddListener(DoubleButtonClick);
        }

        private void NormalButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            // Cancels the timed auto-click that Init may have scheduled, so a manual click is not
            // followed by a second claim.
            CallBackManager.Instance.RemoveCallBack(NormalButtonClick);
            
            CloseButton.interactable = false;

            GetReward(false);
        }

        private void DoubleButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            
            // The pending auto-click is cancelled here too, so it cannot claim the normal reward
            // while the video plays.
            CallBackManager.Instance.RemoveCallBack(NormalButtonClick);
            DoubleButton.interactable = false;

            // GetReward is passed as the rewarded video callback; the bool it receives picks the
            // reward branch. The close button stays clickable until then.
            AdsHelper.Instance.RewardedVideo.Show(GetReward, "POSITION_LEVEL_UP", AllDefinitions.Advertisements.LEVEL_UP_DOUBLE);
        }

        private void GetReward(bool doubleReward)
        {
            // Both buttons are locked from here so the reward can be granted only once.
            m_CanClose = true;
            CloseButton.interactable = false;
            DoubleButton.interactable = false;
            
            // The max bet is refreshed only when a level screen with a current engine exists.
            if (LevelScreenView.Instance != null 
                && LevelScreenView.Instance.CurrentLevelEngine != null
             )
            {
                LevelScreenView.Instance.CurrentLevelEngine.SetMaxBet();
            }
            
            
            if( doubleReward )
            {
                // The doubled amount is the base reward times LEVEL_UP_DOUBLE with the fraction
                // dropped by the long cast, e.g. 1500 × 1.5 gives 2250.
                var levelUpReward = (long)(ProfileHelper.LastLevelUpInfo.LevelUpReward * AllDefinitions.Advertisements.LEVEL_UP_DOUBLE);
                AnalyticsWrapper.ReportLevelUpReward( levelUpReward );
                EffectHelper.Instance.AddSoftCurrencyAnimated(levelUpReward ,PositionDoubleCoin.transform.position, ListaTopScript.Instace.GetCoinPosition());
                BrainScript.Instance.TrackFreeAddCredit(ProfileHelper.LastLevelUpInfo.LevelUpReward);
            }
            else
            {
                AnalyticsWrapper.ReportLevelUpReward(ProfileHelper.LastLevelUpInfo.LevelUpReward);
                EffectHelper.Instance.AddSoftCurrencyAnimated(ProfileHelper.LastLevelUpInfo.LevelUpReward, PositionNormalCoin.transform.position, ListaTopScript.Instace.GetCoinPosition());
                BrainScript.Instance.TrackFreeAddCredit(ProfileHelper.LastLevelUpInfo.LevelUpReward);
            }
                        
            Sequence mySequence = DOTween.Sequence();
            // The panel slides up to local Y 800 from 1.0 s to 1.5 s, so the callback at 1.5 s
            // fires as the slide finishes.
            mySequence.Insert(1.0f, Panel.transform.DOLocalMoveY(800, 0.5f).SetEase(Ease.Linear)
            );
            
            mySequence.InsertCallback(1.5f, () =>
                {
                    ScreenHolder.Instance.CloseAllPopups();
                    // An interstitial follows only the normal claim, never the one that came
                    // through a rewarded video.
                    if ( !doubleReward )
                        AdsHelper.Instance.Interstitial.Show("POSITION_LEVEL_UP");
                    
                    Main.src.game.LevelEngine.Instance.LevelUpComplete();
                }
            );
        }


        public override void NavigationBackClicked()
        {
            // Back works like the close button only while that button is shown and still
            // clickable, so it cannot trigger a second claim.
            if (CloseButton.gameObject.activeSelf)
            {
                if (!CloseButton.interactable) return;
                NormalButtonClick();
            }
        }

        public override bool CanClose()
        {
            return m_CanClose;
        }

        public override void FadeIn()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            // Position is reset because a previous close left the panel at Y 800; the scale then
            // grows from 0 to 1 over 0.5 s.
            Panel.transform.localPosition = Vector3.zero;
            Panel.transform.localScale = new Vector3(0, 0, 0);
            Panel.transform.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }
        
        private void FadeInComplete()
        {
        }
        
        public override void Init()
        {
            base.Init();

            AnalyticsWrapper.TrackLevelUp();
            
            m_CanClose = false;
            
            LevelText.text      = ProfileHelper.GetPlayerLevel().ToString();
            CreditsText.text    = StringHelper.FormatCurrency(ProfileHelper.LastLevelUpInfo.LevelUpReward, false);
            
            // Same doubled amount as GetReward computes, so the label matches what is paid.
            DoubleText.text = StringHelper.FormatCurrency(( long )( ProfileHelper.LastLevelUpInfo.LevelUpReward * AllDefinitions.Advertisements.LEVEL_UP_DOUBLE ), false);
            
            // Reads the current slot from LevelScreenView.Instance, so that instance and its slot
            // definition must exist when Init runs.
            MaxBetText.text = StringHelper.FormatCurrency(
                ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), LevelScreenView.Instance._CurrentSlotsDefinition._SlotId), false);
            
            CloseButton.gameObject.SetActive(true);
            CloseButton.interactable = true;
            DoubleButton.interactable = true;
            // The double option appears only when a rewarded video is ready to show.
            DoubleButton.gameObject.SetActive(AdsHelper.Instance.RewardedVideo.IsReady());
            
            AnimationBasic.PlayOnIndex(0, true);

            // Auto-claims the normal reward after 2 s in auto test mode, or after 8 s while auto
            // spin is waiting to start; any button click cancels this timer.
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
                CallBackManager.Instance.AddCallBack(2f, NormalButtonClick);
            else if (LevelEngine.Instance.IsWaitingToStartAutoSpin)
                CallBackManager.Instance.AddCallBack(8f, NormalButtonClick);
        }
    }
}
