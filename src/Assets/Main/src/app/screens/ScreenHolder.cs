/*
 * Keeps a registry of screens under this object and switches between them: one current full screen
 * plus a stack of popups. Entries are registered up front, or created on demand as popups by
 * ShowScreen. Showing one runs AlocateScreen, then loads the prefab from Resources if it has no
 * live instance, then opens it as the current screen or as the top popup, with an optional
 * screenshot preloader shown first. Closing removes popups from _openedPopups and reactivates
 * whatever is now on top. Escape drives the same back navigation, and the change signals feed
 * analytics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using System.Reflection;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.exitGame;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.startScreen;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Main.src.app.screens
{
    public class ScreenHolder : MonoBehaviour
    {

        /// <summary>
        /// Object holding the preloader Image; ShowLoading fills that Image with a tinted
        /// screenshot and activates the object.
        /// </summary>
        public GameObject PreloaderContailer;

        //UI
        public static ScreenHolder Instance;
        /// <summary>
        /// Entry of the full screen shown last; OpenScreen replaces it, and opening or closing
        /// popups never changes it.
        /// </summary>
        public ScreenItem _currentScreenItem;
        /// <summary>
        /// Popup stack with the top at the end; AlocateScreen pushes onto it before the popup is
        /// even instantiated, and ClosePopUp removes from it.
        /// </summary>
        public List<ScreenItem> _openedPopups = new List<ScreenItem>();
        private ListaTopScript _listaTop;

        #region STATE BACK BUTTON

        /// <summary>
        /// When true, NavigationBackClicked returns at once, so Escape does nothing.
        /// </summary>
        private bool m_DisableBackButton;


        #endregion

        #region Signals

        
        //< trieda screenu kotry bol alokovany >
        public Signal<ScreenItem> SIGNAL_SCREEN_ALOCATED = new Signal<ScreenItem>();

        //< trieda screenu kotry bol zmeneny >
        public Signal<ScreenItem> SIGNAL_SCREEN_CHANGED = new Signal<ScreenItem>();
        /// <summary>
        /// Dispatched when a popup opens or when closing reveals a popup or screen; Awake routes it
        /// to the same analytics handler as screen changes.
        /// </summary>
        public Signal<ScreenItem> SIGNAL_POP_UP_CHANGED = new Signal<ScreenItem>();
        /// <summary>
        /// The bool is true only when the close comes from CloseAllPopups.
        /// </summary>
        public Signal<ScreenItem,bool> SIGNAL_CLOSE_POPUP = new Signal<ScreenItem,bool>();

        #endregion

        #region Init

        /// <summary>
        /// Assigns the static Instance on Awake, so a later ScreenHolder replaces the earlier one
        /// as Instance.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            //tracking open screen
            SIGNAL_SCREEN_CHANGED.AddListener(HandlerSignalScreenChanged);
            // Both change signals end in AnalyticsWrapper.TrackScreenOpen, so opening a popup is
            // tracked like a screen.
            SIGNAL_POP_UP_CHANGED.AddListener(HandlerSignalScreenChanged);
        }


        #region StaticReflactionMethods

        /// <summary>
        /// Resources path of a view type, taken from its ScreenViewPathAttribute.
        /// </summary>
        public static string GetPathId<T>() where T : ScreenView
        {
            return GetPathId(typeof(T));
        }
        public static string GetPathId(Type type)
        {
            // inherit is true, so the attribute may come from a base class; if no attribute is
            // found, the null result makes .Path throw.
            return type.GetCustomAttribute<ScreenViewPathAttribute>(true).Path;
        }
        #endregion

        #endregion

        #region Screens

        /// <summary>
        /// Every registered entry, screens and popups alike; lookups return the first entry whose
        /// IsScreen matches.
        /// </summary>
        private List<ScreenItem> _screens = new List<ScreenItem>();

        #region PrecreateScreens

        //< volanie po loadingu uvodnej scene >
        public void InitScreensAfterLoading()
        {
            // ScreenItem arguments are (screen, isPopup, hideScreensUnder, initPreloader,
            // firstTimePreloader): the main menu is a plain screen, instantiated now, with no
            // preloader.
            AddCustomScreenItem<MainMenuScreenView>(new ScreenItem(Instantiate(Resources.Load<MainMenuScreenView>(ScreenHolder.GetPathId<MainMenuScreenView>())),false,false,false,false));
            // The level screen is instantiated now, but initPreloader is true, so each time it is
            // shown the loading overlay appears first.
            AddCustomScreenItem<LevelScreenView>(new ScreenItem(Instantiate(Resources.Load<LevelScreenView>(ScreenHolder.GetPathId<LevelScreenView>())),false,false,true,false));
            // No instance yet: the city builder prefab is loaded on its first ShowScreen, and
            // initPreloader adds the overlay on every show.
            AddCustomScreenItem<CityBuilderScreenView>(new ScreenItem(null,false,false,true,false));
        }

        #endregion

        /// <summary>
        /// For loading custom screen
        /// </summary>
        /// <param name="item"></param>
        /// <typeparam name="T"></typeparam>
        public void AddCustomScreenItem<T>(ScreenItem item) where T : ScreenView
        {
            //ak este nie je id v zozname
            if (GetScreenById<T>().IsNullOrDestroyed())
            {
                // Setting ScreenType makes IsScreen match by type even while Screen is still null,
                // as for the city builder entry.
                item.ScreenType = typeof(T);
                // A registered instance is parented here and stays inactive until ShowScreen opens
                // it.
                _screens.Add(item);

                if (!item.Screen.IsNullOrDestroyed())
                {
                    // worldPositionStays false keeps the prefab's local layout under this
                    // transform.
                    item.Screen.transform.SetParent(transform, false);
                    item.Screen.gameObject.SetActive(false);
                }
                
            }
            else
            {
                // A second entry for the same type is not added; it is only reported to analytics.
                AnalyticsWrapper.TrackException(GetType().Name + MethodInfo.GetCurrentMethod().Name + $"/ error:Pozor pridavas screenItem ktory uz exituje ScreenId:" + item.GetPathId(), true);
            }
        }

        public ScreenItem GetScreenById<T>() where T : ScreenView
        {
            // Returns null when no entry matches T.
            return _screens.FirstOrDefault(screenItem => screenItem.IsScreen<T>());
        }


        public void DestroyScreen<T>() where T : ScreenView
        {
            //zisti si iteam screenu podla ktoreho potom nacita screenn
            var screenItem = GetScreenById<T>();
            // Nothing happens if T was never registered.
            if (!screenItem.IsNullOrDestroyed())
            {
                // The whole GameObject is destroyed; the entry is also removed, so the next
                // ShowScreen creates a new popup entry for this type.
                Destroy(screenItem.Screen.gameObject);
                _screens.Remove(screenItem);
            }
        }


        #endregion

        #region ShowScreen

        /// <summary>
        /// For generic ShowScreen static inicialization by Strict Type , post init function  
        /// </summary>
        /// <param name="afterInit"></param>
        /// <typeparam name="T"></typeparam>
        public void ShowScreen<T>(Action<T> afterInit = null) where T : ScreenView
        {
            // Showing the popup that is already on top is ignored, so the same popup is never
            // pushed twice in a row.
            if (_openedPopups.Count > 0 && _openedPopups[_openedPopups.Count - 1].IsScreen<T>())
                return;

            //zisti si iteam screenu podla ktoreho potom nacita screenn
            ScreenItem screenItem = _screens.Find(x => x.IsScreen<T>());
            // Any type not registered beforehand becomes a popup that hides what is under it, with
            // no preloaders.
            if (screenItem == null)
            {
                //len ak tam este nieje
                screenItem = new ScreenItem(null,true,true,false,false);
            
                _screens.Add(screenItem);
            }

            // Runs before instantiation, so a popup is already on the stack while its prefab is
            // loaded.
            AlocateScreen(screenItem);

            //ak neexistuje instantia v prehliadaci
            if (screenItem.Screen.IsNullOrDestroyed())
            {
                //ak je screen ktory v editore potrebuje zobrazit preloader, zobrazi sa preloader 
                if (screenItem.FirstTimePreloader)
                {
                    // FirstTimePreloader only matters while no instance exists: the overlay is
                    // shown, and loading and showing are handed to CallBackManager with 0.1f
                    // instead of running in this call.
                    ShowLoading();
                    CallBackManager.Instance.AddCallBack(0.1f, () =>
                    {    
                        InitScreenItemGameObject<T>(screenItem);
                        // afterInit is passed on until OpenScreen or OpenPopup calls it, after
                        // Init and before activation.
                        ShowScreenItem<T>(screenItem, afterInit);
                    });
                }
                else
                {
                    InitScreenItemGameObject<T>(screenItem);
                    ShowScreenItem<T>(screenItem, afterInit);
                }
            }
            else
            {
                ShowScreenItem<T>(screenItem, afterInit);
            }
        }

        /// <summary>
        /// For acceding Screen by Type,without afterInit
        /// </summary>
        /// <param name="screen"></param>
        public void ShowScreen(Type screen)
        {
            // Same flow as ShowScreen<T>, keyed by a runtime Type and with no afterInit callback.
            if (_openedPopups.Count > 0 && _openedPopups[_openedPopups.Count - 1].IsScreen(screen))
                return;

            //zisti si iteam screenu podla ktoreho potom nacita screenn
            ScreenItem screenItem = _screens.Find(x => x.IsScreen(screen));
            if (screenItem == null)
            {
                //len ak tam este nieje
                screenItem = new ScreenItem(null,true,true,false,false);
            
                _screens.Add(screenItem);
            }

            AlocateScreen(screenItem);

            //ak neexistuje instantia v prehliadaci
            if (screenItem.Screen.IsNullOrDestroyed())
            {
                //ak je screen ktory v editore potrebuje zobrazit preloader, zobrazi sa preloader 
                if (screenItem.FirstTimePreloader)
                {
                    ShowLoading();
                    CallBackManager.Instance.AddCallBack(0.1f, () =>
                    {    
                        InitScreenItemGameObject(screenItem,screen);
                        ShowScreenItem(screenItem);
                    });
                }
                else
                {
                    InitScreenItemGameObject(screenItem,screen);
                    ShowScreenItem(screenItem);
                }
            }
            else
            {
                ShowScreenItem(screenItem);
            }
        }


        /// <summary>
        /// Chooses popup or screen handling; InitPreloader shows the overlay and defers the open
        /// through CallBackManager each time, not only the first time.
        /// </summary>
        private void ShowScreenItem<T>(ScreenItem screenItem, Action<T> afterInit) where T : ScreenView
        {
            //ak sa jedna o popup  , zobraz v popup containeri
            if (screenItem.IsPopup)
            {
                if (screenItem.InitPreloader)
                {
                    ShowLoading();
                    // If FirstTimePreloader also applied, this adds a second deferral on top of
                    // the one in ShowScreen.
                    CallBackManager.Instance.AddCallBack(0.1f, () => OpenPopup(screenItem, afterInit));
                }
                else
                    OpenPopup(screenItem, afterInit);
            }
            //je to screen , zobraz v screen container
            else
            {
                if (screenItem.InitPreloader)
                {
                    ShowLoading();
                    CallBackManager.Instance.AddCallBack(0.1f, () => OpenScreen(screenItem, afterInit));
                } 
                else
                    OpenScreen(screenItem, afterInit);
            }
        }
        /// <summary>
        /// Non-generic twin of the method above, with no afterInit.
        /// </summary>
        private void ShowScreenItem(ScreenItem screenItem)
        {
            //ak sa jedna o popup  , zobraz v popup containeri
            if (screenItem.IsPopup)
            {
                if (screenItem.InitPreloader)
                {
                    ShowLoading();
                    CallBackManager.Instance.AddCallBack(0.1f, () => OpenPopup(screenItem));
                }
                else
                    OpenPopup(screenItem);
            }
            //je to screen , zobraz v screen container
            else
            {
                if (screenItem.InitPreloader)
                {
                    ShowLoading();
                    CallBackManager.Instance.AddCallBack(0.1f, () => OpenScreen(screenItem));
                } 
                else
                    OpenScreen(screenItem);
            }
        }


        /// <summary>
        /// Opens a popup already pushed by AlocateScreen: overlay off, background screenshot, Init,
        /// afterInit, then activation and FadeIn.
        /// </summary>
        private void OpenPopup<T>(ScreenItem screenItem, Action<T> afterInit = null) where T : ScreenView
        {
            // Whatever ShowScreenItem or ShowScreen showed is hidden before the popup's own
            // background is rendered.
            HideLoading();

            // Renders the background while the popup is still inactive.
            screenItem.Screen.RenderBackground();
            screenItem.Screen.Init();

            // The callback gets the view already initialized but still inactive.
            if (afterInit != null)
                afterInit(screenItem.Screen as T);

            screenItem.Screen.gameObject.SetActive(true);
            // Puts the popup after its siblings under this holder, so UI draws it above the
            // current screen and earlier popups.
            screenItem.Screen.transform.SetAsLastSibling();

            screenItem.Screen.FadeIn();
            
            //Text mesh pro android fix
            screenItem.Screen.TextMeshProAndroidFix();

            //skryje ostatne screeny v pozadi
            if (screenItem.HideScreensUnder)
            {
                if (!_currentScreenItem.Screen.IsNullOrDestroyed())
                    _currentScreenItem.Screen.gameObject.SetActive(false);

                // Stops at Count - 1 because the last element is the popup being opened; e.g. with
                // [A, B, new], A and B are hidden and new stays active.
                for (int i = 0; i < _openedPopups.Count - 1; i++)
                {
                    _openedPopups[i].Screen.gameObject.SetActive(false);
                }
            }

            // Feeds the analytics handler registered in Awake.
            SIGNAL_POP_UP_CHANGED.Dispatch(screenItem); 
        }
        /// <summary>
        /// Same steps as OpenPopup&lt;T&gt;, without afterInit.
        /// </summary>
        private void OpenPopup(ScreenItem screenItem)
        {
            HideLoading();

            screenItem.Screen.RenderBackground();
            screenItem.Screen.Init();
            
            screenItem.Screen.gameObject.SetActive(true);
            screenItem.Screen.transform.SetAsLastSibling();

            screenItem.Screen.FadeIn();
            
            //Text mesh pro android fix
            screenItem.Screen.TextMeshProAndroidFix();

            //skryje ostatne screeny v pozadi
            if (screenItem.HideScreensUnder)
            {
                if (!_currentScreenItem.Screen.IsNullOrDestroyed())
                    _currentScreenItem.Screen.gameObject.SetActive(false);

                for (int i = 0; i < _openedPopups.Count - 1; i++)
                {
                    _openedPopups[i].Screen.gameObject.SetActive(false);
                }
            }

            SIGNAL_POP_UP_CHANGED.Dispatch(screenItem); 
        }

        /// <summary>
        /// Replaces the current full screen; open popups are left as they are.
        /// </summary>
        private void OpenScreen<T>(ScreenItem screenItem, Action<T> afterInit) where T : ScreenView
        {
            HideLoading();

            if (_currentScreenItem != null && !_currentScreenItem.Screen.IsNullOrDestroyed())
            {
                // FadeOut also frees the old screen's background screenshot before it is hidden.
                _currentScreenItem.Screen.FadeOut();
                _currentScreenItem.Screen.gameObject.SetActive(false);
            }

            // Re-showing the current screen is still faded out and in again, but dispatches no
            // change signal.
            bool change = _currentScreenItem != screenItem;
            _currentScreenItem = screenItem;

            // Init, then afterInit, then activation, then FadeIn: the callback sees an
            // initialized, still inactive view.
            screenItem.Screen.Init();
            
            if (afterInit != null)
                afterInit(screenItem.Screen as T);
            
            screenItem.Screen.gameObject.SetActive(true);
            
            screenItem.Screen.FadeIn();
            
            if (change)
                SIGNAL_SCREEN_CHANGED.Dispatch(screenItem);
        }
        /// <summary>
        /// Same as OpenScreen&lt;T&gt; without afterInit; this one also skips a destroyed current
        /// entry.
        /// </summary>
        private void OpenScreen(ScreenItem screenItem)
        {
            HideLoading();

            if (!_currentScreenItem.IsNullOrDestroyed() && !_currentScreenItem.Screen.IsNullOrDestroyed())
            {
                _currentScreenItem.Screen.FadeOut();
                _currentScreenItem.Screen.gameObject.SetActive(false);
            }

            bool change = _currentScreenItem != screenItem;
            _currentScreenItem = screenItem;
            
            screenItem.Screen.Init();
            
            screenItem.Screen.gameObject.SetActive(true);
            
            screenItem.Screen.FadeIn();

            if (change)
                SIGNAL_SCREEN_CHANGED.Dispatch(screenItem);
        }

        /// <summary>
        /// Only popups are pushed on the stack; both kinds dispatch SIGNAL_SCREEN_ALOCATED before
        /// any instance exists.
        /// </summary>
        private void AlocateScreen(ScreenItem screenItem)
        {
            //ak sa jedna o popup  , zobraz v popup containeri
            if (screenItem.IsPopup)
            {
                _openedPopups.Add(screenItem);
                SIGNAL_SCREEN_ALOCATED.Dispatch(screenItem);
            }
            //je to screen , zobraz v screen container
            else
            {
                SIGNAL_SCREEN_ALOCATED.Dispatch(screenItem);
            }
        }

        private void InitScreenItemGameObject<T>(ScreenItem screenItem) where T : ScreenView
        {
            InitScreenItemGameObject(screenItem, typeof(T));
        }
        /// <summary>
        /// Does nothing if a live instance already exists.
        /// </summary>
        private void InitScreenItemGameObject(ScreenItem screenItem, Type type)
        {
            if (screenItem.Screen.IsNullOrDestroyed())
            {
                var path = type.GetCustomAttribute<ScreenViewPathAttribute>(true).Path;
                // Resources.Load with the type loads the component of that type from the prefab;
                // the result is cast to ScreenView.
                screenItem.Screen = Instantiate(Resources.Load(path, type)) as ScreenView;

                screenItem.Screen.transform.SetParent(transform, false);

                // New instances start inactive; OpenScreen or OpenPopup activates them.
                screenItem.Screen.gameObject.SetActive(false);
            }
        }


        #endregion

        #region Helper methods

        /// <summary>
        /// The implicit bool test on Screen skips entries whose view is null or destroyed; returns
        /// null when no entry matches.
        /// </summary>
        public ScreenItem GetScreenIdByScreen(ScreenView screena)
        {
            return _screens.Find(x => x.Screen && Equals(x.Screen, screena));
        }

        #endregion


        #region LoadingScreen

        /// <summary>
        /// Shows a full-overlay snapshot of the current view as the preloader.
        /// </summary>
        public void ShowLoading()
        {
            // Starts from a hidden overlay, so the screenshot taken below does not include an
            // earlier preloader.
            HideLoading();

            var image = PreloaderContailer.GetComponent<Image>();
            
            if (image.sprite != null)
            {
                // Both the texture and the sprite of the previous call are destroyed, so each call
                // frees the last screenshot.
                Destroy(image.sprite.texture);
                Destroy(image.sprite);
            }
            
            var sprite = ScreenshotHelper.TakeScreenshot(200);
            image.sprite = sprite;
            
            // set sharedmaterial blacktint
            image.material = SharedMST.Instance.MATERIAL_BASIC_TINT;
            // Color multiplies the screenshot to 40% brightness on each channel.
            image.color = new Color(0.4f, 0.4f, 0.4f);

            
            if (image.sprite != null)
            {
                
                var rt = image.gameObject.GetComponent<RectTransform>();

                if (rt != null)
                {
                    // vidime cast bannera v loadingu (problem ako maximalizovat Unitu na celu obrazovku), skusi to otvorit nie na full screen tak get windows size
                
                    rt.offsetMin = new Vector2(rt.offsetMin.x, -CanvasScalerCustom.Instance._DefaultOffsetY);
                    // Pushes the bottom and top edges out by the same offset, so the image reaches
                    // past the canvas vertically.
                    rt.offsetMax = new Vector2(rt.offsetMax.x, CanvasScalerCustom.Instance._DefaultOffsetY);
                }
                
            }           
            
            // Stays active until HideLoading, which OpenScreen and OpenPopup always call first.
            PreloaderContailer.SetActive(true);
        }

        public void HideLoading()
        {
            // Only hides the overlay; the screenshot sprite is kept until the next ShowLoading.
            PreloaderContailer.SetActive(false);
        }

        #endregion

        #region PopupManagment

        /// <summary>
        /// Closes from the top down because ClosePopUp removes from the list; CanClose is not
        /// asked, so no popup can refuse.
        /// </summary>
        public void CloseAllPopups()
        {
            for (int i = _openedPopups.Count - 1; i >= 0; i--)
            {
                ClosePopUp(_openedPopups[i],true);
            }
            // Every popup is now inactive, so the full screen is reactivated in case a popup had
            // hidden it.
            _currentScreenItem.Screen.gameObject.SetActive(true);
        }

        public void CloseLastPopup(bool forceClose = false)
        {
            // The top popup can refuse through CanClose unless forceClose is set.
            if(_openedPopups.Count > 0 && !_openedPopups[_openedPopups.Count - 1].Screen.CanClose() && !forceClose)
                return;
            
            //zisti ci existuje nejaky screen v spravcovi
            if (_openedPopups.Count > 0)
            {
                ScreenItem screenItem = _openedPopups[_openedPopups.Count - 1];
                // actionCloseAll is false, so SIGNAL_CLOSE_POPUP listeners see a single close.
                ClosePopUp(screenItem,false);

            }

            if (_openedPopups.Count > 0)
            {
                // Reveals the popup now on top, e.g. closing B from [A, B] activates A and
                // dispatches POP_UP_CHANGED for A.
                _openedPopups[_openedPopups.Count - 1].Screen.gameObject.SetActive(true);   
                SIGNAL_POP_UP_CHANGED.Dispatch(_openedPopups[_openedPopups.Count - 1]); 
            }
            else if (_currentScreenItem.Screen.gameObject.activeSelf == false)
            {
                // With no popups left, only the full screen is reactivated if hidden; no signal is
                // dispatched here.
                _currentScreenItem.Screen.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Closes the first popup of type T anywhere in the stack, not just the top, and ignores
        /// CanClose.
        /// </summary>
        public void ClosePopup<T>() where T : ScreenView
        {
            //zisti ci existuje nejaky popup
            ScreenItem screenItem = _openedPopups.Find(x => x.IsScreen<T>());
            
            if (screenItem != null)
            {

                ClosePopUp(screenItem,false);

                //zobraz screen v hlavnom spravcovi - open screens
                if (_openedPopups.Count == 0)
                {
                    // Unlike CloseLastPopup, revealing the screen here also dispatches
                    // POP_UP_CHANGED for it.
                    if (_currentScreenItem != null && !_currentScreenItem.Screen.gameObject.activeSelf)
                    {
                        _currentScreenItem.Screen.gameObject.SetActive(true); 
                        SIGNAL_POP_UP_CHANGED.Dispatch(_currentScreenItem); 
                    }
                }
                else if (!_openedPopups[_openedPopups.Count - 1].Screen.gameObject.activeSelf)
                {
                    _openedPopups[_openedPopups.Count - 1].Screen.gameObject.SetActive(true);
                    SIGNAL_POP_UP_CHANGED.Dispatch(_openedPopups[_openedPopups.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Shared close step: FadeOut frees the background screenshot, then the popup is hidden,
        /// removed and announced.
        /// </summary>
        private void ClosePopUp(ScreenItem screenItem, bool actionCloseAll)
        {
            screenItem.Screen.FadeOut();
            screenItem.Screen.gameObject.SetActive(false);

            _openedPopups.Remove(screenItem);

            SIGNAL_CLOSE_POPUP.Dispatch(screenItem,actionCloseAll);
        }
        #endregion

        #region TopBars

        /// <summary>
        /// Return components pannel
        /// </summary>
        /// <returns></returns>
        public ListaTopScript GetListTop()
        {
            // Loaded once and reloaded only if the instance was destroyed.
            if (_listaTop.IsNullOrDestroyed())
            {
               _listaTop = LoadResourcesCache.Instance.LoadAndInit<ListaTopScript>("Prefabs/ListaTop");
            }

            return _listaTop;
        }


        #endregion
        
        #region HandleBackButton

        /// <summary>
        /// Handler for both change signals, so screens and popups are tracked the same way.
        /// </summary>
        private void HandlerSignalScreenChanged(ScreenItem screenItem)
        {
            AnalyticsWrapper.TrackScreenOpen(screenItem);
        }

        public void DisableBackButton(bool disableBackButton)
        {
            m_DisableBackButton = disableBackButton;
        }
        
        /// <summary>
        /// Back handling in priority order: the top popup, then the current screen by type; other
        /// screen types ignore back.
        /// </summary>
        private void NavigationBackClicked()
        {
            if(m_DisableBackButton)
                return;

            if (_openedPopups.Count > 0)
            {
                // A popup that returns false from CanClose handles back itself; otherwise it is
                // closed through CloseLastPopup.
                if (!_openedPopups[_openedPopups.Count - 1].Screen.CanClose())
                    _openedPopups[_openedPopups.Count - 1].Screen.NavigationBackClicked();
                else
                    CloseLastPopup();
            }
            else if (_currentScreenItem.IsScreen<MainMenuScreenView>())
            {
                // ExitGamePopupView is not registered up front, so the first press creates its
                // popup entry in ShowScreen.
                ShowScreen<ExitGamePopupView>();
            }
            else if (_currentScreenItem.IsScreen<LevelScreenView>())
            {
                // Back on the level screen is handed to ListaTopScript only while a level engine
                // exists; otherwise nothing happens.
                if (LevelScreenView.Instance.CurrentLevelEngine!=null) {      
                    ListaTopScript.Instace.BackButtonClick();         
                }
            }
            else if (_currentScreenItem.IsScreen<CityBuilderScreenView>())
            {
                // From the city builder, back returns to the main menu.
                ShowScreen<MainMenuScreenView>();             
            }
        }
        
        

        #endregion
        
        #region DoNotTouch

        void Update()
        {
            //Backbutton android / escape windows
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is also what Unity reports for the Android back button.
                NavigationBackClicked();
            }
        }

        #endregion
        
    }
}
