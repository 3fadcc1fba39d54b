/*
 * Base component for every screen and popup that ScreenHolder shows. The holder calls
 * RenderBackground, Init and FadeIn when opening and FadeOut when closing, and each base step
 * dispatches its completion signal immediately. RenderBackground puts a tinted screenshot of what
 * was on screen into a child object behind the view, and FadeOut destroys it with its textures.
 * CanClose and NavigationBackClicked let a popup take over the back button.
 */
using System;
using System.Linq;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


namespace Assets.Main.src.app.screens
{
    /// <summary>
    /// Base placeholder path; a subclass that does not declare its own path cannot be found in
    /// Resources under this one.
    /// </summary>
    [ScreenViewPath("NotDefinied!")]
    public class ScreenView : MonoBehaviour , IInspectable
    {
        /// <summary>
        /// Tint material for the background, taken from SharedMST on first render and reused
        /// afterwards.
        /// </summary>
        protected Material m_ShaderedMaterial;
        protected RectTransform RectTransform;
        
        /// <summary>
        /// Created in Awake, so an override of Awake must call the base or these stay null.
        /// </summary>
        public Signal SignalInitComplete { get; private set; }
        public Signal SignalFadeInComplete { get; private set; }
        public Signal SignalFadeOutComplete { get; private set; }

        public enum RendererType
        {
            IMAGE,
            SPRITE
        }
        
        /// <summary>
        /// Picks which of the two background components is enabled and given the screenshot.
        /// </summary>
        public RendererType _BackgroundRenderer;
        private SpriteRenderer m_SpriteBg;
        private Image m_ImageBg;
        /// <summary>
        /// Child created by the first RenderBackground and destroyed by FadeOut.
        /// </summary>
        private GameObject Background;
        
        /// <summary>
        /// When true, Color tints the background instead of the color argument of RenderBackground.
        /// </summary>
        public bool OverrideColorFromEditor;
        [ConditionalHide("OverrideColorFromEditor", true, false, true)]
        public Color Color = Color.white;
        
        /// <summary>
        /// When false, RenderBackground returns at once and no background child is made.
        /// </summary>
        public bool EnableRenderBackground = true;
        
        protected virtual void Awake()
        {
            SignalInitComplete = new Signal();
            SignalFadeInComplete = new Signal();
            SignalFadeOutComplete = new Signal();
        }

        protected virtual void Start()
        {
        }


        protected virtual void Update()
        {
        }

        protected virtual void OnEnable()
        {

        }

        protected virtual void OnDisable()
        {

        }

        /// <summary>
        /// normal chooses a full-screen screenshot over TakeScreenshot(200); the color argument is
        /// used only when OverrideColorFromEditor is false.
        /// </summary>
        public virtual void RenderBackground(bool normal = false , uint color = 0x999999FF)
        {
            if (!EnableRenderBackground)
                return; 
            
            if (Background == null)
            {
                Background = new GameObject("~DynamicBackground");
                Background.transform.SetParent(transform);
                // First sibling, so the background draws behind the view's own children.
                Background.transform.SetAsFirstSibling();

                m_ImageBg = Background.AddComponent<Image>();
                m_SpriteBg = Background.AddComponent<SpriteRenderer>();
                // Both an Image and a SpriteRenderer are added; only the one matching
                // _BackgroundRenderer is enabled below.
                m_SpriteBg.sortingOrder = -1;
            }

            if (!normal)
            {
                if (_BackgroundRenderer == RendererType.IMAGE)
                    m_ImageBg.sprite = ScreenshotHelper.TakeScreenshot(200);
                if (_BackgroundRenderer == RendererType.SPRITE)
                    m_SpriteBg.sprite = ScreenshotHelper.TakeScreenshot(200);
            }
            else
            {
                if (_BackgroundRenderer == RendererType.IMAGE)
                    m_ImageBg.sprite = ScreenshotHelper.TakeScreenshotFullScreen();
                if (_BackgroundRenderer == RendererType.SPRITE)
                    m_SpriteBg.sprite = ScreenshotHelper.TakeScreenshotFullScreen();
            }
                
            
            // set sharedmaterial blacktint
            if (m_ShaderedMaterial == null)
                m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;



            if (_BackgroundRenderer == RendererType.IMAGE)
            {
                //neviditeny spriteRenderer
                m_ImageBg.enabled = true;
                m_SpriteBg.enabled = false;

                m_ImageBg.material =  m_ShaderedMaterial;
                m_ImageBg.color = OverrideColorFromEditor ? Color :  ColorHelper.UIntToColor(color);

                var script = Background.gameObject.GetComponent<ScaleImageFullscreen>();

                // The scaler is added and set up only once; Refresh runs on every call to fit the
                // new sprite.
                if (script == null)
                {
                    script = Background.gameObject.AddComponent<ScaleImageFullscreen>();
                    script.EnabledCanvasShift = false;
                    script.AutoUpdate = true;
                }


                script.Refresh();
            }

            if (_BackgroundRenderer == RendererType.SPRITE)
            {
                m_ImageBg.enabled = false;
                m_SpriteBg.enabled = true;
                
                m_SpriteBg.material = m_ShaderedMaterial;
                m_SpriteBg.color = OverrideColorFromEditor ? Color :  ColorHelper.UIntToColor(color);

                var script = Background.gameObject.GetComponent<ScaleSpriteFullscreen>();

                if (script == null)
                {
                    script = Background.gameObject.AddComponent<ScaleSpriteFullscreen>();
                    script.EnabledCanvasShift = false;
                    script.AutoUpdate = true;
                }


                script.Refresh();
            }
            
            
            

        }
        
        

        /// <summary>
        /// Base version only dispatches SignalInitComplete; ScreenHolder calls it on each open,
        /// before afterInit and activation.
        /// </summary>
        public virtual void Init()
        {
            SignalInitComplete.Dispatch();
        }

        /// <summary>
        /// Runs after the view is activated; the base version signals completion at once.
        /// </summary>
        public virtual void FadeIn()
        {
            SignalFadeInComplete.Dispatch();
        }

        /// <summary>
        /// ScreenHolder calls this when the view is replaced or closed, just before deactivating
        /// it.
        /// </summary>
        public virtual void FadeOut()
        {
            
            //release bg resources
            if (Background != null)
            {
                if (m_ImageBg != null && m_ImageBg.sprite != null)
                {
                    // The texture is destroyed together with the sprite.
                    UnityEngine.Object.Destroy(m_ImageBg.sprite.texture);
                    UnityEngine.Object.Destroy(m_ImageBg.sprite);  
                }
                if (m_SpriteBg != null && m_SpriteBg.sprite != null)
                {
                    UnityEngine.Object.Destroy(m_SpriteBg.sprite.texture);
                    UnityEngine.Object.Destroy(m_SpriteBg.sprite);
                }
                
                // The background child goes away here, to be rebuilt by the next RenderBackground.
                Background.DestroySave();
            }
            
            SignalFadeOutComplete.Dispatch();
        }


        /// <summary>
        /// Waits 0.15f through CallBackManager, then refreshes every TextMeshProUGUI under the
        /// view, inactive ones included.
        /// </summary>
        public virtual void TextMeshProAndroidFix()
        {
            //Delay
            CallBackManager.Instance.AddCallBack(0.15f, () =>
                {
                    var items = GetComponentsInChildren<TextMeshProUGUI>(true).ToList();
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].RefreshTextAndroidFix();
                    }
                });
        }


        /// <summary>
        /// Returning false makes ScreenHolder send back presses to NavigationBackClicked and makes
        /// CloseLastPopup do nothing unless forced.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Called by ScreenHolder on back only when this view is the top popup and CanClose returns
        /// false; the base does nothing.
        /// </summary>
        public virtual void NavigationBackClicked()
        {
            
        }
    }
}
