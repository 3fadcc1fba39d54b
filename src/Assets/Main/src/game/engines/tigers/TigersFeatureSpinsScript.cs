/*
 * Shows the feature-spins counter panel. Its background sprite is picked by bonus game type, and
 * the displayed spin count animates whenever it is refreshed.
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
    public class TigersFeatureSpinsScript : MonoBehaviour
    {
	public Image BgImage;
	public Sprite ImageSprite1;
	public Sprite ImageSprite2;
	public Sprite ImageSprite3;
	
	public TextHelper Text;
	
	private void Start()
	{
	}
	
	/// <summary>
	/// Only 1, 2 and 3 change the sprite. These are the values the start-window buttons pass to the
	/// engine. Any other value leaves the current sprite in place.
	/// </summary>
	public void SetBonusGameType(int bonusGameType)
	{
		if (bonusGameType == 1)
		{
			BgImage.sprite = ImageSprite1;
		}
		if (bonusGameType == 2)
		{
			BgImage.sprite = ImageSprite2;
		}
		if (bonusGameType == 3)
		{
			BgImage.sprite = ImageSprite3;
		}
	}

	/// <summary>
	/// Animates the text toward the new count instead of setting it at once, so calls can come
	/// every spin.
	/// </summary>
	public void RefreshSpin(int spinsCount)
	{
		Text.SetNumberWithAnimation(spinsCount, 0.4f, 0f);
	}

	private void Update()
	{
	}
    }
}
