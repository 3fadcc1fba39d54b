/*
 * Swaps the Image sprite on this GameObject between two assigned sprites, and tracks which one
 * shows in a flag that starts on the first sprite. SwitchState flips the flag, while SetState and
 * SetIsFirstStateActive set it outright so callers can match the image to a stored setting.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.popup.options
{
    public class ToggleButton : MonoBehaviour
    {
        public Sprite FirstSprite;
        public Sprite SecondSprite;
        /// <summary>
        /// True means FirstSprite is shown, but the image itself is not touched until one of the
        /// methods runs.
        /// </summary>
        private bool _firstStateActive = true;

        public void SwitchState()
        {
            _firstStateActive = !_firstStateActive;

            if (_firstStateActive)
            {
                gameObject.GetComponent<Image>().sprite = FirstSprite;
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = SecondSprite;
            }
        }

        /// <summary>
        /// The first sprite shows the "on" state. Nothing is animated, so both forms set it at once.
        /// </summary>
        public void SetState(bool isOn, bool animate)
        {
            SetIsFirstStateActive(isOn);
        }

        public void SetIsFirstStateActive(bool isFirstStateActive)
        {
            if (isFirstStateActive)
            {
                _firstStateActive = true;
                gameObject.GetComponent<Image>().sprite = FirstSprite;
            }
            else
            {
                _firstStateActive = false;
                gameObject.GetComponent<Image>().sprite = SecondSprite;
            }
        }
    }
}
