/*
 * Gates the rate-us popup behind an unscaled countdown of session seconds plus per-session and
 * lifetime caps; the button handlers update those counts.
 */
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.rateUsPopup;
using UnityEngine;

namespace Assets.Main.src.app.components {
	public class RateUsMediator : MonoBehaviour {

		public static RateUsMediator Instance;

		private int m_CurrentSessionShowCount;
		private bool m_SessionRated;
		private float m_RrateSessionTime = 2f*60f;

		private void Awake() {
			Instance = this;
			// Replaces the 120 s initializer, so the first prompt waits 240 s.
			m_RrateSessionTime = 4f*60f;
		}

		public void RateClicked() {
			m_SessionRated = true;
			UserModel.Instance.UserProfileVo.RateUsDialogRated++;
			UserModel.Instance.UserProfileVo.Save();
		}

		public void LaterClicked() {
			NeverClicked();
		}

		public void NeverClicked() {
			m_CurrentSessionShowCount++;
			// Later and Never act alike: each adds a fresh 300 s wait and counts one more show,
			// both this session and in the saved profile.
			m_RrateSessionTime = 5f*60f;
			UserModel.Instance.UserProfileVo.RateUsDialogShowCount++;
			UserModel.Instance.UserProfileVo.Save();
		}

		public bool CanRateUse() {
			bool canShowRateDialog;
			canShowRateDialog = true;
			canShowRateDialog &= m_RrateSessionTime <= 0f;
			canShowRateDialog &= !m_SessionRated;
			canShowRateDialog &= UserModel.Instance.UserProfileVo.RateUsDialogRated < 2;
			canShowRateDialog &= UserModel.Instance.UserProfileVo.RateUsDialogShowCount < 10;
			canShowRateDialog &= m_CurrentSessionShowCount < 2;
			return canShowRateDialog;
		}

		public bool TryShowRateDialog() {
			if (CanRateUse()) {
				ScreenHolder.Instance.ShowScreen<RateUsPopupView>();
				return true;
			}
			return false;
		}

		private void Update() {
			if(m_RrateSessionTime > 0f) {
				m_RrateSessionTime -= Time.unscaledDeltaTime;
			}
		}
	}
}
