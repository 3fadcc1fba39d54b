/*
 * Popup that offers three jackpot tiers for one slot definition. SetParams stores the definition
 * and, for the one slot id handled, points each counter at its jackpot id and bet. Each play
 * button then makes that definition current on the level screen, selects the matching bet, closes
 * this popup and opens the level screen. SetParams must run before any play button is pressed,
 * because every handler reads m_SlotsDefinition.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using DG.Tweening;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.jackpot
{
	[ScreenViewPath( "EnterToJackpotPopUp" )]
	public class EnterToJackpotPopupView : ScreenView
	{
		public GameObject				Panel;
		public JackpotCounterComponent  JackpotMinor;
		public JackpotCounterComponent  JackpotMajor;
		public JackpotCounterComponent  JackpotGrant;
		public Button					PlayMinorButton;
		public Button					PlayMajorButton;
		public Button					PlayGrantButton;
		public Button					CloseButton;

		private SlotsDefinition			m_SlotsDefinition;

		protected override void Awake()
		{
			base.Awake();
			CloseButton.onClick.AddListener( CloseButtonClick );
			PlayMinorButton.onClick.AddListener(StartJacktpoSlotMinor);
			PlayMajorButton.onClick.AddListener(StartJacktpoSlotMajor);
			PlayGrantButton.onClick.AddListener(StartJacktpoSlotGrant);
		}

		private void StartJacktpoSlotMinor()
		{
			LevelScreenView.Instance._CurrentSlotsDefinition = m_SlotsDefinition;
			// For other slot ids the bet already selected is kept.
			if(m_SlotsDefinition._SlotId == "SlotDefSizzlingJackpot")
			{
				// The bet picks match SetParams, so each counter shows the jackpot at the bet its
				// button selects. Minor uses the first config's MinBet, Major uses its MaxBet, and
				// Grant uses the second config's MaxBet.
				GameModel.Instance._GameState.CurrentSelectedBet = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MinBet;
			}
			ScreenHolder.Instance.CloseLastPopup(false);
			ScreenHolder.Instance.ShowScreen<LevelScreenView>(null);
		}

		private void StartJacktpoSlotMajor()
		{
			LevelScreenView.Instance._CurrentSlotsDefinition = m_SlotsDefinition;
			if(m_SlotsDefinition._SlotId == "SlotDefSizzlingJackpot")
			{
				GameModel.Instance._GameState.CurrentSelectedBet = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet;
			}

			ScreenHolder.Instance.CloseLastPopup(false);
			ScreenHolder.Instance.ShowScreen<LevelScreenView>( null );
		}

		private void StartJacktpoSlotGrant()
		{
			LevelScreenView.Instance._CurrentSlotsDefinition = m_SlotsDefinition;
			if(m_SlotsDefinition._SlotId == "SlotDefSizzlingJackpot")
			{
				GameModel.Instance._GameState.CurrentSelectedBet = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[1].MaxBet;
			}
			ScreenHolder.Instance.CloseLastPopup(false);
			ScreenHolder.Instance.ShowScreen<LevelScreenView>( null );
		}

		private void CloseButtonClick()
		{
			SoundManager.PlaySFX( SoundModel.Instance.CommonSounds.ButtonClick );
			// The tracked name is the class name and this method's name joined by a slash,
			// "EnterToJackpotPopupView/CloseButtonClick".
			AnalyticsWrapper.TrackButtonClick( GetType().Name + "/" + MethodBase.GetCurrentMethod().Name );
			ScreenHolder.Instance.CloseLastPopup();
		}

		public override void FadeIn()
		{
			// The panel is recentred and collapsed to zero scale, then grows to full size over
			// half a second with an overshooting OutBack ease.
			Panel.transform.localPosition = Vector3.zero;
			Panel.transform.localScale = new Vector3( 0f, 0f, 0f );
			Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
		}

		private void FadeInComplete()
		{
		}

		public void SetParams(SlotsDefinition slotsDefinition)
		{
			m_SlotsDefinition = slotsDefinition;
			// For any other slot id the counters keep their previous ids and bets.
			if(m_SlotsDefinition._SlotId == "SlotDefSizzlingJackpot")
			{
				JackpotMinor.SetJackpotId(m_SlotsDefinition._JackpotDefinitionId._MinorJackpot, "SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MinBet);
				JackpotMajor.SetJackpotId(m_SlotsDefinition._JackpotDefinitionId._MajorJackpot, "SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet);
				JackpotGrant.SetJackpotId(m_SlotsDefinition._JackpotDefinitionId._GrantJackpot, "SlotDefSizzlingJackpot", AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[1].MaxBet);
			}
		}
	}
}
