/*
 * Shows the two modal popups of the lucky engine's feature round: one announces the number of
 * feature spins and one counts up the final win. Each Show method first locks both collect
 * buttons. It then captures a screenshot as the tinted background, activates only its own panel,
 * plays a fanfare and scales the panel in with a DOTween sequence. A delayed callback in that
 * sequence unlocks the panel's button. Button clicks go to the matching completion method on
 * LuckyEngine, reached by casting LevelEngine.Instance, while HideAll undoes the activation and
 * destroys the screenshot sprite and its texture.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils.screenshot;

namespace Assets.Main.src.game.engines.lucky
{
    /// <summary>
    /// Lucky Luck okno s FeatureOkna
    /// </summary>
    public class LuckyFeautureGamesWindowsScript : MonoBehaviour
    {
        public Image BgImage;
        /// <summary>
        /// Filled from SharedMST's basic tint material on the first RenderBackground call and
        /// reused for every later background.
        /// </summary>
        private Material m_ShaderedMaterial;

        public GameObject FeatureSpinsWindow;
        public Text FeatureSpinsWindowText;



        public GameObject FinalWinWindow;
        public Text WinCreditText;

        public Button ButtonCollectSpin;
        public Button ButtonCollectWin;


        public LuckyFeautureGamesWindowsScript()
        {

        }

        private void Start()
        {

            // Gives the win text a "$" prefix through its TextHelper.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");

            // Clicks don't hide this window themselves; they hand control back to LuckyEngine,
            // which decides what happens next.
            ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
            ButtonCollectWin.onClick.AddListener(ButtonCollectWinClicked);
        }


        public virtual void RenderBackground()
        {
            if (this.BgImage != null)
            {
                // Each call takes a fresh screenshot; HideAll later destroys this sprite and its
                // texture.
                this.BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                if (this.m_ShaderedMaterial == null)
                {
                    this.m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }

                // ListaBot on the engine is hidden while a popup is shown and re-activated in
                // HideAll.
                this.BgImage.material = this.m_ShaderedMaterial;
                ((LuckyEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);

                
            }
        }


        public void ShowFeatureSpinsWindow()
        {
            // Both buttons stay locked until the sequence's callback, so the popup can't be
            // dismissed while it is still animating in.
            ButtonCollectSpin.interactable = (false);
            ButtonCollectWin.interactable = (false);
            ((LuckyEngine)LevelEngine.Instance).RefreshTimeScale(false);

            FeatureSpinsWindowText.text = ((LuckyEngine)LevelEngine.Instance)._featureSpins.ToString();

            RenderBackground();
            gameObject.SetActive(true);
            FeatureSpinsWindow.SetActive(true);
            FinalWinWindow.SetActive(false);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            // Starting from zero scale lets the OutBack ease pop the panel to full size with a
            // slight overshoot.
            FeatureSpinsWindow.transform.position = new Vector3(0, 0, 0);
            FeatureSpinsWindow.transform.localScale = new Vector3(0, 0, 0);


            Sequence sequeenceTween = DOTween.Sequence();
            // Tagged with a shared id so these tweens can be addressed as a group through
            // DOTween's id-based calls.
            sequeenceTween.SetId ("LevelEngineTweensId");
            sequeenceTween.Insert(0, FeatureSpinsWindow.transform.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
            // The scale-in ends at 0.5 s, but the collect button is only enabled at 2 s.
            sequeenceTween.InsertCallback(2.0f, ShowFeatureSpinsWindowComplete);


        }

        /// <summary>
        /// POckam na zastavenie slotu a mozem pokrocit dalej
        /// </summary>
        private void ShowFeatureSpinsWindowComplete()
        {
            ButtonCollectSpin.interactable = true;
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            ButtonCollectSpin.interactable = (false);
            ButtonCollectWin.interactable = (false);
            ((LuckyEngine)LevelEngine.Instance).RefreshTimeScale(false);


            RenderBackground();
            gameObject.SetActive(true);
            FeatureSpinsWindow.SetActive(false);
            FinalWinWindow.SetActive(true);

            // Cleared so an earlier win isn't visible while the panel scales in; the count starts
            // at 0.5 s, when the scale-in ends, and the button unlocks at 4 s.
            WinCreditText.text = string.Empty;

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            FinalWinWindow.transform.position = new Vector3(0, 0, 0);
            FinalWinWindow.transform.localScale = new Vector3(0, 0, 0);


            Sequence sequeenceTween = DOTween.Sequence();
            sequeenceTween.SetId ("LevelEngineTweensId");
            sequeenceTween.Insert(0, FinalWinWindow.transform.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
            sequeenceTween.InsertCallback(0.5f, delegate ()
            {
                this.SetFinalWinCredit(winCredit);
            }
           );
            sequeenceTween.InsertCallback(4.0f,  ShowFinalWinWindowComplete);


        }
        /// <summary>
        /// POckam na zastavenie slotu a mozem pokrocit dalej
        /// </summary>
        private void ShowFinalWinWindowComplete()
        {

            ButtonCollectWin.interactable = true;
        }

        private void SetFinalWinCredit(long winCredit)
        {
            // Reset to zero first so the animated count starts from 0 rather than from the last
            // value shown.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1, 0f);


        }


        public void HideAll()
        {
            gameObject.SetActive(false);
            FeatureSpinsWindow.SetActive(false);
            FinalWinWindow.SetActive(false);

            ((LuckyEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

            // The guards let HideAll run when no background was rendered; destroying both the
            // texture and the sprite releases the screenshot taken in RenderBackground.
            if(BgImage != null)
            {
                if(BgImage.sprite != null)
                {
                   
                    Destroy(BgImage.sprite.texture);

                    Destroy(BgImage.sprite);
                    
                }
            }
        }




        /// <summary>
        /// Som na konci sem sa dostanem po stlačeni tlacidla Collect
        /// </summary>
        private void ButtonCollectWinClicked()
        {

            ((LuckyEngine)LevelEngine.Instance).ShowFinalWinWindowComplete();
        }


        /// <summary>
        /// Som na konci sem sa dostanem po stlačeni tlacidla Collect
        /// </summary>
        private void ButtonCollectSpinCliked()
        {


            ((LuckyEngine)LevelEngine.Instance).ShowFeatureSpinsWindowComplete();
        }


    }
}
