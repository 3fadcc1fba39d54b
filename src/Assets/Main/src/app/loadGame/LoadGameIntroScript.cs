/*
 * Plays the opening intro: a DOTween sequence shows the logo at 0.2 s and the loading indicator at
 * 1.3 s, then reports loading complete to the bootstrap when the sequence ends.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.screens;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.app.loadGame
{
	[ScreenViewPath("LoadGame/LoadGameIntro")]
	public class LoadGameIntroScript : ScreenView
	{
		public GameObject IntroLogo;	
		public GameObject IntroLoading;	
		
		protected override void Start()
		{
			// Kept hidden until the 1.3 s callback turns it on.
			IntroLoading.SetActive(false);
			LoadIntro();
		}
		public void LoadIntro()
		{
			Sequence mySequence = DOTween.Sequence();
			mySequence.InsertCallback(0.2f, () => {
				IntroLogo.SetActive(true);
			});

			mySequence.InsertCallback(1.3f, () => {
				IntroLoading.SetActive(true);
			});

			mySequence.OnComplete(LoadIntroComplete);
		}

		private void LoadIntroComplete()
		{
			MainContextBootstrap.Instance.InitLoadingComplete();
		}
	}
}
