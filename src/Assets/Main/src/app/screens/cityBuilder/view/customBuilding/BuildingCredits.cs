using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view.customBuilding
{
	public class BuildingCredits : MonoBehaviour
	{
		public Button _PlaySlots;

		private void Awake()
		{
			// The listener is added once on Awake and never removed.
			_PlaySlots.onClick.AddListener(ShowCredits);
		}

		/// <summary>
		/// Plays the credits sound and opens the credits popup.
		/// </summary>
		private void ShowCredits()
		{
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.OpenCredits);
			ScreenHolder.Instance.ShowScreen<CreditsPopupView>();
		}

		private void Update()
		{
		}
	}
}
