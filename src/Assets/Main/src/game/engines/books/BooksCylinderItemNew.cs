/*
 * Book-game reel cell built on DefaultCylinderItem. SetParams stores a featured symbol id. SetType
 * then picks each symbol's normal or F sprite, depending on whether the type matches that id or on
 * an explicit flag. Animate tints with the line colour, restores full colour and schedules
 * base-class animations from per-symbol settings. StopAnimation runs the base cleanup, then kills
 * the tweens on Image and resets its scale. Until SetParams runs, FeaturedType is 0.
 */
using Assets.Main.src.game.components.AnimationTool;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.books
{
    public class BooksCylinderItemNew : DefaultCylinderItem, IValecItemScript
    {
        public Sprite AckoSprite, AckoSpriteF, KackoSprite, KackoSpriteF, QckoSprite, QckoSpriteF, JeckoSprite, JeckoSpriteF,
		DesinaSprite, DesinaSpriteF, VtakSprite, VtakSpriteF, ScarabeusSprite, ScarabeusSpriteF, TypekSprite, TypekSpriteF,
		SfingaSprite, SfingaSpriteF, KnihaSprite;
        private int FeaturedType;
		private Sequence _tweenSequence;
      
        public BooksCylinderItemNew() 
        {
          // Fills the base-class fields SymbolsDef and LevelPrefabId.
          SymbolsDef = typeof(BooksSymbols);
          LevelPrefabId = "Levels/Books";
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
          // Static items draw at sorting order 7 and others at 5.
          ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
        }

        public void SetParams(params object[] initParams)
        {          
          // Expects a boxed int at index 0; another type throws InvalidCastException, and an empty
          // array throws IndexOutOfRangeException.
          FeaturedType = (int)initParams[0];        
        }

        public void SetType(int type, params object[] initParams)
        {
            // priznak premeny na featured
            bool isF = (type == FeaturedType);
            // An explicit bool at index 0 overrides the featured match, so SetType(FeaturedType,
            // false) shows the normal sprite.
            if (initParams != null && initParams.Length > 0)
            {
                isF = (bool)initParams[0];
            }

            _type = type;
            switch (type)
            {
                case BooksSymbols.Acko:
                    ImageRenderer.sprite = isF ? AckoSpriteF : AckoSprite;
                    break;
                case BooksSymbols.Kacko:
                    ImageRenderer.sprite = isF ? KackoSpriteF : KackoSprite;
                    break;			
                case BooksSymbols.Qcko:
                    ImageRenderer.sprite = isF ? QckoSpriteF : QckoSprite;
                    break;
                case BooksSymbols.Jecko:
                    ImageRenderer.sprite = isF ? JeckoSpriteF : JeckoSprite;
                    break;
                case BooksSymbols.Desina:
                    ImageRenderer.sprite = isF ? DesinaSpriteF : DesinaSprite;
                    break;
                case BooksSymbols.Vtak:
                    ImageRenderer.sprite = isF ? VtakSpriteF : VtakSprite;
                    break;
                case BooksSymbols.Scarabeus:
                    ImageRenderer.sprite = isF ? ScarabeusSpriteF : ScarabeusSprite;
                    break;
                case BooksSymbols.Typek:
                    ImageRenderer.sprite = isF ? TypekSpriteF : TypekSprite;
                    break;
                case BooksSymbols.Sfinga:
                    ImageRenderer.sprite = isF ? SfingaSpriteF : SfingaSprite;
                    break;
                // Kniha has a single sprite, so featured status makes no difference.
                case BooksSymbols.Kniha:
                    ImageRenderer.sprite = KnihaSprite;
                    break;
				// An unknown type keeps the previous sprite, though _type is still updated.
				default:                    
                    break;
            }
         }

		public void Animate(float winMultiplier, int symbolType, int itemOrder, int itemsCount, Color lineColor, bool isFeatureWin)
        {
           ChangeColor(lineColor);          
        	
			// ak je kniha
			if(_type == BooksSymbols.Kniha)
               symbolType = BooksSymbols.Kniha;

			_tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            _tweenSequence.SetAutoKill(false);
          
            SetIsDisabled(false, -1);
          
            var settings = GetAnimSettingsFinal(winMultiplier , symbolType, CylinderItemAnimData.AnimType.Normal);
            // With no settings the method returns after the tint and colour reset, leaving the new
            // sequence empty.
            if (settings == null) return;

            // Each repeat adds a callback at Delay * itemOrder, so all repeats share one time:
            // with Delay 0.1 and itemOrder 3, both of 2 repeats fire at 0.3 s.
            for (var k = 0; k < settings.Repeats; k++)
            {
                var delay = settings.Delay*itemOrder;
                _tweenSequence.InsertCallback(delay, () =>
                {
                    Animate(settings, AllowedAnimType.All);
                });
            }       
        }

		public override void StopAnimation()
        {
            base.StopAnimation();
            // Runs after the base cleanup and removes Animate's sequence along with any other
            // tweens on Image.
            DOTween.Kill(Image, false);
            Image.transform.localScale = Vector3.one;
        }      
    }
}
