/*
 * A popup screen built from the prefab path given in its attribute. It draws its background in one
 * fixed colour and wires its close button so that closing dismisses every open popup and returns
 * to the main menu.
 */
namespace Assets.Main.src.app.screens.winPopup
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.components;
    using Facebook.Unity;
    using Assets.Main.src.game.common;
    using Assets.External_Assets.Utils.EditorAtributes;
    using Assets.Main.src.game.engines.Social;

    [ScreenViewPath("Prefabs/Social/SocialSelectionPopup")]
    public class SocialSelectionPopupView : ScreenView
    {

        [Header("MainPanel")]
        public GameObject MainPopup;
        public GameObject TournamentItemGO;
        public Transform TournamentListTransform;
        public Button CloseListButton;

        public override void RenderBackground(bool normal = false, uint color = 0x999999FF)
        {
            // The caller's colour argument is dropped and the fixed colour is always used; only
            // the normal flag is passed through to the base renderer.
            base.RenderBackground(normal, 0x51005AFF);
        }


        protected override void Awake()
        {   
            base.Awake();
            this.CloseListButton.onClick.AddListener(OnTableClose);
        }

        void OnTableClose()
        {
            // Popups are closed before the main menu is shown.
            ScreenHolder.Instance.CloseAllPopups();
            ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
        }
    }
}
