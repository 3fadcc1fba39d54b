/*
 * Wires the spin button's press, click and hold events to the current level engine, and restyles
 * its labels and sprite for the spin, autoplay and collect states. Awake needs
 * LevelScreenView.Instance.CurrentLevelEngine to exist already.
 */
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.components
{
    public class SpinButtonScript : MonoBehaviour
    {
        public const int STATE_SPIN = 1;
        public const int STATE_AUTO_SPIN = 2;
        public const int STATE_COLLECT = 3;
        public Button SpinButton;

        [SerializeField]
        private Text _infoText;
        [SerializeField]
        private Text _bigText;
        [SerializeField]
        private Sprite _spinButton;
        [SerializeField]
        private Sprite _autoSpinButton;
        [SerializeField]
        private Image _buttonImage;

        /// <summary>
        /// Click and hold are bound as method groups, so they stay tied to the engine that exists
        /// at Awake. The down handler is a lambda that looks the engine up again on each press.
        /// Every press stops autoplay, which is how a tap during autoplay ends it.
        /// </summary>
        private void Awake()
        {
            SaveMouseDown save = GetComponent<SaveMouseDown>();
            save.CLICK.AddListener(LevelScreenView.Instance.CurrentLevelEngine.SpinButtonClick);
            save.HOLD.AddListener(LevelScreenView.Instance.CurrentLevelEngine.StartAutoSpin);
            save.DOWN.AddListener(() => { LevelScreenView.Instance.CurrentLevelEngine.StopAutoSpin(); });
            save.SetHoldTime(1.25f);
        }

        /// <summary>
        /// Unknown values fall through to the spin look, except that the big text sits higher (8.5
        /// instead of 5). Collect moves the big text down and empties the info line. Autoplay
        /// switches to white text and the autoplay sprite.
        /// </summary>
        public void SetState(int state)
        {
            switch (state)
            {
                case STATE_SPIN:
                    _bigText.transform.localPosition = new Vector3(0f, 5f, 0f);
                    _infoText.transform.localPosition = new Vector3(0f, -18.3f, 0f);
                    _infoText.color = _bigText.color = Color.black;
                    _bigText.text = "SPIN";
                    _infoText.text = "HOLD FOR AUTOPLAY";
                    _buttonImage.sprite = _spinButton;

                    break;

                case STATE_AUTO_SPIN:
                    _bigText.transform.localPosition = new Vector3(0f, 5f, 0f);
                    _infoText.transform.localPosition = new Vector3(0f, -16.3f, 0f);
                    _infoText.color = _bigText.color = Color.white;
                    _bigText.text = "STOP";
                    _infoText.text = "AUTOPLAY ACTIVE";

                    _buttonImage.sprite = _autoSpinButton;

                    break;

                case STATE_COLLECT:
                    _bigText.transform.localPosition = new Vector3(0f, -5f, 0f);
                    _infoText.transform.localPosition = new Vector3(0f, -18.3f, 0f);
                    _infoText.color = _bigText.color = Color.black;
                    _bigText.text = "COLLECT";
                    _infoText.text = string.Empty;
                    _buttonImage.sprite = _spinButton;
                    break;

                default:
                    _bigText.transform.localPosition = new Vector3(0f, 8.5f, 0f);
                    _infoText.transform.localPosition = new Vector3(0f, -18.3f, 0f);
                    _infoText.color = _bigText.color = Color.black;
                    _bigText.text = "SPIN";
                    _infoText.text = "HOLD FOR AUTOPLAY";
                    _buttonImage.sprite = _spinButton;
                    break;
            } 
        }
    }
}
