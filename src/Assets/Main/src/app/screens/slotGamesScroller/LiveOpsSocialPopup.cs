/*
 * Popup that advertises the social tournament slot and shows one tournament's jackpot as a dollar
 * amount. OnEnable wires both buttons and picks the tournament to display, and OnDisable unwires
 * them. The main button closes all popups and sends the player to the "SlotDefSocial" slot using
 * the same level and jackpot rules as the slot list. The close button dismisses only the top
 * popup.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.screens.paytablePopup;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.game.engines.Social;
using System.Collections.Generic;
using static Assets.Main.src.game.engines.Social.SocialDefinitions;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
    [ScreenViewPath("Prefabs/LiveOps/LiveOpsSocialPopup")]
    public class LiveOpsSocialPopup : ScreenView
    {
        [SerializeField]
        private RectTransform m_Panel;

        [SerializeField]
        private Button m_Button;

        [SerializeField]
        private Button m_CloseButton;

        [SerializeField]
        private Assets.External_Assets.Utils.TextHelper m_JackpotText;

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Button.onClick.AddListener(OnButtonClicked);
            m_CloseButton.onClick.AddListener(OnCloseButtonClicked);

            // The formatting options are set before the number is written below, so the jackpot
            // text is built with them.
            m_JackpotText._clearZero = true;
            m_JackpotText.SetPrefix("$");

            SocialManager socialManager = SocialManager.Instance();
            Dictionary<ETournamentType, TournamentData> tournaments = socialManager.GetTournaments();
            // Steps tournament types down from GRANDMASTER while the value stays above zero and
            // shows the first type present in the dictionary, so the highest available one wins.
            // If none is present, the text keeps whatever it held before.
            for (ETournamentType type = ETournamentType.GRANDMASTER; type > 0 ; --type)
            {
                if (!tournaments.ContainsKey(type))
                    continue;

                // The chosen tournament is refreshed before its jackpot is read from the
                // dictionary entry.
                socialManager.ForceUpdateTournament(type);

                TournamentData tournamentSelected = tournaments[type];
                long coins = tournamentSelected.GetJackpot();
                m_JackpotText.SetNumber(coins);
                // Only one tournament is shown, so the loop stops at the first match.
                break;   


            }
            
        }

        protected override void OnDisable()
        {
            m_Button.onClick.RemoveListener(OnButtonClicked);
            m_CloseButton.onClick.RemoveListener(OnCloseButtonClicked);
            base.OnDisable();
        }

        public override void FadeIn()
        {
            // From() starts the panel at local y 800 and slides it to its laid-out position in 0.4
            // s after a 0.2 s delay, with an OutBack overshoot.
            m_Panel.DOLocalMoveY(800, 0.4f).From().SetEase(Ease.OutBack).SetDelay(0.2f).OnComplete(() => { ; });
        }

        private void OnButtonClicked()
        {
            ScreenHolder.Instance.CloseAllPopups();
            SlotsDefinition definition = SlotsFactory.GetDefinition("SlotDefSocial");
            ItemPlayButtonClick(definition);

    
        }

        private void ItemPlayButtonClick(SlotsDefinition definition)
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // Logged as the class name plus "/ItemPlayButtonClick", for example
            // "LiveOpsSocialPopup/ItemPlayButtonClick".
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // A slot is locked while its required level is above the player's level: with level 10
            // required, a level 9 player gets the need-level popup and a level 10 player goes on.
            if (definition._LevelNeed > ProfileHelper.GetPlayerLevel())
            {
                ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>((popup) =>
               {
                   popup.SetParams(definition._LevelNeed, string.Format("You need Level {0}.\n Keep playing!", definition._LevelNeed));
               });
            }
            else if (definition._JackpotDefinitionId == null)
            {
                LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                ScreenHolder.Instance.CloseLastPopup(false);
                ScreenHolder.Instance.ShowScreen<LevelScreenView>();
            }
            else if (definition._SlotId == "SlotDefSizzlingJackpot" && UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpins > 0)
            {
                LevelScreenView.Instance._CurrentSlotsDefinition = definition;
                GameModel.Instance._GameState.CurrentSelectedBet = UserModel.Instance.UserProfileVo.SizzlingJackpotFreeSpinsBet;
                ScreenHolder.Instance.CloseLastPopup(false);
                ScreenHolder.Instance.ShowScreen<LevelScreenView>();
            }
            else
            {
                // Any other jackpot slot, including the sizzling slot with no free spins left,
                // goes through the jackpot entry popup with this definition.
                ScreenHolder.Instance.ShowScreen<EnterToJackpotPopupView>((popup) =>
               {
                   popup.SetParams(definition);
               });
            }
        }
        private void OnCloseButtonClicked()
        {
            ScreenHolder.Instance.CloseLastPopup(forceClose: false);
        }
    }
}
