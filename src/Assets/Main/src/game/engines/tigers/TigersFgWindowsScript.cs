/*
 * Runs three modal windows for the tigers engine: feature start choice, feature end win, and
 * tiger-eye jackpot. Each Show method disables the window's buttons and draws a screenshot behind
 * it. It then activates only its own window, calls the engine's RefreshTimeScale(false), plays a
 * fanfare and scales the window in from zero. A timed callback enables the buttons afterwards. A
 * button click runs WindowsHide, which turns everything off, frees the screenshot and brings the
 * bottom bar back. The click then reports back to TigersEngine through its matching Complete
 * method.
 */
using Assets.External_Assets.Utils.time;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils.time;

using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game.components;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;

using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game.components;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.engines.tigers;

namespace Assets.Main.src.game.engines.tigers
{
    public class TigersFgWindowsScript : MonoBehaviour
    {
        public Image BgImage;
        
        /// <summary>
        /// Filled lazily from SharedMST on the first RenderBackground call and reused for every
        /// later window.
        /// </summary>
        private Material m_ShaderedMaterial;
        
        public GameObject TigerEyeJackpotWindow;
	    public TextHelper TigerEyeJackpotWindowText;
        
        public GameObject FeatureGameStartWindow;
	    public Button FeatureGameStartButton20;
	    public Button FeatureGameStartButton10;
	    public Button FeatureGameStartButton5;
	    public Button ButtonCollectJackpot;
	    public Button ButtonCollectWin;
	    
	    public GameObject FeatureGameEndWindow;
	    public TextHelper FeatureGameEndWindowText;

	    private void Start()
	    {
			TigerEyeJackpotWindowText.SetPrefix("$");
			FeatureGameEndWindowText.SetPrefix("$");
			
	        FeatureGameStartButton20.onClick.AddListener(FeatureGameStartButton20Click);
	        FeatureGameStartButton10.onClick.AddListener(FeatureGameStartButton10Click);
	        FeatureGameStartButton5.onClick.AddListener(FeatureGameStartButton5Click);
	        ButtonCollectJackpot.onClick.AddListener(OnCollectJackpotClicked);
	        ButtonCollectWin.onClick.AddListener(OnCollectWinClicked);
	    }

	    /// <summary>
	    /// Buttons are disabled before hiding so a second tap can't report a choice twice. The 20,
	    /// 10 and 5 buttons report types 1, 2 and 3.
	    /// </summary>
	    private void FeatureGameStartButton20Click()
	    {
			FeatureGameStartButton20.interactable = false;
			FeatureGameStartButton10.interactable = false;
			FeatureGameStartButton5.interactable = false;
			WindowsHide();
			((TigersEngine)LevelEngine.Instance).ShowBonusStartWindowComplete(1);
	    }
	    private void FeatureGameStartButton10Click()
	    {
			FeatureGameStartButton20.interactable = false;
			FeatureGameStartButton10.interactable = false;
			FeatureGameStartButton5.interactable = false;
			WindowsHide();
			((TigersEngine)LevelEngine.Instance).ShowBonusStartWindowComplete(2);
	    }
	    private void FeatureGameStartButton5Click()
	    {
			FeatureGameStartButton20.interactable = false;
			FeatureGameStartButton10.interactable = false;
			FeatureGameStartButton5.interactable = false;	    	
			WindowsHide();
			((TigersEngine)LevelEngine.Instance).ShowBonusStartWindowComplete(3);
	    }
	    
	     /// <summary>
	     /// Skipped entirely when BgImage isn't assigned, and then the bottom bar and the spins
	     /// panel are also left as they are. WindowsHide turns only the bottom bar back on, not the
	     /// spins panel.
	     /// </summary>
	     private void RenderBackground()
        {
            if (BgImage != null)
            {
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                if (m_ShaderedMaterial == null)
                {
                     // The material is set on every call, but it is only looked up once.
                     m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }
                
                BgImage.material = m_ShaderedMaterial;
                
				((TigersEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(false);
				((TigersEngine)LevelEngine.Instance).FeatureSpinsScript.gameObject.SetActive(false);
            }
        }

		/// <summary>
		/// The three choice buttons stay disabled until 0.6 s. That is 0.1 s after the 0.5 s
		/// OutBack scale-in ends, so no choice can be made while the window is still growing.
		/// </summary>
		public void ShowBonusStartWindow()
        {
			FeatureGameStartButton20.interactable = false;
			FeatureGameStartButton10.interactable = false;
			FeatureGameStartButton5.interactable = false;	 
            RenderBackground();

            gameObject.SetActive(true);

            TigerEyeJackpotWindow.SetActive(false);
			FeatureGameStartWindow.SetActive(true);
			FeatureGameEndWindow.SetActive(false);
			
			((TigersEngine)LevelEngine.Instance).RefreshTimeScale(false);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

			FeatureGameStartWindow.transform.position = new Vector3(0, 0, 0);
			FeatureGameStartWindow.transform.localScale = new Vector3(0, 0, 0);
			Sequence showBonusStartWindowSequence = DOTween.Sequence();
			// The shared id groups this sequence with the level's other tweens, so DOTween calls
			// made by that id also reach it.
			showBonusStartWindowSequence.SetId("LevelEngineTweensId");
			showBonusStartWindowSequence.Insert(0f, ShortcutExtensions.DOScale(FeatureGameStartWindow.transform.transform, new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
			showBonusStartWindowSequence.InsertCallback(0.6f, ShowBonusStartWindowComplete);
		}

		private void ShowBonusStartWindowComplete()
		{
			FeatureGameStartButton20.interactable = true;
			FeatureGameStartButton10.interactable = true;
			FeatureGameStartButton5.interactable = true;
			// In auto-test mode a press of the 5 button is queued, so unattended runs always pick
			// bonus type 3.
			if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE) {
                CallBackManager.Instance.AddCallBack(2, FeatureGameStartButton5.onClick.Invoke);
            }
		}
        
        /// <summary>
        /// The win text is reset to 0 first, so the count-up starting at 0.5 s rises from zero
        /// rather than from the previous win.
        /// </summary>
        public void ShowBonusEndWindow()
        {
			FeatureGameEndWindowText.SetNumber(0);
			
			ButtonCollectWin.interactable = false;
			RenderBackground();

            gameObject.SetActive(true);

            TigerEyeJackpotWindow.SetActive(false);
			FeatureGameStartWindow.SetActive(false);
			FeatureGameEndWindow.SetActive(true);
			
			((TigersEngine)LevelEngine.Instance).RefreshTimeScale(false);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

			FeatureGameEndWindow.transform.position = new Vector3(0, 0, 0);
			FeatureGameEndWindow.transform.localScale = new Vector3(0, 0, 0);
			Sequence showBonusEndWindowSequence = DOTween.Sequence();
			showBonusEndWindowSequence.SetId("LevelEngineTweensId");
			showBonusEndWindowSequence.Insert(0f, ShortcutExtensions.DOScale(FeatureGameEndWindow.transform.transform, new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
			showBonusEndWindowSequence.InsertCallback(0.5f, () =>
			{
				FeatureGameEndWindowText.SetNumberWithAnimation(((TigersEngine)LevelEngine.Instance).CurrentWin, 1.0f, 0);
			});
			// Collect stays disabled until 3 s, well after the count-up starts, so the player sees
			// the amount before taking it.
			showBonusEndWindowSequence.InsertCallback(3f, ShowBonusEndWindowComplete);
		}
		
		private void OnCollectWinClicked()
		{
			// The window is hidden before the engine is told, so the engine continues with this
			// overlay already gone.
			WindowsHide();
			
			((TigersEngine)LevelEngine.Instance).ShowBonusEndWindowComplete();
		}

		private void ShowBonusEndWindowComplete()
		{
			ButtonCollectWin.interactable = true;
		}
		
		/// <summary>
		/// Follows the same timing as the end window. The text goes 0 → jackpot from 0.5 s, and
		/// collect is enabled at 3 s. The amount is read from the user profile when the callback
		/// fires, not when the window opens.
		/// </summary>
		public void ShowTigerEyeJackpotWindow()
        {
			ButtonCollectJackpot.interactable = false;
			TigerEyeJackpotWindowText.SetNumber(0);
			RenderBackground();

            gameObject.SetActive(true);

            TigerEyeJackpotWindow.SetActive(true);
			FeatureGameStartWindow.SetActive(false);
			FeatureGameEndWindow.SetActive(false);
			
			((TigersEngine)LevelEngine.Instance).RefreshTimeScale(false);
			SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);

			TigerEyeJackpotWindow.transform.position = new Vector3(0, 0, 0);
			TigerEyeJackpotWindow.transform.localScale = new Vector3(0, 0, 0);
			Sequence showTigerEyeJackpotWindowSequence = DOTween.Sequence();
			showTigerEyeJackpotWindowSequence.SetId("LevelEngineTweensId");
			showTigerEyeJackpotWindowSequence.Insert(0f, ShortcutExtensions.DOScale(TigerEyeJackpotWindow.transform.transform, new Vector3(1.0f, 1.0f, 1.0f), 0.5f).SetEase(Ease.OutBack));
			showTigerEyeJackpotWindowSequence.InsertCallback(0.5f, () =>
			{
				TigerEyeJackpotWindowText.SetNumberWithAnimation(UserModel.Instance.UserProfileVo.TigersJackpot, 1.0f, 0);
			});
			showTigerEyeJackpotWindowSequence.InsertCallback(3f, ShowTigerEyeJackpotWindowComplete);
		}
		
		private void OnCollectJackpotClicked()
		{
			// The coin flight starts at the engine's TigerEye jackpot text and ends at the top bar
			// coin icon. It is started before hiding and before the engine is notified, so it uses
			// the jackpot value as it stands before ShowTigerEyeJackpotWindowComplete runs.
			EffectHelper.Instance.AddSoftCurrencyAnimated(
				UserModel.Instance.UserProfileVo.TigersJackpot,
				((TigersEngine)LevelEngine.Instance).TigerEye.JackpotText.gameObject.transform.position,
				ListaTopScript.Instace.GetCoinPosition(),
				"DEFAULT",
				1.0f,
				-1
			);

			WindowsHide();

			((TigersEngine)LevelEngine.Instance).ShowTigerEyeJackpotWindowComplete();
		}

		private void ShowTigerEyeJackpotWindowComplete()
		{
			ButtonCollectJackpot.interactable = true;
		}
        
		/// <summary>
		/// Shared exit path for all three windows.
		/// </summary>
		private void WindowsHide()
        {
            gameObject.SetActive(false);
            
            TigerEyeJackpotWindow.SetActive(false);
			FeatureGameStartWindow.SetActive(false);
			FeatureGameEndWindow.SetActive(false);
			
            ((TigersEngine)LevelEngine.Instance).ListaBot.gameObject.SetActive(true);
			
			// The screenshot texture and sprite are created at runtime, so Unity only frees them
			// through Destroy. BgImage keeps the destroyed reference until the next
			// RenderBackground replaces it.
			if (BgImage != null && BgImage.sprite != null)
			{
				Destroy(BgImage.sprite.texture);
				Destroy(BgImage.sprite);
			}
		}
    }
}
