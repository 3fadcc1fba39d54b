/*
 * Pages a scrollbar between ScreenSize evenly spaced stops, moved by the next and previous
 * buttons, by ScrollToPage, or by snapping to the nearest stop after a drag. Awake works out the
 * stop values from 0 to 1 in advance. Every page move tweens MainScrollbar.value to one of them
 * over 0.3 seconds and keeps the DOTween sequence in _mTweenSequence. Update hides the arrow
 * buttons at either end and kills the running tween when the mouse goes down. It calls ScreenSnap
 * only once the mouse is up and the content has nearly stopped moving. ScreenSnap starts nothing
 * while _mTweenSequence is set, and only a mouse press clears it.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.Main.src.app.screens.shop
{
	public class ShopScrollScript : MonoBehaviour
	{
		public Scrollbar MainScrollbar;
		public int ScreenSize = 9;
		/// <summary>
		/// Divides the step to give the snap window around each stop. With the default nine pages
		/// the step is 0.125, so a stop catches values within 0.0625 of it.
		/// </summary>
		const int SnapValue = 2;
		
		private float _screenSteps;
		private float[] _screenScrollValue;
		public GameObject SelectorContent;
		private bool _mIsMouseDown;
		private Vector3 _mPrevPosition;
		private Sequence _mTweenSequence;
		private int _currentPage;
		
		public Button NextButton;
		public Button PrewButton;
		
		void Awake()
		{
			NextButton.onClick.AddListener(NextButtonClick);
			PrewButton.onClick.AddListener(PrewButtonClick);
			
			_mPrevPosition = SelectorContent.transform.localPosition;
			
			// The stops are spaced so the first is 0 and the last is 1. Nine pages give a step of
			// 0.125 and stops 0, 0.125 and so on up to 1.
			_screenSteps = 1f / (ScreenSize - 1);
			_screenScrollValue = new float[ScreenSize];
			
			for (int i = 0; i < _screenScrollValue.Length; i++)
			{
				_screenScrollValue[i] = i * _screenSteps;
			}
			_currentPage = 0;
		}
		
		private void PrewButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			ScrollPrewPage();
		}
		
		private void NextButtonClick()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodInfo.GetCurrentMethod().Name);
			ScrollNextPage();
		}
		
		void Start()
		{
			
		}
	
		void Update()
		{
			UpdateButtons();
			
			if (Input.GetMouseButtonDown(0))
			{
				_mIsMouseDown = true;
				// A mouse press drops any running page tween so it does not fight the drag.
				// Clearing the field is what lets ScreenSnap start a new tween later.
				if (_mTweenSequence != null)
				{
					_mTweenSequence.Kill(false);
					_mTweenSequence = null;
				}
			}

			if (Input.GetMouseButtonUp(0))
			{
				_mIsMouseDown = false;
			}
	
	
			if (_mIsMouseDown) return;
	
			
			bool isScrolling = false;
			// A move of more than 20 local units since the last frame counts as still scrolling,
			// so snapping waits for the content to slow down.
			if ((_mPrevPosition - SelectorContent.transform.localPosition).magnitude > 20f)
			{
				isScrolling = true;
			}
	
			_mPrevPosition = SelectorContent.transform.localPosition;
	
			if (isScrolling)
				return;

			ScreenSnap();
		}
		
		/// <summary>
		/// The previous arrow shows past the first page, and the next arrow shows before the last page.
		/// </summary>
		private void UpdateButtons()
		{
			PrewButton.gameObject.SetActive(_currentPage > 0);
			NextButton.gameObject.SetActive(_currentPage < _screenScrollValue.Length - 1);
		}
		
		public void ScrollToPage(int page)
		{
			_currentPage = page;
			
			// Out-of-range pages are clamped into 0 to ScreenSize - 1 before indexing the stop
			// array.
			if (_currentPage >= _screenScrollValue.Length - 1)
			{
				_currentPage = _screenScrollValue.Length - 1;
			}
			if (_currentPage <= 0)
			{
				_currentPage = 0;
			}
			
			_mTweenSequence = DOTween.Sequence().Append(DOTween.To(() => MainScrollbar.value, x => MainScrollbar.value = x, _screenScrollValue[_currentPage], 0.3f).SetEase(Ease.Linear));
		}
		
		public void ScrollNextPage()
		{
			_currentPage += 1;
			
			if (_currentPage >= _screenScrollValue.Length - 1)
			{
				_currentPage = _screenScrollValue.Length - 1;
			}
			
			_mTweenSequence = DOTween.Sequence().Append(DOTween.To(() => MainScrollbar.value, x => MainScrollbar.value = x, _screenScrollValue[_currentPage], 0.3f).SetEase(Ease.Linear));
		}
		
		public void ScrollPrewPage()
		{
			_currentPage -= 1;
			
			if (_currentPage <= 0)
			{
				_currentPage = 0;
			}
			
			_mTweenSequence = DOTween.Sequence().Append(DOTween.To(() => MainScrollbar.value, x => MainScrollbar.value = x, _screenScrollValue[_currentPage], 0.3f).SetEase(Ease.Linear));
		}

		public void ScreenSnap()
		{
			if (_mTweenSequence != null)
				return;
			
			for (int i = 0; i < _screenScrollValue.Length; i++)
			{
				// Example with nine pages: a value of 0.3 falls in the window 0.1875 to 0.3125 of
				// stop 2, so the bar tweens to 0.25 and page 2 becomes current.
				if (MainScrollbar.value <= _screenScrollValue[i] + _screenSteps / SnapValue
					&& MainScrollbar.value >= _screenScrollValue[i] - _screenSteps / SnapValue)
				{
					_mTweenSequence = DOTween.Sequence().Append(DOTween.To(() => MainScrollbar.value, x => MainScrollbar.value = x, _screenScrollValue[i], 0.3f).SetEase(Ease.Linear));
					_currentPage = i;
				}
			}
		}
	}
}
