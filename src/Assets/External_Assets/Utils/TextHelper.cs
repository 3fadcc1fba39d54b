using System;
using DG.Tweening;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Shows a number as "prefix 1,234 suffix" on the Text or TextMeshProUGUI of its object, set at
	/// once or counted from the shown number to a new one.
	/// </summary>
	public class TextHelper : MonoBehaviour {
		/// <summary>
		/// Dispatched when a counting animation reaches its number.
		/// </summary>
		public Signal SIGNAL_ANIMATION_TEXT_COMPLETED = new Signal();

		/// <summary>
		/// With it set, the number 0 shows as an empty text instead of "0".
		/// </summary>
		public bool _clearZero;

		/// <summary>
		/// With it set, a new count started while one is running ends when the running one would
		/// have ended, instead of taking the full new duration.
		/// </summary>
		public bool _OverrideDurationUpdate;

		/// <summary>
		/// The number shown now.
		/// </summary>
		public long _currentNumber;

		private string m_Prefix = string.Empty;
		private string m_Suffix = string.Empty;
		private Tween m_Tween;
		private float m_TweenEndTime;
		private Text m_Text;
		private TextMeshProUGUI m_TextMeshPro;

		public Text Text {
			get {
				if (m_Text == null) {
					m_Text = GetComponent<Text>();
				}
				return m_Text;
			}
		}

		public TextMeshProUGUI TextMestMeshProUgui {
			get {
				if (m_TextMeshPro == null) {
					m_TextMeshPro = GetComponent<TextMeshProUGUI>();
				}
				return m_TextMeshPro;
			}
		}

		public void SetPrefix(string prefix) {
			m_Prefix = prefix;
			Refresh();
		}

		public void SetSuffix(string suffix) {
			m_Suffix = suffix;
			Refresh();
		}

		/// <summary>
		/// Stops any count and shows the number at once.
		/// </summary>
		public void SetNumber(long number) {
			StopTweeen();
			_currentNumber = number;
			Refresh();
		}

		/// <summary>
		/// Counts from the shown number to number over duration seconds after delay, then calls
		/// onComplete and dispatches SIGNAL_ANIMATION_TEXT_COMPLETED.
		/// </summary>
		public void SetNumberWithAnimation(long number, float duration = 1f, float delay = 0f, Action onComplete = null) {
			if (_OverrideDurationUpdate && m_Tween != null) {
				duration = Math.Max(0f, m_TweenEndTime - Time.time);
				delay = 0f;
			}

			StopTweeen();

			long from = _currentNumber;
			m_TweenEndTime = Time.time + delay + duration;
			m_Tween = DOTween.To(() => 0f, t => {
				_currentNumber = from + (long) Math.Round((number - from) * (double) t);
				Refresh();
			}, 1f, duration).SetDelay(delay).SetTarget(this).OnComplete(() => {
				m_Tween = null;
				_currentNumber = number;
				Refresh();
				if (onComplete != null) {
					onComplete();
				}
				SIGNAL_ANIMATION_TEXT_COMPLETED.Dispatch();
			});
		}

		/// <summary>
		/// Stops a running count where it is; the shown number stays.
		/// </summary>
		public void StopTweeen() {
			if (m_Tween != null) {
				m_Tween.Kill();
				m_Tween = null;
			}
		}

		private void Refresh() {
			string value = _clearZero && _currentNumber == 0 ? string.Empty : m_Prefix + _currentNumber.FormatCurrency() + m_Suffix;
			if (Text != null) {
				Text.text = value;
			}
			if (TextMestMeshProUgui != null) {
				TextMestMeshProUgui.text = value;
			}
		}

		private void OnDestroy() {
			StopTweeen();
		}
	}
}
