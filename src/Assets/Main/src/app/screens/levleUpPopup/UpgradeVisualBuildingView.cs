/*
 * Popup for a building's new stage: it shows the building at its current level, its income,
 * particles and an upgrade sound. SetParams must run before the popup closes, because ClosePopUp
 * reads the stored VO to find the building in the scene. Closing through ContinueButton or back
 * navigation focuses the scene on that building, schedules the city collect animation and closes
 * the popup. Preview buildings are recycled through a private pool under _Pool.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.screens.startScreen;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("Prefabs/CityPrefabs/UpgradeVisualBuildingPopUp")]
    public class UpgradeVisualBuildingView : ScreenView
    {
        public GameObject _Pool;
        public GameObject Panel;
        public GameObject Particles;
        protected Building m_CurrentBuilding;
        public Button ContinueButton;
        public Text InComeText;
        public Image _PreviewBuilding;
        private BuildingVO m_BuildingVO;
        /// <summary>
        /// Previews parked by Clear and looked up by GetBuilding.
        /// </summary>
        private List<Building> m_BuildingsPool = new List<Building>();

        public UpgradeVisualBuildingView() : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            ContinueButton.onClick.AddListener(this.ClosePopUp);
        }

        /// <summary>
        /// Always false; back navigation still closes the popup through NavigationBackClicked.
        /// </summary>
        public override bool CanClose()
        {
            return false;
        }

        public override void NavigationBackClicked()
        {
            ClosePopUp();
        }

        protected virtual void ClosePopUp()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // Uses the VO from SetParams to find the scene building to show.
            Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuilding(m_BuildingVO.UniqId);
            CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.ShowBuilding(building);
            // The collect animation runs 0.15 seconds later through CallBackManager.
            CallBackManager.Instance.AddCallBack(0.15f, CityStatusProgressSingleton.Instance._CityStatusProgress.AnimateBuildingCollect);
            ScreenHolder.Instance.CloseLastPopup(true);
        }


        public override void FadeIn()
        {
            this.Panel.transform.localPosition = new Vector3(0, 0, 0);
            this.Panel.transform.localScale = new Vector3(0, 0, 0);
            this.Panel.transform.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
        }

        public void SetParams(BuildingVO buildingVO)
        {
            m_BuildingVO = buildingVO;
            InComeText.text = StringHelper.FormatCurrency(CityHelper.GetIncomeBuilding(m_BuildingVO.UniqId, false), false);

            // Turning the particles off and then on makes them start again even if they were
            // already active.
            this.Particles.SetActive(false);
            this.Particles.SetActive(true);

            // The previous preview goes back to the pool before SetView creates or reuses one.
            Clear();
            SetView(m_BuildingVO.BuildingDefinitionId, m_BuildingVO.CurrentBuildingLevel);
            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingUpgrade2);
        }

        /// <summary>
        /// Ignores the color argument and always passes its own fixed color.
        /// </summary>
        public override void RenderBackground(bool normal = false, uint color = 0x999999FFu)
        {
            base.RenderBackground(normal, 0x5C3700FFu);
        }


        /// <summary>
        /// Centres the preview on the preview image and scales it by height.
        /// </summary>
        protected void SetView(string definition, int currentLevel)
        {
            m_CurrentBuilding = GetBuilding(definition, currentLevel);
            m_CurrentBuilding.transform.SetParent(_PreviewBuilding.rectTransform);
            m_CurrentBuilding.transform.localPosition = Vector3.zero;

            Vector3 scaleCoef = GetScaleToContainer(_PreviewBuilding.rectTransform, m_CurrentBuilding._RectTransform);
            m_CurrentBuilding.transform.localScale = scaleCoef;
        }


        private void Clear()
        {
            if (m_CurrentBuilding != null)
            {
                m_CurrentBuilding.gameObject.transform.SetParent(_Pool.transform);
                m_BuildingsPool.Add(m_CurrentBuilding);
            }
            m_CurrentBuilding = null;
        }

        /// <summary>
        /// A pooled preview is matched by comparing its _BuildingPrefabUrl with the definition id.
        /// Otherwise a non-destroyed building is created at upgradeLevel, parked under _Pool, and
        /// given sortingOrder 21 on every SpriteRenderer.
        /// </summary>
        private Building GetBuilding(string definitionId, int upgradeLevel)
        {
            Building building = this.m_BuildingsPool.Find(x => x._BuildingPrefabUrl == definitionId);
            if (building == null)
            {
                building = BuildingFactory.CreateBuilding(definitionId, upgradeLevel, false);
                building.gameObject.transform.SetParent(_Pool.transform);
                building.gameObject.GetComponentsInChildren<SpriteRenderer>(true).ToList().ForEach(x => x.sortingOrder = 21);
            }
            else
            {
                this.m_BuildingsPool.Remove(building);
            }

            building.SetActiveBase(true);
            return building;
        }

        /// <summary>
        /// Both branches return container height over building height, so the preview matches the
        /// container's height whether it is taller or shorter: 300 tall in a 150 container gives
        /// 0.5, and 100 tall gives 1.5.
        /// </summary>
        private Vector3 GetScaleToContainer(RectTransform container, RectTransform building)
        {
            if (building.sizeDelta.y > container.sizeDelta.y)
            {
                float scaleFactor = container.sizeDelta.y / building.sizeDelta.y;
                return new Vector3(scaleFactor, scaleFactor, scaleFactor);
            }
            else
            {
                float scaleFactor = container.sizeDelta.y / building.sizeDelta.y;
                return new Vector3(scaleFactor, scaleFactor, scaleFactor);
            }
        }
    }
}
