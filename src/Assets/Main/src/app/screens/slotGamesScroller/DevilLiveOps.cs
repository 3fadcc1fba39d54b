/*
 * Describes the devil slot event to the live-ops system with its name, slot id and start and end
 * popups. When enabled, it shows the devil's current HP on its life component.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.game.engines.devil;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	public class DevilLiveOps : MonoBehaviour, ILiveOpsItem
	{
        string ILiveOpsItem.Name => "Devil slot";
        string ILiveOpsItem.SlotID => "SlotDefDevil";
		Type ILiveOpsItem.StartPopupID => typeof(LiveOpsDevilPopup);
        Type ILiveOpsItem.EndPopupID => typeof(LiveOpsEndPopup);

        /// <summary>
        /// Progress is the share of HP already removed: at full HP it is 0, at half HP it is 0.5,
        /// and at 0 HP it is 1.
        /// </summary>
        float ILiveOpsItem.Progress => (float)(AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX - UserModel.Instance.UserProfileVo.DevilHPCurrent) / AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
		void ILiveOpsItem.Clear()
        {
            var userProfileVo = UserModel.Instance.UserProfileVo;
            userProfileVo.DevilTotalBankrotCoins = 0L;
            userProfileVo.DevilTotalBetCoins = 0L;
            userProfileVo.DevilJackpot = 0L;
            // Refilling HP to the maximum returns Progress to 0, alongside the zeroed coin totals
            // and jackpot.
            userProfileVo.DevilHPCurrent = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
            userProfileVo.Save();
		}

        [SerializeField]
        private LifeComponentScript LifeComponent;

        void Awake()
		{
			LifeComponent.Init();
		}

		void OnEnable()
		{
            LifeComponent.RefreshLife(UserModel.Instance.UserProfileVo.DevilHPCurrent, true, false);
		}
	}
}
