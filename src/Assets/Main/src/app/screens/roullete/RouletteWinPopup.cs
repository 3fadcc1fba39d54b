/*
 * Shows the roulette win in a popup. The amount counts up, and then either the popup finishes by
 * itself after a few seconds or the player chooses Collect or a rewarded-ad Double. Init puts the
 * popup in its hidden state, and ShowWin stores the win and the end callback and opens it. Every
 * path closes through Finish, which shrinks the popup and then invokes the stored callback.
 * AddWinAnimation sends the coin effect from the win label to the top-bar coin position.
 */
namespace Assets.Main.src.app.screens.roullete
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.screens.components;
    using External_Assets.Utils;
    using DG.Tweening;
    using model;
    using External_Assets.Utils.time;
    using UnityEngine;
    using UnityEngine.UI;
    using Random = UnityEngine.Random;

    public class RouletteWinPopup : MonoBehaviour
    {
        [SerializeField] private TextHelper winValue = null;
        [SerializeField] private Transform popupHolder = null;
        [SerializeField] private Image blackBackground = null;
        [SerializeField] private Image popupBackground = null;
        [SerializeField] private Button collectButton = null;
        [SerializeField] private Sprite winPopup = null;
        [SerializeField] private Button doubleButton;
        [SerializeField] private Text doubleButtonText;

        private System.Action onEndShowWin;
        private long totalWin;

        private void Awake()
        {
            // Collect hides both buttons first so a second tap cannot add the coins again; Finish runs
            // one second later, after the count-down starts.
            collectButton.onClick.AddListener(delegate
            {
                collectButton.gameObject.SetActive(false);
                doubleButton.gameObject.SetActive(false);
                AddWinAnimation(totalWin);
                winValue.SetNumberWithAnimation(0, .4f);

                CallBackManager.Instance.AddCallBack(1, Finish);
            });
            doubleButton.onClick.AddListener(Double);
        }

        public void Init()
        {
            gameObject.SetActive(false);
            blackBackground.color = new Color(0, 0, 0, 0);
            popupHolder.localScale = Vector3.zero;
            winValue.SetPrefix("$");
        }

        /// <summary>
        /// With quickProcess there are no buttons: coins fly at two seconds and Finish runs at
        /// three. Otherwise the buttons appear after one second, once the one-second scale-in has
        /// ended.
        /// </summary>
        public void ShowWin(long totalWin, System.Action onEndShowWin, bool quickProcess)
        {
            this.totalWin = totalWin;
            this.onEndShowWin = onEndShowWin;

            popupBackground.sprite = winPopup;

            // Zero suppression on the label is switched on only for a nonzero win.
            winValue._clearZero = totalWin == 0 ? false : true;

            collectButton.gameObject.SetActive(false);
            doubleButton.gameObject.SetActive(false);
            
            // Setting the label to 0 first makes the count-up always start from zero, whatever the
            // previous popup showed.
            winValue.SetNumber(0);
            winValue.SetNumberWithAnimation(totalWin,.4f);
            gameObject.SetActive(true);

            blackBackground.DOFade(.7f, .5f);
            popupHolder.DOScale(1, 1).SetEase(Ease.InOutExpo);

            if (quickProcess)
            {
                CallBackManager.Instance.AddCallBack(2, delegate
                {
                    AddWinAnimation(totalWin);
                    winValue.SetNumberWithAnimation(0, .4f);
                });

                CallBackManager.Instance.AddCallBack(3, delegate
                {
                    Finish();
                });
            }
            else
            {
                CallBackManager.Instance.AddCallBack(1, delegate
                {
                    collectButton.gameObject.SetActive(true);
                    doubleButton.gameObject.SetActive(true);
                });
            }
        }

        private void Finish()
        {
            collectButton.gameObject.SetActive(false);
            doubleButton.gameObject.SetActive(false);
            blackBackground.DOFade(0, .5f);

            popupHolder.DOScale(0, 1).SetEase(Ease.InOutExpo).OnComplete(delegate
            {
                gameObject.SetActive(false);
                onEndShowWin?.Invoke();
            });
        }

        /// <summary>
        /// The button hides at once so a second tap cannot start another ad; if the ad fails,
        /// Collect is still shown.
        /// </summary>
        private void Double()
        {
            doubleButton.gameObject.SetActive(false);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

            AnalyticsWrapper.TrackButtonClick($"{this.GetType().Name}/{System.Reflection.MethodBase.GetCurrentMethod().Name}");

            AdsHelper.Instance.RewardedVideo.Show(delegate (bool succes)
            {

                if (succes)
                {
                    // Success sends coins for the boosted amount only and closes the popup
                    // straight away, without the one-second delay Collect uses.
                    AddWinAnimation(GetDoubleReward());
                    Finish();
                }

            }, "POSITION_MEGA_WIN", 1.2f);
        }
        
        /// <summary>
        /// The boost is 1.2 times the win, passed through RoundToSignificantDigits with 2 digits
        /// and truncated to long; a win of 1000 gives 1200.
        /// </summary>
        private long GetDoubleReward()
        {
            return (long)MathHelper.RoundToSignificantDigits(totalWin * 1.2f, 2);
        }

        /// <summary>
        /// The sequence is tagged "LevelEngineTweensId", so DOTween calls by that id reach it along
        /// with other tweens sharing the id. A win of zero or less adds no callback, so no coins
        /// fly.
        /// </summary>
        private void AddWinAnimation(long win)
        {
            var seq = DOTween.Sequence();
            seq.SetId("LevelEngineTweensId");
            if (win > 0)
            {
                seq.InsertCallback(0, () =>
                {
                    EffectHelper.Instance.AddSoftCurrencyAnimated(win, winValue.transform.position, ListaTopScript.Instace.GetCoinPosition());
                });

                seq.InsertCallback(0.1f, () =>
                {
                    win = 0;
                });
            }
        }
    }
}
