/*
 * Describes the angel slot event to the live-ops system. It gives a fixed name and slot id, the
 * popups to open at start and end, and progress as collected jackpot symbols divided by
 * ANGEL_SYMBOLS_MAX. Its Clear empties the collected symbols and lines, zeroes the jackpot and
 * saves the profile. When enabled, it shows the collected symbol count on its life component.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.user;
using Assets.Main.src.game.engines.devil;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	public class AngelLiveOps : MonoBehaviour, ILiveOpsItem
	{
        string ILiveOpsItem.Name => "Heaven slot";
        string ILiveOpsItem.SlotID => "SlotDefAngel";
		Type ILiveOpsItem.StartPopupID => typeof(LiveOpsAngelPopup);
        Type ILiveOpsItem.EndPopupID => typeof(LiveOpsEndPopup);

        float ILiveOpsItem.Progress => (float)UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Count / AllDefinitions.AngelSlot.ANGEL_SYMBOLS_MAX;
		void ILiveOpsItem.Clear()
        {
            var userProfileVo = UserModel.Instance.UserProfileVo;
            userProfileVo.AngelJackpotCollectedSymbols.Clear();
            userProfileVo.AngelCollectedLines.Clear();
            userProfileVo.AngelJackpot = 0L;
            userProfileVo.Save();
		}

        [SerializeField]
        private LifeComponentScript Progress;

        void Awake()
		{
			Progress.Init();
		}

		void OnEnable()
		{
            Progress.RefreshLife(UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Count, true, false);
		}
	}
}
