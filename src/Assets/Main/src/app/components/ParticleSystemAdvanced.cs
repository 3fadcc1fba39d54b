/*
 * Adds shared texture materials, an optional hide timer and self-destruction to a particle system.
 * On enable, Init caches the ParticleSystem and Refresh takes the material for _Texture from the
 * static DICTONARY cache, building it if needed, then sets it as the renderer's shared material.
 * The hide countdown also restarts on enable. Update2 counts the timer down and destroys the
 * object once the system is no longer alive. MaterialStorage keeps one material per texture for
 * each mix of the colourize and additive flags, so emitters with the same texture and flags share
 * a single Material.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
namespace Assets.Main.src.app.components
{
    [RequireComponent(typeof(ParticleSystem))]
    [ExecuteInEditMode]
    public class ParticleSystemAdvanced : UpdateInEditor, Assets.Scripts.Core.EditorUtils.EditorAtributes.IInspectable
    {
        private ParticleSystem m_ParticleSystem;
        public bool _AutoDestroy = true;
        public bool _BlendModeAdd;

        public bool _Colorize = true;
        public Texture2D _Texture;

        public bool _AutoGameObjectVisibleFalse;
        /// <summary>
        /// Seconds of Update2 time before the object deactivates itself. It is used only while
        /// _AutoGameObjectVisibleFalse is set.
        /// </summary>
        [ConditionalHide("_AutoGameObjectVisibleFalse", true)]
        public float _TimeToHide = 1;
        private float m_TimeToHide;
        private Color? m_Inicialized;
        /// <summary>
        /// Static, so the cache is shared by all instances. Entries are added per texture, and
        /// nothing in this class removes them.
        /// </summary>
        public static Dictionary<Texture2D, MaterialStorage> DICTONARY = new Dictionary<Texture2D, MaterialStorage>();

        protected override void OnEnable()
        {
            Init();
            Refresh();
            m_TimeToHide = _TimeToHide;
            base.OnEnable();
        }

        public void Init()
        {
            if (m_Inicialized == null)
            {
                m_Inicialized = new Color();
            }
            m_ParticleSystem = GetComponent<ParticleSystem>();

        }

        protected override void OnDisable()
        {
            // Clears the material on disable, but only when _Texture is set, since only then
            // does OnEnable assign it again from the cache.
            if (_Texture != null)
            {
                Renderer render = GetComponent<Renderer>();
                render.sharedMaterial = null;
            }
            base.OnDisable();
        }

        private void OnDestroy()
        {
            m_Inicialized = null;
        }

        private void Refresh()
        {

            if (_Texture != null)
            {
                // Creates the per-texture slot on demand so the indexer read below cannot throw.
                if (!DICTONARY.ContainsKey(_Texture))
                {
                    DICTONARY[_Texture] = new MaterialStorage();
                }
                MaterialStorage storage = DICTONARY[_Texture];

                Material material = null;

                // Picks one of four cached materials from _Colorize and _BlendModeAdd. For
                // example, colourize off with additive on uses storage._Add and the SpriteAdd
                // shader. A material is built only the first time its texture and combination are
                // requested.
                if (_Colorize)
                {
                    if (_BlendModeAdd)
                    {
                        if (storage._ColorizeAdd == null)
                        {
                            material = new Material(Shader.Find("ts/fast/ColorizeBasic"));

                            material.SetTexture("_MainTex", _Texture);
                            // Only the additive colourize variant sets these shader integers. The
                            // normal colourize variant keeps the shader's defaults.
                            material.SetInt("MySrcMode", 5);
                            material.SetInt("MyDstMode", 1);

                            storage._ColorizeAdd = material;
                        }
                        material = storage._ColorizeAdd;
                    }
                    else
                    {
                        if (storage._ColorizeNormal == null)
                        {
                            material = new Material(Shader.Find("ts/fast/ColorizeBasic"));

                            material.SetTexture("_MainTex", _Texture);


                            storage._ColorizeNormal = material;
                        }
                        material = storage._ColorizeNormal;
                    }
                }
                else
                {
                    if (_BlendModeAdd)
                    {
                        if (storage._Add == null)
                        {
                            material = new Material(Shader.Find("ts/fast/SpriteAdd"));
                            material.SetTexture("_MainTex", _Texture);
                            storage._Add = material;
                        }
                        material = storage._Add;
                    }
                    else
                    {
                        if (storage._Normal == null)
                        {
                            material = new Material(Shader.Find("ts/fast/SpriteAlpha"));
                            material.SetTexture("_MainTex", _Texture);
                            storage._Normal = material;
                        }
                        material = storage._Normal;
                    }
                }
                // Assign a material.
                Renderer render = GetComponent<Renderer>();
                // Setting sharedMaterial rather than material keeps the renderer on the cached
                // instance, so edits to it affect every emitter that shares the texture and flags.
                render.sharedMaterial = material;

            }

        }

        protected override void Update2()
        {
            if (_AutoGameObjectVisibleFalse)
            {
                // The object is deactivated, not destroyed, when the countdown reaches zero.
                // m_TimeToHide is restored only in OnEnable.
                m_TimeToHide -= GetDeltaTime();
                if (m_TimeToHide <= 0)
                {
                    gameObject.SetActive(false);
                }
            }
            bool running = true;
            // running is always true, so the test rests on _AutoDestroy and on IsAlive. IsAlive
            // turns false once no particles remain and none will be emitted.
            if (running && _AutoDestroy && !m_ParticleSystem.IsAlive())
            {
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Per-texture cache slots. Each stays null until Refresh first needs that variant.
    /// </summary>
    public class MaterialStorage
    {
        public Material _Normal;
        public Material _Add;
        public Material _ColorizeAdd;
        public Material _ColorizeNormal;
    }
    /// <summary>
    /// Runs only in play mode. It destroys its GameObject in the first frame in which the
    /// ParticleSystem found in Start has no live particles. If none was found, it does nothing.
    /// </summary>
    public class ParticleSystemAutoDestroy : MonoBehaviour
    {
        private ParticleSystem ps;

        public void Start()
        {
            ps = GetComponent<ParticleSystem>();
        }

        public void Update()
        {
            if (ps && !ps.IsAlive())
            {
                Destroy(gameObject);
            }
        }
    }
}
