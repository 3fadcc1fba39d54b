/*
 * Drives the city level progress bar. Refresh clamps a value to 0..1 and tweens the bar's fill to
 * it over 0.3 s. On every tween update, SetNumberWithAnimationUpdate writes the percentage into
 * both labels and widens a mask to match. The level-up header scales and slides in after a delay.
 * Hiding it empties the bar and, when its tween ends, replays Refresh from zero. RefreshView and
 * the header methods carry ShowAsButton, and RefreshView feeds in the _ProgressZmaz and _FromZero
 * fields.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
    public class CityLevelBarScript : MonoBehaviour, Scripts.Core.EditorUtils.EditorAtributes.IInspectable
    {
        public Text LevelText;
        public Text ExperienceText;
        public Text ExperienceText2;
        public Image ProgressBar;
        public RectTransform Mask;
        public GameObject LevelUpHeader;
        /// <summary>
        /// _progress is the clamped target. _progressLastValue is the last target a tween was
        /// started for, so a repeated value can be skipped.
        /// </summary>
        float _progress;
        float _progressLastValue;
        public bool _FromZero;
        public float _ProgressZmaz = 0.5f;

        //--------------------------------------------------------------------------
        private void Awake()
        {
          
        }

        //--------------------------------------------------------------------------
        private void Start()
        {
          
        }

        //--------------------------------------------------------------------------
        [ShowAsButton]
        public void ShowLevelUpHeaderAnimation()
        {
            // Killing the header's tweens without completing them also drops a pending hide
            // OnComplete, so a show that starts mid-hide is not deactivated afterwards.
            DOTween.Kill(LevelUpHeader.transform);

            LevelUpHeader.SetActive(true);

            // The header starts collapsed at x -36. After 0.8 s it grows to full width and moves
            // to x 40 over 0.5 s.
            LevelUpHeader.transform.localPosition = new Vector3(-36, 0, 0);
            LevelUpHeader.transform.localScale = new Vector3(0, 1, 1);
            LevelUpHeader.transform.DOScaleX(1f, 0.5f).SetEase(Ease.InOutBack).SetDelay(0.8f);
            LevelUpHeader.transform.DOLocalMoveX(40f, 0.5f).SetEase(Ease.InOutBack).SetDelay(0.8f);
        }

        //--------------------------------------------------------------------------
        [ShowAsButton]
        public void HideLevelUpHeaderAnimation()
        {
            DOTween.Kill(LevelUpHeader.transform);

            // The fill is emptied at once. Once the header has collapsed, Refresh(0, true) resets
            // the mask to its near-zero width and tweens the fill to 0.
            ProgressBar.fillAmount = 0f;

            LevelUpHeader.transform.DOScaleX(0f, 0.5f).SetEase(Ease.InExpo);
            LevelUpHeader.transform.DOLocalMoveX(-44f, 0.5f).SetEase(Ease.InExpo).OnComplete(() => {

                LevelUpHeader.SetActive(false);

                Refresh(0f, true);
            });
        }

        //--------------------------------------------------------------------------
        [ShowAsButton]
        public void RefreshView()
        {
            Refresh(_ProgressZmaz, _FromZero);
        }

        //--------------------------------------------------------------------------
        public void Refresh(float progress, bool animateFromZero = false)
        {
            // Out-of-range input is clamped, so 1.3 becomes 1 and -0.2 becomes 0.
            _progress = progress;

            if (_progress > 1f) _progress = 1f;
            if (_progress < 0f) _progress = 0f;

            if( animateFromZero)
            {
                ProgressBar.fillAmount = 0f;
                Mask.sizeDelta = new Vector2(0.001f, Mask.sizeDelta.y);
            }

            // Repeating a value starts no new tween unless animateFromZero reset the fill, which
            // is then animated back to the value.
            if (_progress != _progressLastValue || animateFromZero)
            {
                // The RectMask2D is turned off while the tween starts, and the first update
                // callback turns it back on.
                Mask.gameObject.GetComponent<RectMask2D>().enabled = false;
                ProgressBar.DOFillAmount(_progress, 0.3f).OnUpdate(SetNumberWithAnimationUpdate);
                _progressLastValue = _progress;
            }


        }

        //--------------------------------------------------------------------------
        void SetNumberWithAnimationUpdate()
        {
            Mask.gameObject.GetComponent<RectMask2D>().enabled = true;
            // The text shows the target, not the animated fill. For example, 0.456 shows "45.60%"
            // from the first update. The invariant culture always keeps a dot as the decimal
            // separator.
            ExperienceText2.text = ExperienceText.text = (_progress * 100f).ToString("F", CultureInfo.InvariantCulture) + "%";
            // A full bar makes the mask 168 wide, so 0.5 gives 84. The height is always set to 32,
            // and 0 uses the 0.001 width instead of zero.
            Mask.sizeDelta = new Vector2(_progress == 0f ? 0.001f : _progress * 168, 32);
        }


    }
}
