/*
 * Drives the player level progress bar. Refresh reads level progress from the profile and shows a
 * full bar when the last level-up info reports a level-up. It clamps the value to 0..1 and tweens
 * the fill over 0.3 s. On each tween update, the labels get the percentage and the mask gets its
 * width.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using DG.Tweening;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
    public class LevelBarScript : MonoBehaviour
    {
        public Text LevelText;
        public Text ExperienceText;
        public Text ExperienceText2;
        public Image ProgressBar;
        public RectTransform Mask;

        float _progress;
        /// <summary>
        /// Both fields start at 0, so a first Refresh with progress 0 and no animateFromZero starts
        /// no tween and leaves the texts as they were.
        /// </summary>
        float _progressLastValue;

        //--------------------------------------------------------------------------
        private void Awake()
        {

        }

        //--------------------------------------------------------------------------
        private void Start()
        {

        }

        //--------------------------------------------------------------------------
        public void Refresh(bool animateFromZero = false)
        {
            _progress = ProfileHelper.GetLevelProgress();
            // During a level-up the bar reads 100% whatever the stored progress is, for example
            // 0.1.
            if (ProfileHelper.LastLevelUpInfo.IsLevelUp)
                {
                    _progress = 1;
                }

            if (_progress > 1f) _progress = 1f;
            if (_progress < 0f) _progress = 0f;

            if (animateFromZero)
            {
                ProgressBar.fillAmount = 0f;
                Mask.sizeDelta = new Vector2(0.001f, Mask.sizeDelta.y);
            }

            // With the value unchanged no tween runs unless animateFromZero reset the fill, which
            // is then animated back to the value.
            if (_progress != _progressLastValue || animateFromZero)
            {
                Mask.gameObject.GetComponent<RectMask2D>().enabled = false;
                ProgressBar.DOFillAmount(_progress, 0.3f).OnUpdate(SetNumberWithAnimationUpdate);
                _progressLastValue = _progress;
            }


        }

        //--------------------------------------------------------------------------
        void SetNumberWithAnimationUpdate()
        {
            Mask.gameObject.GetComponent<RectMask2D>().enabled = true;
            ExperienceText2.text = ExperienceText.text = (_progress * 100f).ToString("F", CultureInfo.InvariantCulture) + "%";
            // A full bar makes the mask 135 wide, so 0.4 gives 54. Zero progress uses a 0.001
            // width instead.
            Mask.sizeDelta = new Vector2(_progress == 0f ? 0.001f : _progress * 135, 32);
        }
    }
}
