/*
 * Draws one rung of the gamble ladder: SetIsActive swaps between the normal and active background
 * sprites, and PreviewMode shows or hides the highlight for the next rung.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.doubleWinCardsPopup
{
	public class GambleItemScript : MonoBehaviour
	{
		public GameObject Background;
		public Text CoinsText;

		public Sprite NormalSprite;
		public Sprite ActiveSprite;

		public GameObject PreviewHighlight;

		public void SetIsActive(bool isActive)
		{
			if (isActive)
			{
				Background.GetComponent<Image>().sprite = ActiveSprite;
			}
			else
			{
				Background.GetComponent<Image>().sprite = NormalSprite;
			}
		}

		public void PreviewMode(bool active)
		{
			PreviewHighlight.SetActive(active);
		}
	}
}
