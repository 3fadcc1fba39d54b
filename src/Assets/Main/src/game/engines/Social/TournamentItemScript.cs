/*
 * Shows one tournament entry and forwards clicks on it to the social manager. Setup stores the
 * manager and tournament type, sets the background from that type's GUI definition and makes the
 * selector button activate that tournament. UpdateLabels then refreshes the caption, timer,
 * jackpot and position text.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.External_Assets.Utils;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.utils;
using Firebase.Database;

namespace Assets.Main.src.game.engines.Social
{
    public class TournamentItemScript : MonoBehaviour, IInspectable
    {
        [SerializeField] private Button SelectorButton;
        [SerializeField] private Text CaptionText;
        [SerializeField] private Text TimerText;
        [SerializeField] private TextHelper JackpotText;
        [SerializeField] private Text ButtonText;
        [SerializeField] private Text DescriptionText;
        [SerializeField] private Image Background;

        private SocialManager Controller;
        private SocialDefinitions.ETournamentType MyTournamentType;
        /// <summary>
        /// Holds the last positive jackpot shown, so it starts at 0 and that is what displays until
        /// a positive jackpot arrives.
        /// </summary>
        private long lastValue = 0;
        public void Setup(SocialManager myController, SocialDefinitions.ETournamentType myTournamentType)
        {
            Controller = myController;
            MyTournamentType = myTournamentType;
            Background.sprite = Controller.Gui().GetGuiDefinition(myTournamentType).SelectionBackground;
            JackpotText.SetPrefix("$");

            SelectorButton.onClick.AddListener(() =>
            {
                Controller.ActivateTournament(MyTournamentType);
            });
        }

        public SocialDefinitions.ETournamentType GetMyType()
        {
            return MyTournamentType;
        }

        public void UpdateLabels(string captionText, string timerText, long jackpot, int pIndex, int totalPlayers, string descriptionText)
        {
            CaptionText.text = captionText;
            TimerText.text = timerText;

            // A jackpot of zero or less keeps the previous amount on screen: 500 shows $500 and is
            // stored, and a later 0 still shows $500.
            if (jackpot > 0)
            {
                JackpotText.SetNumberWithAnimation(jackpot);
                lastValue = jackpot;
            }
            else
            {
                JackpotText.SetNumberWithAnimation(lastValue);
            }

            // A positive pIndex means the player already has a place: pIndex 3 with totalPlayers
            // 10 gives "Position: 3 / 10" and a PLAY button. Otherwise the given description and
            // JOIN are shown.
            DescriptionText.text = pIndex > 0 ? string.Format("Position: {0} / {1}", pIndex, totalPlayers) : descriptionText;
            ButtonText.text = pIndex > 0 ? "PLAY" : "JOIN";
        }

    }
}
