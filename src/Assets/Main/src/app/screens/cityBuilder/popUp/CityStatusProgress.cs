/*
 * Drives the city status progress bar. It reads status and progress from ProfileHelper, fills the
 * arrow images with DOTween, and swaps the badge, layout sprite and soundtrack through the
 * graphics definition held by CityStatusProgressSingleton. A collect begins with
 * SetTrackingBuilding and AnimateBuildingCollect, which flies a flare from the building and then
 * calls RefreshUpgrade. When the profile status differs from m_LastCityStatus, input and the back
 * button are locked, the bar fills to full, resets and refills to the new progress, and
 * LEVEL_UP_END fires at the end. Otherwise COMPLETED fires.
 */
using System;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.view.components;
using DG.Tweening;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils.extensions;
using UnityEngine.EventSystems;

using Random = UnityEngine.Random;

namespace Assets.Main.src.app.screens.cityBuilder.popUp
{
	// Not React of Model Level
	public class CityStatusProgress : MonoBehaviour
	{
		/// <summary>
		/// Dispatched when a fill ends with the shown status matching the profile, which includes
		/// the second pass after a level-up.
		/// </summary>
		public Signal COMPLETED = new Signal();
		/// <summary>
		/// Dispatched from AnimateBuildingCollect, before the flare flies, when the profile status
		/// already differs from the shown one.
		/// </summary>
		public Signal LEVEL_UP_START = new Signal();
		/// <summary>
		/// Dispatched at the end of a level-up, after input has been unlocked.
		/// </summary>
		public Signal LEVEL_UP_END = new Signal();

		public Image Arrow;
		public Image ArrowLight;
		public GameObject Flare;
		public TextMeshProUGUI CityStatusText;
		public GameObject MovingFlare;

		private Building m_Building;
		/// <summary>
		/// Status the bar currently shows. Any difference from the profile status counts as a
		/// level-up, and this field changes only when the full-bar fill completes.
		/// </summary>
		public int m_LastCityStatus;
		/// <summary>
		/// Set when RefreshUpgrade begins a level-up, so the notification and LEVEL_UP_END stay
		/// tied to that level-up across the recursive second fill.
		/// </summary>
		private bool m_LevelUp = false;

		public GameObject CityStatusNotification;

		public Image _StatusIcon;
		public Image _StatusLayout;
		
		public Button InfoButton;
		/// <summary>
		/// While true, OnEnable leaves the displayed status as it is.
		/// </summary>
		private bool disableRedrawStatusOnEnable = false;
		
		protected virtual void Awake()
		{
			ProfileHelper.CityStatusInfo info = ProfileHelper.GetCityStatus();
			m_LastCityStatus = info._Status;
			
			InitProgressBar(info._Progress);

			m_LevelUp = false;

			if (InfoButton != null)
			{
				InfoButton.onClick.AddListener(() =>
				{
					ScreenHolder.Instance.ShowScreen<CityStatusInfoPopup>();
				});
			}
		}

		private void OnEnable()
		{
			if (disableRedrawStatusOnEnable)
			{
				return;
			}

			// Redrawing needs the graphics definition from the singleton, so it is skipped while
			// that instance is missing or destroyed.
			if (!CityStatusProgressSingleton.Instance.IsNullOrDestroyed())
			{
				RedrawStatus();
			}
		}

		public void DisableRedrawStatusOnEnable(bool disable)
		{
			disableRedrawStatusOnEnable = disable;
		}

		public void RedrawStatus()
		{
			ProfileHelper.CityStatusInfo info = ProfileHelper.GetCityStatus();
			if (!info.IsNullOrDestroyed())
			{
				RedrawStatus(info);
			}
		}
		
		public void RedrawStatus(ProfileHelper.CityStatusInfo info)
		{
			CityStatusText.text = "CITY STATUS " + info._Status;
			
			_StatusIcon.sprite = CityStatusProgressSingleton.Instance.Graphics().GetBadge(info._Status);
			_StatusLayout.sprite = CityStatusProgressSingleton.Instance.Graphics().GetLayout(info._Status);
			
			SwitchSoundtrack(CityStatusProgressSingleton.Instance.Graphics().GetLayoutIndex(info._Status));
		}

        public void SetTrackingBuilding(Building building)
		{
			m_Building = building;
		}
        
        /// <summary>
        /// A layout index below 2 picks the low soundtrack and anything else picks the high one.
        /// The song only switches when both clips exist and their names differ, so redrawing the
        /// same status does not restart the music.
        /// </summary>
        private void SwitchSoundtrack(int status)
		{
			AudioClip current = SoundManager.GetCurrentSong();
			AudioClip target;
            if (status < 2)
			{
				target = SoundModel.Instance.BuildingCity.StatusSoundtrackLow;
			}
            else
			{
				target = SoundModel.Instance.BuildingCity.StatusSoundtrackHigh;
			}

            if (!target.IsNullOrDestroyed() && !current.IsNullOrDestroyed() && current.name != target.name)
			{
				SoundManager.Play(target,true, 1.5f);
			}
        }
		
		/// <summary>
		/// Locks the back button and mouse input for the level-up animation; UnlockItems releases
		/// both.
		/// </summary>
		private void LockNewCityStatus()
		{
			AnalyticsWrapper.TrackNewCityStatus();
			ScreenHolder.Instance.DisableBackButton(true);
			CanvasScalerCustom.Instance.DisableMouseEvents(true);
		}

		private void UnlockItems()
		{
			ScreenHolder.Instance.DisableBackButton(false);
			CanvasScalerCustom.Instance.DisableMouseEvents(false);
		}

		public void AnimateBuildingCollect()
		{
			ProfileHelper.CityStatusInfo info = ProfileHelper.GetCityStatus();
			
			if (m_LastCityStatus != info._Status)
			{
				LEVEL_UP_START.Dispatch();
				this.LockNewCityStatus();
			}
			
			// Without a tracked building, no flare flies and RefreshUpgrade is not called from
			// here.
			if (m_Building != null)
			{
				MovingFlare.transform.DOKill();

				MovingFlare.SetActive(true);
				MovingFlare.transform.position = m_Building.transform.position;

				// The flare starts moving after 0.8 s and travels for 1 s; the bar refreshes only
				// when it arrives.
				MovingFlare.transform.DOLocalMove(transform.parent.localPosition, 1f).SetDelay(0.8f).OnComplete(() =>
				{
					MovingFlare.SetActive(false);

					RefreshUpgrade();
					SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.Jinggle);
				});
				
				// Because the building is cleared here, each collect animation needs a new
				// SetTrackingBuilding call.
				m_Building = null;
			}
		}
		
		/// <summary>
		/// Sets both fills directly without tweening and hides the light layer and the flare;
		/// current is a fill fraction from 0 to 1.
		/// </summary>
		public void InitProgressBar(float current)
        {
			transform.localScale = Vector3.one;
			Flare.SetActive(false);
			ArrowLight.gameObject.SetActive(false);
			Arrow.fillAmount = current;
			ArrowLight.fillAmount = current;
        }

		public void RefreshUpgrade(bool fastAnimation = false)
		{
			ProfileHelper.CityStatusInfo info = ProfileHelper.GetCityStatus();
			
			
			float current = info._Progress;
			// A status change first fills the bar to full; the completion handler then starts a
			// second pass that shows the new progress.
			if (m_LastCityStatus != info._Status)
			{
				current = 1;
				m_LevelUp = true;
				
				this.LockNewCityStatus();
			}
			

			if (!fastAnimation)
			{
				Flare.transform.localScale = Vector3.zero;
				Flare.transform.DOKill(true);
				Flare.transform.DOScale(new Vector3(1f,1f,1f),0.4f).SetLoops(2,LoopType.Yoyo);
				
				Flare.SetActive(true);
			}
			

			ArrowLight.gameObject.SetActive(true);
			
			// In both modes the light layer starts 0.3 s before the main arrow, so its fill shows
			// ahead of it.
			ArrowLight.DOFillAmount(current,0.3f).SetDelay(fastAnimation ? 0f : 0.5f);
			Arrow.DOFillAmount(current, 0.3f).SetDelay(fastAnimation ? 0.3f : 0.8f).OnComplete(() =>
			{
				ArrowLight.gameObject.SetActive(false);
				
				RedrawStatus();
				// Example: shown status 3, profile status 4, progress 0.2. This pass fills to 1,
				// then records 4, zeros both fills and calls RefreshUpgrade(true). That call finds
				// no change, fills to 0.2 and ends in the else branch with COMPLETED and
				// LEVEL_UP_END.
				if (m_LastCityStatus != info._Status)
				{
					m_LastCityStatus = info._Status;	

					ArrowLight.fillAmount = 0;
					Arrow.fillAmount = 0;
					
					RefreshUpgrade(true);

				    if (m_LevelUp)
				    {
				        CityStatusNotification.transform.DOKill();
				        Sequence seq = DOTween.Sequence().SetId("CityStatusProgressNotification");
				        CityStatusNotification.SetActive(true);
				        // The notification slides from y -55 to 34 over 0.5 s, and the sequence
				        // hides it after 5 s.
				        CityStatusNotification.transform.localPosition = new Vector3(0, -55);
				        CityStatusNotification.transform.DOLocalMoveY(34, 0.5f);
				        seq.InsertCallback(5, () =>
				        {
				            CityStatusNotification.gameObject.SetActive(false);				            
				        });
				        SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.CityStatusUpgrade);
				    }
					
					
				}
				else
				{
					COMPLETED.Dispatch();
					
					// Input is unlocked here only after a level-up that went through the full-bar
					// pass; plain progress fills leave the lock state unchanged.
					if (m_LevelUp)
					{
						m_LevelUp = false;
						this.UnlockItems();
						LEVEL_UP_END.Dispatch();
						this.UnlockItems();
					}
				}
				
			});
		}
	}
}
