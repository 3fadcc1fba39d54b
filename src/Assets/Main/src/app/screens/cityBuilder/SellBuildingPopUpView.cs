/*
 * A confirmation popup for selling one placed building, identified by its unique id. SetParams
 * must run before Yes can be used, because it stores the id that SellBuilding reads. It also
 * builds the question from the building's title, shows the sell value, and refreshes every
 * AlignFormater child, including inactive ones. Yes plays the sell sound, asks
 * CityBuilderGameLogic to sell at SELL_PRICE and closes the popup. No only plays a click sound and
 * closes it.
 */
namespace Assets.Main.src.app.screens.cityBuilder
{
    using Assets.External_Assets.Utils;
    using Assets.External_Assets.Utils.EditorAtributes;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.screens.cityBuilder.def;
    using Assets.Main.src.app.utils;
    using DG.Tweening;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    [ScreenViewPath("Prefabs/CityPrefabs/SellBuildingPopUp")]
    public class SellBuildingPopUpView : ScreenView
    {
        public Button _YesButton;
        public Button _NoButton;
        public Text _DescriptionText;
        public Text _SellText;
        /// <summary>
        /// Unique id of the placed instance, not the definition id; set by SetParams.
        /// </summary>
        private string m_BuildingUniqId;
        public GameObject Panel;

        protected override void Awake()
        {
            this._YesButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.SellBuilding));
            this._NoButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.CloseButtonClick));
            base.Awake();
        }

        public void SetParams(string buildingUniqId)
        {
            this.m_BuildingUniqId = buildingUniqId;
            BuildingDefinition definitionByUniqId = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(this.m_BuildingUniqId);
            this._DescriptionText.text = "ARE YOU SURE TO SELL " + definitionByUniqId._Tittle + "?";
            // The value is grouped without a currency symbol; for example, 3500 becomes "3,500".
            this._SellText.text = string.Format("{0:#,##0}", CityHelper.GetSellValue(this.m_BuildingUniqId, false));
            ((from x in base.GetComponentsInChildren<AlignFormater>(true)
                select x).ToList<AlignFormater>()).ForEach(delegate (AlignFormater x) {
                    // The layouts are refreshed after the texts change so their new widths are
                    // used.
                    x.RefreshPosition();
                });
            // Init runs last, once the texts and layout are in place.
            this.Init();
        }

        private void SellBuilding()
        {
            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingSell, false, 0f, 3.4028235E+38f, 3.4028235E+38f, new Vector3(), null);
            // The sale runs before the popup closes, while m_BuildingUniqId still holds the chosen
            // building.
            CityBuilderGameLogic.Instance.SellBuilding(this.m_BuildingUniqId, CityBuilderGameLogic.SellType.SELL_PRICE);
            ScreenHolder.Instance.CloseLastPopup(false);
        }

        public override void FadeIn()
        {
            this.Panel.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.Panel.transform.localScale = new Vector3(0f, 0f, 0f);
            this.Panel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase<Tweener>(Ease.OutBack).OnComplete<Tweener>(new TweenCallback(this.FadeInComplete));
        }

        private void FadeInComplete()
        {
        }

        public void CloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick, false, 0f, 3.4028235E+38f, 3.4028235E+38f, new Vector3(), null);
            ScreenHolder.Instance.CloseLastPopup(false);
        }
    }
}
