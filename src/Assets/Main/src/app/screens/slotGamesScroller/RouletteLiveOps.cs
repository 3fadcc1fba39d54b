/*
 * Add-on for a slot tile that sits on the same GameObject as a SlotGameItem. Through ILiveOpsItem
 * it gives the live-ops system the roulette event's name, slot id, start and end popup types and
 * quest progress, and lets it clear that quest data. It also scales its own progress mask from the
 * same progress value and hooks the tile's play button, so a click flags the roulette engine as
 * live-ops.
 */
using System;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.roullete;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
    public class RouletteLiveOps : MonoBehaviour, ILiveOpsItem
    {
        [SerializeField]
        private RectTransform m_ProgressMask;

        private float m_MaxProgrresbarWidth;


        private SlotGameItem m_SlotGameItem;

        string ILiveOpsItem.Name         => "Roulette";
        string ILiveOpsItem.SlotID       => "SlotRouletteLiveOps";
        Type ILiveOpsItem.    StartPopupID => typeof ( LiveOpsRoulettePopup );
        Type ILiveOpsItem. EndPopupID => typeof ( LiveOpsEndPopup );

        float ILiveOpsItem.Progress
        {
            get
            {
                return RouletteDefinitions.GetQuestSystemData("SlotRouletteLiveOps").ProgressPercentage;
            }
        }

        void ILiveOpsItem.Clear()
        {
            RouletteDefinitions.Clear("SlotRouletteLiveOps");
        }

        private void Awake()
        {
            m_MaxProgrresbarWidth = m_ProgressMask.sizeDelta.x;
            // Requires a SlotGameItem on the same object, because OnEnable and OnDisable hook its
            // play button.
            m_SlotGameItem = this.GetComponent<SlotGameItem>();
        }

        private void OnEnable()
        {
            // Width is progress times the full width captured in Awake; for example, 0.25 of 200
            // gives 50.
            float progress = RouletteDefinitions.GetQuestSystemData("SlotRouletteLiveOps").ProgressPercentage;
            Vector2 rect = m_ProgressMask.sizeDelta;
            rect.x = m_MaxProgrresbarWidth * progress;
            m_ProgressMask.sizeDelta = rect;

            m_SlotGameItem._PlayButton.CLICK.AddListener(OnPlayButtonClicked);
        }

        private void OnDisable()
        {
            m_SlotGameItem._PlayButton.CLICK.RemoveListener(OnPlayButtonClicked);
        }

        private void OnPlayButtonClicked()
        {
            RouletteEngine.IsLiveOps = true;
        }
    }
}
