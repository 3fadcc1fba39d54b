/*
 * Plays the AudioData through SoundModelNew on enable, on disable or on button click, as PlayEvent
 * selects.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens
{
    public class PlaySound : MonoBehaviour
    {
        public enum EPlayEvent
        {
            OnEnable,
            OnDisable,
            OnClick
        }

        public AudioData Audio;
        public EPlayEvent PlayEvent;

        void Awake()
        {
            // Hooks OnClick into every Button on this GameObject when clicks are chosen or Audio
            // is null or destroyed.
            if(PlayEvent == EPlayEvent.OnClick || Audio.IsNullOrDestroyed())
            {
                Button[] buttons = gameObject.GetComponents<Button>();
                foreach (Button button in buttons)
                    button.onClick.AddListener(OnClick);
            }
        }

        private void OnClick()
        {
            // Returns only if the event differs and Audio is present. A matching event, or a null
            // or destroyed Audio, reaches Play, and the other two handlers use the same test.
            if (PlayEvent != EPlayEvent.OnClick && !Audio.IsNullOrDestroyed()) return;
            SoundModelNew.Instance.Play(Audio);
        }

        void OnEnable()
        {
            if (PlayEvent != EPlayEvent.OnEnable && !Audio.IsNullOrDestroyed()) return;
            SoundModelNew.Instance.Play(Audio);
        }

        void OnDisable()
        {
            if (PlayEvent != EPlayEvent.OnDisable && !Audio.IsNullOrDestroyed()) return;
            SoundModelNew.Instance.Play(Audio);
        }
    }
}
