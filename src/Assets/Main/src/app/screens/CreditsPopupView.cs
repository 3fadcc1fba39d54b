/*
 * Credits popup that waits a short delay, then scrolls a container upward and loops it back to the
 * bottom. Init resets the delay and start position each time the popup opens, Update scrolls every
 * frame, and FadeIn pops the panel in from zero scale. The close button asks ScreenHolder to close
 * the top popup.
 */
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens
{
    [ScreenViewPath("CreditsPopup")]
    public class CreditsPopupView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;

        public RectTransform _ScrollerContainer;
        public List<RectTransform> _RectTransformRandom;

        /// <summary>
        /// Seconds left before scrolling starts; Update lowers it every frame, and it keeps going
        /// below zero once scrolling runs.
        /// </summary>
        private float m_StartDelay;

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(CloseButtonClick);
        }

        public void CloseButtonClick(){
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void Init()
        {
            m_StartDelay = 1.5f;
            _ScrollerContainer.localPosition = new Vector3(_ScrollerContainer.localPosition.x, -750);

            base.Init();
        }

        protected override void Update()
        {
            m_StartDelay -= Time.deltaTime;

            if (m_StartDelay <= 0f)
            {
                _ScrollerContainer.localPosition = new Vector3(_ScrollerContainer.localPosition.x,
                    _ScrollerContainer.localPosition.y + Time.deltaTime * 50);

                // From -750 up to 231.47 is about 981 units, so at 50 units a second one pass
                // takes about 19.6 seconds before it wraps.
                if (_ScrollerContainer.localPosition.y > 231.47f)
                {
                    _ScrollerContainer.localPosition = new Vector3(_ScrollerContainer.localPosition.x,
                        -750, 0);
                }
            }
        }

        public override void FadeIn()
        {
            Panel.transform.localPosition = new Vector3(0, 0, 0);
            Panel.transform.localScale = new Vector3(0, 0, 0);

            // OutBack grows past full size and then settles at 1.
            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f)
                 .SetEase(Ease.OutBack)
                 .OnComplete(FadeInComplete);
        }

        void FadeInComplete()
        {
        }
    }
}
