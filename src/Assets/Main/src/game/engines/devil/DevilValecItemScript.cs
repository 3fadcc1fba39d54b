/*
 * A single reel item of the devil slot. SetType shows the sprite for a symbol id, and the
 * remaining methods drive its win highlight. Animate records the win parameters, raises the item's
 * sorting layers and schedules AnimateWithDelay, staggered by the item's position in the line.
 * That delayed step starts the per-symbol fire effects, the dissolve edge and a DOTween pulse
 * sequence targeted at Image. StopAnimation cancels the pending callback, kills tweens on Image
 * and calls ShowRamcek(false), which dims the item and puts it back on base layers.
 */
using System;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.devil
{
	[Serializable]
	public class DevilValecItemScript : MonoBehaviour, IValecItemScript
	{
		public int _type { get; set; }

		public bool _isStatic { get; set; }

		public GameObject Item { get; set; }

		private void Awake()
		{
			this.Item = base.gameObject;
			this._isStatic = false;
		}

		private void Start()
		{
			this.ShineAnimation.SetActive(false);
		}

		/// <summary>
		/// Static items draw one sorting order above moving ones: 6 instead of 5.
		/// </summary>
		public void SetIsStatic(bool isStatic)
		{
			this._isStatic = isStatic;
			this.ImageRenderer.sortingOrder = ((!this._isStatic) ? 5 : 6);
		}

		public void SetParams(params object[] initParams)
		{
		}

		/// <summary>
		/// Ids 1–9 pick the matching sprite; any other id clears it.
		/// </summary>
		public void SetType(int type, params object[] initParams)
		{
			this._type = type;
			switch (type)
			{
			case 1:
				this.ImageRenderer.sprite = this.Symbol1Sprite;
				break;
			case 2:
				this.ImageRenderer.sprite = this.Symbol2Sprite;
				break;
			case 3:
				this.ImageRenderer.sprite = this.Symbol3Sprite;
				break;
			case 4:
				this.ImageRenderer.sprite = this.Symbol4Sprite;
				break;
			case 5:
				this.ImageRenderer.sprite = this.Symbol5Sprite;
				break;
			case 6:
				this.ImageRenderer.sprite = this.Symbol6Sprite;
				break;
			case 7:
				this.ImageRenderer.sprite = this.Symbol7Sprite;
				break;
			case 8:
				this.ImageRenderer.sprite = this.Symbol8Sprite;
				break;
			case 9:
				this.ImageRenderer.sprite = this.DevilSprite;
				break;
			default:
				this.ImageRenderer.sprite = null;
				break;
			}
		}

		/// <summary>
		/// Hiding also turns off all fire, dims the image and restores base sorting orders. This
		/// makes it the common reset path at the end of StopAnimation.
		/// </summary>
		private void ShowRamcek(bool show)
		{
			this.Ramcek.SetActive(show);
			this.DissolveEdge.enabled = show;
			bool hide = !show;
			if (hide)
			{
				this.Fire.SetActive(false);
				this.FireRight.SetActive(false);
				this.FireLeft.SetActive(false);
				this.SetIsDisabled(true);
				this.SetLayer(0);
			}
		}

		public void AnimateBigFlare()
		{
			this.BigFlare.GotoAndPlay(0);
			this.BigFlare.gameObject.SetActive(true);
		}

		public void AnimateCorner()
		{
			this.CornerFlare.GotoAndPlayRandom();
			this.CornerFlare.gameObject.SetActive(true);
		}

		/// <summary>
		/// The delay is itemOrder / 3 seconds, so item 0 starts at once and item 3 starts after 1
		/// second. SetIsDisabled(false) turns DissolveEdge off here, and AnimateWithDelay turns it
		/// back on.
		/// </summary>
		public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber)
		{
			this.m_Type = type;
			this.m_ItemOrder = itemOrder;
			this.m_ItemsCount = itemsCount;
			this.m_lineOrder = lineOrder;
			this.m_lineNumber = lineNumber;
			this.Fire.SetActive(false);
			this.FireLeft.SetActive(false);
			this.FireRight.SetActive(false);
			this.SetIsDisabled(false);
			this.SetLayer(10);
			float delay = itemOrder / 3f;
			CallBackManager.Instance.AddCallBack(delay, new Action(this.AnimateWithDelay), 0);
		}

		private void AnimateWithDelay()
		{
			this.SpriteSheet.gameObject.SetActive(true);
			this.SpriteSheet.GotoAndPlay(0);
			// The devil symbol uses additive blending without the dissolve animation. Every other
			// symbol runs a 0.5-second dissolve.
			bool isDevil = this.m_Type == 9;
			if (isDevil)
			{
				this.DissolveEdge.enabled = true;
				this.DissolveEdge.SetAddBlendMode(true);
			}
			else
			{
				this.DissolveEdge.enabled = true;
				this.DissolveEdge.SetAddBlendMode(false);
				this.DissolveEdge.Animate(0.5f);
			}
			switch (this.m_Type)
			{
			case 1:
				this.Fire.SetActive(true);
				break;
			case 2:
				this.Fire.SetActive(true);
				break;
			case 3:
				this.Fire.SetActive(true);
				break;
			case 4:
				this.Fire.SetActive(true);
				break;
			case 5:
				this.Fire.SetActive(true);
				this.Symbol5SpecialFire.SetActive(true);
				break;
			case 6:
				this.Fire.SetActive(true);
				this.Symbol6SpecialFire.SetActive(true);
				break;
			case 7:
				this.Fire.SetActive(true);
				this.Symbol7SpecialFire.SetActive(true);
				break;
			case 8:
				this.Fire.SetActive(true);
				this.FireRight.SetActive(true);
				this.FireLeft.SetActive(true);
				break;
			// The devil shows the eyes object and side fires but not the center fire.
			case 9:
				this.Symbol8DevilEyes.SetActive(true);
				this.FireRight.SetActive(true);
				this.FireLeft.SetActive(true);
				break;
			default:
				break;
			}
			this._tweenSequence = DOTween.Sequence();
			// Targeting Image and disabling auto-kill keeps the sequence alive after it completes.
			// This lets DOTween.Kill(Image) in StopAnimation find and stop it.
			this._tweenSequence.target = this.Image;
			this._tweenSequence.SetAutoKill(false);
			float startTime = 0f;
			this._tweenSequence.InsertCallback(startTime, delegate()
			{
				this.ShowRamcek(true);
			});
			this._tweenSequence.InsertCallback(startTime, delegate()
			{
				this.PrehrajZvuk(this.m_Type, this.m_ItemOrder, this.m_ItemsCount, this.m_lineOrder, this.m_lineNumber);
			});
			// Scales to 1.3 over 0.3 seconds, then yoyos back, for 0.6 seconds in total.
			this._tweenSequence.Insert(startTime, this.Image.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.3f).SetLoops(2, LoopType.Yoyo));
			this._tweenSequence.OnComplete(new TweenCallback(this.SequenceComplete));
		}

		private void SequenceComplete()
		{
			this.ShineAnimation.SetActive(false);
		}

		/// <summary>
		/// Fixed stacking per layer: fire at 4, image at 5, special fires at 6, sprite sheet at 7,
		/// each offset by layer. Animate passes 10, so a winning item's image sorts at 15.
		/// ShowRamcek(false) passes 0.
		/// </summary>
		private void SetLayer(int layer)
		{
			this.Fire.GetComponent<SpriteRenderer>().sortingOrder = 4 + layer;
			this.FireLeft.GetComponent<SpriteRenderer>().sortingOrder = 4 + layer;
			this.FireRight.GetComponent<SpriteRenderer>().sortingOrder = 4 + layer;
			this.Image.GetComponent<SpriteRenderer>().sortingOrder = 5 + layer;
			this.Symbol5SpecialFire.GetComponent<SpriteRenderer>().sortingOrder = 6 + layer;
			this.Symbol6SpecialFire.GetComponent<SpriteRenderer>().sortingOrder = 6 + layer;
			this.Symbol7SpecialFire.GetComponent<SpriteRenderer>().sortingOrder = 6 + layer;
			this.SpriteSheet.GetComponent<SpriteRenderer>().sortingOrder = 7 + layer;
		}

		/// <summary>
		/// Plays one of two fireball clips chosen at random.
		/// </summary>
		private void PrehrajZvuk(int type, int itemOrder, int itemsCount, int lineOrder, int lineNumber)
		{
			SoundManager.PlaySFX(Randomizer.RandomObject<AudioClip>(new AudioClip[]
			{
				SoundModel.Instance.SlotHell.Fireball1,
				SoundModel.Instance.SlotHell.Fireball2
			}), false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
		}

		/// <summary>
		/// Always switches the dissolve edge off, then tints the image toward the disabled or white
		/// color over 0.1 seconds.
		/// </summary>
		public void SetIsDisabled(bool isDisabled)
		{
			this.DissolveEdge.enabled = false;
			if (isDisabled)
			{
				this.ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
			}
			else
			{
				this.ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
			}
		}

		public void StopAnimation()
		{
			// Removes the delayed start if it has not fired yet, so a stopped item does not light
			// up later.
			CallBackManager.Instance.RemoveCallBack(new Action(this.AnimateWithDelay));
			this.Symbol5SpecialFire.SetActive(false);
			this.Symbol6SpecialFire.SetActive(false);
			this.Symbol7SpecialFire.SetActive(false);
			this.Symbol8DevilEyes.SetActive(false);
			this.BigFlare.gameObject.SetActive(false);
			this.CornerFlare.gameObject.SetActive(false);
			this.ShineAnimation.SetActive(false);
			DOTween.Kill(this.Image, false);
			this.Image.transform.localScale = Vector3.one;
			this.ShowRamcek(false);
		}

		private void OnDisable()
		{
		}

		private void OnEnable()
		{
		}

		public Sprite Symbol1Sprite;

		public Sprite Symbol2Sprite;

		public Sprite Symbol3Sprite;

		public Sprite Symbol4Sprite;

		public Sprite Symbol5Sprite;

		public Sprite Symbol6Sprite;

		public Sprite Symbol7Sprite;

		public Sprite Symbol8Sprite;

		public Sprite DevilSprite;

		public SpriteRenderer ImageRenderer;

		public GameObject Image;

		public GameObject Ramcek;

		private Sequence _tweenSequence;

		public GameObject ShineAnimation;

		public GameObject WinX2;

		public SpriteSheet BigFlare;

		public SpriteSheet CornerFlare;

		public GameObject Fire;

		public GameObject FireLeft;

		public GameObject FireRight;

		public GameObject Symbol5SpecialFire;

		public GameObject Symbol6SpecialFire;

		public GameObject Symbol7SpecialFire;

		public GameObject Symbol8DevilEyes;

		public DissolveEdgeFx DissolveEdge;

		public SpriteSheet SpriteSheet;

		private int m_Type;

		private int m_ItemOrder;

		private int m_ItemsCount;

		private int m_lineOrder;

		private int m_lineNumber;
	}
}
