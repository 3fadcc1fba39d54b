/*
 * Fills one ranked player row from a rank, a nickname and score values. The rank becomes a
 * one-based label and the icon is looked up by nickname. The row uses a default or a highlighted
 * look, depending on whether the nickname equals the local player's name from OponentsHelper.
 * Scores are first shown at their previous value and then animated to the new one.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.Social
{
	public class PlayerDataItemScript : MonoBehaviour
	{
		[SerializeField] private Text NumText;
		[SerializeField] private Image IconImage;
		[SerializeField] private Text NickText;
		[SerializeField] private TextHelper PtsText;
		[SerializeField] private TextHelper ValueText;
		[SerializeField] private Image Background;
		[SerializeField] private Color DefaultTextColor;
		[SerializeField] private Color HighlightTextColor;
		[SerializeField] private Sprite DefaultBackround;
		[SerializeField] private Sprite HighlightBackround;
		[SerializeField] private DynamicMaterialAnimator Highlight;

		public void SetupValues(int order, string nickName, long value, long lastValue, long jackpot, bool disableSibling = false)
		{
			// order is zero-based, so order 0 displays "1.".
			NumText.text = $"{order + 1}.";
			NickText.text = nickName;
			OponentsHelper.Instance().GetPlayerIcon(nickName, IconImage);
			// Colors and the highlight effect are only updated when a background is present;
			// without one, the row keeps the colors it already had.
			if (!Background.IsNullOrDestroyed())
            {
				if (OponentsHelper.Instance().GetPlayerName() != nickName)
				{
					Background.sprite = DefaultBackround;
					NickText.color = DefaultTextColor;
					NumText.color = DefaultTextColor;
					PtsText.Text.color = DefaultTextColor;
					if (ValueText != null)
					{
						ValueText.Text.color = DefaultTextColor;
					}
					if (!Highlight.IsNullOrDestroyed())
					{
						Highlight.enabled = false;
					}
				}
				else
				{
					// If no highlight sprite is assigned or it was destroyed, a shared sprite from
					// the social GUI is used instead.
					Background.sprite = HighlightBackround.IsNullOrDestroyed() ? SocialManager.Instance().Gui().GetPlayerHighlightSprite() : HighlightBackround;
					if (!Highlight.IsNullOrDestroyed())
					{
						Highlight.enabled = true;
					}
					NickText.color = HighlightTextColor;
					NumText.color = HighlightTextColor;
					PtsText.Text.color = HighlightTextColor;
					if (ValueText != null)
					{
						ValueText.Text.color = HighlightTextColor;
					}
				}
			}

			// Setting lastValue first gives the animation its starting point; when the two values
			// are equal no animation runs and lastValue stays on screen.
			PtsText.SetNumber(lastValue);
			if (lastValue != value)
			{
				PtsText.SetNumberWithAnimation(value);
			}

			if (ValueText != null)
            {
				ValueText.SetPrefix("$");
				ValueText.SetNumber(jackpot);
				// The jackpot animation is triggered by the points changing, not by the jackpot
				// value itself.
				if (lastValue != value)
				{
					ValueText.SetNumberWithAnimation(jackpot);
				}
			}
			
		}
	}
}
