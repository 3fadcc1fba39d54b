/*
 * Registry entry for one screen or popup, holding the view instance (null until loaded), the type
 * it stands for, and flags that tell ScreenHolder whether it is a popup, what it hides and when to
 * show the preloader.
 */
using System;
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;

namespace Assets.Main.src.app.screens
{
    [Serializable]
    public class ScreenItem
    {
        /// <summary>
        /// Null until the prefab is instantiated, and possibly destroyed later by
        /// ScreenHolder.DestroyScreen.
        /// </summary>
        public ScreenView Screen;
        /// <summary>
        /// When set, this is the entry's identity; entries created by ShowScreen leave it null and
        /// are matched by the instance's runtime type.
        /// </summary>
        public Type ScreenType;
        public bool IsPopup;
        /// <summary>
        /// Shows the loading overlay before every open; FirstTimePreloader only does so when the
        /// instance must be created.
        /// </summary>
        public bool InitPreloader;
        public bool FirstTimePreloader;
        /// <summary>
        /// Tells OpenPopup to deactivate the current screen and the popups below this one.
        /// </summary>
        public bool HideScreensUnder =true;
 


        /// <summary>
        /// An empty string means the path has not been read yet.
        /// </summary>
        private string _pathCache = string.Empty;
        
        //Constructor
        public ScreenItem(ScreenView screen,bool isPopup = false, bool hideScreensUnder = false,bool initPreloader = false, bool firstTimePreloader = false)
        {
            Screen = screen;
            IsPopup = isPopup;
            HideScreensUnder = hideScreensUnder;
            InitPreloader = initPreloader;
            FirstTimePreloader = firstTimePreloader;
        }
        
        
        //screen type detection
        public bool IsScreen<T>() where T : ScreenView
        {
            return IsScreen(typeof(T));
        }

        public bool IsScreen(Type screenType)
        {
            // Comparison is exact: a view subclass does not match its base type.
            if (ScreenType != null)
                return ScreenType == screenType;

            // With no ScreenType and no live instance, the entry matches no type.
            if (Screen.IsNullOrDestroyed())
                return false;
                        
            return Screen.GetType() == screenType;
        }

        public string GetPathId()
        {
            // Read from Screen's runtime type on the first call, so Screen must be set then; later
            // calls return the cached path.
            if (_pathCache.Equals(string.Empty))
            {
                _pathCache = Screen.GetType().GetCustomAttribute<ScreenViewPathAttribute>(true).Path;
            }
            return _pathCache;
        }
    }
}
