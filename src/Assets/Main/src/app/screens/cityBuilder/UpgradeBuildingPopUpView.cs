/*
 * Popup for upgrading or repairing one placed building: it shows current and next previews,
 * income, price, stars and a progress bar, and charges the player when the upgrade button is
 * pressed. SetParams stores the building id and calls RefreshView, which rebuilds everything from
 * the building's definition and VO. A successful upgrade starts the progress animation, whose
 * COMPLETED event calls RefreshView again, so the view advances from the updated VO. When the bar
 * fills or the building is at max level, RefreshView closes this popup and opens
 * UpgradeVisualBuildingView instead.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder
{
	[ScreenViewPath("Prefabs/CityPrefabs/UpgradeBuildingPopUp")]
	public class UpgradeBuildingPopUpView : ScreenView
	{
		public Text _TittleText;
		public Text _UpgradeText;
		public Text _InComeRewardText;
		public Text _AddUpgradeCoins;
		public Text _ExtraCurrencyTotalText;
		public Text _ExtraCurrencyPriceText;
		public Text _CurrentCountText;
		public Text _UpgradeCountText;
		public GameObject _UpgradeNotification;
		public RectTransform _CurrentBuildingContainer;
		public RectTransform _UpgradedBuildingContainer;
		public GameObject Panel;
		public GameObject _Pool;
		public GameObject ArrowTutorial;
		public Button _UpgradeBuilding;
		public Button _CloseButton;
		private string m_BuildingUniqId;
		private Building m_CurrentBuilding;
		private Building m_UpgradedBuilding;
		/// <summary>
		/// Set when the current upgrade will fill the bar; the RefreshView after the animation then
		/// switches to the promotion popup.
		/// </summary>
		private bool m_ShowPopupWithPromotion;
		public BuildingUpgradeProgress BuildingUpgradeProgress;
		public StarBuildingInfo StarBuildingInfoCurrent;
		public StarBuildingInfo StarBuildingInfoNext;
		private List<Building> m_BuildingsPool = new List<Building>();
		/// <summary>
		/// When true, closing the popup sets TutorialController.IsRunning to false.
		/// </summary>
		private bool _unlockTutorialController;

		public UpgradeBuildingPopUpView()
			: base()
		{
		}

		protected override void Awake()
		{
			// The animation started in UpgradeBuilding ends here, and ProgressAnimationCompleted
			// re-renders the popup for the new level.
			BuildingUpgradeProgress.COMPLETED.AddListener(ProgressAnimationCompleted);
			_UpgradeBuilding.onClick.AddListener(UpgradeBuilding);
			_CloseButton.onClick.AddListener(CloseButtonClick);
			base.Awake();
		}

		public override void Init()
		{
			_CloseButton.gameObject.SetActive(true);
			ArrowTutorial.gameObject.SetActive(false);
			base.Init();
		}

		/// <summary>
		/// isTutorial true hides the close button and shows the arrow, and forceEnableCloseButton
		/// is applied after that, overriding both. Both come after RefreshView, which re-enables
		/// the close button. base.Init is called rather than this Init override, so those states
		/// are not reset.
		/// </summary>
		public void SetParams(string buildingUniqId, bool? isTutorial = default(bool?), bool? forceEnableCloseButton = default(bool?), bool unlockTutorialController = false)
		{
			m_BuildingUniqId = buildingUniqId;
			_unlockTutorialController = unlockTutorialController;
			// Clears a flag left from an earlier building so RefreshView does not jump straight to
			// the promotion popup.
			m_ShowPopupWithPromotion = false;
			RefreshView();
			if (isTutorial.HasValue)
			{
				bool value0 = isTutorial.Value;
				if (value0)
				{
					_CloseButton.gameObject.SetActive(false);
					ArrowTutorial.gameObject.SetActive(true);
				}
			}
			if (forceEnableCloseButton.HasValue)
			{
				_CloseButton.gameObject.SetActive(forceEnableCloseButton.Value);
			}
			base.Init();
		}

		private void RefreshView()
		{
			_ExtraCurrencyTotalText.text = StringHelper.FormatCurrency(ProfileHelper.GetCurrencyById(1, false),
				false);
			_CloseButton.gameObject.SetActive(true);
			_UpgradeBuilding.gameObject.SetActive(true);
			BuildingDefinition definition = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(m_BuildingUniqId);
			BuildingVO vo = BuildingFactory.GetVO<BuildingVO>(m_BuildingUniqId);
			// A destroyed building shows zero income, and its gain comes from GetIncomeInShop for
			// the definition rather than from the VO.
			if (vo.IsDestoroyed)
			{
				_InComeRewardText.text = "0";
				_AddUpgradeCoins.text =
					StringHelper.FormatCurrency(CityHelper.GetIncomeInShop(definition, false), false);
			}
			else
			{
				_InComeRewardText.text =
					StringHelper.FormatCurrency(CityHelper.GetIncomeBuilding(m_BuildingUniqId, false), false);
				_AddUpgradeCoins.text = StringHelper.FormatCurrency(
					CityHelper.GetIncerementIncomeBuilding(vo, false, IncomeLevel.CURRENT, false), false);
			}
			// At or past _MaxLevel nothing is left to upgrade: this popup closes, the building
			// leaves the recommended-upgrade list and the visual popup opens with the same VO.
			if (vo.CurrentBuildingLevel >= definition._MaxLevel)
			{
				ScreenHolder.Instance.CloseLastPopup(false);
				BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendUpgrade>()._AllRecomendUpgrades
					.Remove(vo.UniqId);
				ScreenHolder.Instance.ShowScreen<UpgradeVisualBuildingView>(delegate(UpgradeVisualBuildingView popup)
				{
					popup.SetParams(vo);
				});
			}
			else
			{
				// Reached on the RefreshView that follows an animation which filled the bar; the
				// flag is reset before swapping popups.
				if (m_ShowPopupWithPromotion)
				{
					m_ShowPopupWithPromotion = false;
					ScreenHolder.Instance.CloseLastPopup(false);
					ScreenHolder.Instance.ShowScreen<UpgradeVisualBuildingView>(delegate(UpgradeVisualBuildingView popup)
					{
						popup.SetParams(vo);
					});
				}
				else
				{
					// The new-pointer notification shows once: it is lit when the id is in the
					// storage list, and the id is then removed from that list and from the
					// recommended upgrades.
					bool isShowPointer = BuildingFactory.GetStorage()._NewPointerShiftBuildingOnScene.Find(delegate(string x)
					{
						return x == m_BuildingUniqId;
					}) != null;
					_UpgradeNotification.SetActive(isShowPointer);
					BuildingFactory.GetStorage()._NewPointerShiftBuildingOnScene.Remove(m_BuildingUniqId);
					BuildingNotificationManazer.Instance.GetManazer<NotificationRecomendUpgrade>()._AllRecomendUpgrades
						.Remove(m_BuildingUniqId);
					// Returns the old previews to the pool before SetView takes new ones.
					Clear();
					SetView(definition, vo.CurrentBuildingLevel, IntervalHelper.GetNextInterval(vo.CurrentBuildingLevel, definition._PrefabsByBuildingLevel), vo.IsDestoroyed);
					int intervalNextLevel = IntervalHelper.GetNextInterval(vo.CurrentBuildingLevel, definition._PrefabsByBuildingLevel);
					_TittleText.text = vo.IsDestoroyed ? ("Repair " + definition._Tittle) : ("Upgrade " + definition._Tittle + " to level " + (vo.CurrentBuildingLevel + 1));
					_UpgradeText.text = vo.IsDestoroyed ? "REPAIR" : "UPGRADE";
					_CurrentCountText.text = vo.IsDestoroyed ? ("Repair") : ("Level " + vo.CurrentBuildingLevel);
					// When GetNextInterval gives no level above the current one, the label falls
					// back to _MaxLevel.
					_UpgradeCountText.text = vo.IsDestoroyed ? ("level 1") : (vo.CurrentBuildingLevel >= intervalNextLevel ? ("Level " + definition._MaxLevel) : ("Level " + intervalNextLevel));
					int nextPromotionLevel = IntervalHelper.GetNextInterval(vo.CurrentBuildingLevel + 1, definition._PrefabsByBuildingLevel);
					// True when the interval after level + 1 is not above the current level, which
					// selects the fill formula toward _MaxLevel below.
					bool isLastInterval = vo.CurrentBuildingLevel >= nextPromotionLevel;
					float startValue = IntervalHelper.GetNextIntervalPercent(vo.CurrentBuildingLevel, definition._PrefabsByBuildingLevel);
					float endValue = IntervalHelper.GetNextIntervalPercent(vo.CurrentBuildingLevel + 1, definition._PrefabsByBuildingLevel);
					// A zero percent for level + 1 is treated as a full bar.
					if (endValue == 0f)
					{
						endValue = 1f;
					}
					// Repair always runs the bar from empty to full with stars 0 to 1, so a repair
					// always sets the promotion flag below.
					if (vo.IsDestoroyed)
					{
						startValue = 0;
						endValue = 1;
						StarBuildingInfoCurrent.SetStar(0);
						StarBuildingInfoNext.SetStar(1);
					}
					else
					{
						if (isLastInterval)
						{
							// In the last interval the fill is progress from nextPromotionLevel to
							// _MaxLevel; with nextPromotionLevel 10, _MaxLevel 20 and level 15 the
							// bar goes 0.5 to 0.6, and at level 19 it reaches 1.0.
							startValue = ((float)(vo.CurrentBuildingLevel - nextPromotionLevel) / (definition._MaxLevel - nextPromotionLevel));
							endValue = ((float)(vo.CurrentBuildingLevel + 1 - nextPromotionLevel) / (definition._MaxLevel - nextPromotionLevel));
						}
						StarBuildingInfoCurrent.SetStar(IntervalHelper.GetBaseIndex(vo.CurrentBuildingLevel, definition._PrefabsByBuildingLevel) + 1);
						StarBuildingInfoNext.SetStar(IntervalHelper.GetNextIndex(vo.CurrentBuildingLevel, definition._PrefabsByBuildingLevel) + 1);
					}
					BuildingUpgradeProgress.InitProgressBar(startValue, endValue);
					// Approximately absorbs float error in the computed end value; a full bar
					// means this upgrade completes the stage.
					if (Mathf.Approximately(endValue, 1.0f))
					{
						m_ShowPopupWithPromotion = true;
					}
					else
					{
						m_ShowPopupWithPromotion = false;
					}
					// Repair costs the building price and an upgrade the upgrade price at the
					// current level, both read for currency 1.
					if (vo.IsDestoroyed)
					{
						_ExtraCurrencyPriceText.text =
							StringHelper.FormatCurrency(definition.GetBuildingPrice().CurrencyGetValue(1), false);
					}
					else
					{
						_ExtraCurrencyPriceText.text =
							StringHelper.FormatCurrency(definition.GetBuildingUpgradePrice(vo.CurrentBuildingLevel, vo.CurrentBuildingLevel).CurrencyGetValue(1), false);
					}
					// Includes inactive children so every AlignFormater repositions around the new
					// texts.
					GetComponentsInChildren<AlignFormater>(true).ToList().ForEach(delegate(AlignFormater x)
					{
						x.RefreshPosition();
					});
				}
			}
		}

		private void ProgressAnimationCompleted()
		{
			RefreshView();
		}

		/// <summary>
		/// A destroyed building's upgraded preview uses the current level without the destroyed
		/// look. Both previews take the scale computed for the upgraded one, so they keep the same
		/// size ratio.
		/// </summary>
		private void SetView(BuildingDefinition definition, int currentLevel, int nextLevel, bool isDestroyed)
		{
			m_CurrentBuilding = GetBuilding(definition, currentLevel, isDestroyed);
			m_UpgradedBuilding = GetBuilding(definition, isDestroyed ? currentLevel : nextLevel, false);
			m_CurrentBuilding.transform.SetParent(_CurrentBuildingContainer);
			m_UpgradedBuilding.transform.SetParent(_UpgradedBuildingContainer);
			m_CurrentBuilding.transform.localPosition = Vector3.zero;
			m_UpgradedBuilding.transform.localPosition = Vector3.zero;
			Vector3 scaleCoef = this.GetScaleCoef(_UpgradedBuildingContainer, m_UpgradedBuilding._RectTransform);
			m_CurrentBuilding.transform.localScale = scaleCoef;
			m_UpgradedBuilding.transform.localScale = scaleCoef;
		}

		/// <summary>
		/// Only shrinks an overflowing building. If both axes overflow, it fits the axis with the
		/// larger overflow in units: container 200×200 and building 300×250 overflow by 100 and 50,
		/// giving 200/300 ≈ 0.67. If one axis overflows, it fits that axis; otherwise the scale is
		/// one.
		/// </summary>
		private Vector3 GetScaleCoef(RectTransform container, RectTransform building)
		{
			if (building.sizeDelta.x > container.sizeDelta.x)
			{
				if (building.sizeDelta.y >
				    container.sizeDelta.y)
				{
					var x = building.sizeDelta.x - container.sizeDelta.x;
					var y = building.sizeDelta.y - container.sizeDelta.y;

					if (x >
					    y)
					{
						var scaleFactor = container.sizeDelta.x / building.sizeDelta.x;
						return new Vector3(scaleFactor, scaleFactor, scaleFactor);
					}
					else
					{
						var scaleFactor = container.sizeDelta.y / building.sizeDelta.y;
						return new Vector3(scaleFactor, scaleFactor, scaleFactor);
					}
				}
			}

			if (building.sizeDelta.x > container.sizeDelta.x)
			{
				var scaleFactor = container.sizeDelta.x / building.sizeDelta.x;
				return new Vector3(scaleFactor, scaleFactor, scaleFactor);
			}
			else if (building.sizeDelta.y > container.sizeDelta.y)
			{
				var scaleFactor = container.sizeDelta.y / building.sizeDelta.y;
				return new Vector3(scaleFactor, scaleFactor, scaleFactor);
			}

			return Vector3.one;
		}

		/// <summary>
		/// Parks both previews under _Pool and in the pool list, then nulls the fields so a second
		/// call adds nothing.
		/// </summary>
		private void Clear()
		{
			if (m_CurrentBuilding != null)
			{
				m_CurrentBuilding.gameObject.transform.SetParent(_Pool.transform);
				m_BuildingsPool.Add(m_CurrentBuilding);
			}

			if (m_UpgradedBuilding != null)
			{
				m_UpgradedBuilding.gameObject.transform.SetParent(_Pool.transform);
				m_BuildingsPool.Add(m_UpgradedBuilding);
			}

			m_CurrentBuilding = null;
			m_UpgradedBuilding = null;
		}

		private void UpgradeBuilding()
		{
			// Read before TryToUpgradeBuilding so the branch below reflects the building as it was
			// before the attempt.
			bool isBuildingDestroyed = BuildingFactory.GetVO<BuildingVO>(this.m_BuildingUniqId)
				.IsDestoroyed;
			bool isEnoughMoney = CityBuilderGameLogic.Instance.TryToUpgradeBuilding(m_BuildingUniqId);
			if (isEnoughMoney)
			{
				// Hiding both buttons blocks repeat clicks and closing, since CanClose turns
				// false, until RefreshView re-enables them after the animation.
				_UpgradeBuilding.gameObject.SetActive(false);
				_CloseButton.gameObject.SetActive(false);
				SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
				BuildingUpgradeProgress.AnimateUpgrade();
				// A repaired building is selected in the scene; an upgraded one instead goes
				// through IncomeControler.TryToGetReward.
				if (isBuildingDestroyed)
				{
					Building building = CityBuilderScreenView.Instance.CityBuilderGameLogic.m_BuildingOperations.GetBuilding(m_BuildingUniqId);
					CityBuilderScreenView.Instance.CityBuilderGameLogic._CityBuilderScene.SelectBuilding(building);
				}
				else
				{
					BuildingDefinitionManazer.Instance.GetControler<IncomeControler>()
						.TryToGetReward(m_BuildingUniqId);
				}
			}
			else
			{
				// Without enough currency every popup closes and NoExtraCurrencyView opens.
				ScreenHolder.Instance.CloseAllPopups();
				ScreenHolder.Instance.ShowScreen<NoExtraCurrencyView>();
			}
		}

		/// <summary>
		/// The pool key is the interval's prefab url, or the destroyed definition's id when the
		/// building is destroyed and has one. A pooled match is removed from the pool and reused;
		/// otherwise a new building is created, parked under _Pool, and every SpriteRenderer,
		/// inactive ones included, gets sortingOrder 21.
		/// </summary>
		private Building GetBuilding(BuildingDefinition definition, int upgradeLevel, bool isDestroyed)
		{
			string needPrefabUrl = IntervalHelper.GetBaseValue(upgradeLevel, definition._PrefabsByBuildingLevel);
			if (isDestroyed && definition._BuildingDestroyed != null)
			{
				needPrefabUrl = definition._BuildingDestroyed._BuildingDefinitionId;
			}
			Building building = this.m_BuildingsPool.Find(delegate(Building x)
				{
					return
						(x._BuildingPrefabUrl == needPrefabUrl);
				});
			if (building == null)
			{
				building = BuildingFactory.CreateBuilding(definition._BuildingDefinitionId, upgradeLevel, isDestroyed);
				building.gameObject.transform.SetParent(_Pool.transform);
				building.gameObject.GetComponentsInChildren<SpriteRenderer>(true)
					.ToList().ForEach(delegate(SpriteRenderer x)
					{
						x.sortingOrder = 21;
					});
			}
			else
			{
				this.m_BuildingsPool.Remove(building);
			}
			building.SetActiveBase(true);
			return building;
		}

		/// <summary>
		/// Pops the panel in from zero to full scale over half a second with an overshooting ease.
		/// </summary>
		public override void FadeIn()
		{
			this.Panel.transform.localPosition = new Vector3(0, 0, 0);
			this.Panel.transform.localScale = new Vector3(0, 0, 0);
			this.Panel.transform.DOScale(new Vector3(1, 1, 1), .5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
		}

		private void FadeInComplete()
		{
		}

		/// <summary>
		/// Releases the tutorial lock only when SetParams asked for it, then plays the city collect
		/// animation and closes this popup.
		/// </summary>
		public void CloseButtonClick()
		{
			if (_unlockTutorialController)
			{
				TutorialController.IsRunning = false;
			}
			CityStatusProgressSingleton.Instance._CityStatusProgress.AnimateBuildingCollect();
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
			ScreenHolder.Instance.CloseLastPopup();
		}

		/// <summary>
		/// Closing follows the close button's visibility, so it is refused in the tutorial and
		/// during the upgrade animation.
		/// </summary>
		public override bool CanClose()
		{
			return _CloseButton.gameObject.activeSelf;
		}

		public override void NavigationBackClicked()
		{
			if (CanClose())
			{
				CloseButtonClick();
			}
		}
	}
}
