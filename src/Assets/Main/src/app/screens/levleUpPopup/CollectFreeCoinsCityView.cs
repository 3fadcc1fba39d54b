/*
 * Tutorial popup that points the player to repairing a building for free coins. Init logs the show
 * step and selects building 0. SetParams hides every supported building object, picks the name for
 * the index and shows the matching object. The collect button logs a click step built from that
 * name, closes all popups and opens the city builder, while the close button force-closes only the
 * top popup. FadeIn drops the panel in from 800 units above.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.startScreen;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("CollectFreeCoinsCityPopup")]
    public class CollectFreeCoinsCityView : ScreenView
    {

        public GameObject Panel;
        public Button CollectFreeButton;
        public Button CloseFreeButton;
        public Text BuildingText;

        public List<GameObject> SupportedBuildings;
        
        /// <summary>
        /// Set by SetParams; the collect handler lowercases it into the analytics step, for example
        /// click_bank_collect.
        /// </summary>
        private string buildingName;
        protected override void Awake()
        {
            base.Awake();
            CloseFreeButton.onClick.AddListener(() => { ScreenHolder.Instance.CloseLastPopup(forceClose: true);  });
            CollectFreeButton.onClick.AddListener(() =>
            {
                // buildingName has to be set before this click, which Init does through
                // SetParams(0).
                AnalyticsWrapper.TrackTutorialStep("click_" + buildingName.ToLower() + "_collect");

                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>();
            });
        }

        public override void Init()
        {
            base.Init();
            AnalyticsWrapper.TrackTutorialStep("show_free_coins");
            SetParams(0);
        }

        public void SetParams(int selectedBuilding)
        {
            // Every supported building object is hidden first, so that only the selected one ends
            // up visible.
            foreach (GameObject tmp in this.SupportedBuildings)
            {
                tmp.SetActive(false);
            }

            // Indexes 0 to 3 map to names; any other index keeps the previous name.
            switch (selectedBuilding)
            {
                case 0:
                    this.buildingName = "BANK";
                    break;
                case 1:
                    this.buildingName = "SALOON";
                    break;
                case 2:
                    this.buildingName = "CHURCH";
                    break;
                case 3:
                    this.buildingName = "STORE";
                    break;
            }
            
            if (BuildingText != null)
            {
                BuildingText.text = "REPAIR\n" + this.buildingName;
            }

            // When the list is not empty, selectedBuilding has to be a valid index into
            // SupportedBuildings.
            if(SupportedBuildings.Count > 0)
            {
                SupportedBuildings[selectedBuilding].SetActive(true);
            }
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = Vector3.zero;
            // From() makes 800 the start value, so after a 0.2 s delay the panel moves from y 800
            // down to its zeroed position with an OutBack ease.
            Panel.transform.DOLocalMoveY(800, 0.4f).SetEase(Ease.OutBack).From().SetDelay(0.2f).OnComplete(FadeInComplete);
        }

        public override bool CanClose()
        {
            return false;
        }

        private void FadeInComplete()
        {
        }
    }
}
