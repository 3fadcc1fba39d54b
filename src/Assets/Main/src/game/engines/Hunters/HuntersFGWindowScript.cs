/*
 * Shows and closes the overlay that opens and ends the Hunters bonus round. ShowPanelStart and
 * ShowFinalWinWindow each call RefreshTimeScale(false) on the engine, take a screenshot for the
 * backdrop, hide ListaBot, scale their panel in over 0.5 s and enable the collect button only
 * after 3 s. The matching click handler hides the overlay and shows ListaBot again. It then
 * destroys the screenshot's texture and sprite and reports back through
 * ShowPanelStartBonusGameComplete or ShowPanelEndBonusGameComplete. Both buttons are made
 * non-interactable at the start of each show and each click, so a second click cannot land while
 * the window is closing.
 */
using DG.Tweening;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.Main.src.app.components;
using Assets.Main.src.game.engines.Hunters;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.hunters {
	public class HuntersFGWindowScript : MonoBehaviour {

		public Image BgImage;
		private Material m_ShaderedMaterial;

		public GameObject PanelStart;
		public GameObject PanelEnd;
		public Text WinCreditText;
		public Button ButtonCollectSpin;
		public Button ButtonCollectWin;

		// Use this for initialization
		void Start() {
			WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
			ButtonCollectSpin.onClick.AddListener(ButtonCollectSpinCliked);
			ButtonCollectWin.onClick.AddListener(ButtonCollectWinClicked);
		}

		public virtual void RenderBackground() {
			if (BgImage != null) {
				// The sprite set here is destroyed, together with its texture, by whichever
				// collect handler closes the window.
				BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
				if (m_ShaderedMaterial == null) {
					// The tint material is fetched once and cached for every later render.
					m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
				}
				BgImage.material = m_ShaderedMaterial;
				((HuntersEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
			}
		}

		public void ShowFinalWinWindow(long winCredit) {
			ButtonCollectSpin.interactable = false;
			ButtonCollectWin.interactable = false;
			((HuntersEngine)LevelEngine.Instance).RefreshTimeScale(false);

			// Cleared so the previous amount does not show while the panel scales in; the count-up
			// starts at 0.5 s, when the scale tween ends.
			WinCreditText.text = string.Empty;

			RenderBackground();
			gameObject.SetActive(true);
			PanelEnd.SetActive(true);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
			PanelEnd.transform.position = new Vector3(0, 0, 0);
			PanelEnd.transform.localScale = new Vector3(0, 0, 0);
			float delay = 0;
			Sequence sequence = DOTween.Sequence();
			// The shared id lets this sequence be found or killed together with other tweens that
			// carry the same id.
			sequence.SetId("LevelEngineTweensId");
			sequence.Insert(delay, PanelEnd.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
			sequence.InsertCallback(0.5f, delegate () {
				SetFinalWinCredit(winCredit);
			});
			// The collect button becomes clickable at 3 s, well after the 0.5 s scale-in and the
			// start of the count-up.
			sequence.InsertCallback(3, ShowFinalWinWindowComplete);
			
		}

		private void SetFinalWinCredit(long winCredit) {
			// Both the text and the TextHelper's number are reset to zero, so the animated count
			// runs from 0 up to winCredit.
			WinCreditText.text = "0";
			WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
			WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1, 0);
		}

		private void ShowFinalWinWindowComplete() {
			ButtonCollectWin.interactable = true;
		}

		private void ButtonCollectWinClicked() {
			ButtonCollectSpin.interactable = false;
			ButtonCollectWin.interactable = false;
			
			gameObject.SetActive(false);
			PanelEnd.SetActive(false);
			((HuntersEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

			if (BgImage != null && BgImage.sprite != null) {
				// Destroying the sprite alone would leave its texture in memory, so both are
				// destroyed.
				Destroy(BgImage.sprite.texture);
				Destroy(BgImage.sprite);
			}
			((HuntersEngine)LevelEngine.Instance).ShowPanelEndBonusGameComplete();
		}

		public void ShowPanelStart() {
			ButtonCollectSpin.interactable = false;
			ButtonCollectWin.interactable = false;
			((HuntersEngine)LevelEngine.Instance).RefreshTimeScale(false);

			RenderBackground();
			gameObject.SetActive(true);
			PanelStart.SetActive(true);
			// The end panel is hidden so that only the start panel shows.
			PanelEnd.SetActive(false);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
			PanelStart.transform.position = new Vector3(0, 0, 0);
			PanelStart.transform.localScale = new Vector3(0, 0, 0);
			float delay = 0;
			Sequence sequence = DOTween.Sequence();
			sequence.SetId("LevelEngineTweensId");
			sequence.Insert(delay, PanelStart.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack));
			sequence.InsertCallback(3, ShowPanelStartComplete);
		}

		private void ShowPanelStartComplete() {
			ButtonCollectSpin.interactable = true;
		}

		private void ButtonCollectSpinCliked() {
			ButtonCollectSpin.interactable = false;
			ButtonCollectWin.interactable = false;

			gameObject.SetActive(false);
			PanelStart.SetActive(false);
			// Unlike the win handler, this one hides both panels.
			PanelEnd.SetActive(false);
			((HuntersEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);

			if (BgImage != null && BgImage.sprite != null) {
				Destroy(BgImage.sprite.texture);
				Destroy(BgImage.sprite);
			}
			((HuntersEngine)LevelEngine.Instance).ShowPanelStartBonusGameComplete();
		}

		// Update is called once per frame
		void Update() {
		}
	}
}
