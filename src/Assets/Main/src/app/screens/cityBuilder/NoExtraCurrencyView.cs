/*
 * A popup with two actions. Close plays a click sound and closes only the topmost popup. The
 * second button closes every popup and then shows MainMenuScreenView. The panel animates in the
 * same way as the other city popups: centred, then scaled from zero to full size with an OutBack
 * ease.
 */
namespace Assets.Main.src.app.screens.cityBuilder
{
    using Assets.External_Assets.Utils;
    using Assets.External_Assets.Utils.EditorAtributes;
    using Assets.Main.src.app.model;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    [ScreenViewPath("Prefabs/CityPrefabs/NoExtraCurrencyPopUp")]
    public class NoExtraCurrencyView : ScreenView
    {
        public GameObject Panel;
        public Button _CloseButton;
        public Button _GoToSlotsButton;

        protected override void Awake()
        {
            this._CloseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.CloseButtonClick));
            this._GoToSlotsButton.onClick.AddListener(() => {
                // All popups are closed first so none stays stacked over the main menu screen.
                ScreenHolder.Instance.CloseAllPopups();
                ScreenHolder.Instance.ShowScreen<MainMenuScreenView>(null);
            });
            base.Awake();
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
