/*
 * Shows the new-bet info box with a restarted brightness animation and schedules
 * HideNewBetUnlocked through CallBackManager with a delay of 10. OnDestroy unregisters that
 * callback.
 */
using UnityEngine;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;

namespace Assets.Main.src.game.components
{
	public class InfoBoxBetPlusScript : MonoBehaviour
	{
		public GameObject InfoBox;
		public DynamicMaterialAnimator _DynamicAnimator;

		public void ShowNewBetUnlocked()
		{
			_DynamicAnimator.enabled = true;
			_DynamicAnimator.ResetBrightnessAnimation();
			InfoBox.SetActive(true);
			CallBackManager.Instance.AddCallBack(10f, HideNewBetUnlocked);
		}

		public void HideNewBetUnlocked()
		{
			// The scheduled call can arrive after this component or its box is destroyed, so each
			// is checked first.
			if (!this.IsNullOrDestroyed() && !gameObject.IsNullOrDestroyed() && !InfoBox.IsNullOrDestroyed())
			{
				InfoBox.SetActive(false);
				_DynamicAnimator.enabled = false;
			}
		}

		public void OnDestroy()
		{
			CallBackManager.Instance.RemoveCallBack(HideNewBetUnlocked);
		}
	}
}
