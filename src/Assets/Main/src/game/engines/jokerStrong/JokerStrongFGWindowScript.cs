/*
 * Full-screen window shown at the start and at the end of the bonus phase. ShowPanelStart and
 * ShowFinalWinWindow follow the same path. Each disables both buttons, calls the engine's
 * RefreshTimeScale(false) and grabs a screenshot as the background while hiding the engine's
 * ListaBot. It then pops its panel in from zero scale and enables the matching button after 3 s.
 * The matching click handler hides the window, shows ListaBot again, destroys the screenshot
 * sprite and texture, and then hands control back to the engine. The start click goes to
 * ShowPanelStartBonusGameComplete and the win click to ShowPanelEndBonusGameComplete. The two show
 * methods are expected to alternate with their clicks, because each click releases the sprite its
 * show created.
 */
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.jokerStrong
{
    public class JokerStrongFGWindowScript : MonoBehaviour
    {
        /// <summary>
        /// Optional. When it is null, RenderBackground neither captures a screenshot nor hides
        /// ListaBot.
        /// </summary>
        public Image BgImage;
        /// <summary>
        /// Cached after the first RenderBackground so the shared tint material is fetched only
        /// once.
        /// </summary>
        private Material m_ShaderedMaterial = null;
        public GameObject PanelStart;
        public GameObject PanelEnd;
        public Text WinCreditText;
        public UnityEngine.UI.Button ButtonCollectSpin;
        public UnityEngine.UI.Button ButtonCollectWin;
        // Use this for initialization
        void Start()
        {

            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");

            // Listeners are attached once in Start. Both buttons stay non-interactable until a
            // show method's 3 s callback enables one of them.
            ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
            ButtonCollectWin.onClick.AddListener(ButtonCollectWinClicked);
        }

        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                // Each call creates a new screenshot sprite. The click handlers are what destroy
                // it.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);

                if (m_ShaderedMaterial == null)
                {
                    m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }
                // ListaBot is hidden only inside the BgImage check, and the click handlers show it
                // again.
                BgImage.material = m_ShaderedMaterial;

                ((JokerStrongEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
            }
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            // Both buttons are locked so the panel cannot be dismissed while it is animating in.
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;

            ((JokerStrongEngine)LevelEngine.Instance).RefreshTimeScale(false);
            // Cleared so that no stale amount shows while the panel grows. SetFinalWinCredit fills
            // it in at 0.5 s.
            WinCreditText.text = "";
            RenderBackground();
            gameObject.SetActive(true);
            PanelEnd.SetActive(true);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
            // The panel is placed at the world origin with zero scale so that DOScale grows it
            // from nothing. OutBack overshoots slightly before settling at 1.
            PanelEnd.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelEnd.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            Sequence mySequence = DOTween.Sequence();
            // Tagged with this id, so a DOTween kill by "LevelEngineTweensId" also stops this
            // sequence.
            mySequence.SetId("LevelEngineTweensId");
            mySequence.Insert(0.0f, PanelEnd.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            // Timeline: the scale-in takes 0–0.5 s, the count-up runs from 0.5 s for 1 s until 1.5
            // s, and the collect button unlocks at 3.0 s.
            mySequence.InsertCallback(0.5f, () => SetFinalWinCredit(winCredit));
            mySequence.InsertCallback(3.0f, ShowFinalWinWindowComplete);
        }

        private void SetFinalWinCredit(long winCredit)
        {
            // The text and the TextHelper value are reset to 0 first so the animated count starts
            // from zero, not from the previous win.
            WinCreditText.text = "0";
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1.0f);
        }

        private void ShowFinalWinWindowComplete()
        {
            // Only the win button is enabled, because the spin button belongs to the start panel.
            ButtonCollectWin.interactable = true;
        }

        private void ButtonCollectWinClicked()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            // The window is hidden before the engine is notified, so the engine resumes with the
            // overlay already gone.
            gameObject.SetActive(false);
            PanelEnd.SetActive(false);
            ((JokerStrongEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

            if (BgImage != null && BgImage.sprite != null)
            {
                // The texture is destroyed explicitly as well as the sprite. Destroying only the
                // sprite would leave the screenshot texture alive.
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((JokerStrongEngine)LevelEngine.Instance).ShowPanelEndBonusGameComplete();
        }

        public void ShowPanelStart()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            ((JokerStrongEngine)LevelEngine.Instance).RefreshTimeScale(false);
            RenderBackground();
            gameObject.SetActive(true);
            PanelStart.SetActive(true);
            // PanelEnd is hidden explicitly so that only the start panel shows, whatever state the
            // last round left.
            PanelEnd.SetActive(false);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
            PanelStart.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelStart.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            Sequence mySequence = DOTween.Sequence();
            mySequence.SetId("LevelEngineTweensId");
            mySequence.Insert(0.0f, PanelStart.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            // The start panel has no count-up. Only the spin button unlocks at 3.0 s.
            mySequence.InsertCallback(3.0f, ShowPanelStartComplete);
        }

        private void ShowPanelStartComplete()
        {
            ButtonCollectSpin.interactable = true;
        }

        private void ButtonCollectSpinCliked()
        {
            ButtonCollectSpin.interactable = false;
            ButtonCollectWin.interactable = false;
            gameObject.SetActive(false);
            PanelStart.SetActive(false);
            PanelEnd.SetActive(false);
            // Brings back the ListaBot hidden by RenderBackground, this time through LevelEngine
            // without the cast.
            LevelEngine.Instance.ListaBot.gameObject.SetActive(true);

            if (BgImage != null && BgImage.sprite != null)
            {
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((JokerStrongEngine)LevelEngine.Instance).ShowPanelStartBonusGameComplete();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
