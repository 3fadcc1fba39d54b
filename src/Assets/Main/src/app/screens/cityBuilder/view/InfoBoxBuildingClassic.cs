/*
 * Standard building info box. On top of the base behaviour it shows the income countdown and
 * amount, a take-reward button once the timer has expired, and upgrade or repair controls gated by
 * player level. It also resizes its background and collider to fit the content. RefreshView finds
 * the timer through the income VO's timer id and then sets visibility in several passes, where
 * later passes override earlier ones, so the order of the blocks decides what ends up shown. It
 * finishes with the base refresh for the sell button and the vertical layout.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server.intervals;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.Main.src.app.screens.needLevelPopUp;
using Assets.Main.src.app.utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class InfoBoxBuildingClassic : AInfoBoxBuilding
    {
        public Text _TimerInfoText;
        public Text _UpgradeBtnText;
        public Text _TakeBtnText;
        public Text _FullUpgradedText;
        public Text _UpgradeInfoText;
        public Text _UpgradeNeedLevelText;
        public Text _InComeText;
        public Text _PriceExtraCurrencyText;

        public Button _UpgradeButton;
        public Button _UpgradeNeedLevelButton;
        public Button _TakeButton;

        public GameObject _TakeIconCoin;
        public GameObject _UpgradeNotification;
        public GameObject _InComeContainer;

        public AlignFormater _InComeAlignFormater;
        public AlignFormaterVertical _FormaterVertical;

        public Image _Background;
        public BoxCollider2D _Box2DColider;
        protected override void Awake()
        {
            _UpgradeButton.onClick.AddListener(UpgradeBuilding);
            _TakeButton.onClick.AddListener(TakeReward);
            // Below the required level, this button opens a popup that names the onboarding level
            // needed to upgrade.
            _UpgradeNeedLevelButton.onClick.AddListener(delegate
            {
                ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>(delegate (NeedLevelPopupView popup)
                {
                    popup.SetParams(AllDefinitions.Onboarding.UPGRADE_BUILDING_FROM_LEVEL, String.Empty);
                });
            });
            // The base Awake runs after this class's listeners are added and wires sell and
            // more-info.
            base.Awake();
        }

        private void TakeReward()
        {
            // The click sound plays only when the income controller reports that the collection
            // succeeded.
            if(BuildingDefinitionManazer.Instance.GetControler<IncomeControler>().TryToGetReward(m_SelectedUniqId))
            {
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            }
        }

        private void UpgradeBuilding()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.ShowScreen<UpgradeBuildingPopUpView>(delegate(UpgradeBuildingPopUpView popup)
            {
                popup.SetParams(m_SelectedUniqId);
            });
        }

        protected override void RefreshView()
        {
            // Stays null when there is no income state or no timer is found; the blocks below
            // treat null as not expired.
            TimerInfoVO tmpInfoVo = null;
            if (m_IncomeVo != null)
            {
                _InComeContainer.gameObject.SetActive(true);
                string tmpTimeUniqId = m_IncomeVo.TimerUniqId;
                tmpInfoVo = TimeManager.Instance.GetTimerInfo(tmpTimeUniqId);
                
                if(tmpInfoVo == null)
                {
                    Log.Debug("Kurva neulozil sa timer Id v storagu");
                }
                else
                {
                    // Whenever a timer is found, each refresh also makes a collection attempt
                    // through TakeReward.
                    TakeReward();
                }

                // The countdown is shown only when the lookup above found a timer.
                if (tmpInfoVo != null)
                {
                    _TimerInfoText.text = TimeManager.Instance.GetTimerInfoExpireteTimeFormat(tmpInfoVo, DateTimeHelper.FormatType.DIGITAL);
                    // The container shows while the timer counts down and hides once it has
                    // expired.
                    _InComeContainer.gameObject.SetActive(!tmpInfoVo._IsExpired);
                }
            }
            else
            {
                _InComeContainer.gameObject.SetActive(false);
            }

            _InComeAlignFormater.RefreshPosition();
            
            // A destroyed building shows its repair price in extra currency in place of the
            // upgrade bonus text.
            if (m_BuildingVo.IsDestoroyed)
            {
                _PriceExtraCurrencyText.text = StringHelper.FormatCurrency(this.m_BuildingDefinition.GetBuildingPrice().CurrencyGetValue(CurrencyID.EXTRA_CURRENCY_1));
                _PriceExtraCurrencyText.transform.parent.gameObject.SetActive(true);
                _UpgradeInfoText.gameObject.SetActive(false);
            }
            else
            {
                _PriceExtraCurrencyText.transform.parent.gameObject.SetActive(false);
                _UpgradeInfoText.gameObject.SetActive(true);
            }
            // Set when the take button is shown, so that the upgrade button is hidden further
            // down.
            bool expired = false;
			if(m_InComeBuildingDefinition != null && m_IncomeVo != null)
			{
				_UpgradeInfoText.text = "+" + StringHelper.FormatCurrency(CityHelper.GetPecentGrowUpgrade(m_IncomeVo.CurrentIncome, m_BuildingVo)) + "% Reward";

                // The reward shown is current income divided by _CollectCoef and cast to long; for
                // example income 900 with a coefficient of 3 shows 300.
                long tmpIncomRewardCallculation = (long)(m_IncomeVo.CurrentIncome / m_InComeBuildingDefinition._CollectCoef);
                _InComeText.text = StringHelper.FormatCurrency(tmpIncomRewardCallculation);
                // When the timer has expired, the countdown group is replaced by the take button
                // showing the same amount, and that button's content is re-aligned.
                if (tmpInfoVo != null && tmpInfoVo._IsExpired)
                {
                    expired = true;
                    _TakeButton.gameObject.SetActive(true);
                    _TakeIconCoin.SetActive(true);
                    _InComeText.gameObject.SetActive(false);
                    _InComeAlignFormater.gameObject.SetActive(false);
                    _InComeContainer.gameObject.SetActive(false);
                    _TakeBtnText.text = StringHelper.FormatCurrency(tmpIncomRewardCallculation); 
                    _TakeButton.gameObject.GetComponent<AlignFormater>().RefreshPosition();
                }
                else
                {
                    _TakeButton.gameObject.SetActive(false);
                    _InComeText.gameObject.SetActive(true);
                    _InComeAlignFormater.gameObject.SetActive(true);
                    _InComeContainer.gameObject.SetActive(true);
                }
			}
			else
			{
				// With no income definition or VO, every income and take control is hidden.
				_TakeButton.gameObject.SetActive(false);
				_InComeText.gameObject.SetActive(false);
				_InComeAlignFormater.gameObject.SetActive(false);
				_InComeContainer.gameObject.SetActive(false);
			}
			
			// Upgrade controls unlock at the onboarding level, and a destroyed building passes
			// regardless so that REPAIR stays reachable.
			var target = AllDefinitions.Onboarding.UPGRADE_BUILDING_FROM_LEVEL <= ProfileHelper.GetPlayerLevel() || m_BuildingVo.IsDestoroyed;
            if (target)
            {
                if (!expired)
                {
                    // The upgrade button shows only below max level, for example at level 3 of 5,
                    // and not while a reward waits to be taken.
                    _UpgradeButton.gameObject.SetActive(m_BuildingVo.CurrentBuildingLevel < m_BuildingDefinition._MaxLevel);
                }
                else
                {
                    _UpgradeButton.gameObject.SetActive(false);
                }
                _UpgradeNeedLevelButton.gameObject.SetActive(false);

                //upgrade
                if (m_BuildingVo.CurrentBuildingLevel >= m_BuildingDefinition._MaxLevel && m_BuildingDefinition._MaxLevel != 1)
                {
                    _UpgradeInfoText.text = "non reward";
                    _FullUpgradedText.gameObject.SetActive(true);

                    _FullUpgradedText.text = "FULLY UPGRADED " + m_BuildingVo.CurrentBuildingLevel + "/" + m_BuildingDefinition._MaxLevel;
                }
                else
                {
                    _FullUpgradedText.gameObject.SetActive(false);
                }
            }
            else
            {
                // Below the required level, the need-level button appears instead, unless the
                // building is already at max level or has a single level.
                _UpgradeNeedLevelText.text = "Need Level " + AllDefinitions.Onboarding.UPGRADE_BUILDING_FROM_LEVEL.ToString();
                _UpgradeNeedLevelButton.gameObject.SetActive(true);

                _FullUpgradedText.gameObject.SetActive(false);
                _UpgradeButton.gameObject.SetActive(false);

                if (m_BuildingVo.CurrentBuildingLevel >= m_BuildingDefinition._MaxLevel || m_BuildingDefinition._MaxLevel == 1)
                {
                    _UpgradeNeedLevelButton.gameObject.SetActive(false);
                }
            }
                

            if(m_BuildingVo.IsDestoroyed)
            {
                _UpgradeBtnText.text = "REPAIR";
            }
            else
            {
                // A fully transparent dot in rich text sits between the word and the level count,
                // so the text reads as UPGRADE followed by a gap and, for example, (2/5).
                _UpgradeBtnText.text = "UPGRADE<color=#00000000>.</color>(" + m_BuildingVo.CurrentBuildingLevel + "/" + m_BuildingDefinition._MaxLevel + ")";
            }

            // The notification shows when this uniq id is in the storage's list of new
            // pointer-shift buildings.
            var shouldBeEnable = BuildingFactory.GetStorage()._NewPointerShiftBuildingOnScene.Find(x => x == m_SelectedUniqId) != null;
            _UpgradeNotification.SetActive(shouldBeEnable);

            // The base refresh runs after all the toggles above, so the sell button's state is
            // settled before the vertical formatter measures the content.
            base.RefreshView();

            // The background is 210 wide and the formatter height plus 80 tall. The collider is
            // 1.2 times that size and is offset by half the unscaled size. For example, a height
            // of 300 gives a 210 by 380 background and a 252 by 456 collider offset to (105,
            // -190).
            float tmpHeight = _FormaterVertical.RefreshPosition();

            var sizes = new Vector2(210, tmpHeight + 80);
            _Background.GetComponent<RectTransform>().sizeDelta = sizes;
            _Box2DColider.size = sizes * 1.2f;
            _Box2DColider.offset = new Vector2(sizes.x * 0.5f, -sizes.y * 0.5f);
        }
    }
}
