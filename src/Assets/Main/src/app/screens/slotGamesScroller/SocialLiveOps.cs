/*
 * Live-ops tile for a social tournament event: it reports a fixed name, slot id and start and end
 * popup types, and shows the jackpot of the highest tournament type present. Each time the
 * count-up animation completes it reads the jackpot again and animates to it, so the figure keeps
 * refreshing while the tile is enabled.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.user;
using Assets.Main.src.game.engines.Social;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	public class SocialLiveOps : MonoBehaviour, ILiveOpsItem
	{
		[SerializeField]private TextHelper m_JackpotText;
		private bool m_FirstTime;

		string ILiveOpsItem.Name
	    {
	        get => "Diamond League";
	    }

	    string ILiveOpsItem.SlotID
		{
			get => "SlotDefSocial";
		}

		System.Type ILiveOpsItem.StartPopupID
		{
			get => typeof(LiveOpsSocialPopup);
		}

		System.Type ILiveOpsItem.EndPopupID
		{
			get => typeof(LiveOpsEndPopup);
		}

		float ILiveOpsItem.Progress
		{
			get => 0;
		}

		void ILiveOpsItem.Clear()
		{
			
		}

		void OnEnable()
		{
			// Each enable starts from $0 with a quick first animation.
			m_FirstTime = true;
			m_JackpotText._clearZero = true;
			m_JackpotText.SetPrefix("$");
			m_JackpotText.SetNumber(0);
			m_JackpotText.SIGNAL_ANIMATION_TEXT_COMPLETED.AddListener(OnAnimationComplete);
			RefreshJackpot();
		}

		void OnDisable()
		{
			m_JackpotText.SIGNAL_ANIMATION_TEXT_COMPLETED.RemoveListener(OnAnimationComplete);
		}

		void RefreshJackpot()
		{
			SocialManager manager = SocialManager.Instance();
			if (manager == null)
			{
				return;
			}

			Dictionary<SocialDefinitions.ETournamentType, TournamentData> typesList = manager.GetTournaments();
			// Walks tournament types downward from GRANDMASTER while the value is above 0, so type
			// 0 is never checked, and shows the first type present.
			for (SocialDefinitions.ETournamentType type = SocialDefinitions.ETournamentType.GRANDMASTER; type > 0; type--)
			{
				bool hasTorunament = typesList.ContainsKey(type);
				if (!hasTorunament)
				{
					continue;
				}

				manager.ForceUpdateTournament(type);
				TournamentData data = typesList[type];
				long jackpot = data.GetJackpot();
				// The first animation after enabling takes 0.2 s, later ones 2 s.
				float time = m_FirstTime ? 0.2f : 2f;
				m_JackpotText.SetNumberWithAnimation(jackpot, time);
				m_FirstTime = false;
				break;
			}
		}
		
		void OnAnimationComplete()
		{
			RefreshJackpot();
		}
	}
}
