/*
 * Runs the main menu screen. Awake registers the screen as the static Instance, wires the watch-ad
 * and credits buttons, loads the slot games scroller under this screen and sends the
 * application-started notification. Init then attaches the shared top bar, initializes the
 * scroller and switches to the menu soundtrack. Init relies on Awake having already created
 * _SlotGamesScroller.
 */
#region

using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.slotGamesScroller;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.Main.src.app.screens {
[ScreenViewPath("MainMenuScreen")]
public class MainMenuScreenView : ScreenView {
    public Button _CreditsButton;
    public Button WatchAdPopupButton;

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened main menu.
    /// </summary>
    public static MainMenuScreenView Instance;

    private bool m_friedsView;
    private bool m_storageInitialized;
    public SlotGamesScroller _SlotGamesScroller;

    protected override void Awake() {
        base.Awake();
        Instance = this;

        WatchAdPopupButton.onClick.AddListener(() => { ScreenHolder.Instance.ShowScreen<WatchAdRewardPopup>(); });

        // The scroller is made a child of this screen and moved to the last sibling, so Unity UI
        // draws it above the screen's earlier children, 12 units above the centre.
        _SlotGamesScroller = LoadResourcesCache.Instance.LoadAndInit<SlotGamesScroller>("Prefabs/SlotGamesScroller");
        _SlotGamesScroller.transform.SetParent(transform);
        _SlotGamesScroller.transform.SetAsLastSibling();
        _SlotGamesScroller.transform.localPosition = new Vector3(0, 12, 0);

        // Sending notification about application started
        GameActionListenerManager.Instance.ActionStartApplication();

        _CreditsButton.onClick.AddListener(ShowCreditsPopUp);
    }

    private void ShowCreditsPopUp() {
        SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
        // Logs the button as "MainMenuScreenView/ShowCreditsPopUp", the class name and this
        // method's name.
        AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
        ScreenHolder.Instance.ShowScreen<CreditsPopupView>();
    }

    private void InitListaTop() {
        var listTop = ScreenHolder.Instance.GetListTop();
        listTop.HideExtraCurrency();
        listTop.SetSkinPurple();
        // Passing false keeps the bar's local position and scale instead of preserving its world
        // placement under the new parent.
        listTop.gameObject.transform.SetParent(transform, false);
        // Init runs after Awake, so this puts the top bar after the scroller and draws it above
        // it.
        listTop.gameObject.transform.SetAsLastSibling();

        listTop.BackButton.gameObject.SetActive(false);
    }

    public override void Init() {
        base.Init();
        InitListaTop();

        if (!m_storageInitialized) {
            m_storageInitialized = true;
        }

        _SlotGamesScroller.Init();

        // Compares clip names, so going back to the menu while its soundtrack is already playing
        // does not restart the music.
        if (SoundManager.GetCurrentSong().name != SoundModel.Instance.Soundtrack.SoundtrackMenu.name) {
            SoundManager.SetVolumeMusic(0.8f);
            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackMenu, true, 1.5f);
        }
    }
}
}
