/*
 * Drives one reel cell of the angel game. SetType picks the sprite for a symbol id and shows the
 * extra object used by Symbol5 or Symbol8. Animate builds a DOTween sequence targeting Image that,
 * at time zero, restores full colour, shows Ramcek and may play a sound. StopAnimation hides the
 * flares and shine, kills the tweens on Image, resets the scale, hides Ramcek and reapplies the
 * stored type. Because the sequence is not auto-killed, StopAnimation's DOTween.Kill(Image) is
 * what removes it.
 */
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    [System.Serializable]
    public class AngelValecItemScript : MonoBehaviour, IValecItemScript
    {
        public Sprite Symbol1Sprite, Symbol2Sprite, Symbol3Sprite, Symbol4Sprite, Symbol5Sprite, Symbol6Sprite, Symbol7Sprite, Symbol8Sprite;
        public GameObject Symbol8SpecialSprite, Symbol5SpecialSprite;
        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;
        
        /// <summary>
        /// Replaced on each Animate call; cleanup goes through DOTween.Kill(Image) because the
        /// sequence's target is Image.
        /// </summary>
        private Sequence _tweenSequence;
        public GameObject ShineAnimation;
        public SpriteSheet BigFlare, CornerFlare;

        /// <summary>
        /// Stored by SetType and reapplied by StopAnimation to restore the sprite and special
        /// objects.
        /// </summary>
        public int _type { get; set; }

        public bool _isStatic { get; set; }

        public GameObject Item { get; set; }

        private void Awake()
        {
          Item = gameObject;
          _isStatic = false;
        }

        private void Start()
        {
            // Shine starts hidden; StopAnimation hides it again.
            ShineAnimation.SetActive(false);
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // Static items draw at sorting order 6 and others at 5, so a static item renders above
            // moving ones on the same sorting layer.
            ImageRenderer.sortingOrder = _isStatic ? 6 : 5;
        }

        /// <summary>
        /// Parameters are ignored by this item.
        /// </summary>
        public void SetParams(params object[] initParams)
        {
        }

        public void SetType(int type, params object[] initParams)
        {
            // Both special objects are hidden first so switching away from Symbol5 or Symbol8
            // leaves none showing; only the matching case turns one back on.
            Symbol8SpecialSprite.SetActive(false);
            Symbol5SpecialSprite.SetActive(false);
            _type = type;
            switch (type)
            {
                case AngelSymbols.Symbol1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case AngelSymbols.Symbol2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case AngelSymbols.Symbol3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case AngelSymbols.Symbol4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case AngelSymbols.Symbol5:
                    Symbol5SpecialSprite.SetActive(true);
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case AngelSymbols.Symbol6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case AngelSymbols.Symbol7:
                    ImageRenderer.sprite = Symbol7Sprite;
                    break;
                case AngelSymbols.Symbol8:
                    Symbol8SpecialSprite.SetActive(true);
                    ImageRenderer.sprite = Symbol8Sprite;
                    break;
                // An unknown id clears the sprite, leaving the cell blank.
                default:
                    ImageRenderer.sprite = null;
                    break;
            }
        }

        private void ShowRamcek(bool show)
        {
            Ramcek.SetActive(show);
        }

        public void AnimateBigFlare()
        {
            // Rewinding to frame 0 makes each call restart the flare from the beginning.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        /// <summary>
        /// All three callbacks sit at delay 0, so they fire together when the sequence plays;
        /// itemOrder, itemsCount, lineOrder and lineNumber feed only the sound choice.
        /// </summary>
        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber)
        {
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            // Keeps the sequence alive after it completes until StopAnimation kills tweens on
            // Image.
            _tweenSequence.SetAutoKill(false);
            float delay = 0f;
            _tweenSequence.InsertCallback(delay, () => { SetIsDisabled(false); });
            _tweenSequence.InsertCallback(delay, () => { ShowRamcek(true); });
            _tweenSequence.InsertCallback(delay, () => { PrehrajZvuk(type, itemOrder, itemsCount, lineOrder, lineNumber); });
        }

        /// <summary>
        /// Only the item whose itemOrder equals itemsCount - 1 plays anything (for example, order 4
        /// of 5 items), so a line yields at most one sound.
        /// </summary>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount, int lineOrder, int lineNumber)
        {
            if (itemOrder == (itemsCount - 1))
            {
                // A lineNumber of -1 selects a separate sound and returns before the symbol
                // switch.
                if (lineNumber == -1)
                {

                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2WinX2);
                    return;
                }
                // Every listed symbol plays AngelThunder; an id outside Symbol1 to Symbol8 plays
                // nothing.
                switch (type)
                {
                    case AngelSymbols.Symbol1:
                    case AngelSymbols.Symbol2:
                    case AngelSymbols.Symbol3:
                    case AngelSymbols.Symbol4:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHeaven.AngelThunder);
                        break;
                    case AngelSymbols.Symbol5:
                    case AngelSymbols.Symbol6:
                    case AngelSymbols.Symbol7:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHeaven.AngelThunder);
                        break;
                    case AngelSymbols.Symbol8:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHeaven.AngelThunder);
                        break;
                }
            }
        }

        public void SetIsDisabled(bool isDisabled)
        {
            // Fades over 0.1 s; white leaves the sprite in its own colours, because SpriteRenderer
            // colour multiplies the sprite.
            if (isDisabled)
                ImageRenderer.DOColor(Assets.Main.src.app.components.ColorDef.COLOR_DISABLED, 0.1f);
            else
                ImageRenderer.DOColor(Assets.Main.src.app.components.ColorDef.COLOR_WHITE, 0.1f);
        }

        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            ShineAnimation.SetActive(false);
            // Kills every tween targeting Image, including Animate's sequence; false means they
            // are not completed, so pending callbacks are dropped.
            DOTween.Kill(Image, false);
            Image.transform.localScale = Vector3.one;
            ShowRamcek(false);
            // Reapplying the stored type restores the sprite and the Symbol5 or Symbol8 special
            // object.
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
