/*
 * Sets the SpriteRenderer's color to the configured DesiredColor on every Update2 tick of
 * UpdateInEditor and sets DefaultColor when disabled. SetConfig accepts only a ChangeColorSo and
 * takes its Settings object by reference, so later changes to that asset's settings show here too.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.app.utils.graphics.Color
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ChangeColor : UpdateInEditor, IAnimToolCylinder, IInspectable, IConfigurable, ISwitchable
    {
        [System.Serializable]
        public class Settings
        {
            public UnityEngine.Color DesiredColor = UnityEngine.Color.white;
        }

        public ChangeColorSo ConfigOverride;
        public Settings Config;

        public UnityEngine.Color DefaultColor = UnityEngine.Color.white;

        private SpriteRenderer _spriteRenderer;
        private bool _isOverridedConfig;

        void Awake()
        {
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }
        }

        public bool SetConfig(ScriptableData dataSo)
        {
            ChangeColorSo data = dataSo as ChangeColorSo;
            if (data == null)
            {
                return false;
            }
            Config = data.Settings;
            return true;
        }

        /// <summary>
        /// Disabling the component triggers OnDisable, which puts back DefaultColor.
        /// </summary>
        public void Enable(bool enable)
        {
            enabled = enable;
        }

        protected override void Update2()
        {
            // The renderer is fetched again here when Awake has not yet set it.
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }

            _spriteRenderer.color = Config.DesiredColor;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _spriteRenderer.color = DefaultColor;
        }
    }
}
