/*
 * Shows the free-games start window over a screenshot of the current screen. ShowPanelStart
 * disables the button, calls the engine's RefreshTimeScale(false), and calls RenderBackground,
 * which puts the screenshot into BgImage with a shared tint material and hides the engine's
 * ListaBot. It then pops the panel in with a scale tween and re-enables the button after 3
 * seconds. Clicking the button hides the window, restores ListaBot, destroys the screenshot sprite
 * and texture, and hands control back to the engine through ShowPanelStartBonusGameComplete.
 */
using UnityEngine;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.DORDELIX.core;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.megaJoker
{
	/// <summary>
	/// This component handles the free games start window
	/// </summary>
	public class MegaJokerFGWindowScript : MonoBehaviour
	{
		public Image BgImage;
		Material m_ShaderedMaterial;
		public GameObject PanelStart;
		public Button ButtonCollectSpin;

		private void Start()
		{
			// The listener is added once here, and ButtonCollectSpinCliked is the only code that
			// closes the window.
			ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
		}

	
        public virtual void RenderBackground()
        {
            if (BgImage != null)
            {
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                
				// The material is read from SharedMST on the first call and reused on later calls.
				if(m_ShaderedMaterial == null)
				{
					m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
				}
				BgImage.material = m_ShaderedMaterial;
                (LevelEngine.Instance as MegaJokerEngine).ListaBot.gameObject.SetActive(false);
            }
        }

		public void ShowPanelStart()
		{
			// The button stays locked until the sequence callback at 3 s, so the panel cannot be
			// closed during the pop-in.
			ButtonCollectSpin.interactable = false;
			(LevelEngine.Instance as MegaJokerEngine).RefreshTimeScale(false);
			RenderBackground();

			this.gameObject.SetActive(true);
			PanelStart.SetActive(true);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

			PanelStart.transform.position = new Vector3(0f,0f, 0f);
			// The scale starts at zero so that the OutBack tween below grows the panel to full
			// size in 0.5 s.
			PanelStart.transform.localScale = new Vector3(0f, 0f, 0f);
			Sequence seq = DOTween.Sequence();
			// The id lets DOTween address this sequence together with other tweens that carry the
			// same id.
			seq.SetId("LevelEngineTweensId");

			

			// Pop In
			seq.Insert(0f, PanelStart.transform.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack));
			// The callback fires at 3 s, 2.5 s after the 0.5 s pop-in has ended.
			seq.InsertCallback (3f,ShowPanelStartComplete);
			
		}

		void ShowPanelStartComplete()
		{
			ButtonCollectSpin.interactable = true;
		}

		void ButtonCollectSpinCliked()
		{
			this.gameObject.SetActive(false);
			PanelStart.SetActive(false);
			(LevelEngine.Instance as MegaJokerEngine).ListaBot.gameObject.SetActive(true);
			// Destruction During Runtime
			if ((BgImage!=null) && (BgImage.sprite!= null)) { 
				// The texture is destroyed as well as the sprite; BgImage keeps pointing at the
				// destroyed sprite until the next RenderBackground assigns a new one.
				Object.Destroy (BgImage.sprite.texture); 
				Object.Destroy (BgImage.sprite);
			}
			(LevelEngine.Instance as MegaJokerEngine).ShowPanelStartBonusGameComplete ();
		}

		// Update is called once per frame
		void Update () 
		{
			
		}
	}
}
