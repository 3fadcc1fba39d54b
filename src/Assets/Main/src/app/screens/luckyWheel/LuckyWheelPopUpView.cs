/*
 * Runs the lucky wheel popup: it shows a prize table, plays an opening animation that can mark a
 * city-status or wheel-level upgrade, and spins the wheel for free or after a purchase. Init reads
 * the mode through SetSettings, then RedrawStatus compares the current city status with levels
 * kept in static fields and storage, picks an animation and saves the new levels. Clicks are
 * blocked through m_LockedClick while the opening, burn or spin animation runs. When the wheel
 * engine signals the result, SpinCompleted highlights the winning row, counts the spin, tracks
 * credits and shows the win popup 2.5 seconds later.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.screens.cityBuilder.view.components;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.luckyWheel
{
using Assets.Main.src.app.screens.kolesoStastia;
using DG.Tweening;

    [ScreenViewPath("LuckyWheelPopup")]
    public class LuckyWheelPopUpView : ScreenView, IInspectable
    {
        /// <summary>
        /// Wheel type codes stored in m_TypeOfWheel; they are compared in click, analytics and
        /// CanClose logic, and passed on to the win popup.
        /// </summary>
        public static int SPIN = 0;
        public static int RESPIN = 1;
        public static int DEAL_OF_FUN = 2;

        protected int m_TypeOfWheel = 0;
        private bool m_AllowedArrow = true;

        /// <summary>
        /// Each entry is an effect for one wheel level, indexed by level; SwitchEffects turns on
        /// only the entry at the current level.
        /// </summary>
        [Header("WheelSetup")]
        public GameObject[] EffectsPerWheelLvl = default;

        public GameObject Panel = null;
        public GameObject Selector = null;
        public Button CloseButton = null;
        public Button SpinButton = null;

        public LuckyWheel _WheelEngine = null;
        public WheelTableItem[] _Items = null;
        public GameObject _SpinButton = null;
        public Text _SpinText = null;
        public GameObject _ArrowAnimation = null;
        public Image _OldWheelImage = null;
        public CityStatusProgress _CityStatusProgress = null;
        public TextMeshProUGUI _NotificationText = null;
        /// <summary>
        /// Animation chosen when the popup opens: plain, city status raised, or city status raised
        /// together with a new wheel level.
        /// </summary>
        enum EPostAnim
        {
            None = 0,
            CityUpgraded = 1,
            WheelUpgraded = 2
        }

        private long _WinCredits = 0;

        protected bool m_PaidMode = false;
        protected string m_GameProductId = null;

        /// <summary>
        /// Set while an animation or spin is running so SpinButtonClick ignores input;
        /// AnimateDefaults, AnimateBurnWheel and StartSpin set it, and their completion callbacks
        /// and Init clear it.
        /// </summary>
        private bool m_LockedClick = false;

        //city stuff
        private static int CityLvl;
        private static int WheelSpriteLvl;

        protected override void Awake()
        {
            base.Awake();

            CloseButton.onClick.AddListener(CloseButtonClick);
            SpinButton.onClick.AddListener(SpinButtonClick);

            // The wheel engine reports the winning id through this signal when a spin ends.
            _WheelEngine._SIGNAL_COMPLETED.AddListener(SpinCompleted);

            // Loads the stored levels before any Init runs, so the first RedrawStatus compares
            // against the levels from the last time the popup was shown.
            CityInfoInit();
        }

        /// <summary>
        /// Picks the opening animation by comparing the current status with the stored one.
        /// Example: stored CityLvl 2 and WheelSpriteLvl 1, current status 3 with layout index 2
        /// gives WheelUpgraded; with layout index 1 it gives CityUpgraded. A status of 1 never
        /// counts as an upgrade.
        /// </summary>
        private void RedrawStatus()
        {
            var statusLayer = ProfileHelper.GetCityStatus()._Status;
            var layers = CityStatusProgressSingleton.Instance.Graphics().GetLayoutIndex(statusLayer);
           
            EPostAnim postAnimType = EPostAnim.None;
            if (statusLayer > CityLvl && statusLayer > 1)
            {
                postAnimType = EPostAnim.CityUpgraded;
                if (layers > WheelSpriteLvl)
                {
                    postAnimType = EPostAnim.WheelUpgraded;
                }
            }

            // Draws the wheel with the old level and starts the animation before the fields are
            // updated, so during AnimateDefaults CityLvl and WheelSpriteLvl still hold the
            // previous values.
            UpdateSprites(WheelSpriteLvl);
            AnimateDefaults(postAnimType);

            CityLvl = statusLayer;
            WheelSpriteLvl = layers;

            // Persists the new levels so the next opening only animates changes made after this
            // one.
            BuildingFactory.GetStorage().LastCityLvl = CityLvl;
            BuildingFactory.GetStorage().LastWheelLvl = WheelSpriteLvl;
        }


        /// <summary>
        /// Puts the sprites of targetWheelLvl on the wheel, spin button and frame, and the full
        /// sprite of the level below on the overlay image used by the burn animation.
        /// </summary>
        private void UpdateSprites(int targetWheelLvl)
        {
            var sprites = CityStatusProgressSingleton.Instance.Graphics().GetWheel(targetWheelLvl);
            var spritesOld = CityStatusProgressSingleton.Instance.Graphics().GetWheel(targetWheelLvl - 1);


            _WheelEngine.GetComponent<Image>().sprite = sprites.spriteBg;
            _SpinButton.GetComponent<Image>().sprite = sprites.spriteSpin;
            SpinButton.GetComponent<Image>().sprite = sprites.spriteFrame;

            _OldWheelImage.sprite = spritesOld.spriteAll;

            _WheelEngine.GetComponent<Image>().SetNativeSize();
            _SpinButton.GetComponent<Image>().SetNativeSize();
            SpinButton.GetComponent<Image>().SetNativeSize();
            _OldWheelImage.SetNativeSize();

            // Uses the field WheelSpriteLvl, not the parameter, to choose the effect.
            SwitchEffects(WheelSpriteLvl);
        }

        private void SwitchEffects(int currWheelLvl)
        {
            if (EffectsPerWheelLvl.IsNullOrDestroyed() || EffectsPerWheelLvl.Length == 0)
            {
                return;
            }

            // Levels with no effect entry return early and leave the current effect states as they
            // are.
            if (currWheelLvl > (EffectsPerWheelLvl.Length-1))
            {
                return;
            }


            for (int i = 0; i < EffectsPerWheelLvl.Length; i++)
            {
                GameObject go = EffectsPerWheelLvl[i];
                if (go.IsNullOrDestroyed())
                {
                    continue;
                }

                go.SetActive(i == currWheelLvl);
            }
        }
        
        private void HideEffects()
        {
            if (EffectsPerWheelLvl.IsNullOrDestroyed() || EffectsPerWheelLvl.Length == 0)
            {
                return;
            }

            for (int i = 0; i < EffectsPerWheelLvl.Length; i++)
            {
                GameObject go = EffectsPerWheelLvl[i];

                if (go.IsNullOrDestroyed())
                {
                    continue;
                }

                go.SetActive(false);
            }
        }

        
        /// <summary>
        /// Rebuilds the table with the full roll-in. On a plain opening the new amounts count up at
        /// once; on an upgrade the table first shows the amounts for the previous status, and the
        /// new ones come in after the wheel's opening animation.
        /// </summary>
        private void AnimateDefaults(EPostAnim postAnimType)
        {
            RefreshPositions(true, postAnimType == EPostAnim.None);

            if (postAnimType == EPostAnim.None)
            {
                _CityStatusProgress.m_LastCityStatus = CityLvl;
            }
            else
            {
                // For an upgrade the progress bar starts one level below CityLvl, so
                // RefreshUpgrade has a step to animate.
                _CityStatusProgress.m_LastCityStatus = CityLvl-1;

                if (postAnimType == EPostAnim.WheelUpgraded)
                {
                    _NotificationText.text = "WHEEL UPGRADED";
                }
                if (postAnimType == EPostAnim.CityUpgraded)
                {
                    _NotificationText.text = "CITY STATUS UPGRADED";
                }
            }

            _CityStatusProgress.RefreshUpgrade(false);

            // Clicks stay blocked until the wheel's opening animation calls back.
            m_LockedClick = true;
            _OldWheelImage.gameObject.SetActive(false);
            // This callback runs after RedrawStatus has already stored the new levels, so
            // AnimateBurnWheel draws the new wheel level.
            _WheelEngine.OpenAnimation(delegate {
                m_LockedClick = false;
                if (postAnimType == EPostAnim.WheelUpgraded)
                {
                    AnimateBurnWheel(3f);
                }
                else if(postAnimType == EPostAnim.CityUpgraded)
                {
                    RefreshPositions(false, true);
                }
                });
        }

        /// <summary>
        /// Shows the status notification: it stops earlier tweens on it, slides it from y -55 to 34
        /// in 0.5 seconds, hides it after 3 seconds through a tagged sequence and sets its text.
        /// </summary>
        private void AnimateFireworks(string notification)
        {
            var objAnim = _CityStatusProgress.CityStatusNotification;

            objAnim.transform.DOKill();

            var seq = DOTween.Sequence();
            seq.id = "CityStatusProgressNotification";

            objAnim.SetActive(true);
            objAnim.transform.localPosition = new Vector3(0, -55, 0);
            objAnim.transform.DOLocalMoveY(34, 0.5f);
            seq.InsertCallback(3f, () => { objAnim.SetActive(false); });


            _NotificationText.text = notification;
        }

        
        /// <summary>
        /// Lays the previous level's wheel over the new one at the same rotation, then dissolves it
        /// from 1 to 0 over duration seconds. One second before the dissolve ends, the callback
        /// renews the table amounts and releases the click lock.
        /// </summary>
        private void AnimateBurnWheel(float duration)
        {
            m_LockedClick = true;

            _OldWheelImage.transform.localRotation = _WheelEngine.transform.localRotation;
            _OldWheelImage.gameObject.SetActive(true);

            UpdateSprites(WheelSpriteLvl);

            _OldWheelImage.GetComponent<DissolveEdgeFx>().AnimateProgress(1f, 0, duration);

            CallBackManager.Instance.AddCallBack(duration - 1f, delegate
            {
                RefreshPositions(false, true);
                m_LockedClick = false;
                _OldWheelImage.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// In paid mode the click starts a purchase and returns; the spin starts only when the
        /// purchase callback reports success. In free mode a spin already in progress makes the
        /// click do nothing.
        /// </summary>
        private void SpinButtonClick()
        {
            if (m_LockedClick)
            {
                return;
            }
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            if (m_PaidMode)
            {
                AnalyticsWrapper.TrackOfferConversion(GetTypeAnalyticsString(), m_GameProductId, "click");

                PurchaseScript.Instance.BuyProductById(m_GameProductId, (string gameProcutId, bool success) =>
                    {
                        if (success)
                        {
                            // After a successful paid spin of either paid type, a lucky spin timer
                            // is created with the duration from LuckyWheelButtonScript.
                            if (m_TypeOfWheel == RESPIN)
                            {
                                TimeManager.Instance.CreateTimer("ZmazatLuckySpinTimerId", LuckyWheelButtonScript.GetLuckyTimerFloat());
                            }
                            if (m_TypeOfWheel == DEAL_OF_FUN)
                            {
                                TimeManager.Instance.CreateTimer("ZmazatLuckySpinTimerId", LuckyWheelButtonScript.GetLuckyTimerFloat());
                            }

                            StartSpin();
                        }
                    });
                return;
            }

            if (_WheelEngine.IsSpining())
            {
                return;
            }

            StartSpin();
        }

        private string GetTypeAnalyticsString()
        {
            return m_TypeOfWheel == DEAL_OF_FUN ? "DealOfFunPopUpView" : "LuckyWheelPopUpView_Respin";
        }

        /// <summary>
        /// Inspector buttons that replay each opening animation with the current wheel level; the
        /// stored levels stay unchanged.
        /// </summary>
        [ShowAsButton]
        public void RefreshNormal()
        {
            var postAnimType = EPostAnim.None;

            UpdateSprites(WheelSpriteLvl);
            AnimateDefaults(postAnimType);
        }

        [ShowAsButton]
        public void RefreshStatusUpgrd()
        {
            var postAnimType = EPostAnim.CityUpgraded;

            UpdateSprites(WheelSpriteLvl);
            AnimateDefaults(postAnimType);
        }

        [ShowAsButton]
        public void RefreshWheelUpgrd()
        {
            var postAnimType = EPostAnim.WheelUpgraded;

            UpdateSprites(WheelSpriteLvl);
            AnimateDefaults(postAnimType);
        }

        /// <summary>
        /// Ignored while the wheel is spinning.
        /// </summary>
        public void CloseButtonClick()
        {
            if (_WheelEngine.IsSpining())
            {
                return;
            }

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
        }

        /// <summary>
        /// Moves the panel on x according to the digit count of the top row's amount, then drops it
        /// in from 600 units lower. Example: 1250000 has 7 digits, giving x = (10 - 7) * 20 = 60.
        /// FadeInComplete runs when the drop ends.
        /// </summary>
        private void RollUpPanel()
        {
            List<WheelDefinition> sortedIds = SortedIdsByMultyplicator();

            int lenghtShifting = GetCurrencyById(sortedIds.First()._Id, false).ToString().Length;
            float maxCash = (10 - lenghtShifting) * 20f;

            Panel.transform.localPosition = new Vector3(maxCash, 0, 0);
            Panel.transform.DOLocalMoveY(-600, 0.65f).From().SetEase(Ease.OutBack)
                .SetDelay(0.2f)
                .OnComplete(FadeInComplete);
        }

        /// <summary>
        /// Fills each row with the definition at the same index in the sorted list, so the list
        /// must have at least _Items.Length entries. fullAnim plays the roll-in; renewCurrency
        /// picks current amounts with a count-up, otherwise the previous-status amounts are set
        /// directly.
        /// </summary>
        private void RefreshPositions(bool fullAnim, bool renewCurrency)
        {
            int visibleCount = _Items.Length;
            float currentHeight = -30f;
            List<WheelDefinition> sortedIds = SortedIdsByMultyplicator();

            if (fullAnim)
            {
                RollUpPanel();                
            }

            // visibleCount drops by one per row, so earlier rows get longer timings. With 8 rows,
            // animLenght is 0.16 * 8 = 1.28 for row 0 and 0.16 for row 7.
            for (int i = 0; i < _Items.Length; visibleCount--, currentHeight -= _Items[i]._height, i++)
            {
                WheelTableItem wheelTableItem = _Items[i];
                // Without the roll-in, lower rows start sooner: with 8 rows the delay is 1.6
                // seconds for row 0 and 0.2 for row 7.
                float delay = !fullAnim ? (_Items.Length - i) * 0.2f : 0;
                int id = sortedIds[i]._Id;

                float animLenght = 0.4f * visibleCount * 0.4f;

                wheelTableItem.gameObject.transform.SetAsLastSibling();
                wheelTableItem.gameObject.transform.localScale = Vector3.one;

                // previousStatus is true only when amounts are not renewed, so the table matches
                // the status before the upgrade.
                long currency = GetCurrencyById(id, !renewCurrency);
                wheelTableItem._Id = id;

                if (renewCurrency)
                {
                    // Clears the text and the counter so the count-up starts from zero with the
                    // "$" prefix.
                    if (fullAnim)
                    {
                        wheelTableItem._TextHelper.SetPrefix("$");
                        wheelTableItem._TextHelper.TextMestMeshProUgui.text = string.Empty;
                        wheelTableItem._TextHelper._currentNumber = 0;
                    }

                    wheelTableItem._TextHelper.SetNumberWithAnimation(currency, animLenght * 0.5f, animLenght * 0.6f + delay);
                    wheelTableItem._Currency = currency;
                }
                else
                {
                    wheelTableItem._TextHelper.SetNumber(currency);
                    wheelTableItem._Currency = currency;
                }

                CityStatusProgressDefinition.SCityLevelFont currFont = CityStatusProgressSingleton.Instance.Graphics().GetFontMaterial(WheelSpriteLvl);
                CityStatusProgressDefinition.SCityLevelFont defaultFont = CityStatusProgressSingleton.Instance.Graphics().GetDefaultFontMaterial();

                // Each row first gets the default font; when amounts are renewed, a color tween
                // then moves it to the level's color and swaps in the level's material as the
                // tween starts.
                wheelTableItem._TextHelper.TextMestMeshProUgui.fontSharedMaterial = defaultFont.fontMaterial;
                wheelTableItem._TextHelper.TextMestMeshProUgui.color = defaultFont.fontColor;

                if (renewCurrency)
                {
                    wheelTableItem._TextHelper.TextMestMeshProUgui.DOColor(currFont.fontColor, animLenght * 0.3f).SetDelay(animLenght * 0.6f + 0.15f + delay).OnStart(() =>
                    {
                        wheelTableItem._TextHelper.TextMestMeshProUgui.fontSharedMaterial = currFont.fontMaterial;
                        SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingCancel);
                    });
                }
               
                wheelTableItem._TextNumberLeft.fontSizeMax = wheelTableItem._TextHelper.TextMestMeshProUgui.fontSizeMax;
                wheelTableItem._TextNumberLeft.fontSharedMaterial = currFont.indexFontMaterial;
                wheelTableItem._TextNumberLeft.color = currFont.indexFontColor;

                if (!fullAnim)
                {
                    continue;
                }


                wheelTableItem.gameObject.transform.DOScale(0.1f, 0.6f).SetDelay(animLenght * 0.3f + 0.15f).From();
                wheelTableItem.gameObject.transform.DOLocalMoveX(-(128), 0.7f).SetDelay(animLenght * 0.3f).From();
                wheelTableItem.gameObject.transform.DOLocalMoveY(-512, 0.5f).SetDelay(animLenght * 0.3f).From();
            }
        }

        protected virtual long GetCurrencyById(int id, bool previousStatus)
        {
            return ProfileHelper.GetIncomeCreditsLuckyWheelById(id, previousStatus);
        }

        protected virtual List<WheelDefinition> SortedIdsByMultyplicator()
        {
            // Definitions depend on the number of spins collected and are ordered by base
            // multiplier, highest first, so row 0 gets the largest multiplier.
            return new List<WheelDefinition>(AllDefinitions.InAppPurchases.GetLuckyWheelDefinitionList(UserModel.Instance.UserProfileVo.SpinCollected).OrderByDescending(x => x._BaseCreditsMultiplicator));
        }

        public override void RenderBackground(bool normal = false, uint color = 2576980479u)
        {
            // The color argument is replaced by this fixed value before the base call.
            uint newColor = 1513633998u;
            base.RenderBackground(normal, newColor);
        }

        /// <summary>
        /// Grows the row whose _Id matches the winning id, shrinks all others and moves the
        /// selector 33 units right of the winner. The code expects one row to hold that id, because
        /// prizeObject is used without a check.
        /// </summary>
        protected virtual void SpinCompleted(int id)
        {
            GameObject prizeObject = null;

            Vector3 selectorPosition = new Vector3();

            for (int i = 0; i < _Items.Length; i++)
            {
                WheelTableItem wheelTableItem = _Items[i];
                wheelTableItem.gameObject.transform.SetAsLastSibling();

                if (id == wheelTableItem._Id)
                {
                    wheelTableItem.gameObject.transform.DOScaleX(1.5f, 1.35f).SetEase(Ease.OutElastic);
                    wheelTableItem.gameObject.transform.DOScaleY(1.5f, 1f).SetEase(Ease.OutElastic);

                    prizeObject = wheelTableItem.gameObject;

                    selectorPosition = new Vector3(wheelTableItem.gameObject.transform.localPosition.x,
                        wheelTableItem.gameObject.transform.localPosition.y,
                        0);
                }
                else
                {
                    wheelTableItem.gameObject.transform.DOScale(0.7f, 0.5f);
                }
            }

            Selector.SetActive(true);
            Selector.transform.SetAsLastSibling();
            Selector.transform.localPosition = selectorPosition;
            Selector.transform.localPosition += new Vector3(33, 0);
            
            prizeObject.transform.SetAsLastSibling();

            SwitchEffects(WheelSpriteLvl);
            
            // The credits come from the amount shown in the table, not from a new lookup.
            _WinCredits = GetCurrencyFromTableById(id);

            // Saving the new count changes the definition list used by SortedIdsByMultyplicator
            // and turns off the first-spin arrow in free mode.
            UserModel.Instance.UserProfileVo.SpinCollected++;
            UserModel.Instance.UserProfileVo.Save();

            if (m_PaidMode)
            {
                if (AnalyticsWrapper._LastRealPaymentData != null)
                {
                    var newData = new Dictionary<string, object>()
                    {
                        {"win_credit", _WinCredits },
                        {"win_id", id }
                    };
                    // Adds the win to the stored data of the last real payment, when there is one.
                    AnalyticsWrapper._LastRealPaymentData.Merge(newData);
                }

                AnalyticsWrapper.TrackOfferConversion(GetTypeAnalyticsString(), m_GameProductId, "buy");
                BrainScript.Instance.TrackRealPaymentAddCredit(_WinCredits);
            }
            else
            {
                BrainScript.Instance.TrackFreeAddCredit(_WinCredits);
                AnalyticsWrapper.TrackSpinCompleted(_WinCredits, id);
            }

            CallBackManager.Instance.AddCallBack(2.5f, delegate
            {
                ScreenHolder.Instance.ShowScreen<WheelWinPopUpView>(
                    (popup) => { popup.SetParams(_WinCredits, m_TypeOfWheel); }
                    );
            });
        }

        /// <summary>
        /// Returns the amount stored on the row with this id, or 0 if no row has it.
        /// </summary>
        private long GetCurrencyFromTableById(int id)
        {
            for (int i = 0; i < _Items.Length; i++)
            {
                WheelTableItem wheelTableItem = _Items[i];
                if (id == wheelTableItem._Id)
                {
                    return wheelTableItem._Currency;
                }
            }

            return 0;
        }

        /// <summary>
        /// Click lock stays set after the spin; the shown code clears it only in Init or an
        /// animation callback.
        /// </summary>
        protected virtual void StartSpin()
        {
            m_LockedClick = true;
            _WheelEngine.Spin();
            HideEffects();
            Selector.SetActive(false);
            _ArrowAnimation.SetActive(false);
            _SpinButton.SetActive(false);
        }

        public override void Init()
        {
            // Runs first because the rest of Init depends on m_PaidMode and m_GameProductId.
            SetSettings();

            m_LockedClick = false;
            _WinCredits = 0;

            if (m_PaidMode)
            {
                ProfileHelper.AddImpressionBuySomething();

                string stringPrice = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(m_GameProductId).Price;
                _SpinText.text = string.Format("<size=50>SPIN</size>\n{0}", stringPrice);

                m_AllowedArrow = true;

                CloseButton.gameObject.SetActive(true);
            }
            else
            {
                _SpinText.text = string.Format("<size=50>SPIN</size>");
                // In free mode the arrow hint appears only before the first spin ever, and the
                // popup can't be closed.
                m_AllowedArrow = UserModel.Instance.UserProfileVo.SpinCollected == 0;

                CloseButton.gameObject.SetActive(false);
            }

            _SpinButton.SetActive(true);
            _ArrowAnimation.SetActive(false);
            HideEffects();

            
            Selector.SetActive(false);

            // Runs after the controls are reset, because it starts the opening animation and sets
            // the click lock.
            RedrawStatus();

            base.Init();
        }

        protected virtual void SetSettings()
        {
            // Paid mode covers both respin and deal-of-fun states; in both cases the type is
            // RESPIN, so this method never sets DEAL_OF_FUN.
            m_PaidMode = LuckyWheelButtonScript.Instance.GetState() == LuckyWheelButtonScript.STATE_RESPIN || LuckyWheelButtonScript.Instance.GetState() == LuckyWheelButtonScript.STATE_DEAL_OF_FUN;
            m_TypeOfWheel = m_PaidMode ? RESPIN : SPIN;
            m_GameProductId = "LUCKY_WHEEL_RESPIN_1";

            if (m_PaidMode)
            {
                AnalyticsWrapper.TrackOfferConversion("LuckyWheelPopUpView_Respin", m_GameProductId, "show");
            }
            else
            {
                AnalyticsWrapper.TrackOfferConversion("LuckyWheelPopUpView", m_GameProductId, "show");
            }
        }

        /// <summary>
        /// A free spin popup can't be closed; a paid one can, except during a spin.
        /// </summary>
        public override bool CanClose()
        {
            return m_TypeOfWheel != SPIN && !_WheelEngine.IsSpining();
        }

        /// <summary>
        /// Left empty; the panel's entrance is played by RollUpPanel, which ends in FadeInComplete.
        /// </summary>
        public override void FadeIn()
        {

        }


        private void CityInfoInit()
        {
            CityLvl = BuildingFactory.GetStorage().LastCityLvl;
            WheelSpriteLvl = BuildingFactory.GetStorage().LastWheelLvl;
        }

        private void FadeInComplete()
        {
            if (m_AllowedArrow)
            {
                _ArrowAnimation.SetActive(true);
            }
        }
    }
}
