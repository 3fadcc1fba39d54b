/*
 * Shows one symbol on a Sizzling reel. SetType picks the sprite for a symbol id and SetIsStatic
 * sets its draw order. Animate schedules win effects on a DOTween sequence whose target is this
 * object. StopAnimation kills that sequence through the target, resets the scale and reapplies the
 * stored type, so the sprite matches _type again.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.AnimationTool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.sizzling
{
	public class SizzlingCylinderItemScript : DefaultCylinderItem, IValecItemScript
	{
		public Sprite CitronSprite;

		public Sprite PomarancSprite;

		public Sprite CeresnaSprite;

		public Sprite MelonSprite;

		public Sprite HroznoSprite;

		public Sprite SlivkaSprite;

		public Sprite SedmaSprite;

		public Sprite HviezdaSprite;

		private Sequence _tweenSequence;

		public SizzlingCylinderItemScript()
		{
			SymbolsDef = typeof(SizzlingSymbols);
			LevelPrefabId = "Levels/Sizzling";
		}

		public int _type { get; set; }

		public bool _isStatic { get; set; }

		public GameObject Item { get; set; }

		public override void Awake()
		{
            base.Awake();
            Item = gameObject;
			_isStatic = false;
		}

		public void SetIsStatic(bool isStatic)
		{
			_isStatic = isStatic;
			// Static items draw at order 7 and others at 5, so a static item renders above
			// non-static ones.
			ImageRenderer.sortingOrder = ((!_isStatic) ? 5 : 7);
		}

		public void SetParams(params object[] initParams)
		{
		}

		public void SetType(int type, params object[] initParams)
		{
			_type = type;
			switch (type)
			{
			case 1:
				ImageRenderer.sprite = CitronSprite;
				break;
			case 2:
				ImageRenderer.sprite = PomarancSprite;
				break;
			case 3:
				ImageRenderer.sprite = CeresnaSprite;
				break;
			case 4:
				ImageRenderer.sprite = MelonSprite;
				break;
			case 5:
				ImageRenderer.sprite = HroznoSprite;
				break;
			case 6:
				ImageRenderer.sprite = SlivkaSprite;
				break;
			case 7:
				ImageRenderer.sprite = SedmaSprite;
				break;
			case 9:
				ImageRenderer.sprite = HviezdaSprite;
				break;
			}
		}

		public void Animate(float winMultiplier, int symbolType, int itemOrder, int itemsCount, Color lineColor)
		{
			ChangeColor(lineColor);
			_tweenSequence = DOTween.Sequence();
			_tweenSequence.target = this;
			// Auto-kill is off, so the sequence outlives its callbacks until StopAnimation finds
			// it through the target set above.
			_tweenSequence.SetAutoKill(false);
			SetIsDisabled(false);
			CylinderItemAnimData animSettingsFinal = GetAnimSettingsFinal(winMultiplier, symbolType, CylinderItemAnimData.AnimType.Normal);
			// If there are no settings for this multiplier and symbol, the item stays recoloured
			// and enabled but gets no callbacks.
			if (animSettingsFinal == null)
			{
				return;
			}
			for (int i = 0; i < animSettingsFinal.Repeats; i++)
			{
				// The start is staggered by the item's place on the line; for example, Delay 0.1
				// and itemOrder 2 give 0.2s.
				float time = animSettingsFinal.Delay * itemOrder;
				_tweenSequence.InsertCallback(time, delegate
				{
					Animate(animSettingsFinal, DefaultCylinderItem.AllowedAnimType.All);
				});
			}
		}

		public override void StopAnimation()
		{
			base.StopAnimation();
			DOTween.Kill(this);
			base.transform.localScale = Vector3.one;
			// Reapplying the stored type resets the sprite to the one that matches _type.
			SetType(_type);
		}
	}
}
