/*
 * Drives one symbol on a reel of the lucky slot. SetType stores the symbol id and picks its
 * sprite. SetIsStatic changes the draw order and decides which scatter sprite SetType uses.
 * Animate plays the win highlight as a DOTween sequence on the Image object, and StopAnimation
 * returns the item to idle by turning off the flares, shine and frame, killing that sequence,
 * resetting the scale and reapplying the sprite.
 */
using UnityEngine;
using System;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using DG.Tweening;


namespace Assets.Main.src.game.engines.lucky
{
    [Serializable]
    public class LuckyValecItemScript : MonoBehaviour, IValecItemScript
    {
        /// <summary>
        /// Symbol id from LuckySymbols, kept so StopAnimation and the effect checks can reuse it.
        /// </summary>
        public int _type { get; set; }

        public bool _isStatic { get; set; }

        public GameObject Item { get; set; }

        


        public Sprite Symbol1Sprite;
        public Sprite Symbol2Sprite;
        public Sprite Symbol3Sprite;
        public Sprite Symbol4Sprite;
        public Sprite Symbol5Sprite;
        public Sprite Symbol6Sprite;
        public Sprite Symbol7Sprite;
        public Sprite Symbol8Sprite;
        public Sprite WildSprite;
        public Sprite ScatterSprite;
        public Sprite ScatterFeatureSprite;

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;

        /// <summary>
        /// Built with auto-kill off and targeted at Image, so it survives completion until
        /// StopAnimation kills it by that target.
        /// </summary>
        private Sequence _tweenSequence;
        public GameObject ShineAnimation;

        //FLARE anims
        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        /// <summary>
        /// Runs before Start, so Item points at this object and the item is non-static from the
        /// moment the component wakes.
        /// </summary>
        private void Awake()
        {
            Item = this.gameObject;
            _isStatic = false;
        }

        private void Start()
        {
            
            // The shine starts hidden and is switched on only by ShowSpecialEffect.
            this.ShineAnimation.SetActive(false);
        }

        public void SetIsStatic(bool isStatic)
        {
            this._isStatic = isStatic;

            // Static items draw at sorting order 6, one above the 5 used by moving ones.
            ImageRenderer.sortingOrder = (_isStatic ? 6 : 5);
        }

        public void SetParams(params object[] initParams)
        {

        }

        /// <summary>
        /// Order matters for Scatter: the sprite depends on _isStatic at call time, so SetIsStatic
        /// must come first to get the feature sprite; an unknown id clears the sprite.
        /// </summary>
        public void SetType(int type, params object[] initParams)
        {
            _type = type;

            switch(type)
            {
                case LuckySymbols.Symbol1: ImageRenderer.sprite = Symbol1Sprite; break;
                case LuckySymbols.Symbol2: ImageRenderer.sprite = Symbol2Sprite; break;
                case LuckySymbols.Symbol3: ImageRenderer.sprite = Symbol3Sprite; break;
                case LuckySymbols.Symbol4: ImageRenderer.sprite = Symbol4Sprite; break;
                case LuckySymbols.Symbol5: ImageRenderer.sprite = Symbol5Sprite; break;
                case LuckySymbols.Symbol6: ImageRenderer.sprite = Symbol6Sprite; break;
                case LuckySymbols.Symbol7: ImageRenderer.sprite = Symbol7Sprite; break;
                case LuckySymbols.Symbol8: ImageRenderer.sprite = Symbol8Sprite; break;
                case LuckySymbols.Wild: ImageRenderer.sprite = WildSprite; break;
                case LuckySymbols.Scatter: ImageRenderer.sprite = _isStatic ? ScatterFeatureSprite : ScatterSprite; break;
                default: ImageRenderer.sprite = null; break;
            }
        }

        private void ShowRamcek(bool show, Color lineColor)
        {
            this.Ramcek.SetActive(show);
        }


        public void AnimateBigFlare()
        {
            // Restarts from frame 0 before showing, so a repeated call replays the whole flare.
            this.BigFlare.GotoAndPlay(0);
            this.BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            this.CornerFlare.GotoAndPlayRandom();
            this.CornerFlare.gameObject.SetActive(true);
        }

        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineNumber)
        {

            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = this.Image;
            _tweenSequence.SetAutoKill(false);

            float tweenTime = 0f;
            // All four start callbacks fire together at time 0: undo the disabled tint, show the
            // frame, play the line sound and start the shine.
            _tweenSequence.InsertCallback(tweenTime, delegate () { SetIsDisabled(false); });
            _tweenSequence.InsertCallback(tweenTime, delegate () { this.ShowRamcek(true, lineColor); });
            _tweenSequence.InsertCallback(tweenTime, delegate () { this.PrehrajZvuk(type, itemOrder, itemsCount, lineNumber); });
            _tweenSequence.InsertCallback(tweenTime, delegate () { this.ShowSpecialEffect(type); });

            float betTime = 0.5f;

            Vector3 scale;
            // Wild, Scatter and Symbol8 get their highlight from the shine animation, so their
            // scale target is plain one; every other symbol gets the scale pulse.
            if (_type == LuckySymbols.Wild || _type == LuckySymbols.Scatter || _type == LuckySymbols.Symbol8)
            {
                scale = Vector3.one;
            }
            else
            {
                scale = new Vector3(-1.0f, 1.3f, 1.0f);
            }
            // Two yoyo loops of betTime / 2 = 0.25 s go out and back, so the pulse lasts 0.5 s and
            // ends at the starting scale.
            _tweenSequence.Insert(tweenTime, Image.transform.DOScale(scale, betTime / 2f).SetLoops(2, LoopType.Yoyo));
            tweenTime += betTime;
            // Completion only switches the shine off; the frame stays visible until StopAnimation.
            _tweenSequence.OnComplete(SequenceComplete);


        }

        /// <summary>
        /// Na konci anim vypnem flare efect
        /// </summary>
        private void SequenceComplete()
        {
            
            this.ShineAnimation.SetActive(false);


        }



        /// <summary>
        /// Prehra doolate dany zvuk
        /// </summary>
        /// <param name="type"></param>
        /// <param name="itemOrder"></param>
        /// <param name="itemsCount"></param>
        /// <param name="lineNumber"></param>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount, int lineNumber)
        {
            // Only the last item of a win line plays a sound, so a five-item line (itemsCount 5)
            // sounds once, at itemOrder 4.
            if (itemOrder == itemsCount - 1)
            {
                if (type == LuckySymbols.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckScattre);

                }
                else
                {
                    // Line numbers 0 to 19 map to chimes 1 to 20; any other value, such as 25,
                    // falls back to chime 1.
                    switch (lineNumber)
                    {
                        case 0: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink1); break;
                        case 1: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink2); break;
                        case 2: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink3); break;
                        case 3: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink4); break;
                        case 4: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink5); break;
                        case 5: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink6); break;
                        case 6: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink7); break;
                        case 7: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink8); break;
                        case 8: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink9); break;
                        case 9: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink10); break;
                        case 10: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink11); break;
                        case 11: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink12); break;
                        case 12: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink13); break;
                        case 13: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink14); break;
                        case 14: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink15); break;
                        case 15: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink16); break;
                        case 16: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink17); break;
                        case 17: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink18); break;
                        case 18: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink19); break;
                        case 19: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink20); break;
                        default: SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinCink1); break;
                    }
                }
                
                
            }
        }

        /// <summary>
        /// Scatter, Wild a symbol 8 animuje extra
        /// </summary>
        /// <param name="type"></param>
        private void ShowSpecialEffect(int type)
        {
            // Checks the stored _type; the shine is switched off again in SequenceComplete or
            // StopAnimation.
            if (_type == LuckySymbols.Wild ||
                _type == LuckySymbols.Scatter ||
                _type == LuckySymbols.Symbol8)
            {
                ShineAnimation.SetActive(true);

            }
            else
            {

            }
        }

        public void SetIsDisabled(bool isDisabled)
        {
            // A 0.1 s colour tween rather than an instant change, so greying out and restoring
            // both fade.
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
            // With complete set to false the killed tweens stop where they are, which is why the
            // scale is reset by hand on the next line.
            DOTween.Kill(this.Image, false);
            this.Image.transform.localScale = Vector3.one;

            ShowRamcek(false, Color.white);
            // Reapplies the sprite for the current _type and _isStatic, e.g. swapping a Scatter
            // back to its normal sprite once it is no longer static.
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
