/*
 * Controls one reel cell: it shows the symbol for a code and plays that cell's part of a win-line
 * animation. SetType selects a static sprite for a regular code, or hides Image and shows a
 * stopped jackpot animation for a jackpot code, and records the code in _type. Animate builds a
 * DOTween sequence targeted at Image that highlights the cell, plays its sound and fire effect,
 * pulses its scale, and for lines with wilds briefly swaps in the line's symbol and shows a
 * multiplier badge. StopAnimation kills that sequence through the Image target and puts the cell
 * back to the state given by _type.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    public class SizzlingJackpotValecItemScript : MonoBehaviour, IValecItemScript
    {
        public Sprite Symbol1Sprite;
        public Sprite Symbol2Sprite;
        public Sprite Symbol3Sprite;
        public Sprite Symbol4Sprite;
        public Sprite Symbol5Sprite;
        public Sprite Symbol6Sprite;
        public Sprite Symbol7Sprite;
        public Sprite WildSprite;
        public Sprite JackpotSymbol1Sprite;
        public Sprite JackpotSymbol2Sprite;
        public Sprite JackpotSymbol3Sprite;

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;

        private Sequence _tweenSequence;

        public FireSpriteSheet Fire;

        public GameObject WinX2;
        public SpriteRenderer MultiplierImageRenderer;
        public Sprite Multi2XSprite;
        public Sprite Multi4XSprite;
        public Sprite Multi8XSprite;
        public Sprite Multi16XSprite;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        public AnimationBasic JackpotSymbol1Animation;
        public AnimationBasic JackpotSymbol2Animation;
        public AnimationBasic JackpotSymbol3Animation;

        /// <summary>
        /// Last code passed to SetType; read by AnimationBreakJackpotSymbol, StopAnimation and the
        /// final WildSwitch in Animate.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }

        void Awake()
        {
            // Exposes this cell's GameObject through the IValecItemScript Item property.
            Item = gameObject;
            _isStatic = false;
        }

        void Start()
        {
            // The fire effect stays off until ShowSpecialEffect enables it during Animate.
            Fire.enabled = false;
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // A higher sorting order draws above lower ones in the same sorting layer, so a static
            // cell renders over cells using 5.
            ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
        }

        public void SetParams(params object[] initParams)
        {
        }

        public void SetType(int type, params object[] initParams)
        {
            // Image is turned on and all three jackpot animations off before the switch, so
            // changing from a jackpot code to a regular one leaves no animation visible.
            Image.SetActive(true);
            JackpotSymbol1Animation.gameObject.SetActive(false);
            JackpotSymbol2Animation.gameObject.SetActive(false);
            JackpotSymbol3Animation.gameObject.SetActive(false);

            // _type is updated even for unknown codes, which reach the empty default and keep the
            // previous sprite.
            _type = type;

            switch (type)
            {
                case SizzlingJackpotSymbols.Symbol1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol5:
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol7:
                    ImageRenderer.sprite = Symbol7Sprite;
                    break;
                case SizzlingJackpotSymbols.Wild:
                    ImageRenderer.sprite = WildSprite;
                    break;
                // Jackpot codes hide the static Image and show their animation stopped on frame 0;
                // ImageRenderer's sprite is not changed for them.
                case SizzlingJackpotSymbols.JackpotSymbol1:
                    Image.SetActive(false);
                    JackpotSymbol1Animation.StopOnIndex(0);
                    JackpotSymbol1Animation.gameObject.SetActive(true);
                    break;
                case SizzlingJackpotSymbols.JackpotSymbol2:
                    Image.SetActive(false);
                    JackpotSymbol2Animation.StopOnIndex(0);
                    JackpotSymbol2Animation.gameObject.SetActive(true);
                    break;
                case SizzlingJackpotSymbols.JackpotSymbol3:
                    Image.SetActive(false);
                    JackpotSymbol3Animation.StopOnIndex(0);
                    JackpotSymbol3Animation.gameObject.SetActive(true);
                    break;
                default:

                    break;
            }
        }

        void ShowRamcek(bool show, Color lineColor)
        {
            // The frame is shown in the win line's colour; StopAnimation hides it again with
            // white.
            Ramcek.SetActive(show);
            Ramcek.GetComponent<SpriteRenderer>().color = lineColor;
        }

        public void AnimationBreakJackpotSymbol()
        {
            // Only the animation that matches the current _type plays; regular codes do nothing
            // here.
            if (_type == SizzlingJackpotSymbols.JackpotSymbol1)
            {
                JackpotSymbol1Animation.PlayOnIndex(0, true);
            }

            if (_type == SizzlingJackpotSymbols.JackpotSymbol2)
            {
                JackpotSymbol2Animation.PlayOnIndex(0, true);
            }

            if (_type == SizzlingJackpotSymbols.JackpotSymbol3)
            {
                JackpotSymbol3Animation.PlayOnIndex(0, true);
            }
        }

        public void AnimateBigFlare()
        {
            // Restarts from frame 0 before the object is made visible.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            // Starts from a random frame.
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int wildCount)
        {
            // A new sequence is made on each call; targeting Image lets DOTween.Kill(Image) in
            // StopAnimation find it, and with auto-kill off it is not killed automatically when it
            // completes.
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            _tweenSequence.SetAutoKill(false);

            // duration is the time cursor at which the next inserts are placed.
            float duration = 0f;

            // At time 0 the cell returns to full colour, shows its frame, plays the line sound and
            // turns on the fire effect.
            _tweenSequence.InsertCallback(duration, () => { SetIsDisabled(false); });
            _tweenSequence.InsertCallback(duration, () => { ShowRamcek(true, lineColor); });
            _tweenSequence.InsertCallback(duration, () => { PrehrajZvuk(type, itemOrder, itemsCount); });
            _tweenSequence.InsertCallback(duration, () => { ShowSpecialEffect(type); });

            // ramceckDuration is 0.2 s per item in the line. With 2 yoyo loops the scale goes up
            // to 1.2 and back, taking twice that, but the cursor only advances once, so the next
            // callbacks run at the peak: with 3 items, 0.6 s up, 0.6 s down, callbacks at 0.6 s.
            float ramceckDuration = itemsCount * 0.1f * 2;
            _tweenSequence.Insert(duration, Image.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), ramceckDuration).SetLoops(2, LoopType.Yoyo));

            duration += ramceckDuration;

            // With wilds, the cell shows the sprite of the line's paid symbol, the multiplier
            // badge and a sound for 1 s. For 3 items and 2 wilds this runs from 0.6 s, and the
            // revert below follows at 1.6 s.
            if (wildCount > 0)
            {
                _tweenSequence.InsertCallback(duration, () => { WildSwitch(type); });
                _tweenSequence.InsertCallback(duration, () => { ShowMultiplier(wildCount); });
                _tweenSequence.InsertCallback(duration, () => { SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayJokerMultipleAnim); });
                duration += 1;
            }

            // The lambda reads _type when it runs, restoring the cell's own symbol; for a jackpot
            // code this sets ImageRenderer to the static jackpot sprite even though Image may be
            // hidden.
            _tweenSequence.InsertCallback(duration, () => { WildSwitch(_type); });
            _tweenSequence.InsertCallback(duration, () => { WinX2.SetActive(false); });
            
            _tweenSequence.OnComplete(SequenceComplete);
        }

        void SequenceComplete()
        {

        }

        void ShowMultiplier(int wildCount)
        {
            // Badge sprite by wild count: 1 gives 2x, 2 gives 4x, 3 gives 8x, 4 gives 16x; counts
            // above 4 keep the badge active with no sprite.
            if (wildCount > 0)
            {
                WinX2.SetActive(true);
                switch (wildCount)
                {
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
            }
            else
            {
                WinX2.SetActive(false);
            }
        }

        void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            // Only the last cell of a line plays a sound, so each line sounds once. Two cells give
            // the same sound for any code; three to five cells pick by group (Symbol1–4,
            // Symbol5–6, Symbol7). Wild and jackpot codes, and line lengths outside 2–5, play
            // nothing.
            if (itemOrder == itemsCount - 1)
            {
                if (itemsCount == 2)
                {                    
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimCeresne2);                    
                }
                else if (itemsCount == 3)
                {
                    if (type == SizzlingJackpotSymbols.Symbol1
                        || type == SizzlingJackpotSymbols.Symbol2
                        || type == SizzlingJackpotSymbols.Symbol3
                        || type == SizzlingJackpotSymbols.Symbol4)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimCeresne3);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol5
                        || type == SizzlingJackpotSymbols.Symbol6)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimMelon3);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimSedma3);
                    }
                }
                else if (itemsCount == 4)
                {
                    if (type == SizzlingJackpotSymbols.Symbol1
                        || type == SizzlingJackpotSymbols.Symbol2
                        || type == SizzlingJackpotSymbols.Symbol3
                        || type == SizzlingJackpotSymbols.Symbol4)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimCeresne4);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol5
                        || type == SizzlingJackpotSymbols.Symbol6)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimMelon4);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol7)
                    {                        
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimSedma4);
                    }
                }
                else if (itemsCount == 5)
                {
                    if (type == SizzlingJackpotSymbols.Symbol1
                        || type == SizzlingJackpotSymbols.Symbol2
                        || type == SizzlingJackpotSymbols.Symbol3
                        || type == SizzlingJackpotSymbols.Symbol4)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimCeresne5);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol5
                        || type == SizzlingJackpotSymbols.Symbol6)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimMelon5);
                    }
                    else if (type == SizzlingJackpotSymbols.Symbol7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJackpot.JackpotAnimSedma5);
                    }
                }
            }
        }

        void ShowSpecialEffect(int type)
        {
            // Fire is enabled with _setAtlases cleared; StopAnimation disables it again.
            Fire._setAtlases = false;
            Fire.enabled = true;
        }

        void WildSwitch(int type)
        {
            // Unlike SetType, this changes only ImageRenderer's sprite: jackpot codes get static
            // sprites and no animation objects are toggled. Unknown codes leave the sprite as it
            // is.
            switch (type)
            {
                case SizzlingJackpotSymbols.Symbol1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol5:
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case SizzlingJackpotSymbols.Symbol7:
                    ImageRenderer.sprite = Symbol7Sprite;
                    break;
                case SizzlingJackpotSymbols.Wild:
                    ImageRenderer.sprite = WildSprite;
                    break;
                case SizzlingJackpotSymbols.JackpotSymbol1:
                    ImageRenderer.sprite = JackpotSymbol1Sprite;
                    break;
                case SizzlingJackpotSymbols.JackpotSymbol2:
                    ImageRenderer.sprite = JackpotSymbol2Sprite;
                    break;
                case SizzlingJackpotSymbols.JackpotSymbol3:
                    ImageRenderer.sprite = JackpotSymbol3Sprite;
                    break;
                default:
                    break;
            }
        }

        public void SetIsDisabled(bool isDisabled)
        {
            if (isDisabled)
            {
                // A 0.1 s colour tween; Animate calls it with false at time 0 to bring the cell
                // back to white.
                ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
            }
            else
            {
                ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
            }
        }

        public void StopAnimation()
        {
            // Re-applying _type undoes any wild swap and puts a jackpot animation back on frame 0.
            SetType(_type);
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            // Kills tweens targeted at Image, including the Animate sequence, without jumping them
            // to their end state.
            DOTween.Kill(Image, false);
            // A kill in mid-pulse would leave the cell scaled up, so the scale is reset by hand.
            Image.transform.localScale = Vector3.one;
            ShowRamcek(false, Color.white);
            Fire.enabled = false;
            WinX2.SetActive(false);
        }

        void OnDisable()
        {

        }

        void OnEnable()
        {

        }
    }
}
