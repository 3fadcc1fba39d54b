/*
 * Controls one reel symbol item. SetType picks the sprite for a JewellerySymbols id, and
 * SetIsStatic raises its sorting order. Animate plays a staggered win highlight for an item within
 * a group: it undims the item, shows Ramcek and plays a sound at its turn. After the whole group
 * has appeared, Bonus items register with the engine's BookSelector, and the last item plays a
 * group sound. StopAnimation hides the flares and Ramcek, kills the tweens and restores the
 * sprite.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.jewellery
{
    public class JewelleryValecItemScript : MonoBehaviour, IValecItemScript
    {
        public Sprite Symbol1Sprite;
        public Sprite Symbol2Sprite;
        public Sprite Symbol3Sprite;
        public Sprite Symbol4Sprite;
        public Sprite Symbol5Sprite;
        public Sprite Symbol6Sprite;
        public Sprite Symbol7Sprite;
        public Sprite BonusSprite;

        public SpriteRenderer ImageRenderer;

        public GameObject Image;
        public GameObject Ramcek;

        public SpriteSheet BigFlare;        
        public SpriteSheet CornerFlare;

        /// <summary>
        /// Holds the last id passed to SetType, which StopAnimation re-applies.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }

        /// <summary>
        /// Every item tags its sequence with the same id.
        /// </summary>
        private Sequence _tweenSequence;
        void Awake()
		{
		    Item = gameObject;
			this._isStatic = false;
		}

		// Use this for initialization
		void Start () {
		}

        public void SetIsStatic(bool isStatic)
        {
            this._isStatic = isStatic;
            // Static items draw at sorting order 7, above moving items at 5.
            this.ImageRenderer.sortingOrder = this._isStatic ? 7 : 5;
        }

        public void SetParams(params object[] initParams)
        {
            
        }

        public void SetType(int type, params object[] initParams)
        {
            this._type = type;
            // For ids outside 1 to 8 the sprite is left unchanged, but _type still stores the id.
            switch (type)
            {
                case JewellerySymbols.Symbol1:
                    this.ImageRenderer.sprite = this.Symbol1Sprite;
                    break;
                case JewellerySymbols.Symbol2:
                    this.ImageRenderer.sprite = this.Symbol2Sprite;
                    break;
                case JewellerySymbols.Symbol3:
                    this.ImageRenderer.sprite = this.Symbol3Sprite;
                    break;
                case JewellerySymbols.Symbol4:
                    this.ImageRenderer.sprite = this.Symbol4Sprite;
                    break;
                case JewellerySymbols.Symbol5:
                    this.ImageRenderer.sprite = this.Symbol5Sprite;
                    break;
                case JewellerySymbols.Symbol6:
                    this.ImageRenderer.sprite = this.Symbol6Sprite;
                    break;
                case JewellerySymbols.Symbol7:
                    this.ImageRenderer.sprite = this.Symbol7Sprite;
                    break;
                case JewellerySymbols.Bonus:
                    this.ImageRenderer.sprite = this.BonusSprite;
                    break;                               
            }
        }                

        public void AnimateBigFlare()
        {                       
            // The sheet is rewound to frame 0 before being shown, so it always plays from the
            // start.
            this.BigFlare.GotoAndPlay(0);            
            this.BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            // Starts the corner flare at a random frame.
            this.CornerFlare.GotoAndPlayRandom();            
            this.CornerFlare.gameObject.SetActive(true);
        }

        public void Animate(int type, int itemOrder, int itemsCount)
        {            
            this._tweenSequence = DOTween.Sequence();            
            this._tweenSequence.SetId("JewelleryValecItemScript");

            // Example: itemOrder 2 and itemsCount 3 give delay 0.4 s and count 0.8 s. The items
            // light up 0.2 s apart, and then all group callbacks run together once the last one
            // has appeared.
            float delay = itemOrder * 0.2f;
            float count = itemsCount * 0.2f + 0.2f;

            this._tweenSequence.InsertCallback(delay, () => { SetIsDisabled(false); });
            this._tweenSequence.InsertCallback(delay, () => { this.Ramcek.SetActive(true); });
            this._tweenSequence.InsertCallback(delay, () => SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.Multiplay81AnimGrid));

            if (type == JewellerySymbols.Bonus)
            {                
                // Only Bonus items register their transform, at the shared group time.
                this._tweenSequence.InsertCallback(count, () => ((JewelleryEngine)LevelEngine.Instance).BookSelector.AddPosition(this.transform));
            }
            // Every item schedules this call, but PrehrajZvuk plays a sound only for the last
            // item.
            this._tweenSequence.InsertCallback(count, () => PrehrajZvuk(type, itemOrder, itemsCount));
        }

        private void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            // Only the item whose itemOrder is itemsCount - 1 plays, so a group makes one sound.
            // Group sizes other than 3 or 4 make none.
            if (itemOrder == (itemsCount - 1))
            {
                if((itemsCount) == 3)
                {               
                    // Types 1 to 4 share one sound, 5 and 6 another, and 7 its own. Type 8 uses
                    // the same BooksKnihyUniverzal345 sound for 3 and 4.
                    if(type == 1 || type == 2 || type == 3 || type == 4)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySlivkyPomaranceCitronCeresna3);
                    }
                    else if (type == 5 || type == 6)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayMelonHrozno3);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySedma3);
                    }
                    else if (type == 8)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksKnihyUniverzal345);
                    }                                        
                }
                else if((itemsCount) == 4)
                {
                    if (type == 1 || type == 2 || type == 3 || type == 4)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySlivkyPomaranceCitronCeresna4);
                    }
                    else if (type == 5 || type == 6)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayMelonHrozno4);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySedma4);
                    }
                    else if (type == 8)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksKnihyUniverzal345);
                    }                   
                }
            }
        }

        public void StopAnimation()
		{            
			this.BigFlare.gameObject.SetActive(false);
            this.CornerFlare.gameObject.SetActive(false);
			// Killing by id stops the sequences of every item tagged "JewelleryValecItemScript",
			// not only this one. The false argument means pending callbacks do not run.
			DOTween.Kill ("JewelleryValecItemScript",false);
            this.Ramcek.SetActive(false);
			// Re-applies the stored type to restore the sprite.
			this.SetType (this._type);
		}

		public void SetIsDisabled(bool isDisabled)
		{
		    if (isDisabled)
		    {
		        // Fades the tint over 0.1 s. Animate calls this with false at the item's delay to
		        // bring back full colour.
		        this.ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
		    }
		    else
		    {
		        this.ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f); ;
            }
		}
    }
}
