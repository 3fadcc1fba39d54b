/*
 * Drives a progress bar drawn as water filling a glass. SetSize stores the current value, total
 * and step, derives a display total, and RefreshView resizes the background, lock, glass and water
 * mask to match. Reaching the display total switches to a full state with fire and a shiny flare;
 * otherwise the normal water surface is shown. Collecting flies an element to the badge, then adds
 * one step to the current value, refreshes with animation and dispatches
 * ANIMATION_COLLECTED_COMPLETED.
 */
using System;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.jackpot;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.roullete.quest.system
{
    public class RouletteProgressCointaner : MonoBehaviour, IInspectable
    {
        [Range(0.3f, 1)]
        public float _SizeOverride = 1;
        public int _HeightSize = 260;
        public int _StartOffset = 18;
        public float _TotalOverride;
        public float _Current = 0;
        public float _Total = 3;
        public GameObject[] _Lockgraphics;
        public RectTransform _Glass;
        public RectTransform _WaterMask;
        public RectTransform _Background;
        public RectTransform _Lock;
        public DynamicMaterial _Fire;
        public WaterFx _WaterFx;
        public FlyJacpotElement _PrefabFlyElement;

        public ParticleSystem[] _BreakParticles;

        public Signal

        ANIMATION_COLLECTED_COMPLETED = new Signal();

        public DynamicMaterialAnimator _Flare;

        public GameObject _Badge;

        public GameObject _Hladinka;

        public GameObject _ShinyFlare;

        /// <summary>
        /// Step added for each collected element, and also the unit that the display total is
        /// rounded to.
        /// </summary>
        private float _Count;

        private bool m_locked;
        public GameObject GrowAnimation;

        [ShowAsButton]
        public void RefreshAnim()
        {
            RefreshView(true, false);
        }

        [ShowAsButton]
        public void INITZMAZ()
        {
            SetSize(0, 20, 1, 1,true, true);
        }

        public void SetSize(float current , float total , float sizeOverride , float count , bool animate , bool delay )
        {
            _Current = current;
            _Total = total;
            _SizeOverride = sizeOverride;
            _Count = count;

            // The display total is the largest multiple of the step at or below the total, or one
            // step lower when the total is already a multiple. Example: total 20 and step 3 give 6
            // * 3 = 18, while total 20 and step 1 give 20, which is equal to the total, so the
            // result is 19.
            var num = (int)(_Total / _Count);
            _TotalOverride  = num * _Count;

            if (MathHelper.EqualsInTolerance(_Total, _TotalOverride))
            {
                _TotalOverride = _Total - _Count;
            }

            RefreshView(animate, delay);
        }
        
        public void RefreshView(bool animate, bool delay)
        {
            var helpCurrent = _Current;

            // Progress is clamped at the display total, and reaching or passing it triggers the
            // full state.
            if (helpCurrent >= _TotalOverride)
            {
                helpCurrent = _TotalOverride;
                AnimationFull();
            }
            else
            {
                AnimationNormalState();
            }
            
            var progress = helpCurrent / _TotalOverride;
            
            var sizeBackground = Vector2.one;
            var sizeMask = Vector2.one;
            var sizeWater = Vector2.one;
            var sizeGlass = Vector2.one;
            var sizeFlare = Vector3.one;

            // The background is 52 wider and the lock 128 wider than the glass width of
            // _HeightSize * _SizeOverride; their heights are kept.
            sizeBackground = new Vector2(_HeightSize * _SizeOverride + 52  , _Background.sizeDelta.y);
            sizeMask = new Vector2(_HeightSize * _SizeOverride + 128, _Lock.sizeDelta.y);
            // The water width starts at _StartOffset and grows linearly to the glass width.
            // Example: height 260, override 1, offset 18 and progress 0.5 give 18 + 242 * 0.5 =
            // 139.
            sizeWater = new Vector2(_StartOffset + (_HeightSize * _SizeOverride - _StartOffset) * progress   , _WaterMask.sizeDelta.y);
            sizeGlass = new Vector2(_HeightSize * _SizeOverride, _Glass.sizeDelta.y);
            // The flare's x is taken from the background's current height minus 194, and its y is
            // kept.
            sizeFlare = new Vector3(sizeBackground.y - 180 - 20 + 6, _ShinyFlare.transform.localPosition.y, 0);
            
            if (animate)
            {
                _Badge.GetComponent<TransformAnimator>().ResetScaleTime();
                _Badge.GetComponent<DynamicMaterialAnimator>().ResetBrightnessAnimation();
                _Badge.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation();
                
                _Lock.DOSizeDelta(sizeMask, 0.5f).SetEase(Ease.OutSine);
                _Background.DOSizeDelta(sizeBackground, 0.5f).SetEase(Ease.OutSine);
                _Glass.DOSizeDelta(sizeGlass, 0.5f).SetEase(Ease.OutSine);
                _Flare.ResetBrightnessAnimation();
                // With delay set, the water fill starts 0.4 seconds after the frame resize begins.
                _WaterMask.DOSizeDelta(sizeWater, 0.5f).SetEase(Ease.OutSine).SetDelay(delay ? 0.4f : 0);
                _ShinyFlare.transform.DOLocalMove(sizeFlare, 0.5f);
            }
            else
            {
                _Flare.ResetBrightnessAnimation();
                _Background.sizeDelta = sizeBackground;
                _Lock.sizeDelta = sizeMask;
                _Glass.sizeDelta = sizeGlass;
                _WaterMask.sizeDelta = sizeWater;
                _ShinyFlare.transform.localPosition = sizeFlare;
            }
        }
        
        [ShowAsButton]
        public void AnimationNormalState()
        {
            _Fire.gameObject.SetActive(false);
            _ShinyFlare.SetActive(false);
            _WaterFx.SetBrightnesAnimation(0.1f);
            _Hladinka.SetActive(true);
        }

        [ShowAsButton]
        public void AnimationFull()
        {
            _Hladinka.SetActive(false);
            _Fire.gameObject.SetActive(true);
            _ShinyFlare.SetActive(true);
            _Fire.Init();
            _Fire.SetAlpha(0);
            var color = _Fire._Color;
            color.a = 1;
            // The fire is set transparent and then faded to full alpha over 2 seconds.
            DOTween.To(() => _Fire._Color, x => _Fire._Color = x, color, 2);
            _WaterFx.SetBrightnesAnimation(1.5f);
        }

        [ShowAsButton]
        public void AnimationBreak()
        {
            // Restarts the badge animations, dims the water, fades the fire out over 1 second and
            // then deactivates it, and shows break particles that are hidden after 3 seconds.
            _Badge.GetComponent<TransformAnimator>().ResetScaleTime();
            _Badge.GetComponent<DynamicMaterialAnimator>().ResetBrightnessAnimation();
            _Badge.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation();
            _WaterFx.SetBrightnesAnimation(0, 1);
            var color = _Fire._Color;
            color.a = 0;
            DOTween.To(() => _Fire._Color, x => _Fire._Color = x, color, 1).OnComplete(() => _Fire.gameObject.SetActive(false));
            
            foreach (var breakParticle in _BreakParticles)
            {
                breakParticle.gameObject.SetActive(true);
                // One callback is scheduled per particle system and each one hides all of them, so
                // with n systems they are all hidden n times.
                CallBackManager.Instance.AddCallBack(3f, () =>
                {
                    foreach (var particle in _BreakParticles)
                    {
                        particle.gameObject.SetActive(false);
                    }
                });
            }
        }

        [ShowAsButton]
        public void Coll()
        {
            CollectElementWithAnimation(Vector3.back);
        }

        public void CollectElementWithAnimation(Vector3 start)
        {
            // The flying element keeps its local layout under this object and travels from start
            // to the badge position.
            var go = Instantiate(_PrefabFlyElement);
            
            go.gameObject.SetActive(true);
            go.transform.SetParent(transform, false);
            go.InitExact(start  , GetLastItemPosition(), 1);
            // AddOnce runs the handler a single time. The step is added before the signal, so
            // listeners see the updated value.
            go.SIGNAL_COMPLETED.AddOnce(() =>
            {
                AddNewItem();
                ANIMATION_COLLECTED_COMPLETED.Dispatch();
                Destroy(go.gameObject);
            });
        }

        private void AddNewItem()
        {
            // Adds one step, then refreshes with animation and delay using the stored total and
            // size.
            _Current = _Current + _Count;
            SetSize(_Current, _Total, _SizeOverride, _Count, true, true);
        }

        [ShowAsButton]
        public void StartCollect()
        {
            CollectElementWithAnimation(Vector3.one);
        }

        public bool IsLocked()
        {
            return m_locked;
        }
        
        /// <summary>
        /// Shows or hides every lock graphic and records the state that IsLocked returns.
        /// </summary>
        public void SetIsGraphicsLocked(bool visible)
        {
            for (int i = 0; i < _Lockgraphics.Length; i++)
            {
                _Lockgraphics[i].SetActive(visible);
            }

            m_locked = visible;
        }
        
        public Vector3 GetLastItemPosition()
        {
            return _Badge.transform.position;
        }

        public void AnimateGrowing()
        {
            // Only activates the grow object; nothing here deactivates it.
            GrowAnimation.SetActive(true);

        }
    }
}
