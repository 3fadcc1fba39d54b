/*
 * Drives one reel cell of the social slot. It maps a symbol code to a sprite and, for a winning
 * line, runs a DOTween sequence that lights the cells in turn. On that line a joker may take the
 * winning symbol's sprite and show its multiplier, and the last cell plays the win sound. _type
 * holds the cell's symbol code throughout, and MultiplierImage serves as the tween key so
 * StopAnimation can kill the sequence and undo every visual change.
 */
namespace Assets.Main.src.game.engines.Social
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.model;
    using DG.Tweening;
    using UnityEngine;

    public class SocialValecItemScript : MonoBehaviour, IValecItemScript
    {
        public Sprite ASprite;
        public Sprite JSprite;
        public Sprite KSprite;
        public Sprite QSprite;
        public Sprite BlueSprite;
        public Sprite PinkSprite;
        public Sprite SedmaSprite;
        public Sprite WildSprite;

        /// <summary>
        /// There is one sprite and effect object each for multipliers 2, 4 and 8; ZobrazMultiplier
        /// activates exactly one set or none.
        /// </summary>
        public Sprite Multi2XSprite;
        public Sprite Multi4XSprite;
        public Sprite Multi8XSprite;
        public GameObject Multi2XEffectGo;
        public GameObject Multi4XEffectGo;
        public GameObject Multi8XEffectGo;

        public SpriteRenderer ImageRenderer;
        public SpriteRenderer MultiplierImageRenderer;

        public GameObject Image;
        public GameObject MultiplierImage;
        /// <summary>
        /// Turned on when the cell joins a win animation and turned off by StopAnimation.
        /// </summary>
        public GameObject Ramcek;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        /// <summary>
        /// Holds the sequence from the latest Animate call; it is stopped through its target key
        /// rather than through this field.
        /// </summary>
        private Sequence _tweenSequence;

        #region interface IValecItemScript
        /// <summary>
        /// The symbol code written by SetType, checked by NahradJokera and reapplied by
        /// StopAnimation.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }
        #endregion

        private void Awake()
        {
            this.Item = gameObject;
            this._isStatic = false;
        }

        private void Start()
        {
        }


        /// <summary>
        /// Static cells render at sorting order 7, above the order 5 used by the others.
        /// </summary>
        public void SetIsStatic(bool isStatic)
        {
            this._isStatic = isStatic;
            this.ImageRenderer.sortingOrder = (this._isStatic ? 7 : 5); 
        }

        public void SetParams(params object[] initParams)
        {
            
        }


        /// <summary>
        /// The code is stored even when unknown; a value outside 1 to 8 leaves the previous sprite
        /// shown, and initParams is not read.
        /// </summary>
        public void SetType(int type, params object[] initParams)
        {
            this._type = type;
            switch (type)
            {
                case 1:
                    this.ImageRenderer.sprite = ASprite;
                    break;
                case 2:
                    this.ImageRenderer.sprite = JSprite;
                    break;
                
                case 3:
                    this.ImageRenderer.sprite = KSprite;
                    break;

                case 4:
                    this.ImageRenderer.sprite = QSprite;
                    break;

                case 5:
                    this.ImageRenderer.sprite = BlueSprite;
                    break;

                case 6:
                    this.ImageRenderer.sprite = PinkSprite;
                    break;

                case 7:
                    this.ImageRenderer.sprite = SedmaSprite;
                    break;

                case 8:
                    this.ImageRenderer.sprite = WildSprite;
                    break;
            }
        }


        public void AnimateBigFlare()
        {
            // Restarting from frame 0 before activation makes each call replay the flare from its
            // start.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each cell lights at itemOrder × 0.2 s, and the joker stage begins once all cells are
        /// lit. For itemOrder 1, itemsCount 3 and multiplier 4: the cell lights at 0.2, the joker
        /// swap runs at 0.8, the multiplier and its sound come at 0.9, the pulse starts at 1.1 and
        /// the win sound callback fires at 2.5. Without a multiplier that callback fires at 0.8.
        /// </summary>
        public void Animate(int type, int jokerMultiplier, int itemOrder, int itemsCount)
        {
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = MultiplierImage; // set this as key for DOTween.Kill()

            float insertTimePosition = itemOrder * 0.2f;
          

            float multiTimePosition = itemsCount * 0.2f + 0.2f;
           

            // These three callbacks share one time, so the cell's colour, frame and grid sound
            // change together.
            _tweenSequence.InsertCallback(insertTimePosition, () => SetIsDisabled(false));

            _tweenSequence.InsertCallback(insertTimePosition, () => Ramcek.SetActive(true));

            _tweenSequence.InsertCallback(insertTimePosition, () => SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialAnimGrid));


            if (jokerMultiplier > 1)
            {
                // Every cell on the line receives this callback, but only a cell whose own code is
                // Joker changes sprite.
                _tweenSequence.InsertCallback(multiTimePosition, () => NahradJokera(type));

                multiTimePosition += 0.1f;
                _tweenSequence.InsertCallback(multiTimePosition, () => ZobrazMultiplier(jokerMultiplier));
                _tweenSequence.InsertCallback(multiTimePosition, () => SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialJokerMultipleAnim));

                multiTimePosition += 0.2f;
                // Two yoyo loops grow the multiplier to 1.1 and bring it back, 1.2 s in all.
                _tweenSequence.Insert(multiTimePosition, MultiplierImage.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.6f).SetLoops(2, LoopType.Yoyo));

                multiTimePosition += 1.4f;
            }

           
            
            // Every cell schedules this, but PrehrajZvuk plays only for the last cell, giving one
            // sound per line.
            _tweenSequence.InsertCallback(multiTimePosition, () => PrehrajZvuk(type, itemOrder, itemsCount));
        }

        /// <summary>
        /// Only lines of 3 or 4 cells get a sound, chosen by group: codes 1 to 4, codes 5 and 6, or
        /// code 7. A joker code or any other count plays nothing.
        /// </summary>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            if (itemOrder == itemsCount - 1)
            {
                if (itemsCount == 3)
                {
                    if (type == 4 || type == 3 || type == 1 || type == 2)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialAJKQ3);
                    }
                    else if (type == 6 || type == 5)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialBluePinkDiamond3);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialSedma3);
                    }
                }
                else if (itemsCount == 4)
                {
                    if (type == 4 || type == 3 || type == 1 || type == 2)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialAJKQ4);
                    }
                    else if (type == 6 || type == 5)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialBluePinkDiamond4);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(Assets.Main.src.app.model.SoundModel.Instance.SlotSocial.SocialSedma4);
                    }
                }
            }
        }

        private void ZobrazMultiplier(int jokerMultiplier)
        {
            // Value 1 hides the multiplier and all effects; any value other than 1, 2, 4 or 8
            // leaves the current state unchanged.
            switch (jokerMultiplier)
            {
                case 1:
                    MultiplierImage.SetActive(false);
                    Multi2XEffectGo.SetActive(false);
                    Multi4XEffectGo.SetActive(false);
                    Multi8XEffectGo.SetActive(false);
                    break;
                case 2:
                    MultiplierImage.SetActive(true);
                    this.MultiplierImageRenderer.sprite = Multi2XSprite;
                    Multi2XEffectGo.SetActive(true);
                    Multi4XEffectGo.SetActive(false);
                    Multi8XEffectGo.SetActive(false);
                    break;
                case 4:
                    MultiplierImage.SetActive(true);
                    this.MultiplierImageRenderer.sprite = Multi4XSprite;
                    Multi2XEffectGo.SetActive(false);
                    Multi4XEffectGo.SetActive(true);
                    Multi8XEffectGo.SetActive(false);
                    break;
                case 8:
                    MultiplierImage.SetActive(true);
                    this.MultiplierImageRenderer.sprite = Multi8XSprite;
                    Multi2XEffectGo.SetActive(false);
                    Multi4XEffectGo.SetActive(false);
                    Multi8XEffectGo.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Only the sprite changes and _type stays Joker, which is why StopAnimation's SetType call
        /// brings the joker sprite back.
        /// </summary>
        private void NahradJokera(int type)
        {
            if (_type == SocialSymbols.Joker)
            {
                switch (type)
                {
                    case 1:
                        this.ImageRenderer.sprite = ASprite;
                        break;
                    case 2:
                        this.ImageRenderer.sprite = JSprite;
                        break;

                    case 3:
                        this.ImageRenderer.sprite = KSprite;
                        break;

                    case 4:
                        this.ImageRenderer.sprite = QSprite;
                        break;

                    case 5:
                        this.ImageRenderer.sprite = BlueSprite;
                        break;

                    case 6:
                        this.ImageRenderer.sprite = PinkSprite;
                        break;

                    case 7:
                        this.ImageRenderer.sprite = SedmaSprite;
                        break;

                    case 8:
                        this.ImageRenderer.sprite = WildSprite;
                        break;
                }
            }
            
        }


        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            // Kills the sequence by its target key. The scale is reset next because a pulse killed
            // mid-way would otherwise leave the image enlarged.
            DOTween.Kill(MultiplierImage);
            MultiplierImage.SetActive(false);
            MultiplierImage.transform.localScale = Vector3.one;
            Ramcek.SetActive(false);
            SetType(_type);
        }

        /// <summary>
        /// Fades the symbol's colour over 0.1 s instead of switching at once.
        /// </summary>
        public void SetIsDisabled(bool isDisabled)
        {
            if (isDisabled)
            {
                ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
            }
            else
            {
                ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
            }
        }
    }
}
