/*
 * Drives a jar-shaped progress gauge. SetSize stores current, total and per-item count, and
 * RefreshView resizes the background, lock, glass, fire and water mask from them, either tweened
 * or instantly. A full gauge switches to the fire and flare look; otherwise it uses the normal
 * water look. CollectElementWithAnimation spawns a FlyJacpotElement that flies to the badge, and
 * on arrival one count is added and the gauge refreshes with a delayed water tween. Lock graphics
 * and the grow animation are toggled separately.
 */
using System;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.jackpot
{
	public class JackpotContainer : MonoBehaviour, IInspectable
	{
		public float                _TotalOverride;
		public float                _Current;
		public GameObject[]         _Lockgraphics;
		public RectTransform        _Glass;
		public RectTransform        _WaterMask;
		public RectTransform        _Background;
		public RectTransform        _Lock;
		public DynamicMaterial      _Fire;
		public WaterFx              _WaterFx;
		public FlyJacpotElement     _PrefabFlyElement;
		public ParticleSystem[]     _BreakParticles;
		public DynamicMaterialAnimator _Flare;
		public GameObject           _Badge;
		public GameObject           _Hladinka;
		public GameObject           _ShinyFlare;


		[Range(0.3f, 1f)]
		public float                _SizeOverride = 1f;
		public int                  _HeightSize = 260;
		public int                  _StartOffset = 18;
		public float                _Total = 3f;
		private float               _Count;

		private Boolean				m_locked;

		public Signal               ANIMATION_COLLECTED_COMPLETED = new Signal();

		public GameObject GrowAnimation;

		[ShowAsButton]
		public void RefreshAnim()
		{
			RefreshView(true, false);
		}

		public void SetSize(float current, float total, float sizeOverride, float count, bool animate = true, bool delay = false)
		{
			_Current = current;
			_Total = total;
			_SizeOverride = sizeOverride;
			_Count = count;

			// The fill target is the total rounded down to a whole number of counts, then lowered
			// by one count when the total is already an exact multiple. Total 10 with count 3
			// gives 9, and total 9 with count 3 gives 6, so the gauge shows full before current
			// reaches total.
			var _RemainingTotal = (int)(_Total/_Count);
			_TotalOverride = _RemainingTotal*_Count;
			if(MathHelper.EqualsInTolerance(_Total, _TotalOverride))
			{
				_TotalOverride = _Total - _Count;
			}
			RefreshView(animate, delay);
		}

		public void RefreshView(bool animate, bool delay)
		{
			var current = _Current;
			// Progress is capped at the fill target, and each refresh at or above it replays the
			// fire fade-in from zero alpha.
			if(current >= _TotalOverride)
			{
				current = _TotalOverride;
				AnimationFull();
			}
		    else
		    {
		        AnimationNormalState();
		    }
			

			var backgroundSize = new Vector2(_Background.sizeDelta.x, _HeightSize * _SizeOverride +52f);
			var lockSize = new Vector2(_Lock.sizeDelta.x, _HeightSize * _SizeOverride + 128f);
			// _TotalOverride of 0 (e.g. total equal to count) shows the jar as full.
			var currentProgress = _TotalOverride > 0f ? current/_TotalOverride : 1f;
			// Water height runs from _StartOffset up to the glass height. With height 260, size 1,
			// offset 18 and half progress, it is 18 + 242 × 0.5 = 139.
			var water = new Vector2(_WaterMask.sizeDelta.x, _StartOffset + (_HeightSize * _SizeOverride - _StartOffset) * currentProgress);
			var glass = new Vector2(_Glass.sizeDelta.x, _HeightSize * _SizeOverride);
			var fireSize = new Vector2(_Fire.GetComponent<RectTransform>().sizeDelta.x, _HeightSize * _SizeOverride);
			var flarePosition = new Vector3(_ShinyFlare.transform.localPosition.x, backgroundSize.y - 180f - 20f + 6f, 0f);
			_Fire.GetComponent<RectTransform>().sizeDelta = fireSize;

			if(animate)
			{
				_Badge.GetComponent<TransformAnimator>().ResetScaleTime();
				_Badge.GetComponent<DynamicMaterialAnimator>().ResetBrightnessAnimation();
				_Badge.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation();
				_Lock.DOSizeDelta(lockSize, 0.5f).SetEase(Ease.OutSine);
				_Background.DOSizeDelta(backgroundSize, 0.5f).SetEase(Ease.OutSine);
				_Glass.DOSizeDelta(glass, 0.5f).SetEase(Ease.OutSine);
				_Flare.ResetBrightnessAnimation();
				// The optional 0.4 s delay lets the water rise after the other parts start
				// resizing, as used when a flown item lands.
				_WaterMask.DOSizeDelta(water, 0.5f).SetEase(Ease.OutSine).SetDelay(delay ? 0.4f : 0f);
				_ShinyFlare.transform.DOLocalMove(flarePosition, 0.5f);
			}
			else
			{
				_Flare.ResetBrightnessAnimation();
				_Background.sizeDelta = backgroundSize;
				_Lock.sizeDelta = lockSize;
				_Glass.sizeDelta = glass;
				_WaterMask.sizeDelta = water;
				_ShinyFlare.transform.localPosition = flarePosition;
			}
		}

		[ShowAsButton]
		public void AnimationNormalState()
		{
		    _Fire.gameObject.SetActive(false);
		    _ShinyFlare.SetActive(false);
            _WaterFx.SetBrightnesAnimation(0.5f, 2f);
		    _Hladinka.SetActive(true);
        }

		[ShowAsButton]
		public void AnimationFull()
		{
		    _Hladinka.SetActive(false);
		    _Fire.gameObject.SetActive(true);
		    _ShinyFlare.SetActive(true);
			_Fire.Init();
            _Fire.SetAlpha(0f);
		    var colorTo = _Fire._Color;
		    colorTo.a = 1f;
		    // The fire fades from zero alpha to its full colour over two seconds.
		    DOTween.To(() => _Fire._Color, x => _Fire._Color = x, colorTo, 2f);

            _WaterFx.SetBrightnesAnimation(1.5f, 2f);
        }

		[ShowAsButton]
		public void AnimationBreak()
		{
		    _Badge.GetComponent<TransformAnimator>().ResetScaleTime();
		    _Badge.GetComponent<DynamicMaterialAnimator>().ResetBrightnessAnimation();
            _Badge.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation();
            _WaterFx.SetBrightnesAnimation(0f, 1f);

		    var colorTo = _Fire._Color;
		    colorTo.a = 0f;
		    // The fire fades out over one second and is then hidden, while the break particles are
		    // switched on and turned off again after three seconds.
		    DOTween.To(() => _Fire._Color, x => _Fire._Color = x, colorTo, 1f).OnComplete(()=>
		    {
		        _Fire.gameObject.SetActive(false);
		    });

            for(int i =0; i < _BreakParticles.Length; i++)
			{
				var breakParticle = _BreakParticles[i];
				breakParticle.gameObject.SetActive(true);
				CallBackManager.Instance.AddCallBack(3f, delegate
				{
					for(int j = 0; j < _BreakParticles.Length; j++)
					{
						breakParticle = _BreakParticles[j];
						breakParticle.gameObject.SetActive(false);
					}
				}, 0);
			}

		}

		[ShowAsButton]
		public void Coll()
		{
			CollectElementWithAnimation(Vector3.back);
		}

		public void CollectElementWithAnimation(Vector3 start)
		{

			FlyJacpotElement go = UnityEngine.Object.Instantiate(_PrefabFlyElement);
			go.gameObject.SetActive(true);
			go.transform.SetParent(transform, false);
			go.Init(start, GetLastItemPosition());
			// The completion handler runs once: it adds a count, then destroys the flying element.
			go.SIGNAL_COMPLETED.AddOnce(delegate
			                            {
				                            AddNewItem();
				                            Destroy(go.gameObject);
			                            });
		}

		private void AddNewItem()
		{
			// Each landing adds one count, so count 3 with current 6 gives 9, followed by an
			// animated, delayed refresh.
			_Current += _Count;
			SetSize(_Current, _Total, _SizeOverride, _Count, true, true);
		}

		[ShowAsButton]
		public void StartCollect()
		{
			CollectElementWithAnimation(Vector3.one);
		}

		public Boolean IsLocked()
		{
			return m_locked;
		}

		/// <summary>
		/// The value IsLocked reports follows the visibility passed in here.
		/// </summary>
		public void SetIsGraphicsLocked(Boolean visible)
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
			GrowAnimation.SetActive(true);
		}
	}
}
