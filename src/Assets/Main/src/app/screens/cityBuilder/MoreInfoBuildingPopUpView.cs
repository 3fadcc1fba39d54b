/*
 * A popup, loaded from the prefab path in its attribute, that shows a building's title and
 * description. If an income definition exists for the building, the description is treated as a
 * format string: {0} receives the income period and {1} the shop income. On FadeIn the panel is
 * centred and scaled up from zero. Close plays a click sound and closes the topmost popup.
 */
namespace Assets.Main.src.app.screens.cityBuilder
{
    using Assets.External_Assets.Utils;
    using Assets.External_Assets.Utils.EditorAtributes;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.screens.cityBuilder.def;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    [ScreenViewPath("Prefabs/CityPrefabs/MoreInfoBuildingPopUp")]
    public class MoreInfoBuildingPopUpView : ScreenView
    {
        public Text _TittleText;
        public Text _DescriptionText;
        public GameObject Panel;
        public Button _CloseButton;

        protected override void Awake()
        {
            // The listener is registered before base.Awake runs.
            this._CloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.CloseButtonClick));
            base.Awake();
        }

        public void SetParams(BuildingDefinition def)
        {
            this._TittleText.text = def._Tittle;
            InComeBuildingDefinition definition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(def._BuildingDefinitionId);
            bool flag = definition != null;
            if (flag)
            {
                // For example, an income of 12500 is shown as "$12,500", using the culture's group
                // separator.
                this._DescriptionText.text = string.Format(def._Description, DateTimeHelper.FormatDigital(definition._Time), string.Format("${0:#,##0}", CityHelper.GetIncomeInShop(def, false)));
            }
            else
            {
                // Without an income definition the text is shown unformatted, so any placeholders
                // stay literal.
                this._DescriptionText.text = def._Description;
            }
        }

        public override void FadeIn()
        {
            this.Panel.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.Panel.transform.localScale = new Vector3(0f, 0f, 0f);
            // The scale runs from 0 to 1 over 0.5 s, and OutBack briefly overshoots before
            // settling.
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
