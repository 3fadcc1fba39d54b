/*
 * One reel cell. The cell keeps its symbol id in _type, shows the matching sprite and plays that
 * cell's part of a win-line animation. Animate builds a DOTween sequence targeting Image. The
 * sequence un-dims the cell and shows the Ramcek frame in the line colour. Next comes either a
 * WinX2 pulse for LINE_NUMBER_PLNKA lines, or an optional joker shine and reveal followed by a
 * scale pulse whose length depends on the symbol. At the end of the sequence the cell shows its
 * own _type sprite again. StopAnimation kills everything targeting Image and resets every overlay,
 * so it is the way to end or restart an animation early.
 */
using Assets.Main.src.game.engines;
using DG.Tweening;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;

namespace Assets.Main.src.game.engines.jokerStrong
{
    [System.Serializable]
    public class JokerStrongValecItemScript : UnityEngine.MonoBehaviour, IValecItemScript
    {
        public UnityEngine.Sprite Symbol1Sprite;
        public UnityEngine.Sprite Symbol2Sprite;
        public UnityEngine.Sprite Symbol3Sprite;
        public UnityEngine.Sprite Symbol4Sprite;
        public UnityEngine.Sprite Symbol5Sprite;
        public UnityEngine.Sprite Symbol6Sprite;
        public UnityEngine.Sprite Symbol7Sprite;
        public UnityEngine.Sprite ScatterSprite;
        public UnityEngine.Sprite JokerSprite;
        public UnityEngine.SpriteRenderer ImageRenderer;
        public UnityEngine.GameObject Image;
        public UnityEngine.GameObject Ramcek;
        private Sequence _tweenSequence;
        public UnityEngine.GameObject ShineAnimation;
        public UnityEngine.GameObject WinX2;
        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        /// <summary>
        /// The cell's real symbol. JokerSwitch changes only the sprite, so _type is what
        /// StopAnimation and the end of Animate restore.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public UnityEngine.GameObject Item { get; set; }

        // Use this for initialization
        void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }

        private void Start()
        {
            ShineAnimation.SetActive(false);
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // Static cells draw one sorting order above the rest: 6 versus 5.
            ImageRenderer.sortingOrder = _isStatic ? 6 : 5;
        }

        public void SetParams(params object[] initParams)
        {

        }

        /// <summary>
        /// Unknown ids leave the cell with no sprite. The extra parameters are ignored.
        /// </summary>
        public void SetType(int type, params object[] initParams)
        {
            _type = type;
            switch (type)
            {
                case JokerStrongSymbols.Symbol1: ImageRenderer.sprite = Symbol1Sprite; break;
                case JokerStrongSymbols.Symbol2: ImageRenderer.sprite = Symbol2Sprite; break;
                case JokerStrongSymbols.Symbol3: ImageRenderer.sprite = Symbol3Sprite; break;
                case JokerStrongSymbols.Symbol4: ImageRenderer.sprite = Symbol4Sprite; break;
                case JokerStrongSymbols.Symbol5: ImageRenderer.sprite = Symbol5Sprite; break;
                case JokerStrongSymbols.Symbol6: ImageRenderer.sprite = Symbol6Sprite; break;
                case JokerStrongSymbols.Symbol7: ImageRenderer.sprite = Symbol7Sprite; break;
                case JokerStrongSymbols.Scatter: ImageRenderer.sprite = ScatterSprite; break;
                case JokerStrongSymbols.Joker: ImageRenderer.sprite = JokerSprite; break;
                default: ImageRenderer.sprite = null; break;
            }
        }

        /// <summary>
        /// Shows the sprite for a type without changing _type. Animate uses this to let a Joker
        /// cell display the line's symbol for a while and then switch back.
        /// </summary>
        private void JokerSwitch(int type)
        {
            switch (type)
            {
                case JokerStrongSymbols.Symbol1: ImageRenderer.sprite = Symbol1Sprite; break;
                case JokerStrongSymbols.Symbol2: ImageRenderer.sprite = Symbol2Sprite; break;
                case JokerStrongSymbols.Symbol3: ImageRenderer.sprite = Symbol3Sprite; break;
                case JokerStrongSymbols.Symbol4: ImageRenderer.sprite = Symbol4Sprite; break;
                case JokerStrongSymbols.Symbol5: ImageRenderer.sprite = Symbol5Sprite; break;
                case JokerStrongSymbols.Symbol6: ImageRenderer.sprite = Symbol6Sprite; break;
                case JokerStrongSymbols.Symbol7: ImageRenderer.sprite = Symbol7Sprite; break;
                case JokerStrongSymbols.Scatter: ImageRenderer.sprite = ScatterSprite; break;
                case JokerStrongSymbols.Joker: ImageRenderer.sprite = JokerSprite; break;
                default: ImageRenderer.sprite = null; break;
            }
        }

        private void ShowRamcek(bool show, UnityEngine.Color lineColor)
        {
            Ramcek.SetActive(show);
            // Ramcek needs a SpriteRenderer, which is tinted to the line colour even when the
            // frame is being hidden.
            Ramcek.GetComponent<UnityEngine.SpriteRenderer>().color = lineColor;
        }

        public void AnimateBigFlare()
        {
            // Rewinds to frame 0 before activation so every flare plays from the start.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        public void Animate(int type, int itemOrder, int itemsCount, UnityEngine.Color lineColor, int lineOrder, int lineNumber, int jokerCount)
        {
            // Targeting Image lets StopAnimation kill this sequence through DOTween.Kill(Image).
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            // With auto-kill off, the sequence stays alive after completing until it is killed by
            // its target.
            _tweenSequence.SetAutoKill(false);

            // Running cursor of the timeline, in seconds. Each step is inserted at the current
            // cursor.
            float animTime = 0.0f;

            //enabled/disable item
            _tweenSequence.InsertCallback(animTime, () => SetIsDisabled(false));

            //zobrazim ramcek
            _tweenSequence.InsertCallback(animTime, () => ShowRamcek(true, lineColor));

            //ak je to plnka tak tam vlepim WinX2
            if (lineNumber == JokerStrongWinLineVo.LINE_NUMBER_PLNKA)
            {
                // The PLNKA sound starts together with the pulse. Scaling 0.5 s × 4 yoyo loops
                // lasts 2 s.
                _tweenSequence.InsertCallback(animTime, () => WinX2.SetActive(true));
                _tweenSequence.InsertCallback(animTime, () => PrehrajZvuk(type, itemOrder, itemsCount, lineOrder, lineNumber, jokerCount));
                _tweenSequence.Insert(animTime, WinX2.transform.DOScale(new UnityEngine.Vector3(1.2f, 1.2f, 1.0f), 0.5f).SetLoops(4, LoopType.Yoyo));
                animTime += 2;//musi stihnut prehrat zvuk DrummRoll
                // WinX2 hides at 2.0 s, and the final reset follows at 2.6 s.
                _tweenSequence.InsertCallback(animTime, () => WinX2.SetActive(false));
                animTime += 0.6f;
            }
            else
            {
                // When the line has jokers, joker cells shine for 0.8 s and then show the line's
                // symbol (type). The other cells simply wait 0.9 s, so every cell starts its pulse
                // at the same moment.
                if (jokerCount > 0)
                {
                    // This checks the cell's own _type, while the type argument is the line's
                    // symbol.
                    if (_type == JokerStrongSymbols.Joker)
                    {
                        _tweenSequence.InsertCallback(animTime, () => ShineAnimation.SetActive(true));
                        _tweenSequence.InsertCallback(animTime, () => SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2ZelenyBar));
                        animTime += 0.8f;
                        _tweenSequence.InsertCallback(animTime, () => ShineAnimation.SetActive(false));
                        _tweenSequence.InsertCallback(animTime, () => JokerSwitch(type));
                        animTime += 0.1f;
                    }
                    else
                    {
                        animTime += 0.9f;
                    }
                }

                // PrehrajZvuk plays a sound only for the last item of the line, so a line sounds
                // once.
                _tweenSequence.InsertCallback(animTime, () => PrehrajZvuk(type, itemOrder, itemsCount, lineOrder, lineNumber, jokerCount));

                // Pulse length: the base is 0.5 s over 2 loops, which is 0.25 s per half-swing.
                // Symbol5 and Symbol6 take 1.3 s over 4 loops, which is 0.325 s each. Symbol7
                // takes 4.5 s over 8 loops, which is 0.5625 s each.
                float animTimeAdd = 0.5f;
                UnityEngine.Vector3 scale = new UnityEngine.Vector3(1.2f, 1.2f, 1.0f);
                int repetitions = 2;
                if (type == JokerStrongSymbols.Symbol5 || type == JokerStrongSymbols.Symbol6)
                {
                    animTimeAdd += 0.8f;
                    repetitions = 4;
                }
                if (type == JokerStrongSymbols.Symbol7)
                {
                    animTimeAdd += 4f;
                    repetitions = 8;
                }
                _tweenSequence.Insert(animTime, Image.transform.DOScale(scale, animTimeAdd / repetitions).SetLoops(repetitions, LoopType.Yoyo));
                // Example: a Symbol7 line with jokers ends at 0.9 + 4.5 = 5.4 s.
                animTime += animTimeAdd;
            }

            // The lambda reads _type when it fires, so a Joker cell goes back to its Joker sprite.
            _tweenSequence.InsertCallback(animTime, () => JokerSwitch(_type));
            _tweenSequence.OnComplete(SequenceComplete);
        }

        private void SequenceComplete()
        {
            // Makes sure the shine overlay is off after the sequence completes normally.
            ShineAnimation.SetActive(false);
        }

        private void PrehrajZvuk(int type, int itemOrder, int itemsCount, int lineOrder, int lineNumber, int jokerCount)
        {
            // Example: with itemsCount 3, only itemOrder 2 plays anything.
            if (itemOrder == itemsCount - 1)
            {
                if (lineNumber == JokerStrongWinLineVo.LINE_NUMBER_PLNKA)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2WinX2);
                }
                else
                {
                    // Joker and unknown types fall through with no sound. Scatter shares its sound
                    // with Symbol1–4.
                    switch (type)
                    {
                        case JokerStrongSymbols.Symbol1:
                        case JokerStrongSymbols.Symbol2:
                        case JokerStrongSymbols.Symbol3:
                        case JokerStrongSymbols.Symbol4:
                            SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2CeresnaSPomarancSlivka);
                            break;
                        case JokerStrongSymbols.Symbol5:
                        case JokerStrongSymbols.Symbol6:
                            SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2BarHroznoZvonec);
                            break;
                        case JokerStrongSymbols.Symbol7:
                            SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2Sedma);
                            break;
                        case JokerStrongSymbols.Scatter:
                            SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2CeresnaSPomarancSlivka);
                            break;
                    }
                }
            }
        }

        public void SetIsDisabled(bool isDisabled)
        {
            if (isDisabled)
            {
                // Fades the tint over 0.1 s rather than switching it instantly.
                ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
            }
            else
            {
                ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
            }
        }

        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            ShineAnimation.SetActive(false);
            // Killing with complete false skips OnComplete, so the overlays are reset by hand
            // below.
            DOTween.Kill(Image, false);
            Image.transform.localScale = UnityEngine.Vector3.one;
            ShowRamcek(false, UnityEngine.Color.white);
            WinX2.transform.localScale = UnityEngine.Vector3.one;
            WinX2.SetActive(false);
            // Reapplies the real sprite in case JokerSwitch left the cell showing another symbol.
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
