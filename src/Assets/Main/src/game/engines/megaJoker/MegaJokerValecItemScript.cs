/*
 * Drives one reel cell. SetType picks its sprite from a symbol id, and SetIsStatic lifts winning
 * cells above the others. Animate builds a DOTween sequence whose time-zero callbacks restore the
 * colour, show the Ramcek frame, play a sound and, for Wild or Scatter, show the shine; a scale
 * pulse runs alongside them. StopAnimation undoes this: it hides the effects, kills tweens
 * targeted at Image, resets the scale, hides the frame and reapplies the sprite. The sequence
 * targets Image so that this kill can find it.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;

namespace Assets.Main.src.game.engines.megaJoker
{
	/// <summary>
	/// Holds <see cref="MegaJokerValecLogic" /> item state and win animations.
	/// </summary>
	[Serializable]
	public class MegaJokerValecItemScript : MonoBehaviour, IValecItemScript
	{
		// image configuration
		public Sprite Symbol1Sprite;
		public Sprite Symbol2Sprite;
		public Sprite Symbol3Sprite;
		public Sprite Symbol4Sprite;
		public Sprite Symbol5Sprite;
		public Sprite Symbol6Sprite;
		public Sprite Symbol7Sprite;
		public Sprite Symbol8Sprite;
		public Sprite Symbol9Sprite;
		public Sprite Symbol10Sprite;
		public Sprite SymbolWildSprite;
		public Sprite SymbolScatterSprite;
		public SpriteRenderer ImageRenderer;
		public GameObject Image;
		public GameObject Ramcek;
		Sequence _tweenSequence;

		public GameObject ShineAnimation;

		public SpriteSheet BigFlare;
		public SpriteSheet CornerFlare;

		#region Properties
		/// <summary>
		/// Gets or sets the item type.
		/// </summary>
		public int _type { get; set; }

		/// <summary>
		/// Gets or sets whenever the the item is part of a win.		
		/// </summary>
		/// <value><c>true</c> if part of the win; otherwise, <c>false</c>.</value>
		public bool _isStatic { get; set; }

		/// <summary>
		/// Gets or sets the game object instance.
		/// </summary>
		/// <value>The instance.</value>
		public GameObject Item { get; set; }
		#endregion

		#region Events
		void Awake()
		{
			// Item is set in Awake, so it is available before any Start runs.
			Item = this.gameObject;
			// don't forget to initialize these properties
			_isStatic = false;
		}

        void Start()
        {
            // The shine starts hidden; only ShowSpecialEffect turns it on, and SequenceComplete or
            // StopAnimation hide it again.
            ShineAnimation.SetActive(false);
        }
		#endregion

		#region Implement IValecItemScript  
        public void SetIsStatic(bool isStatic)
        {
            // Winning cells get sorting order 6 and the rest 5, so a winner draws over its
            // neighbours.
            _isStatic = isStatic;
            // bring to the top if win
            ImageRenderer.sortingOrder = _isStatic ? 6 : 5;
        }

		public void SetParams(params object[] initParams)
		{
            
		}

		public void SetType(int type, params object[] initParams)
		{
			// _type is stored so that StopAnimation can reapply the same sprite. An unknown id,
			// such as 0, takes the default branch and clears the sprite.
			_type = type;
			switch (type) 
			{
			case MegaJokerSymbols.Symbol1: 				ImageRenderer.sprite = Symbol1Sprite; 				break;
			case MegaJokerSymbols.Symbol2:				ImageRenderer.sprite = Symbol2Sprite; 				break;
			case MegaJokerSymbols.Symbol3: 				ImageRenderer.sprite = Symbol3Sprite; 				break;
			case MegaJokerSymbols.Symbol4: 				ImageRenderer.sprite = Symbol4Sprite; 				break;
			case MegaJokerSymbols.Symbol5: 				ImageRenderer.sprite = Symbol5Sprite; 				break;
			case MegaJokerSymbols.Symbol6: 				ImageRenderer.sprite = Symbol6Sprite; 				break;
			case MegaJokerSymbols.Symbol7: 				ImageRenderer.sprite = Symbol7Sprite; 				break;
			case MegaJokerSymbols.Symbol8: 				ImageRenderer.sprite = Symbol8Sprite; 				break;
			case MegaJokerSymbols.Symbol9: 				ImageRenderer.sprite = Symbol9Sprite; 				break;
			case MegaJokerSymbols.Symbol10: 				ImageRenderer.sprite = Symbol10Sprite; 				break;
			case MegaJokerSymbols.Wild: 				ImageRenderer.sprite = SymbolWildSprite; 				break;
			case MegaJokerSymbols.Scatter: 				ImageRenderer.sprite = SymbolScatterSprite; 				break;
			default: 				ImageRenderer.sprite = null; 				break;
			}

		}
		#endregion

		private void ShowRamcek(bool show, Color lineColor)
		{
            
			Ramcek.SetActive(show);

		}
		public void AnimateBigFlare()
		{
			// The sheet restarts at frame 0 on every call, before its object is shown.
			BigFlare.GotoAndPlay(0);
			this.BigFlare.gameObject.SetActive(true);
		}

		public void AnimateCorner()
		{
			CornerFlare.GotoAndPlayRandom();
			this.CornerFlare.gameObject.SetActive(true);
		}

		public void Animate(int type, int itemOrder, int itemsCount,Color lineColor, int lineNumber) 
		{
			// A new sequence is made on each call. Setting target to Image lets
			// DOTween.Kill(Image) in StopAnimation reach it, and SetAutoKill(false) keeps it alive
			// after it completes until it is killed.
			_tweenSequence = DOTween.Sequence();
			_tweenSequence.target = Image;
			_tweenSequence.SetAutoKill(false);
            float insertTime = 0f;
			// All four callbacks share time 0, so they fire together as soon as the sequence
			// starts.
			_tweenSequence.InsertCallback(insertTime, () => {
				SetIsDisabled(false);
            });
			_tweenSequence.InsertCallback(insertTime, () => {
				ShowRamcek(true, lineColor);
			});
			_tweenSequence.InsertCallback(insertTime, () => {
				PrehrajZvuk(type,itemOrder,itemsCount, lineNumber);
			});
			_tweenSequence.InsertCallback(insertTime, () => {
				ShowSpecialEffect(type);
			});	


			float duration = 0.5f;
			Vector3 scaleVector;
			// Wild and Scatter scale to one, which StopAnimation also uses as the rest scale, so
			// they get no visible pulse; their emphasis comes from ShineAnimation.
			if(this._type == MegaJokerSymbols.Wild || this._type == MegaJokerSymbols.Scatter)
			{
				scaleVector=Vector3.one;
			}
			else
			{
				scaleVector = new Vector3(1.2f, 1.2f, 1);
			}
			// Example: duration 0.5 gives 0.25 s per leg, and two Yoyo loops grow the image to 1.2
			// and shrink it back, 0.5 s in all.
			_tweenSequence.Insert(insertTime, Image.transform.DOScale(scaleVector, duration / 2f).SetLoops(2, LoopType.Yoyo));
			insertTime += duration;
			// callback
			_tweenSequence.OnComplete(SequenceComplete);
		}
        

		void SequenceComplete()
		{
            this.ShineAnimation.SetActive(false);
		}

		private void PrehrajZvuk(int type,int itemOrder, int itemsCount, int lineNumber)
		{
			// Only the last item of a win plays a sound. For a 3-item win that is itemOrder 2, so
			// the sound plays once per win.
			if (itemOrder == itemsCount - 1)
			{
				// 12 is the Scatter id from MegaJokerSymbols.
				if (type == 12)
				{   //scatter
					SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckScattre);
				}
				else
				{
					// Line numbers 0 to 19 select chimes 1 to 20. Any other value, such as 20 or a
					// negative number, falls back to the first chime.
					switch (lineNumber)
					{
						case 0:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink1); break;
						case 1:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink2); break;
						case 2:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink3); break;
						case 3:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink4); break;
						case 4:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink5); break;
						case 5:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink6); break;
						case 6:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink7); break;
						case 7:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink8); break;
						case 8:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink9); break;
						case 9:		SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink10); break;
						case 10: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink11); break;
						case 11: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink12); break;
						case 12: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink13); break;
						case 13: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink14); break;
						case 14: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink15); break;
						case 15: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink16); break;
						case 16: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink17); break;
						case 17: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink18); break;
						case 18: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink19); break;
						case 19: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink20); break;
						default: 	SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink1); break;
					}
				}
			}
		}


		private void ShowSpecialEffect(int type)
		{
			// This checks the item's stored _type, not the type argument.
			if(this._type == MegaJokerSymbols.Wild || this._type == MegaJokerSymbols.Scatter)
			{
			    ShineAnimation.SetActive(true);
			}
		}

		public void SetIsDisabled(bool isDisabled)
		{
			// The colour fades over 0.1 s. Animate passes false, so a cell dimmed earlier returns
			// to white when it wins.
			if (isDisabled) 
			{
				ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
			} 
			else 
			{
				ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
			}
		}

		public void StopAnimation()
		{
			this.BigFlare.gameObject.SetActive(false);
			this.CornerFlare.gameObject.SetActive(false);
			this.ShineAnimation.SetActive(false);
			// Passing false stops the tweens where they are without completing them, which is why
			// the scale is reset to one on the next line.
			DG.Tweening.DOTween.Kill(this.Image,false);
			this.Image.transform.localScale = Vector3.one;
            this.ShowRamcek(false, Color.white);
            this.SetType(this._type);
		}

		#region MonoBehaviour  

		void OnDisable() 
		{
		}

		void OnEnable() 
		{
		}
		#endregion
			

	}
}
