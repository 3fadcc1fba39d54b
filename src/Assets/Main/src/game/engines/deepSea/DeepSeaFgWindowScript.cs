/*
 * Shows a full-screen window over a captured still of the screen at the start and end of a
 * deep-sea bonus round. ShowPanelStart or ShowFinalWinWindow locks its button, calls the engine's
 * RefreshTimeScale(false), grabs the background, hides ListaBot and pops its panel in with a
 * DOTween scale. The button unlocks two seconds later. The matching collect handler closes the
 * window, restores ListaBot, destroys the captured sprite and texture, and calls the engine's
 * completion method. BgImage's sprite is the state that links a show call to its later collect.
 */
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.deepSea
{
    public class DeepSeaFgWindowScript : MonoBehaviour
    {
        public Image BgImage;

        private Material m_ShaderedMaterial;

        public GameObject PanelStart;
        public GameObject PanelEnd;

        public Text WinCreditText;

        public Button CollectSpinsButton;
        public Button CollectWinButton;

        // Use this for initialization
        private void Start()
        {
            // Set once, so every later number written through this TextHelper is shown with a
            // dollar prefix.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
            CollectSpinsButton.onClick.AddListener(CollectSpinsButtonClick);
            CollectWinButton.onClick.AddListener(CollectWinButtonClick);
        }

        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                // Replaces the sprite on each call; the collect handlers destroy it and its
                // texture when the window closes.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200);
                // The tint material is fetched from SharedMST only the first time and reused after
                // that.
                if (m_ShaderedMaterial == null)
                {
                    m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }
                BgImage.material = m_ShaderedMaterial;

                ((DeepSeaEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
            }
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            CollectWinButton.interactable = false;
            ((DeepSeaEngine)LevelEngine.Instance).RefreshTimeScale(false);
            // Cleared so no old amount shows while the panel scales up; the count is set only in
            // the 0.5 s callback, once the pop-in has finished.
            WinCreditText.text = string.Empty;
            RenderBackground();
            gameObject.SetActive(true);
            PanelEnd.SetActive(true);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            // Starting from scale zero lets the 0.5 s OutBack tween pop the panel to full size
            // with a slight overshoot.
            PanelEnd.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelEnd.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            Sequence sequence = DOTween.Sequence();
            // Sharing this id with the engine's tweens lets any code that kills or pauses tweens
            // by id reach this sequence too.
            sequence.SetId("LevelEngineTweensId");
            sequence.Insert(0.0f, PanelEnd.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            sequence.InsertCallback(0.5f, () =>
            {
                SetFinalWinCredit(winCredit);
            });
            // The button stays locked until 2 s, so the win can't be collected while the panel is
            // still popping in and counting.
            sequence.InsertCallback(2.0f, ShowFinalWinWindowComplete);
        }

        private void SetFinalWinCredit(long winCredit)
        {
            // Reset to zero first, so the animated count starts from 0 rather than from a previous
            // value.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0L);

            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1f, 0f, null);
        }

        private void ShowFinalWinWindowComplete()
        {
            CollectWinButton.interactable = true;
        }

        private void CollectWinButtonClick()
        {
            CollectWinButton.interactable = false;
            gameObject.SetActive(false);
            PanelEnd.SetActive(false);

            ((DeepSeaEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
            if (BgImage != null && BgImage.sprite != null)
            {
                // Both the texture and the sprite are destroyed, because destroying only a Unity
                // sprite leaves its texture in memory.
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((DeepSeaEngine)LevelEngine.Instance).ShowPanelEndBonusGameComplete();
        }

        public void ShowPanelStart()
        {
            CollectSpinsButton.interactable = false;
            ((DeepSeaEngine)LevelEngine.Instance).RefreshTimeScale(false);
            RenderBackground();
            gameObject.SetActive(true);
            PanelStart.SetActive(true);
            // PanelEnd is forced off, so only the start panel shows even if an end panel was left
            // active.
            PanelEnd.SetActive(false);

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

            PanelStart.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            PanelStart.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            Sequence mSequence = DOTween.Sequence();
            mSequence.SetId("LevelEngineTweensId");
            mSequence.Insert(0.0f, PanelStart.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
            // Unlike the end window, no credit count runs here; the button simply unlocks after 2
            // s.
            mSequence.InsertCallback(2.0f, ShowPanelStartComplete);
        }

        private void ShowPanelStartComplete()
        {
            CollectSpinsButton.interactable = true;
        }

        private void CollectSpinsButtonClick()
        {
            CollectSpinsButton.interactable = false;
            gameObject.SetActive(false);
            PanelStart.SetActive(false);
            PanelEnd.SetActive(false);

            ((DeepSeaEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
            if (BgImage != null && BgImage.sprite != null)
            {
                Destroy(BgImage.sprite.texture);
                Destroy(BgImage.sprite);
            }

            ((DeepSeaEngine)LevelEngine.Instance).ShowPanelStartBonusGameComplete();
        }

        // Update is called once per frame
        private void Update()
        {

        }
    }
}
