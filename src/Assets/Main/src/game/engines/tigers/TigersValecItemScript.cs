/*
 * One reel cell of the tigers slot. SetType maps a symbol id to its sprite and shows the tinted
 * tiger background only for the three tiger ids. Animate builds a 1.8 s win-highlight sequence
 * that targets Image and isn't auto-killed. StopAnimation kills that sequence, hides every effect,
 * restores scale and re-applies the stored type. SetIsDisabled and the flare methods are the
 * remaining visual controls used during win display.
 */
using DG.Tweening;
using UnityEngine;
using Assets.External_Assets.Utils.time;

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
	[System.Serializable]
	public class TigersValecItemScript : MonoBehaviour, IValecItemScript
	{
		public int _type { get; set; }
		public bool _isStatic { get; set; }
		
		public Sprite Symbol1Sprite;
		public Sprite Symbol2Sprite;
		public Sprite Symbol3Sprite;
		public Sprite Symbol4Sprite;
		public Sprite Symbol5Sprite;
		public Sprite Symbol6Sprite;
		public Sprite Symbol7Sprite;
		public Sprite Symbol8Sprite;
		public Sprite WildSprite;
		public Sprite BonusSprite;
		public Sprite Tiger1Sprite;
		public Sprite Tiger2Sprite;
		public Sprite Tiger3Sprite; 
		
		public Sprite TigerBg1;
		public Sprite TigerBg2;
		public Sprite TigerBg3;
		

		public SpriteRenderer ImageRenderer;
		public GameObject Image;
		public GameObject Ramcek;
		public SpriteRenderer TigerBg;


		private Sequence _tweenSequence;
		
		public GameObject ShineAnimation;
		public GameObject ShineTigerAnimation;
		public GameObject ShineShinyWild;
		public SpriteSheet BigFlare;
		public SpriteSheet CornerFlare;

		public GameObject Item
		{
			get;
			set;
		}

		private void Awake()
		{
			// Item is the component's own GameObject, set in Awake so it is ready before any Start
			// runs.
			Item = gameObject;
			_isStatic = false;
		}

		private void Start()
		{
			//initialize shine animation to off
			ShineAnimation.SetActive(false);
			ShineTigerAnimation.SetActive(false);
		}

		public void SetIsStatic(bool isStatic)
		{
			_isStatic = isStatic;
			// Static items draw at order 6, one above spinning ones at 5.
			ImageRenderer.sortingOrder = _isStatic ? 6 : 5;
		}

		public void SetParams(params object[] initParams)
		{

		}

		/// <summary>
		/// Symbols 1–10 hide TigerBg, and 11–13 show it with the matching background sprite. An
		/// unknown id clears the symbol sprite but leaves TigerBg as it was.
		/// </summary>
		public void SetType(int type, params object[] initParams /*shine effect flag is passed as param 0*/)
		{
			_type = type;

			switch (type)
			{
				case TigersSymbols.Symbol1:
					ImageRenderer.sprite = Symbol1Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol2:
					ImageRenderer.sprite = Symbol2Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol3:
					ImageRenderer.sprite = Symbol3Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol4:
					ImageRenderer.sprite = Symbol4Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol5:
					ImageRenderer.sprite = Symbol5Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol6:
					ImageRenderer.sprite = Symbol6Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol7:
					ImageRenderer.sprite = Symbol7Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Symbol8:
					ImageRenderer.sprite = Symbol8Sprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Wild:
					ImageRenderer.sprite = WildSprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Bonus:
					ImageRenderer.sprite = BonusSprite;
					TigerBg.gameObject.SetActive(false);
					break;
				case TigersSymbols.Tiger1:
					ImageRenderer.sprite = Tiger1Sprite;
					TigerBg.gameObject.SetActive(true);
					TigerBg.sprite = TigerBg1;
					break;
				case TigersSymbols.Tiger2:
					ImageRenderer.sprite = Tiger2Sprite;
					TigerBg.gameObject.SetActive(true);
					TigerBg.sprite = TigerBg2;
					break;
				case TigersSymbols.Tiger3:
					ImageRenderer.sprite = Tiger3Sprite;
					TigerBg.sprite = TigerBg3;
					TigerBg.gameObject.SetActive(true);
					break;
				default:
					ImageRenderer.sprite = null;
					break;
			}

			// With params, a call with no extra arguments passes an empty array, not null. So only
			// an explicit null skips this check.
			if (initParams != null)
			{
				// The value of the argument is never read. Passing any extra argument at all
				// flashes ShineShinyWild for 0.6 s.
				if (initParams.Length > 0) // WILD SYMBOL PARAM
				{
					ShineShinyWild.SetActive(true);

					Sequence valecItemShineTweensSequence = DOTween.Sequence();
					valecItemShineTweensSequence.SetId("LevelEngineTweensId");
					valecItemShineTweensSequence.InsertCallback(0f + 0.6f, () =>
					{
						ShineShinyWild.SetActive(false);
					});
				}
			}
		}

		/// <summary>
		/// Only toggles the frame; lineColor isn't used.
		/// </summary>
		private void ShowRamcek(bool show, Color lineColor)
		{
			Ramcek.SetActive(show);
		}
		
		public void AnimateBigFlare()
		{
			BigFlare.GotoAndPlay(0);
			BigFlare.gameObject.SetActive(true);
		}
		public void AnimateCorner()
		{
			CornerFlare.GotoAndPlayRandom();
			CornerFlare.gameObject.SetActive(true);
		}

		/// <summary>
		/// Only the stored _type chooses the effect. The type, itemOrder, itemsCount, lineColor and
		/// lineNumber arguments aren't read.
		/// </summary>
		public void Animate(int type, int itemOrder/*Index in line from 0 to (items count - 1)*/, int itemsCount, Color lineColor, int lineNumber)
		{
			_tweenSequence = DOTween.Sequence();
			// Targeting Image is what lets DOTween.Kill(Image) in StopAnimation find this
			// sequence. Because it isn't auto-killed, that call is what releases it.
			_tweenSequence.target = Image;           
			_tweenSequence.SetAutoKill(false);

			float deltaTime = 0;
			_tweenSequence.InsertCallback(deltaTime, () => { SetIsDisabled(false); });

			float animationTime = 1.8f;
			
			switch (_type)
			{
				case TigersSymbols.Tiger1:
                    // Tiger cells rise one sorting step and scale to 1.35 and back over two 0.6 s
                    // yoyo loops, 1.2 s in total. OnComplete undoes the step, so the order returns
                    // to where it was.
                    ImageRenderer.sortingOrder++;				
                    ImageRenderer.transform.DOScale(1.35f, 0.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(() => { ImageRenderer.sortingOrder--; });
                    // Each tiger tier tints the shared shine effect differently before it is
                    // switched on at time 0.
                    ShineTigerAnimation.GetComponent<DynamicMaterialAnimator>()._ColorShiny = new Color(0.28f, 1.0f, 0.9f);                    
                    _tweenSequence.InsertCallback(deltaTime, () => { ShineTigerAnimation.SetActive(true); });
					break;
				case TigersSymbols.Tiger2:
                    ImageRenderer.sortingOrder++;				
                    ImageRenderer.transform.DOScale(1.35f, 0.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(() => { ImageRenderer.sortingOrder--; });
                    ShineTigerAnimation.GetComponent<DynamicMaterialAnimator>()._ColorShiny = new Color(0.35f, 1.0f, 0.35f);
                    _tweenSequence.InsertCallback(deltaTime, () => { ShineTigerAnimation.SetActive(true); });
					break;
				case TigersSymbols.Tiger3:
                    ImageRenderer.sortingOrder++;				
 					ImageRenderer.transform.DOScale(1.35f, 0.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).OnComplete(() => { ImageRenderer.sortingOrder--; });                   
                    ShineTigerAnimation.GetComponent<DynamicMaterialAnimator>()._ColorShiny = new Color(1.0f, 0.91f, 0.15f);
                    _tweenSequence.InsertCallback(deltaTime, () => { ShineTigerAnimation.SetActive(true); });
					break;					
				default:
                    _tweenSequence.InsertCallback(deltaTime, () => { ShineAnimation.SetActive(true); });
					break;
			}
			
			// The shines switch off at 1.8 s, after the 1.2 s tiger scale has already finished.
			deltaTime+=animationTime;
			
			_tweenSequence.InsertCallback(deltaTime, SequenceComplete);
		}

		private void SequenceComplete()
		{
			ShineAnimation.SetActive(false);
			ShineTigerAnimation.SetActive(false);
		}

		/// <summary>
		/// Both renderers fade over 0.1 s. TigerBg is tinted even while it is inactive, so it
		/// already has the right color when a tiger type shows it.
		/// </summary>
		public void SetIsDisabled(bool isDisabled)
		{
			if (isDisabled)
			{
				ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
				TigerBg.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
			}
			else
			{
				ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
				TigerBg.DOColor(ColorDef.COLOR_WHITE, 0.1f);
			}
		}

		public void StopAnimation()
		{			
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
			ShineAnimation.SetActive(false);
			ShineTigerAnimation.SetActive(false);
			DOTween.Kill(Image);
			Image.transform.localScale = Vector3.one;
			ShowRamcek(false, Color.white);
			// SetType is called without extra arguments, so restoring the type never re-triggers
			// the wild shine.
			SetType(_type);
		}

		private void OnDisable()
		{

		}

		private void OnEnable()
		{
			
		}
	}
}
