/*
 * Runs the two modal panels of the bonus round: a start panel showing the number of spins awarded,
 * and an end panel that counts up the total credit won. Each show disables both buttons, calls the
 * engine's RefreshTimeScale(false), puts a screenshot from ScreenshotHelper into BgImage with a
 * tint material, hides the engine's ListaBot, and scales the panel in with a DOTween sequence. A
 * button becomes clickable only 2 s later. The matching click handler hides the window, destroys
 * the screenshot's texture and sprite, shows ListaBot again, and hands control back to the engine.
 * BgImage.sprite is the state shared between a show and its collect.
 */
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.jewellery
{
    public class JewelleryFGWindowScript : MonoBehaviour
    {
        public Image BgImage;
        /// <summary>
        /// Set on the first RenderBackground call from SharedMST.Instance.MATERIAL_BASIC_TINT and
        /// reused on every later call.
        /// </summary>
        private Material m_ShaderedMaterial;
        public GameObject PanelStart;

        public GameObject PanelEnd;

        public Text WinCreditText;
        public Text WinSpinsText;

        public Button ButtonCollectSpin;
        public Button ButtonCollectWin;

        // Use this for initialization
        void Start()
        {
            // Listeners are added in Start, so the buttons respond only after the component has
            // been active for its first frame.
            this.WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
            this.ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
            this.ButtonCollectWin.onClick.AddListener(ButtonCollectWinClicked);
        }

        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                // The sprite set here stays until a click handler destroys it together with its
                // texture.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                if (m_ShaderedMaterial == null)
                {
                    m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }
                BgImage.material = m_ShaderedMaterial;
                ((JewelleryEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
            }
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            // Both buttons are locked while the panel animates in, and only the win button is
            // unlocked by ShowFinalWinWindowComplete.
            this.ButtonCollectSpin.interactable = false;
            this.ButtonCollectWin.interactable = false;
            ((JewelleryEngine)LevelEngine.Instance).RefreshTimeScale(false);

            // Cleared so the amount from an earlier round is not visible while the panel scales
            // in, before the count-up starts at 0.5 s.
            this.WinCreditText.text = string.Empty;

            RenderBackground();

            gameObject.SetActive(true);
            PanelEnd.SetActive(true);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            // Scale is reset to zero so each show plays the full 0 to 1 grow, with OutBack
            // overshooting slightly before it settles.
            PanelEnd.transform.position = new Vector3(0, 0, 0);
            PanelEnd.transform.localScale = new Vector3(0, 0, 0);
            var squence = DOTween.Sequence();
            // The id lets code that kills tweens by "LevelEngineTweensId" stop this sequence
            // together with the level's other tweens.
            squence.SetId("LevelEngineTweensId");
            squence.Insert(0, PanelEnd.transform.transform.DOScale(new Vector3(1, 1, 1), 0.5f)
                         .SetEase(Ease.OutBack));
            // Timeline: scale runs 0 to 0.5 s, the count-up runs 0.5 to 1.5 s, and the button is
            // enabled at 2 s, after the number has finished.
            squence.InsertCallback(0.5f, () => { SetFinalWinCredit(winCredit); });
            squence.InsertCallback(2f, ShowFinalWinWindowComplete);
        }

        private void SetFinalWinCredit(long winCredit)
        {
            // The text and the TextHelper value are both reset to 0, so the animation always
            // counts up from zero and not from an earlier total.
            this.WinCreditText.text = "0";
            this.WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            this.WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1.0f);
        }

        private void ShowFinalWinWindowComplete()
        {
            this.ButtonCollectWin.interactable = true;
        }

        private void ButtonCollectWinClicked()
        {
            // Buttons are locked again so a second click cannot call the engine twice.
            this.ButtonCollectSpin.interactable = false;
            this.ButtonCollectWin.interactable = false;
            gameObject.SetActive(false);
            PanelEnd.SetActive(false);
            ((JewelleryEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

            // Both checks are needed because RenderBackground sets a sprite only when BgImage is
            // assigned.
            if (this.BgImage != null && this.BgImage.sprite != null)
            {
                Destroy(this.BgImage.sprite.texture);
                Destroy(this.BgImage.sprite);
            }
            ((JewelleryEngine)LevelEngine.Instance).ShowPanelEndBonusGameComplete();
        }

        public void ShowPanelStart(int spins)
        {
            this.ButtonCollectSpin.interactable = false;
            this.ButtonCollectWin.interactable = false;
            ((JewelleryEngine)LevelEngine.Instance).RefreshTimeScale(false);                        

            RenderBackground();

            gameObject.SetActive(true);
            PanelStart.SetActive(true);
            // The end panel is hidden in case it was left active, so only the start panel shows.
            PanelEnd.SetActive(false);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            PanelStart.transform.position = new Vector3(0, 0, 0);
            PanelStart.transform.localScale = new Vector3(0, 0, 0);            
            // The spin count is written before the scale-in, so it is already correct when the
            // panel appears.
            WinSpinsText.text = spins.ToString();

            var squence = DOTween.Sequence();
            squence.SetId("LevelEngineTweensId");
            squence.Insert(0, PanelStart.transform.transform.DOScale(new Vector3(1, 1, 1), 0.5f)
                         .SetEase(Ease.OutBack));
            // The collect button is enabled 1.5 s after the 0.5 s scale has finished.
            squence.InsertCallback(2f, ShowPanelStartComplete);
        }

        private void ShowPanelStartComplete()
        {
            this.ButtonCollectSpin.interactable = true;
        }

        private void ButtonCollectSpinCliked()
        {
            this.ButtonCollectSpin.interactable = false;
            this.ButtonCollectWin.interactable = false;
            gameObject.SetActive(false);
            PanelStart.SetActive(false);
            // Both panels are hidden, so the next show starts from a known state no matter which
            // panel was open.
            PanelEnd.SetActive(false);
            ((JewelleryEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

            if (this.BgImage != null && this.BgImage.sprite != null)
            {
                Destroy(this.BgImage.sprite.texture);
                Destroy(this.BgImage.sprite);
            }

            ((JewelleryEngine)LevelEngine.Instance).ShowPanelStartBonusGameComplete();            
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
