/*
 * Builds an on-screen notice that someone has won a jackpot. ShowNotification works out the amount
 * from the jackpot's type and the bet now selected on the Sizzling Jackpot slot, then
 * CreateNotification instantiates the prefab for that type and stacks it in the first free row.
 * Each notice frees its row and destroys itself when its animation ends.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.inGameNotification
{
	public class JackpotNotification : MonoBehaviour
	{

		[SerializeField]
		private AnimationBasic _AnimationBasic;
		[SerializeField]
		private Text _PriceText;
		[SerializeField]
		private Text _NameText;
		[SerializeField]
		private JackpotNotification _PrefabGrant;
		[SerializeField]
		private JackpotNotification _PrefabMajor;
		[SerializeField]
		private JackpotNotification _PrefabMinor;

		/// <summary>
		/// Tracks one flag per notification row: true means the row is free again, and a new row is
		/// appended when none is.
		/// </summary>
		private List<bool> m_Positions = new List<bool>();

		public GameObject ShowNotification(NotificationVo.JackpotNotificationVo notification)
		{
			var jackpotDef = JackpotManazer.Instance.GetJackpotDefinition(notification.JackpotID);
			int type = jackpotDef._JackpotType;

			// Bet list entry 0 supplies the minimum and maximum bets, and entry 1's maximum is
			// used as the super bet.
			var minBetValue = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MinBet;
			var maxBetValue = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet;
            var superBet = AllDefinitions.Economy.GetBetsConfigList("SlotDefSizzlingJackpot")[1].MaxBet;
            long actualBet = GameModel.Instance._GameState.CurrentSelectedBet;

            double jpValue = notification.WinBase;

			if ((LevelScreenView.Instance != null)
                 && (LevelScreenView.Instance._CurrentSlotsDefinition != null) 
                 && (LevelScreenView.Instance._CurrentSlotsDefinition._SlotId == "SlotDefSizzlingJackpot"))
			{
				// At the minimum bet, each jackpot tier is priced at a different bet: minor at the
				// minimum, major at the maximum and grand at the super bet. Any bet that matches
				// none of these three keeps the notification's WinBase.
				if (actualBet == minBetValue)
				{
					if (type == JackpotManazer.TYPE_MINOR)
					{
						jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", minBetValue);
					}
					if (type == JackpotManazer.TYPE_MAJOR)
					{
						jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", maxBetValue);
					}
					if (type == JackpotManazer.TYPE_GRAND)
					{
						jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", superBet);
					}
				}
				else if (actualBet == maxBetValue)
				{
					if (type == JackpotManazer.TYPE_MINOR || type == JackpotManazer.TYPE_MAJOR)
					{
						jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", maxBetValue);
					}
					else if (type == JackpotManazer.TYPE_GRAND)
					{
						jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", superBet);
					}
				}

				else if (actualBet == superBet)
				{
					jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", superBet);
				}
			}
			else
            {
				// Away from the Sizzling Jackpot slot, the amount is always taken at the super
				// bet.
				jpValue = JackpotManazer.Instance.GetJackpot(notification.JackpotID, "SlotDefSizzlingJackpot", superBet);
			}

			// An expired notification shows a random opponent name; otherwise it shows the
			// player's own name.
			return CreateNotification(jpValue,
				notification.IsExpired ?
				OponentsHelper.Instance().GetRandomName(0.3f) : OponentsHelper.Instance().GetPlayerName(), type);
		}

		private GameObject CreateNotification(double win, string name, int type)
		{
			// Falls back to the grand prefab for a type that matches no tier.
			var toCreate = _PrefabGrant;

			if (type == JackpotManazer.TYPE_GRAND)
			{
				toCreate = _PrefabGrant;
			}
			else if (type == JackpotManazer.TYPE_MAJOR)
			{
				toCreate = _PrefabMajor;
			}
			else if (type == JackpotManazer.TYPE_MINOR)
			{
				toCreate = _PrefabMinor;
			}

			var notification = Instantiate(toCreate);
			notification._NameText.text = name + " win:";
			notification._PriceText.text = StringHelper.FormatCurrency(win, true);
			notification.gameObject.transform.SetParent(ScreenHolder.Instance.transform, false);

			int position = -1;

			// Reuses the lowest free row and marks it taken.
			for (int index = 0; index < m_Positions.Count; index++)
			{
				if (m_Positions[index])
				{
					m_Positions[index] = false;
					position = index;
					break;
				}
			}

			if (position == -1)
			{
				m_Positions.Add(false);
				position = m_Positions.Count - 1;
			}

			// Rows stack downward 120 units apart from y = 145; for example, row 2 sits at y =
			// -95.
			notification.transform.localPosition = new Vector3(-1200, 145 + (position * -120));

			// When the animation ends, the row becomes free again and the notification is
			// destroyed.
			notification._AnimationBasic.SIGNAL_ANIMATION_COMPLETED.AddOnce(() =>
			{
				m_Positions[position] = true;
				notification.gameObject.DestroySave();
			});

			return notification.gameObject;
		}
	}
}
