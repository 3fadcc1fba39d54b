/*
 * Drives the overlay window shown at the start and end of the bonus game. ShowPanelStart and
 * ShowFinalWinWindow each disable both buttons, call RefreshTimeScale(false) on the engine, put a
 * screenshot behind the window and scale the panel in with DOTween. After three seconds each
 * enables its own button. That button's click handler hides the window, shows ListaBot again,
 * destroys the screenshot sprite and texture, and reports completion to the engine. Because
 * RenderBackground makes the sprite and the click handlers destroy it, each Show call should be
 * matched by one click.
 */
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.huntersV2
{
    public class HuntersV2FgWindowScript : MonoBehaviour
    {
        public Image BgImage;
        /// <summary>
        /// Filled on the first RenderBackground call from the shared tint material and reused after
        /// that.
        /// </summary>
        Material _ShaderedMaterial;
        public GameObject PanelStart;
        public GameObject PanelEnd;
        public Text WinCreditText;
        public Button ButtonCollectSpin;
        public Button ButtonCollectWin;

        void Start()
        {
            // Adds a "$" prefix to every number that TextHelper writes into the win credit text.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
            ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
            ButtonCollectWin.onClick.AddListener(ButtonCollectWinClicked);
        }

        /// <summary>
        /// Takes a new screenshot on every call and puts it on BgImage. ListaBot is hidden only
        /// when BgImage is assigned; without BgImage, ListaBot stays visible.
        /// </summary>
        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                // The previous sprite is not released here, only replaced; the collect handlers
                // destroy whichever sprite is current.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                if (_ShaderedMaterial == null)
                {
                    _ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }

                BgImage.material = _ShaderedMaterial;
                ((HuntersV2Engine) LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
            }
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            ((HuntersV2Engine) LevelEngine.Instance).RefreshTimeScale(false);
            // Cleared so an old amount does not show while the panel scales in; SetFinalWinCredit
            // fills it once the scale tween ends at 0.5 s.
            WinCreditText.text = string.Empty;
            RenderBackground();
            gameObject.SetActive(true);
            PanelEnd.SetActive(true);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare, false);
            PanelEnd.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelEnd.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            var sequence = DOTween.Sequence();
            // Tags the sequence with the shared id, so DOTween calls made by that id can control
            // or kill it together with the engine's other tweens.
            sequence.SetId("LevelEngineTweensId");
            // Scales the panel from zero to full size over 0.5 s; OutBack overshoots slightly
            // before settling.
            sequence.Insert(0f, PanelEnd.transform.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            sequence.InsertCallback(0.5f, () => { SetFinalWinCredit(winCredit); });
            // The count-up starts at 0.5 s and lasts 1 s, so it ends at 1.5 s; the collect button
            // unlocks later, at 3 s.
            sequence.InsertCallback(3f, ShowFinalWinWindowComplete);
        }

        void SetFinalWinCredit(long winCredit)
        {
            WinCreditText.text = "0";
            // Resets the helper's stored value to 0 so the animation counts up from zero and not
            // from the last shown win.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1f);
        }

        void ShowFinalWinWindowComplete()
        {
            ButtonCollectWin.interactable = true;
        }

        void ButtonCollectWinClicked()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            gameObject.SetActive(false);
            PanelEnd.SetActive(false);
            ((HuntersV2Engine) LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
            // The texture is destroyed along with the sprite because RenderBackground made both,
            // and destroying the sprite alone would leave the texture in memory.
            if (BgImage != null && BgImage.sprite != null)
            {
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((HuntersV2Engine) LevelEngine.Instance).ShowPanelEndBonusGameComplete();
        }

        /// <summary>
        /// Works like ShowFinalWinWindow without a credit count, and hides PanelEnd in case it is
        /// still active.
        /// </summary>
        public void ShowPanelStart()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            ((HuntersV2Engine) LevelEngine.Instance).RefreshTimeScale(false);
            RenderBackground();
            gameObject.SetActive(true);
            PanelStart.SetActive(true);
            PanelEnd.SetActive(false);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare, false);
            PanelStart.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelStart.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            var sequence = DOTween.Sequence();
            sequence.SetId("LevelEngineTweensId");
            sequence.Insert(0f, PanelStart.transform.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            // Only the spin button is unlocked here, at 3 s, after the 0.5 s scale-in has
            // finished.
            sequence.InsertCallback(3f, ShowPanelStartComplete);
        }

        void ShowPanelStartComplete()
        {
            ButtonCollectSpin.interactable = true;
        }

        /// <summary>
        /// Also hides PanelEnd, so both panels are closed whichever one was open.
        /// </summary>
        void ButtonCollectSpinCliked()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            gameObject.SetActive(false);
            PanelStart.SetActive(false);
            PanelEnd.SetActive(false);
            ((HuntersV2Engine) LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
            if (BgImage != null && BgImage.sprite != null)
            {
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((HuntersV2Engine) LevelEngine.Instance).ShowPanelStartBonusGameComplete();
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
