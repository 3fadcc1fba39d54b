/*
 * Drives the top bar shown over the screens. It shows the soft currency balance with a coin pop,
 * the count and icon of an extra currency, the player level with a level-up header and reward
 * drop, the piggy bank state, a two-step tutorial hint and a gift marker. Popup-close and
 * new-offer signals are subscribed in Awake and profile balance signals in Start, and each is
 * removed in OnDestroy. Button handlers stop auto spin before opening shop, piggy or options
 * screens. The currency text follows ProfileHelper's balance, while AddSoftVirutalCurrency can
 * step the shown value upward but never past that balance.
 */
using System;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.options;
using Assets.Main.src.app.screens.shop;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.game;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Assets.Main.src.app.screens.components
{
    public class ListaTopScript : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it holds the most recently awakened bar; other code reaches the bar
        /// through it.
        /// </summary>
        public static ListaTopScript Instace;

        public LevelBarScript LevelBarScrip;

        public Button MenuButton;
        public Button BackButton;
        public Button CityButton;
        public DynamicMaterialAnimator CurrencyCoin;
        public TextHelper _VirtualCurrencyText;
        public TextHelper _ExtraCurrencyText;
        public GameObject _ExtraCurrencyContainer;
        public Image _ExtraCurrencyIcon;
        public Sprite _ExtraCurrency1Sprite;
        public Sprite _ExtraCurrency2Sprite;
        public ExtraCurrencyInfoPanel extraCurInfoPanel;

        public Button BuyCreditsButton;
        public Button BuyCredits2Button;
        public Button PigyButton;

        public SpecialOfferButtonComponent specialOfferComponent;

        public GameObject _TutorialInfo;

        [Header("Skin")]
        public Image _BG;
        public Sprite _TexBGGold;
        public Sprite _TexBGPurple;
        public Sprite _TexBGRed;

        public Image _CoinInfoBar;
        public Sprite _TexCoinInfoBarGold;
        public Sprite _TexCoinInfoBarPurple;
        public Sprite _TexCoinInfoBarRed;

        public Image _LevelUpBar;
        public Sprite _TexLevelUpBarGold;
        public Sprite _TexLevelUpBarPurple;
        public Sprite _TexLevelUpBarRed;

        [Header("Pigy")]
        public PiggyTopListaComponent _PiggyTopListaComponent;

        [Header("Level Up")]
        public GameObject LevelUpMask;
        public Text LevelUpCoinReward;
        public GameObject LevelUpCoinIcon;
        public GameObject LevelUpHeader;
        public GameObject LevelUpInfo;

        [HideInInspector]
        public bool DisableSpinOnBackButtonClick;

        /// <summary>
        /// The balance currently shown, which can lag the profile balance while
        /// AddSoftVirutalCurrency adds it in steps; it is kept at or below
        /// ProfileHelper.GetSoftCurrency() by that method.
        /// </summary>
        private long m_VirtualCurrency;
        /// <summary>
        /// Earliest Time.time after which the next coin pop may start; SetVirtualCurrency pushes it
        /// 0.07 s ahead after each pop, so rapid gains pop at most once per 0.07 s.
        /// </summary>
        private float m_MinimalTimeUp;

        public GameObject _Gift;

        private void Awake()
        {
            Instace = this;

            // The check in SetVirtualCurrency is a strict less-than, so no pop can happen in the
            // same instant the bar wakes.
            m_MinimalTimeUp = Time.time;

            MenuButton.onClick.AddListener(MenuButtonClick);
            BackButton.onClick.AddListener(BackButtonClick);
            BuyCreditsButton.onClick.AddListener(BuyCreditsButtonClick);
            BuyCredits2Button.onClick.AddListener(BuyCreditsButtonClick);
            PigyButton.onClick.AddListener(PigyButtonClick);

            // Seeds the shown value so the first AddSoftVirutalCurrency step starts from the real
            // balance.
            m_VirtualCurrency = ProfileHelper.GetSoftCurrency();

            SpecialOfferManager.Instance.SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP.AddListener(CreateNewTimeSpecialOffer);

            ScreenHolder.Instance.SIGNAL_CLOSE_POPUP.AddListener(CloseLastPopUp);

            CityButton.onClick.AddListener(OnExtraCurrencyClick);
        }

        private void Start()
        {
            _VirtualCurrencyText.SetNumber(ProfileHelper.GetSoftCurrency());

            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.AddListener(HandlerSignalSoftCurrencyBallanceChanged);
            ProfileHelper.SIGNAL_EXTRA_CURRENCY_CHANGE.AddListener(HandlerSignalExtraCurrencyBallanceChanged);
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.AddListener(HandlerSignalUserProfileChanged);

            RefreshLevelUp();
            // Starts from currency id 1; ShowExtraCurrency later switches the count and icon to
            // the currency of a given slot.
            _ExtraCurrencyText.SetNumber((long)ProfileHelper.GetCurrencyById(1, false));
            // Chooses the piggy visual once at start; later changes come through the public
            // Animation* methods.
            if (PiggyBankHelper.IsPiggyBankFull())
            {
                AnimationPigyFull();
            }
            else
            {
                AnimationNormalStatePigy();
            }

            extraCurInfoPanel.ExtraCurrencyEnable(this);

        }

        private void OnExtraCurrencyClick()
        {
            extraCurInfoPanel.ShowHide();
        }

        /// <summary>
        /// Also forwards the flag to the special offer button, so one call locks or unlocks every
        /// control in the bar.
        /// </summary>
        public virtual void SetButtonsInteractable(bool interactable)
        {
            BackButton.interactable = interactable;
            MenuButton.interactable = interactable;
            CityButton.interactable = interactable;

            BuyCreditsButton.interactable = interactable;
            BuyCredits2Button.interactable = interactable;

            PigyButton.interactable = interactable;

            specialOfferComponent.SetInteractable(interactable);
        }

        private void HandlerSignalExtraCurrencyBallanceChanged(int currencyId, double changeValue, double actualCurrency)
        {
            // Shows the new total passed in, not the change, animated over 0.4 s; the cast to long
            // drops any fraction.
            _ExtraCurrencyText.SetNumberWithAnimation((long)actualCurrency, 0.4f);
        }

        private void MenuButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.ShowScreen<OptionsPopupView>();
        }

        /// <summary>
        /// Public, so other code can call it even while the button is non-interactable. In that
        /// state, outside the two roulette slots and unless DisableSpinOnBackButtonClick is set, it
        /// triggers a spin instead of leaving. Otherwise it returns to the main menu and shows an
        /// interstitial.
        /// </summary>
        public void BackButtonClick()
        {
            AnalyticsWrapper.TrackSpinEnd("button_back");

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            StopAutoSpin();

            // Reads the current slot definition of the level screen, so this needs
            // LevelScreenView.Instance and its definition to be set.
            string slotId = LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;

            if (!slotId.Equals("SlotRoulette") && !slotId.Equals("SlotRouletteLiveOps")
                && BackButton.interactable == false && !DisableSpinOnBackButtonClick)
            {
                LevelEngine.Instance.SpinButtonClick();
            }
            else
            {
                ScreenHolder.Instance.ShowScreen<MainMenuScreenView>();
                AdsHelper.Instance.Interstitial.Show("POSITION_BACK_BUTTON");
            }
        }

        /// <summary>
        /// Every popup close hides any tutorial hint. The hint is then reshown and the profile
        /// tutorial step moved from 1 to 2 only when the piggy is full and the closed popup was one
        /// of the two piggy popups.
        /// </summary>
        private void CloseLastPopUp(ScreenItem screenId, bool actionCloseAll)
        {
            HideTutorialInfo();
            if (PiggyBankHelper.IsPiggyBankFull())
            {
                if (screenId.IsScreen<PigyEmptyPopupView>() ||
                    screenId.IsScreen<PigyFullPopupView>())
                {
                    if (UserModel.Instance.UserProfileVo.TutorialListaTopStep == 1)
                    {
                        // Second hint: x 396.92, auto-hidden after 20 s; saving the step means it
                        // is shown once per profile.
                        ShowTutorialInfo(396.92f, 20);
                        UserModel.Instance.UserProfileVo.TutorialListaTopStep = 2;
                        UserModel.Instance.UserProfileVo.Save();
                    }

                }
            }
        }

        private void CreateNewTimeSpecialOffer()
        {
            // Step 0 is the first hint, shown when a timed offer appears (x -67.51, 12 s); it
            // moves the step to 1, which CloseLastPopUp waits for.
            if (UserModel.Instance.UserProfileVo.TutorialListaTopStep == 0)
            {
                ShowTutorialInfo(-67.51f, 12);
                UserModel.Instance.UserProfileVo.TutorialListaTopStep = 1;
                UserModel.Instance.UserProfileVo.Save();
            }
        }

        /// <summary>
        /// World position of the coin icon, used as the target of flying coins in
        /// AnimateLevelUpReward.
        /// </summary>
        public Vector3 GetCoinPosition()
        {
            return CurrencyCoin.gameObject.transform.position;
        }

        private void PigyButtonClick()
        {
            StopAutoSpin();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (PiggyBankHelper.IsPiggyBankFull())
            {
                ScreenHolder.Instance.ShowScreen<PigyFullPopupView>();
            }
            else
            {
                ScreenHolder.Instance.ShowScreen<PigyEmptyPopupView>();
            }
        }

        private void BuyCreditsButtonClick()
        {
            StopAutoSpin();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.ShowScreen<ShopPopupView>();
        }

        private void StopAutoSpin()
        {
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
            {
                LevelScreenView.Instance.CurrentLevelEngine.StopAutoSpin();
            }
        }

        /// <summary>
        /// Steps the shown balance without passing the real one. Example: shown 1000, profile 1500.
        /// Adding 300 gives 1300 ≤ 1500, so 1300 is shown; adding another 300 gives 1600 &gt; 1500,
        /// so the display snaps to 1500.
        /// </summary>
        public void AddSoftVirutalCurrency(long currency, float animationTime = 0.4f)
        {
            if (m_VirtualCurrency + currency <= ProfileHelper.GetSoftCurrency())
            {
                m_VirtualCurrency += currency;
                SetVirtualCurrency(m_VirtualCurrency, true, animationTime);
            }
            else
            {
                SetVirtualCurrency(ProfileHelper.GetSoftCurrency(), true, animationTime);
            }
        }

        /// <summary>
        /// When onlyRealCurrency is set the text is left as is here. Otherwise it jumps toward the
        /// profile balance, and the coin pops only when valueChange is positive.
        /// </summary>
        private void HandlerSignalSoftCurrencyBallanceChanged(long valueChange, string currencyDispatcher, bool onlyRealCurrency, float animationTime)
        {
            if (!onlyRealCurrency)
            {
                SetVirtualCurrency(ProfileHelper.GetSoftCurrency(), valueChange > 0, animationTime);
            }
        }

        /// <summary>
        /// When adding and the throttle has passed, it restarts the coin's brightness and shine
        /// animations and enlarges it to 1.35. Update then eases the scale back to 1.
        /// </summary>
        private void SetVirtualCurrency(long currency, bool add, float animationTime)
        {
            if (m_MinimalTimeUp < Time.time && add)
            {
                CurrencyCoin.ResetBrightnessAnimation();
                CurrencyCoin.ResetShinyAnimation();
                CurrencyCoin.gameObject.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);

                m_MinimalTimeUp = Time.time + 0.07f;
            }

            m_VirtualCurrency = currency;
            _VirtualCurrencyText.SetNumberWithAnimation(currency, animationTime);
        }

        public void SetSkinPurple()
        {
            _BG.enabled = true;
            _BG.sprite = _TexBGPurple;
            _CoinInfoBar.sprite = _TexCoinInfoBarPurple;
            _LevelUpBar.sprite = _TexLevelUpBarPurple;
        }
        public void SetSkinGold()
        {
            _BG.enabled = true;
            _BG.sprite = _TexBGGold;
            _CoinInfoBar.sprite = _TexCoinInfoBarGold;
            _LevelUpBar.sprite = _TexLevelUpBarGold;
        }

        /// <summary>
        /// Hides the background but still sets the gold bars, so the bars never keep a purple or
        /// red skin.
        /// </summary>
        public void SetSkinNone()
        {
            _BG.enabled = false;
            _CoinInfoBar.sprite = _TexCoinInfoBarGold;
            _LevelUpBar.sprite = _TexLevelUpBarGold;
        }

        public void SetSkinRed()
        {
            _BG.enabled = true;
            _BG.sprite = _TexBGRed;
            _CoinInfoBar.sprite = _TexCoinInfoBarRed;
            _LevelUpBar.sprite = _TexLevelUpBarRed;
        }

        public void AnimationNormalStatePigy()
        {
            _PiggyTopListaComponent.AnimationNormalStatePigy();
        }

        public void AnimationAddCoinsToPigy()
        {
            _PiggyTopListaComponent.AnimationAddCoinsToPigy();
        }

        public void AnimationPigyFull()
        {
            _PiggyTopListaComponent.AnimationPigyFull();
        }

        /// <summary>
        /// Kills any running hint tween so an old OnComplete cannot hide the new hint early. The
        /// move targets the x the hint was just placed at, so the tween only times the hint:
        /// HideTutorialInfo runs after duration seconds.
        /// </summary>
        public void ShowTutorialInfo(float positionX, float duration)
        {
            DOTween.Kill(_TutorialInfo);

            _TutorialInfo.SetActive(true);
            _TutorialInfo.transform.localPosition = new Vector3(positionX, _TutorialInfo.transform.localPosition.y, _TutorialInfo.transform.localPosition.z);

            _TutorialInfo.transform.DOLocalMoveX(positionX, duration).SetTarget(_TutorialInfo).OnComplete(HideTutorialInfo);
        }

        public void HideTutorialInfo()
        {
            // Killing first stops a pending timed hide from firing after the hint is hidden here
            // or shown again.
            DOTween.Kill(_TutorialInfo);
            _TutorialInfo.SetActive(false);
        }

        private void HandlerSignalUserProfileChanged()
        {
            RefreshLevelUp();
        }

        /// <summary>
        /// The level number is always updated. If the header is up, it is hidden once
        /// LastLevelUpInfo no longer reports a level-up. Otherwise the bar is refreshed and the
        /// header shown on a new level-up, so repeated profile signals do not restart it.
        /// </summary>
        private void RefreshLevelUp()
        {
            LevelBarScrip.LevelText.text = ProfileHelper.GetPlayerLevel().ToString();

            if (_LevelUpHeaderActive)
            {
                if (!ProfileHelper.LastLevelUpInfo.IsLevelUp)
                {
                    HideLevelUpHeaderAnimation();
                }
            }
            else
            {
                LevelBarScrip.Refresh(false);

                if (ProfileHelper.LastLevelUpInfo.IsLevelUp)
                {
                    ShowLevelUpHeaderAnimation();
                }
            }
        }

        /// <summary>
        /// Set true when the show starts and false as soon as the hide starts, not when its tween
        /// ends.
        /// </summary>
        private bool _LevelUpHeaderActive;

        private void ShowLevelUpHeaderAnimation()
        {
            _LevelUpHeaderActive = true;
            // Kills a running hide so its OnComplete cannot deactivate the header being shown.
            DOTween.Kill(LevelUpHeader);

            LevelUpHeader.SetActive(true);

            LevelUpHeader.transform.localPosition = new Vector3(-36f, 0, 0);
            LevelUpHeader.transform.localScale = new Vector3(0f, 1f, 1f);

            // After a 0.8 s delay the header grows from zero width and slides from x -36 to 34
            // over 0.5 s.
            LevelUpHeader.transform.DOScaleX(1f, 0.5f).SetEase(Ease.InOutBack).SetDelay(0.8f).SetTarget(LevelUpHeader);
            LevelUpHeader.transform.DOLocalMoveX(34f, 0.5f).SetEase(Ease.InOutBack).SetDelay(0.8f).SetTarget(LevelUpHeader);
        }

        private void HideLevelUpHeaderAnimation()
        {
            DOTween.Kill(LevelUpHeader);

            // Empties the progress bar at once; the Refresh(true) call after the 0.5 s shrink to x
            // -44 updates it again.
            LevelBarScrip.ProgressBar.fillAmount = 0;

            LevelUpHeader.transform.DOScaleX(0f, 0.5f).SetEase(Ease.InExpo).SetTarget(LevelUpHeader);
            LevelUpHeader.transform.DOLocalMoveX(-44f, 0.5f).SetEase(Ease.InExpo).SetTarget(LevelUpHeader).OnComplete(() =>
            {
                LevelUpHeader.SetActive(false);
                LevelBarScrip.Refresh(true);
            });

            _LevelUpHeaderActive = false;
        }

        /// <summary>
        /// The mask slides from y 90 to 36 in 0.6 s, then coins fly from the reward icon to the
        /// balance coin. It holds 3.2 s, then slides back in 0.6 s and hides the info, about 4.4 s
        /// in all.
        /// </summary>
        public void AnimateLevelUpReward()
        {
            DOTween.Kill(LevelUpMask);

            float LevelUpMaskStartY = 90f;

            LevelUpMask.transform.localPosition = new Vector3(0f, LevelUpMaskStartY, 0f);

            LevelUpInfo.SetActive(true);

            LevelUpMask.transform.DOLocalMoveY(36f, 0.6f).SetTarget(LevelUpMask).OnComplete(() =>
            {
                EffectHelper.Instance.AddSoftCurrencyAnimated(ProfileHelper.LastLevelUpInfo.LevelUpReward, LevelUpCoinIcon.transform.position, GetCoinPosition());

                LevelUpMask.transform.DOLocalMoveY(LevelUpMaskStartY, 0.6f).SetTarget(LevelUpMask).SetDelay(3.2f).OnComplete(() =>
                {
                    LevelUpInfo.SetActive(false);
                });
            });

            // Tracking and the reward text happen at once, so the amount is already set as the
            // mask slides in.
            BrainScript.Instance.TrackFreeAddCredit(ProfileHelper.LastLevelUpInfo.LevelUpReward);

            LevelUpCoinReward.text = StringHelper.FormatCurrency(ProfileHelper.LastLevelUpInfo.LevelUpReward);
        }

        private void Update()
        {
            // Each frame closes deltaTime × 10 of the gap to scale 1. At 60 fps that is about 1/6
            // of the gap, so 1.35 becomes about 1.29 on the first frame.
            CurrencyCoin.gameObject.transform.localScale += (Vector3.one - CurrencyCoin.gameObject.transform.localScale) * (Time.deltaTime * 10.0f);


            // SetActive runs only when the gift marker's state differs from the daily bonus
            // readiness, not every frame.
            if (DailyShopBonusScript.IsReady())
            {
                if (!_Gift.activeSelf)
                {
                    _Gift.SetActive(true);
                }
            }
            else
            {
                if (_Gift.activeSelf)
                {
                    _Gift.SetActive(false);
                }
            }

        }

        /// <summary>
        /// The ProfileHelper signals are static and the manager signals belong to singletons, so
        /// they would otherwise keep calling this destroyed bar.
        /// </summary>
        private void OnDestroy()
        {
            BuyCreditsButton.onClick.RemoveListener(BuyCreditsButtonClick);

            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.RemoveListener(HandlerSignalSoftCurrencyBallanceChanged);
            ProfileHelper.SIGNAL_USER_PROFILE_CHANGED.RemoveListener(HandlerSignalUserProfileChanged);
            ProfileHelper.SIGNAL_EXTRA_CURRENCY_CHANGE.RemoveListener(HandlerSignalExtraCurrencyBallanceChanged);

            SpecialOfferManager.Instance.SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP.RemoveListener(CreateNewTimeSpecialOffer);
            ScreenHolder.Instance.SIGNAL_CLOSE_POPUP.RemoveListener(CloseLastPopUp);
        }

        /// <summary>
        /// Loads the slot's definition and shows that currency's balance. Only ids 1 and 2 change
        /// the icon; any other id keeps the previous sprite. SetNativeSize resizes the image to the
        /// chosen sprite.
        /// </summary>
        public void ShowExtraCurrency(string slotId)
        {
            SlotsDefinition def = SlotsFactory.GetDefinition(slotId);
            extraCurInfoPanel.ExtraCurrencyEnable(this);
            _ExtraCurrencyText.SetNumber((long)ProfileHelper.GetCurrencyById(def._CurrencyId, false));
            if (def._CurrencyId == 1)
            {
                _ExtraCurrencyIcon.sprite = _ExtraCurrency1Sprite;
            }
            if (def._CurrencyId == 2)
            {
                _ExtraCurrencyIcon.sprite = _ExtraCurrency2Sprite;
            }
            _ExtraCurrencyIcon.SetNativeSize();

        }

        public void HideExtraCurrency()
        {
            extraCurInfoPanel.ExtraCurrencyDisable();

        }

        /// <summary>
        /// Passing false keeps the bar's local layout under the new parent. Being the first sibling
        /// draws it before, and so beneath, the level screen's other children.
        /// </summary>
        public void SetupOrderForLevelScreen(Transform levelScreenTransform)
        {
            transform.SetParent(levelScreenTransform, false);
            transform.SetAsFirstSibling();
            BackButton.gameObject.SetActive(true);
        }
    }
}
