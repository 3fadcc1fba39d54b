/*
 * A single reel cell. It shows the sprite for a symbol code from 1 to 12 and can be marked static,
 * which raises its draw order and shows the chain. Animate builds one DOTween sequence for a win.
 * It shows the frame in the line's color, can show a multiplier badge with a sound and a temporary
 * sprite swap, plays the symbol sound on the line's last item, pulses the scale, and then puts the
 * sprite back. StopAnimation undoes all of this. It kills the tweens targeting Image, resets the
 * scale and the overlays, and draws the sprite again from _type.
 */
using System;
using Assets.External_Assets.DORDELIX.core;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.huntersV2
{

    [Serializable]
    public class HuntersV2ValecItemScript : MonoBehaviour, IValecItemScript
    {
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

        /// <summary>
        /// The symbol code last passed to SetType; Animate and StopAnimation restore the sprite
        /// from it after a temporary swap.
        /// </summary>
        public int _type { get; set; }

        public bool _isStatic { get; set; }

        public GameObject Item { get; set; }

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;
        /// <summary>
        /// Last sequence built by Animate; because its target is Image, DOTween.Kill(Image) in
        /// StopAnimation stops it.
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

        
        /// <summary>
        /// Item is set in Awake, so it is ready before any other script's Start reads it.
        /// </summary>
        void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }

        void Start()
        {
            ShineAnimation.SetActive(false);

        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;

            // A static item draws at sorting order 7 and a moving one at 5, so static symbols
            // render above moving ones.
            ImageRenderer.sortingOrder = _isStatic ? 7 : 5;

            Chain.SetActive(isStatic);
        }

        public void SetParams(params object[] initParams)
        {
        }

        /// <summary>
        /// Maps codes 1 to 12, the HuntersV2Symbols values, to sprites; any other code clears the
        /// sprite. initParams is not read.
        /// </summary>
        public void SetType(int type, params object[] initParams)
        {
            _type = type;

            switch (type)
            {
                case 1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case 2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case 3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case 4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case 5:
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case 6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case 7:
                    ImageRenderer.sprite = SymbolVtak;
                    break;
                case 8:
                    ImageRenderer.sprite = SymbolByvol;
                    break;
                case 9:
                    ImageRenderer.sprite = SymbolPes;
                    break;
                case 10:
                    ImageRenderer.sprite = SymbolPistolnik;
                    break;
                case 11:
                    ImageRenderer.sprite = SymbolWild;
                    break;
                case 12:
                    ImageRenderer.sprite = SymbolScatter;
                    break;
                default:
                    ImageRenderer.sprite = null;
                    break;
            }

        }

        /// <summary>
        /// Same mapping as SetType but leaves _type alone, so the sprite change is temporary. For
        /// example, an item of _type Wild (11) in a Pes (9) line shows the Pes sprite during the
        /// win and returns to Wild at the end of Animate.
        /// </summary>
        private void WildSwitch(int type)
        {
            switch (type)
            {
                case 1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case 2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case 3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case 4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case 5:
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case 6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case 7:
                    ImageRenderer.sprite = SymbolVtak;
                    break;
                case 8:
                    ImageRenderer.sprite = SymbolByvol;
                    break;
                case 9:
                    ImageRenderer.sprite = SymbolPes;
                    break;
                case 10:
                    ImageRenderer.sprite = SymbolPistolnik;
                    break;
                case 11:
                    ImageRenderer.sprite = SymbolWild;
                    break;
                case 12:
                    ImageRenderer.sprite = SymbolScatter;
                    break;
                default:
                    ImageRenderer.sprite = null;
                    break;
            }
        }

        /// <summary>
        /// The color is applied even when hiding; StopAnimation passes white so the frame is
        /// neutral the next time it appears.
        /// </summary>
        private void ShowRamcek(bool show, Color lineColor)
        {
            Ramcek.SetActive(show);
            Ramcek.GetComponent<SpriteRenderer>().color = lineColor;
        }

        public void AnimateBigFlare()
        {
            // Restarts from frame 0 before activating, so the flare always plays from its first
            // frame.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        /// <summary>
        /// Timeline: at 0 s the item is undimmed and framed. If wildCount &gt; 0, the badge, its
        /// sound and the sprite swap come at 0 s, and everything after moves 1 s later. Next come
        /// the symbol sound and the scale pulse, and 0.5 s after that the sprite is restored and
        /// the badge hidden. Example: wildCount 2 shows the 4x badge at 0 s, pulses from 1.0 s and
        /// restores at 1.5 s.
        /// </summary>
        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber, int wildCount)
        {
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            // With auto-kill off, DOTween keeps the sequence after it finishes instead of freeing
            // it.
            _tweenSequence.SetAutoKill(false);

            float t = 0;
            _tweenSequence.InsertCallback(t, () =>
            {
                SetIsDisabled(false);
            });

            _tweenSequence.InsertCallback(t, () =>
            {
                ShowRamcek(true, lineColor);
                
            });

            if (wildCount > 0)
            {
                _tweenSequence.InsertCallback(t, () =>
                {
                    WildSwitch(type);
                });
                _tweenSequence.InsertCallback(t, ()=>
                {
                    ShowMultiplier(wildCount);

                });
                _tweenSequence.InsertCallback(t, () =>
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersWinX2, false);
                });
                // Delays the symbol sound and the pulse by one second so the multiplier badge
                // shows first.
                t++;
            }


            _tweenSequence.InsertCallback(t, ()=>
            {
                PrehrajZvuk(type, itemOrder, itemsCount);
            });

            

            float time = 0.5f;
            Vector3 scale = new Vector3(1.2f, 1.2f, 1f);
            int loops = 2;
            // Pistolnik and Scatter get no 1.2 growth; their tween targets scale 1, and the shine
            // animation is shown instead.
            if (type == HuntersV2Symbols.Pistolnik || type == HuntersV2Symbols.Scatter)
            {
                scale = Vector3.one;
                _tweenSequence.InsertCallback(t, () =>
                {
                    ShineAnimation.SetActive(true);
                });
            }
            // Two yoyo loops of 0.25 s each scale up to the target and back, 0.5 s in total.
            _tweenSequence.Insert(t, Image.transform.DOScale(scale, time / loops).SetLoops(loops,LoopType.Yoyo));


            t += time;
            _tweenSequence.InsertCallback(t, () =>
            {
                // Restores the sprite for the item's own _type, undoing the earlier WildSwitch.
                WildSwitch(_type);
            });

            _tweenSequence.InsertCallback(t, () =>
            {
                WinX2.SetActive(false);
            });


            // Runs only if the sequence completes; when StopAnimation kills it, the shine is
            // hidden there instead.
            _tweenSequence.OnComplete(SequenceComplete);

        }

        /// <summary>
        /// Badge sprite by wild count: 1 gives 2x, 2 gives 4x, 3 gives 8x, 4 gives 16x, which is 2
        /// to the power of the count. Counts above 4 show the badge with no sprite.
        /// </summary>
        private void ShowMultiplier(int wildCount)
        {
            if (wildCount>0)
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

        private void SequenceComplete()
        {
            ShineAnimation.SetActive(false);
        }

        /// <summary>
        /// Only the last item of the line, where itemOrder == itemsCount - 1, plays a sound, so
        /// each line sounds once; with itemsCount 3, only itemOrder 2 plays. Wild has no case and
        /// stays silent.
        /// </summary>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            //prehraje se jen u nejvic vpravo
            if (itemOrder == itemsCount - 1)
            {
                switch (type)
                {
                    case HuntersV2Symbols.Symbol1:
                    case HuntersV2Symbols.Symbol2:
                    case HuntersV2Symbols.Symbol3:
                    case HuntersV2Symbols.Symbol4:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersQJ109, false);
                        break;
                    case HuntersV2Symbols.Symbol5:
                    case HuntersV2Symbols.Symbol6:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersAK, false);
                        break;
                    case HuntersV2Symbols.Vtak:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersOrol, false);
                        break;
                    case HuntersV2Symbols.Pes:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersVlk, false);
                        break;
                    case HuntersV2Symbols.Byvol:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersBizon, false);
                        break;
                    case HuntersV2Symbols.Pistolnik:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersPolovnik, false);
                        break;
                    case HuntersV2Symbols.Scatter:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersChata, false);
                        break;
                }
            }
        }


        /// <summary>
        /// Fades the tint over 0.1 s instead of switching it at once.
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

        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            ShineAnimation.SetActive(false);
            
            
            // Kills every tween targeting Image without completing it, so SequenceComplete does
            // not run; that is why the shine is turned off above.
            DOTween.Kill(Image, false);
            Image.transform.localScale = Vector3.one;

            ShowRamcek(false, Color.white);

            WinX2.SetActive(false);

            // Redraws the sprite from _type in case the sequence was killed after a WildSwitch but
            // before the restore.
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
