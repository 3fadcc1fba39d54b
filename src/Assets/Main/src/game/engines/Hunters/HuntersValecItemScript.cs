/*
 * Shows one reel symbol and plays its win highlight. SetType maps a HuntersSymbols id to its
 * sprite, with null for unknown ids, and SetIsStatic raises the sorting order and shows the chain.
 * Animate builds a DOTween sequence targeted at Image that is not auto-killed. That sequence shows
 * the line-coloured frame, an optional wild multiplier badge with its sound, a per-symbol sound
 * and a scale pulse, then puts back the sprite for _type. StopAnimation kills tweens on Image and
 * resets the flares, frame, scale, badge and sprite to the resting look.
 */
using System;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Assets.Main.src.game.engines.hunters {
	[Serializable]
	public class HuntersValecItemScript : MonoBehaviour, IValecItemScript {

		public Sprite Symbol1Sprite;
		public Sprite Symbol2Sprite;
		public Sprite Symbol3Sprite;
		public Sprite Symbol4Sprite;
		public Sprite Symbol5Sprite;
		public Sprite Symbol6Sprite;
		public Sprite SymbolVtak;
		public Sprite SymbolByvol;
		public Sprite SymbolPes;
		public Sprite SymbolPistolnik;
		public Sprite SymbolWild;
		public Sprite SymbolScatter;

		public SpriteRenderer ImageRenderer;
		public GameObject Image;
		public GameObject Ramcek;
		/// <summary>
		/// This sequence survives completion because auto-kill is off; StopAnimation removes it
		/// through DOTween.Kill on Image, its target.
		/// </summary>
		private Sequence _tweenSequence;

		public GameObject ShineAnimation;
		public GameObject Chain;
		public GameObject WinX2;
		public SpriteRenderer MultiplierImageRenderer;
		public Sprite Multi2XSprite;
		public Sprite Multi4XSprite;
		public Sprite Multi8XSprite;
		public Sprite Multi16XSprite;

		public SpriteSheet BigFlare;
		public SpriteSheet CornerFlare;

		#region IValecItemScript impl

		/// <summary>
		/// Holds the last id given to SetType; Animate and StopAnimation use it to restore the
		/// item's own sprite.
		/// </summary>
		public int _type { get; set; }
		public bool _isStatic { get; set; }
		public GameObject Item { get; set; }
		
		#endregion

		private void Awake() {
			Item = this.gameObject;
			_isStatic = false;
		}

		private void Start () {
			ShineAnimation.SetActive(false);
		}

		public void SetIsStatic(bool isStatic) {
			_isStatic = isStatic;
			// Static items draw at sorting order 7, above the order 5 used otherwise.
			ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
			Chain.SetActive(isStatic);
		}

		public void SetParams(params object[] initParams) {
			//no params yet
		}

		public void SetType(int type, params object[] initParams) {
			_type = type;
			switch (type) {
				case HuntersSymbols.Symbol1:
					ImageRenderer.sprite = Symbol1Sprite;
					break;
				case HuntersSymbols.Symbol2:
					ImageRenderer.sprite = Symbol2Sprite;
					break;
				case HuntersSymbols.Symbol3:
					ImageRenderer.sprite = Symbol3Sprite;
					break;
				case HuntersSymbols.Symbol4:
					ImageRenderer.sprite = Symbol4Sprite;
					break;
				case HuntersSymbols.Symbol5:
					ImageRenderer.sprite = Symbol5Sprite;
					break;
				case HuntersSymbols.Symbol6:
					ImageRenderer.sprite = Symbol6Sprite;
					break;
				case HuntersSymbols.Vtak:
					ImageRenderer.sprite = SymbolVtak;
					break;
				case HuntersSymbols.Byvol:
					ImageRenderer.sprite = SymbolByvol;
					break;
				case HuntersSymbols.Pes:
					ImageRenderer.sprite = SymbolPes;
					break;
				case HuntersSymbols.Pistolnik:
					ImageRenderer.sprite = SymbolPistolnik;
					break;
				case HuntersSymbols.Wild:
					ImageRenderer.sprite = SymbolWild;
					break;
				case HuntersSymbols.Scatter:
					ImageRenderer.sprite = SymbolScatter;
					break;
				default:
					ImageRenderer.sprite = null;
					break;
			}
		}

		/// <summary>
		/// This method sets only the sprite and leaves _type unchanged. The item can therefore show
		/// another symbol for a while, and the end of Animate or StopAnimation restores _type's
		/// sprite.
		/// </summary>
		private void WildSwitch(int type) {
			switch (type) {
				case HuntersSymbols.Symbol1:
					ImageRenderer.sprite = Symbol1Sprite;
					break;
				case HuntersSymbols.Symbol2:
					ImageRenderer.sprite = Symbol2Sprite;
					break;
				case HuntersSymbols.Symbol3:
					ImageRenderer.sprite = Symbol3Sprite;
					break;
				case HuntersSymbols.Symbol4:
					ImageRenderer.sprite = Symbol4Sprite;
					break;
				case HuntersSymbols.Symbol5:
					ImageRenderer.sprite = Symbol5Sprite;
					break;
				case HuntersSymbols.Symbol6:
					ImageRenderer.sprite = Symbol6Sprite;
					break;
				case HuntersSymbols.Vtak:
					ImageRenderer.sprite = SymbolVtak;
					break;
				case HuntersSymbols.Byvol:
					ImageRenderer.sprite = SymbolByvol;
					break;
				case HuntersSymbols.Pes:
					ImageRenderer.sprite = SymbolPes;
					break;
				case HuntersSymbols.Pistolnik:
					ImageRenderer.sprite = SymbolPistolnik;
					break;
				case HuntersSymbols.Wild:
					ImageRenderer.sprite = SymbolWild;
					break;
				case HuntersSymbols.Scatter:
					ImageRenderer.sprite = SymbolScatter;
					break;
				default:
					ImageRenderer.sprite = null;
					break;
			}
		}

		private void ShowRamcek(bool show, Color lineColor) {
			Ramcek.SetActive(show);
			// The frame takes the winning line's colour; StopAnimation passes white when hiding
			// it.
			Ramcek.GetComponent<SpriteRenderer>().color = lineColor;
		}

		public void AnimateBigFlare() {
			BigFlare.GotoAndPlay(0);
			BigFlare.gameObject.SetActive(true);
		}

		public void AnimateCorner() {
			CornerFlare.GotoAndPlayRandom();
			CornerFlare.gameObject.SetActive(true);
		}

		/// <summary>
		/// Steps are placed on a timeline. With wildCount 0 everything starts at 0 and the pulse
		/// ends at 0.5 s. With wildCount above 0 the badge and its sound come at 0, and the symbol
		/// sound and pulse shift by one second, so the sequence ends at 1.5 s.
		/// </summary>
		public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber, int wildCount) {
			_tweenSequence = DOTween.Sequence();
			_tweenSequence.target = Image;
			_tweenSequence.SetAutoKill(false);
			float sequenceDelay = 0f;
			// Returns the image to white over 0.1 s in case it was dimmed.
			_tweenSequence.InsertCallback(sequenceDelay, () => SetIsDisabled(false));
			_tweenSequence.InsertCallback(sequenceDelay, () => ShowRamcek(true, lineColor));		
			if (wildCount > 0) {
				// The type passed in may differ from _type, so this item shows that symbol until
				// the restore at the end of the sequence.
				_tweenSequence.InsertCallback(sequenceDelay, () => WildSwitch(type));
				_tweenSequence.InsertCallback(sequenceDelay, () => ShowMultiplier(wildCount));
				_tweenSequence.InsertCallback(sequenceDelay, () => SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersWinX2));
				sequenceDelay++;
			}
			_tweenSequence.InsertCallback(sequenceDelay, () => PrehrajZvuk(type, itemOrder, itemsCount));

			float animTime = 0.5f;
			Vector3 animScale = new Vector3(1.2f, 1.2f, 1);
			int loopsCount = 2;
			// Pistolnik and Scatter keep scale 1 and show the shine overlay instead of growing;
			// SequenceComplete turns the shine off.
			if (type == HuntersSymbols.Pistolnik || type == HuntersSymbols.Scatter) {
				animScale = new Vector3(1, 1, 1);
				_tweenSequence.InsertCallback(sequenceDelay, () => ShineAnimation.SetActive(true));
			}
			// Each loop lasts animTime / loopsCount = 0.25 s; the two Yoyo loops grow the image to
			// 1.2 and bring it back within 0.5 s.
			_tweenSequence.Insert(sequenceDelay, Image.transform.DOScale(animScale, animTime / loopsCount).SetLoops(loopsCount, LoopType.Yoyo));
			sequenceDelay += animTime;
			_tweenSequence.InsertCallback(sequenceDelay, () => WildSwitch(_type));
			_tweenSequence.InsertCallback(sequenceDelay, () => WinX2.SetActive(false));
			_tweenSequence.OnComplete(SequenceComplete);
		}
		
		private void ShowMultiplier(int wildCount) {
			// wildCount 1 to 4 selects 2x, 4x, 8x or 16x, doubling per wild; a count above 4
			// leaves the badge active with no sprite.
			if (wildCount > 0) {
				WinX2.SetActive(true);
				switch (wildCount) {
					case 1:
						MultiplierImageRenderer.sprite = Multi2XSprite;
						break;
					case 2:
						MultiplierImageRenderer.sprite = Multi4XSprite;
						break;
					case 3:
						MultiplierImageRenderer.sprite = Multi8XSprite;
						break;
					case 4:
						MultiplierImageRenderer.sprite = Multi16XSprite;
						break;
					default:
						MultiplierImageRenderer.sprite = null;
						break;
				}
			} else {
				WinX2.SetActive(false);
			}
		}

		private void SequenceComplete() {
			ShineAnimation.SetActive(false);
		}

		private void PrehrajZvuk(int type, int itemOrder, int itemsCount) {
			// Only the item whose itemOrder equals itemsCount - 1 plays a sound; on a three-item
			// line that is itemOrder 2. Wild has no case here and plays nothing.
			if (itemOrder == (itemsCount - 1)) {
				switch (type) {
					case HuntersSymbols.Symbol1:
					case HuntersSymbols.Symbol2:
					case HuntersSymbols.Symbol3:
					case HuntersSymbols.Symbol4:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersQJ109);
						break;
					case HuntersSymbols.Symbol5:
					case HuntersSymbols.Symbol6:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersAK);
						break;
					case HuntersSymbols.Vtak:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersOrol);
						break;
					case HuntersSymbols.Pes:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersVlk);
						break;
					case HuntersSymbols.Byvol:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersBizon);
						break;
					case HuntersSymbols.Pistolnik:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersPolovnik);
						break;
					case HuntersSymbols.Scatter:
						SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersChata);
						break;
				}
			}
		}

		public void SetIsDisabled(bool isDisabled) {
			if (isDisabled) {
				// The colour change is tweened over 0.1 s rather than set at once.
				ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
			} else {
				ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
			}
		}

		public void StopAnimation() {
			BigFlare.gameObject.SetActive(false);
			CornerFlare.gameObject.SetActive(false);
			ShineAnimation.SetActive(false);
			// This kills tweens whose target is Image, which includes _tweenSequence and the pulse
			// nested in it. Because complete is false, scale and sprite are reset by hand on the
			// following lines.
			DOTween.Kill(Image, false);
			Image.transform.localScale = Vector3.one;
			ShowRamcek(false, Color.white);
			WinX2.SetActive(false);
			// Restores the resting sprite in case a WildSwitch left another symbol showing.
			SetType(_type);
		}

		private void OnDisable() {
		}

		private void OnEnable() {}
	}
}
