/*
 * Shows the final-win panel at the end of free spins over a screenshot background.
 * ShowFinalWinWindow hides ListaBot, clears the amount, scales the panel in, starts the credit
 * count-up at 0.6 s and enables the collect button at 1.6 s. Clicking collect disables the button
 * and starts FadeOut, which scales the panel out, hides everything, destroys the screenshot sprite
 * and its texture, shows ListaBot again and hands control back to the engine through
 * ShowPanelEndFreeSpinsComplete. Both sequences carry the same tween id, "LevelEngineTweensId".
 */
using Assets.Main.src.app.model;
using DG.Tweening;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.DORDELIX.core;
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    public class SizzlingJackpotFGWindowScript : MonoBehaviour
    {
        public Image BgImage;
        private Material m_ShaderedMaterial;
        public GameObject PanelEnd;
        public Button CollectButton;
        public Text WinCreditText;

        void Start()
        {
            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
            WinCreditText.gameObject.GetComponent<TextHelper>()._clearZero = false;
            // The listener is added once, in Start, so the window object must have started before
            // the button is clicked.
            CollectButton.onClick.AddListener((CollectButtonClick));
        }

        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                // A new screenshot is taken on every call; FadeOut destroys its sprite and texture
                // when the window closes.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);

                if (m_ShaderedMaterial == null)
                {
                    // Fetched once and reused on later calls.
                    m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }
                BgImage.material = m_ShaderedMaterial;

                ((SizzlingJackpotEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
            }
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            Debug.Log("ShowFinalWinWindow:" + winCredit);

            // Stays disabled until ShowFinalWinWindowComplete runs at 1.6 s, after the count-up
            // has started.
            CollectButton.interactable = false;
            ((SizzlingJackpotEngine)LevelEngine.Instance).RefreshTimeScale(false);
            // Cleared so the previous amount does not show while the panel scales in.
            WinCreditText.text = string.Empty;
            RenderBackground();
            gameObject.SetActive(true);
            PanelEnd.SetActive(true);
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            PanelEnd.transform.position = new Vector3(0, 0, 0);
            // Starting at zero scale lets the DOScale below grow the panel from nothing.
            PanelEnd.transform.localScale = new Vector3(0, 0, 0);

            Sequence sequence = DOTween.Sequence();
            sequence.SetId("LevelEngineTweensId");

            // Timeline: the panel scales up from 0.1 s to 0.6 s, the count-up starts at 0.6 s and
            // runs for 1 s, and at 1.6 s the button is enabled.
            sequence.Insert(0.1f, PanelEnd.transform.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
            sequence.InsertCallback(0.6f, () => { SetFinalWinCredit(winCredit); });
            sequence.InsertCallback(1.6f, ShowFinalWinWindowComplete);
        }

        void SetFinalWinCredit(long winCredit)
        {
            // Reset to 0 first so the animation counts up from zero rather than from the last
            // shown amount.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1f);
        }

        void ShowFinalWinWindowComplete()
        {
            CollectButton.interactable = true;
        }

        void CollectButtonClick()
        {
            CollectButton.interactable = false;
            FadeOut();
        }

        void FadeOut()
        {
            Sequence sequence = DOTween.Sequence();
            sequence.SetId("LevelEngineTweensId");

            // Scales the panel to zero in 0.4 s; the callback at 0.4 s runs as that scale ends.
            sequence.Insert(0, PanelEnd.transform.transform.DOScale(new Vector3(0, 0, 0), 0.4f).SetEase(Ease.InExpo));
            sequence.InsertCallback(0.4f, () =>
            {
                gameObject.SetActive(false);
                PanelEnd.SetActive(false);
                ((SizzlingJackpotEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

                if (BgImage != null && BgImage.sprite != null)
                {
                    // Both the texture and the sprite from RenderBackground are destroyed, since a
                    // fresh screenshot is taken each time the window is shown.
                    Destroy(BgImage.sprite.texture);
                    Destroy(BgImage.sprite);
                }
                ((SizzlingJackpotEngine)LevelEngine.Instance).ShowPanelEndFreeSpinsComplete();
            }
            );
        }


        void Update()
        {

        }



    }
}
