/*
 * Fills a popup that compares the player's current city status with the next one. Init reads the
 * status info and draws it into two CityStatusProgress widgets. It picks each wheel sprite through
 * a layout index and shows currency spent against the amount required, the lucky-wheel rewards and
 * the city's income and building totals. Awake wires the close button, and both that button and
 * back navigation go through ClosePopUp, which plays a click and closes the top popup. Once the
 * status reaches the number of configured status intervals, Init swaps two configured object sets
 * and recenters one transform.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens
{
    [ScreenViewPath("Prefabs/CityPrefabs/CityStatusInfoPopup")]
    public class CityStatusInfoPopup : ScreenView
    {
        public GameObject PanelHolder;
        public Text RequiredExtraCurrencyText;
        public Image CurrentWheelImage;
        public Image NextWheelImage;
        public Text TotalIncome;
        public Text NumberOfBuildings;
        public Text NumberOfUpgrades;
        public Text CurrentWheelReward;
        public Text NextWheelReward;
        public CityStatusProgress CurrentCityStatus;
        public CityStatusProgress NextCityStatus;
        public Button CloseButton;

        /// <summary>
        /// Objects hidden once the status is at or past the last configured interval; Init only
        /// ever switches them off.
        /// </summary>
        public GameObject[] disableOnMaxLevelReached;
        /// <summary>
        /// Objects shown in that same max-status case; Init only ever switches them on.
        /// </summary>
        public GameObject[] enableOnMaxLevelReached;

        /// <summary>
        /// Moved to anchored position zero in the max-status case, with no reverse step in Init.
        /// </summary>
        public RectTransform setToCenterOnMaxLevelReached;

        protected override void Awake()
        {
            base.Awake();
            CloseButton.onClick.AddListener(ClosePopUp);
        }

        public override bool CanClose()
        {
            // Always reports false; this class closes itself through ClosePopUp, which passes true
            // to CloseLastPopup.
            return false;
        }

        public override void NavigationBackClicked()
        {
            ClosePopUp();
        }

        protected virtual void ClosePopUp()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.CloseLastPopup(true);
        }

        public override void FadeIn()
        {
            // Position is reset and scale collapsed to zero, so the 0.5 s OutBack tween grows the
            // panel to full size, overshooting slightly before it settles.
            PanelHolder.transform.localPosition = new Vector3(0, 0, 0);
            PanelHolder.transform.localScale = new Vector3(0, 0, 0);
            PanelHolder.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
        }

        public override void Init()
        {
            base.Init();

            // Both progress widgets are shown here without their info buttons.
            CurrentCityStatus.InfoButton.gameObject.SetActive(false);
            NextCityStatus.InfoButton.gameObject.SetActive(false);
            

            var info = ProfileHelper.GetCityStatus();

            // The current widget gets its last status and its starting progress before
            // redraw-on-enable is turned off and the status is drawn.
            CurrentCityStatus.m_LastCityStatus = info._Status;

            CurrentCityStatus.InitProgressBar(info._Progress);
            CurrentCityStatus.DisableRedrawStatusOnEnable(true);
            CurrentCityStatus.RedrawStatus(info);

            // The status maps to a layout index, and that index selects the wheel sprite; the same
            // lookup is repeated below for the next status.
            int currentIndex = CityStatusProgressSingleton.Instance.Graphics().GetLayoutIndex(info._Status);

            CurrentWheelImage.sprite = CityStatusProgressSingleton.Instance.Graphics().GetWheel(currentIndex).spriteAll;

            // Shows the amount spent against the amount required, for example 1500 spent of 5000
            // needed gives the two formatted amounts joined by " / ".
            RequiredExtraCurrencyText.text = StringHelper.FormatCurrency(info._TotalCurrencySpend) + " / " + StringHelper.FormatCurrency(info._RequiredCurrencyForNextCityStatus);

            //show next city
            info._Status++;
            // The same info object is moved on one status with its progress set to 1, so the next
            // widget draws the following status as complete.
            info._Progress = 1;


            currentIndex = CityStatusProgressSingleton.Instance.Graphics().GetLayoutIndex(info._Status);

            NextCityStatus.m_LastCityStatus = info._Status;

            NextCityStatus.DisableRedrawStatusOnEnable(true);
            NextCityStatus.RedrawStatus(info);

            NextWheelImage.sprite = CityStatusProgressSingleton.Instance.Graphics().GetWheel(currentIndex).spriteAll;

            // The list is ordered by base credit multiplier, highest first, so index 0 is the best
            // wheel; each call builds a new list, so it is built twice in this block.
            if(this.SortedIdsByMultyplicator().Count > 0)
            {
                var data = this.SortedIdsByMultyplicator()[0];
                CurrentWheelReward.text = StringHelper.FormatCurrency(ProfileHelper.GetIncomeCreditsLuckyWheelById(data._Id));

                // The next-wheel reward is the top multiplier times the hourly income interval
                // value for the advanced status, rounded to two significant digits and cast to
                // long; for example multiplier 3 and value 4567 give 13701, which rounds to 14000.
                var maxIncomeIntervalValue = Assets.Main.src.app.model.server.intervals.LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(info._Status, AllDefinitions.Economy.GetIncomeHourlyProgressIntervals());
                NextWheelReward.text = StringHelper.FormatCurrency((long)MathHelper.RoundToSignificantDigits(data._BaseCreditsMultiplicator * maxIncomeIntervalValue, 2));
            }

            // These city totals come from CityHelper and do not depend on the statuses shown
            // above.
            var cityStorage = CityHelper.GetCityInfo();
            TotalIncome.text = StringHelper.FormatCurrency(cityStorage.DailySoftCurrencyIncomeTotal);
            NumberOfBuildings.text = cityStorage.Buildings.ToString();
            NumberOfUpgrades.text = cityStorage.Upgrades.ToString();

            // The status is fetched again here instead of reading info, whose _Status was
            // incremented above.
            var cityStatusInfo = ProfileHelper.GetCityStatus();
            // With 10 configured status intervals, for example, a status of 10 or higher counts as
            // the maximum.
            if (cityStatusInfo._Status >= AllDefinitions.Economy.GetCityStatusInterval().Count)
            {
                foreach (GameObject disabler in disableOnMaxLevelReached)
                {
                    disabler.SetActive(false);
                }
                foreach (GameObject enabler in enableOnMaxLevelReached)
                {
                    enabler.SetActive(true);
                }
                setToCenterOnMaxLevelReached.anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Takes the lucky-wheel definitions for the player's SpinCollected count and orders them
        /// by _BaseCreditsMultiplicator, highest first, into a new list; it is virtual, so a
        /// subclass can supply a different list.
        /// </summary>
        protected virtual List<WheelDefinition> SortedIdsByMultyplicator()
        {
            return new List<WheelDefinition>
                        (
                           AllDefinitions.InAppPurchases.GetLuckyWheelDefinitionList(UserModel.Instance.UserProfileVo.SpinCollected).OrderByDescending(x => x._BaseCreditsMultiplicator)
                        );
        }

        public override void RenderBackground(bool normal = false, uint color = 2576980479U)
        {
            // Ignores the color it is given and passes its own fixed color to the base, keeping
            // only the caller's normal flag.
            base.RenderBackground(normal, 1547108607U);
        }
    }
}
