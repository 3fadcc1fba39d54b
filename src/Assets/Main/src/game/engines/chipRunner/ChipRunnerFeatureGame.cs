/*
 * Shows a prize wheel over a screenshot of the level. StartFeatureGame captures the background,
 * hides the bottom bar, resets the wheel and labels from the current bet, and slides the wheel in
 * before enabling spin. A spin picks one of twelve slots, turns KolesoBot to it and reveals bet ×
 * that slot's multiplier. Claiming slides the wheel out, adds the same amount to the engine's
 * CurrentWin, restores the bar and calls FeatureGameComplete; _vylosovanePolicko and _bet carry
 * the result between these steps.
 */
namespace Assets.Main.src.game.engines.chipRunner
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.screens.levelScreen;
    using Assets.External_Assets.DORDELIX.core;
    using Assets.External_Assets.Utils;
    using Assets.External_Assets.Utils.screenshot;
    using Assets.External_Assets.Utils.time;
    using DG.Tweening;
    using System.Collections.Generic;
    using Assets.Main.src.game.components.simulator;
    using UnityEngine;
    using UnityEngine.UI;

    public class ChipRunnerFeatureGame : MonoBehaviour
    {

        public Image Background;

        /// <summary>
        /// Tint material fetched once from SharedMST and reused for every later background.
        /// </summary>
        private Material m_ShaderedMaterial;
        public GameObject Koleso;

        public GameObject KolesoBot;

        public Button SpinButton;

        public Text WinText;

        public List<Text> ItemList = new List<Text>();

        public GameObject WinZiara;

        public Button ClaimButton;


        /// <summary>
        /// Slot reached by the last spin, from 48 to 59; its remainder by 12 indexes _multipliers.
        /// </summary>
        private int _vylosovanePolicko;

        /// <summary>
        /// Multiplier per wheel slot in label order. InitTexts writes one label per entry, so
        /// ItemList needs at least this many texts.
        /// </summary>
        private List<int> _multipliers = new List<int>() { 40, 10, 20, 30, 5, 15, 30, 15, 5, 30, 20, 10 };

        private long _bet;

        public GameObject Mat;

        // Use this for initialization
        private void Start()
        {
            this.SpinButton.onClick.AddListener(this.SpinButtonClick);
            this.ClaimButton.onClick.AddListener(this.OnClaimClick);
        }

        private void SpinButtonClick()
        {
            if (!this.SpinButton.interactable)
            {
                return;
            }

            // Disabled before spinning, so no second click, including the auto-test callback, can
            // start another spin.
            this.SpinButton.interactable = false;
            this.Spin();
        }

        public void StartFeatureGame()
        {
            this.RenderBackground();
            this.gameObject.SetActive(true);
            this.Init();
            // Sets the target first; DOMoveY with From then starts the wheel at world Y -880 and
            // tweens it back to this spot over 0.4 s.
            this.Koleso.transform.localPosition = new Vector3(130, 0, 0);
            this.Koleso.transform.DOMoveY(-880f, 0.4f).From().SetEase(Ease.Linear).OnComplete(
                this.FadeInComplete);
        }

        private void FadeInComplete()
        {
            this.SpinButton.interactable = true;
            // In auto-test mode the spin is clicked by a callback once the wheel has arrived.
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                CallBackManager.Instance.AddCallBack(1, SpinButtonClick);
            }
        }

        /// <summary>
        /// Vykresli pozadie hry.
        /// </summary>
        public virtual void RenderBackground()
        {
            // Without a Background image nothing is captured, and neither the bar nor Mat is
            // hidden.
            if (this.Background != null)
            {
                // The screenshot's sprite and texture are destroyed in OnClaimClick when the game
                // closes.
                this.Background.sprite = ScreenshotHelper.TakeScreenshot();

                if (this.m_ShaderedMaterial == null)
                {
                    this.m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }

                this.Background.material = this.m_ShaderedMaterial;
                ((ChipRunnerEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
                this.Mat.SetActive(false);
            }
        }


        private void Spin()
        {
            SoundManager.PlaySFX(SoundModel.Instance.SlotChipChance.ChipChanceFeatureGame);
            // Adding 48 forces four full turns before the chosen slot, since 12 slots × 30 degrees
            // = 360. Example: Range gives 5, so the slot is 53, the rotation 1590 degrees over 5.3
            // s, and the multiplier index 53 % 12 = 5, which is 15.
            _vylosovanePolicko = 48 + UnityEngine.Random.Range(0, 12);
            var outputRotation = 30 * _vylosovanePolicko;

            Sequence sq = DOTween.Sequence();
            sq.SetId("LevelEngineTweensId");
            sq.SetDelay(0.5f);
            sq.AppendCallback(()=> {
                SoundManager.PlaySFX(Koleso, SoundModel.Instance.CommonSounds.LuckyWheelSpin);
            });
            // FastBeyond360 keeps the full turns instead of taking the shortest path to the angle.
            sq.Append(KolesoBot.transform.DORotate(new Vector3(0, 0, -outputRotation), _vylosovanePolicko*0.1f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(SpinComplete));
        }

        private void SpinComplete()
        {
            // Claim stays off until WinAnimationComplete, so the prize can't be claimed before it
            // is shown.
            this.ClaimButton.interactable = false;
            SoundManager.StopSFXObject(Koleso);
            SoundManager.PlaySFX(Koleso, SoundModel.Instance.CommonSounds.LuckyWheelSpinStop);
            // Same index formula as OnClaimClick, so the shown amount and the credited amount
            // match.
            var vylosovanyMultiplier = this._multipliers[this._vylosovanePolicko % this._multipliers.Count];

            this.WinText.gameObject.transform.localScale = Vector3.zero;
            this.WinText.gameObject.SetActive(true);
            this.WinZiara.gameObject.transform.localScale = Vector3.zero;
            this.WinZiara.gameObject.SetActive(true);

            // Timeline: the spin button shrinks over 0–0.3 s, text and glow grow over 0.3–0.7 s,
            // the count-up starts at 0.7 s and runs 1 s, and claim is enabled at 2.7 s.
            float currentTimeDecrement = 0;

            Sequence sq = DOTween.Sequence();
            sq.SetId("LevelEngineTweensId");
            sq.Insert(currentTimeDecrement, this.SpinButton.gameObject.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.3f));
            currentTimeDecrement += 0.3f;
            sq.Insert(currentTimeDecrement, this.WinText.gameObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.4f));
            sq.Insert(currentTimeDecrement, this.WinZiara.gameObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.4f));
            currentTimeDecrement += 0.4f;
            sq.InsertCallback(currentTimeDecrement, ()=> {
                this.WinText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(this._bet * vylosovanyMultiplier, 1.0f);
            });

            currentTimeDecrement += 2;
            sq.InsertCallback(currentTimeDecrement, WinAnimationComplete);
        }

        private void OnClaimClick()
        {
            // Disabled at once, so the claim can't run twice.
            this.ClaimButton.interactable = false;
            float timeDecrement = 0;
            Sequence sq = DOTween.Sequence();
            sq.Insert(timeDecrement, this.WinZiara.gameObject.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.3f));
            sq.Insert(timeDecrement, this.WinText.gameObject.transform.DOScale(new Vector3(0.0f, 0.0f, 0.0f), 0.3f));
            sq.Insert(timeDecrement, this.SpinButton.gameObject.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.6f));
            timeDecrement++;
            // The wheel slides out from 1 s, after the 0.6 s spin button restore.
            sq.Insert(timeDecrement, Koleso.transform.DOMoveY(-800f, 0.4f).SetEase(Ease.Linear));

            sq.OnComplete(() =>
            {
                var vylosovanyMultiplier = this._multipliers[this._vylosovanePolicko % this._multipliers.Count];
                ((ChipRunnerEngine) LevelEngine.Instance).CurrentWin += this._bet * vylosovanyMultiplier;
                this.WinText.gameObject.SetActive(false);
                this.WinZiara.gameObject.SetActive(false);
                this.gameObject.SetActive(false);
                ((ChipRunnerEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
                ((ChipRunnerEngine)LevelEngine.Instance).FeatureGameComplete();
                this.Mat.SetActive(true);
                if (this.Background != null && this.Background.sprite != null)
                {
                    // The texture is destroyed as well, because destroying a sprite does not free
                    // its texture.
                    Destroy(this.Background.sprite.texture);
                    Destroy(this.Background.sprite);
                }
            });
        }

        private void WinAnimationComplete()
        {
            this.ClaimButton.interactable = true;
        }

        public void Init()
        {
            this.SpinButton.interactable = false;
            KolesoBot.transform.localRotation = Quaternion.identity;
            // The bet is read once per game, so the labels and the prize both use the bet at
            // start.
            this._bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            this.WinText.GetComponent<TextHelper>().SetPrefix("$");
            this.WinText.GetComponent<TextHelper>()._clearZero = true;
            this.WinText.GetComponent<TextHelper>().SetNumber(0);
            this.InitTexts();
        }

        private void InitTexts()
        {
            for (int i = 0; i < this._multipliers.Count; i++)
            {
                // Each label shows bet × its slot's multiplier in short form; bet 500 on slot 0
                // gives 20000 before shortening.
                var outputWin = _bet * _multipliers[i];
                ItemList[i].text = string.Format("{0}", outputWin.FormatNumberToShortString());
            }
        }
    }
}
