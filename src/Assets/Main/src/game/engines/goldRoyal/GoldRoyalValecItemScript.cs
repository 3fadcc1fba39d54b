/*
 * Drives one reel cell. It shows the sprite for a symbol code, raises its sorting order when
 * static, and plays win effects on a DOTween sequence whose target is the Image object. Animate
 * places callbacks and scale loops on that timeline at a running offset. Its final callback
 * restores the sprite from the stored _type, so SetType must have been called first. StopAnimation
 * turns off what Animate and the flare methods switch on, kills the sequence through its Image
 * target, resets scales and reapplies the stored type.
 */
using System;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using UnityEngine;
using Renderer = UnityEngine.Renderer;

namespace Assets.Main.src.game.engines.goldRoyal
{
    [Serializable]
    public class GoldRoyalValecItemScript : MonoBehaviour, IValecItemScript
    {
        /// <summary>
        /// One sprite per symbol code, read by both SetType and JokerSwitch.
        /// </summary>
        public Sprite Symbol1Sprite;
        public Sprite Symbol2Sprite;
        public Sprite Symbol3Sprite;
        public Sprite Symbol4Sprite;
        public Sprite Symbol5Sprite;
        public Sprite Symbol6Sprite;
        public Sprite Symbol7Sprite;
        public Sprite Symbol8Sprite;
        public Sprite WildSprite;

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;

        /// <summary>
        /// Rebuilt on each Animate call with auto-kill off, so it survives completion until it is
        /// killed by its Image target in StopAnimation.
        /// </summary>
        private Sequence _tweenSequence;

        public GameObject ShineAnimation;
        public GameObject WinX2;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        /// <summary>
        /// Last code passed to SetType. Animate reads it to decide whether this cell shines as a
        /// wild, and to restore the sprite at the end.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }
        /// <summary>
        /// Item is set here so it refers to this GameObject as soon as the component wakes. Cells
        /// start non-static.
        /// </summary>
        private void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }

        /// <summary>
        /// The shine starts hidden; Animate shows it only on wild cells of a line with jokers.
        /// </summary>
        private void Start()
        {
            ShineAnimation.SetActive(false);
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;

            // A static cell draws at order 6 and a moving one at 5, so within the same sorting
            // layer the static cell draws on top.
            ImageRenderer.sortingOrder = _isStatic?6:5;
        }

        public void SetParams(params object [] initParams)
        {
        }

        /// <summary>
        /// Stores the code, then swaps the sprite. Codes other than 1 to 9 clear the sprite, and
        /// initParams is ignored.
        /// </summary>
        public void SetType(int type, params object [] initParams)
        {
            _type = type;

            switch(type)
            {
                case GoldRoyalSymbols.Symbol1: ImageRenderer.sprite = Symbol1Sprite; break;
                case GoldRoyalSymbols.Symbol2: ImageRenderer.sprite = Symbol2Sprite; break;
                case GoldRoyalSymbols.Symbol3: ImageRenderer.sprite = Symbol3Sprite; break;
                case GoldRoyalSymbols.Symbol4: ImageRenderer.sprite = Symbol4Sprite; break;
                case GoldRoyalSymbols.Symbol5: ImageRenderer.sprite = Symbol5Sprite; break;
                case GoldRoyalSymbols.Symbol6: ImageRenderer.sprite = Symbol6Sprite; break;
                case GoldRoyalSymbols.Symbol7: ImageRenderer.sprite = Symbol7Sprite; break;
                case GoldRoyalSymbols.Symbol8: ImageRenderer.sprite = Symbol8Sprite; break;
                case GoldRoyalSymbols.Wild: ImageRenderer.sprite = WildSprite; break;
                default: ImageRenderer.sprite = null; break;
            }
        }

        /// <summary>
        /// Uses the same mapping as SetType but leaves _type untouched. This lets Animate show the
        /// line's symbol on a wild cell for a while and later restore Wild from _type.
        /// </summary>
        private void JokerSwitch(int type)
        {
            switch(type)
            {
                case GoldRoyalSymbols.Symbol1: ImageRenderer.sprite = Symbol1Sprite; break;
                case GoldRoyalSymbols.Symbol2: ImageRenderer.sprite = Symbol2Sprite; break;
                case GoldRoyalSymbols.Symbol3: ImageRenderer.sprite = Symbol3Sprite; break;
                case GoldRoyalSymbols.Symbol4: ImageRenderer.sprite = Symbol4Sprite; break;
                case GoldRoyalSymbols.Symbol5: ImageRenderer.sprite = Symbol5Sprite; break;
                case GoldRoyalSymbols.Symbol6: ImageRenderer.sprite = Symbol6Sprite; break;
                case GoldRoyalSymbols.Symbol7: ImageRenderer.sprite = Symbol7Sprite; break;
                case GoldRoyalSymbols.Symbol8: ImageRenderer.sprite = Symbol8Sprite; break;
                case GoldRoyalSymbols.Wild: ImageRenderer.sprite = WildSprite; break;
                default: ImageRenderer.sprite = null; break;
            }
        }

        /// <summary>
        /// Only switches the Ramcek object; lineColor is not applied.
        /// </summary>
        private void ShowRamcek(bool show, Color lineColor)
        {
            Ramcek.SetActive(show);
        }

        /// <summary>
        /// Restarts the big flare from frame 0 before making it visible. Like the corner flare, it
        /// stays on until StopAnimation hides it.
        /// </summary>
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
        /// Builds this cell's win timeline in seconds from the start. A lineNumber of -1 takes the
        /// WinX2 path. Otherwise jokerCount and this cell's _type decide whether the cell first
        /// shines and turns into the line symbol (type) before pulsing.
        /// </summary>
        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber, int jokerCount)
        {
            _tweenSequence = DOTween.Sequence();
            _tweenSequence.target = Image;
            _tweenSequence.SetAutoKill(false);
            
            // Running insert offset. Callbacks inserted at the same offset fire together.
            var duration = 0f;

            _tweenSequence.InsertCallback(duration, () =>
            {
                SetIsDisabled(false);
            });
            

            _tweenSequence.InsertCallback(duration, () =>
            {
                ShowRamcek(true, lineColor);
            });

            // WinX2 path: four 0.5 s yoyo loops take 2 s, then the badge hides. The extra 0.6 s
            // puts the final restore callback at 2.6 s.
            if(lineNumber==-1)
            {
                _tweenSequence.InsertCallback(duration, () =>  WinX2.SetActive(true));
                _tweenSequence.InsertCallback(duration, () =>
                {
                    PrehrajZvuk(type, itemOrder, itemsCount, lineOrder, lineNumber, jokerCount);
                });
                _tweenSequence.Insert(duration, WinX2.transform.DOScale(new Vector3(1.2f, 1.2f, 1.0f), 0.5f).SetLoops(4, LoopType.Yoyo));
                duration += 2f;
                _tweenSequence.InsertCallback(duration, () =>  WinX2.SetActive(false));
                duration += 0.6f;
            }
            else 
            {
                // On a line with jokers, every cell waits 0.9 s before its pulse. A wild cell
                // spends that time shining (0.8 s) and switching to the line symbol (0.1 s), and
                // the other cells just wait, so all of them pulse together.
                if(jokerCount > 0)
                {
                    if(_type == Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Wild)
                    {
                        _tweenSequence.InsertCallback(duration, () =>
                        {
                            ShineAnimation.SetActive(true);
                        });

                        _tweenSequence.InsertCallback(duration, () =>
                        {
                            SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2ZelenyBar);
                        });

                        duration += 0.8f;

                        _tweenSequence.InsertCallback(duration, () =>
                        {
                           ShineAnimation.SetActive(false);
                        });

                        // Passes the line symbol rather than _type, so the wild cell now shows
                        // that symbol while _type still holds Wild.
                        _tweenSequence.InsertCallback(duration, () =>
                        {
                            JokerSwitch(type);
                        });

                        duration += 0.1f;
                    }
                    else 
                    {
                        duration += 0.9f;
                    }
                }

                // Every cell schedules this, but PrehrajZvuk plays a sound only for the last cell.
                _tweenSequence.InsertCallback(duration, () =>
                {
                    PrehrajZvuk(type, itemOrder, itemsCount, lineOrder, lineNumber, jokerCount);
                });
                // Timing depends on the line symbol. By default it is 0.5 s over 2 loops, or 0.25
                // s per half. Symbols 5 to 7 get 1.3 s over 4 loops (0.325 s each), and symbol 8
                // gets 4.5 s over 8 loops (0.5625 s each).
                var time = 0.5f;
                var loopScaleVector = new Vector3(1.2f, 1.2f, 1.0f);
                var loops = 2;
                if(type == Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol5
                || type == Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol6
                || type == Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol7
                )
                {
                    time += 0.8f;
                    loops = 4;
                }

                if(type == Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol8)
                {
                    time += 4f;
                    loops = 8;
                }
                _tweenSequence.Insert(duration, Image.transform.DOScale(loopScaleVector, time/loops).SetLoops(loops, LoopType.Yoyo));

                // Advancing by the whole pulse time places the restore callback after the last
                // loop ends.
                duration += time;
            }

            // Reapplies the stored type, so a wild cell switched to the line symbol shows Wild
            // again.
            _tweenSequence.InsertCallback(duration, () =>
            {
              JokerSwitch(_type);
            });
            _tweenSequence.OnComplete(SequenceComplete);
        }

        private void SequenceComplete()
        {
            ShineAnimation.SetActive(false);
        }

        /// <summary>
        /// Plays at most one sound per call, and only when itemOrder is the last index (itemsCount
        /// - 1). A lineNumber of -1 plays the WinX2 sound. Otherwise the sound is chosen by symbol
        /// group: 1 to 4, 5 to 7, or 8. Wild and any other code play nothing.
        /// </summary>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount, int lineOrder, int lineNumber, int jokerCount)
        {
            if(itemOrder == itemsCount-1)
            {
                if(lineNumber==-1)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2WinX2);
                }
                else 
                {
                    switch(type)
                    {
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol1:
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol2:
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol3:
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol4:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2CeresnaSPomarancSlivka);
                        break;

                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol5:
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol6:
                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol7:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2BarHroznoZvonec);
                        break;

                        case Assets.Main.src.game.engines.goldRoyal.GoldRoyalSymbols.Symbol8:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2Sedma);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fades the tint over 0.1 s. Animate calls this with false at offset 0, so a winning cell
        /// returns to full colour.
        /// </summary>
        public void SetIsDisabled(bool isDisabled)
        {
            if(isDisabled)
            {
                ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
            }
            else
            {
                ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);
            }
        }

        /// <summary>
        /// Kills tweens whose target is Image. That includes Animate's sequence and the scale
        /// tweens nested in it, but not colour fades started by SetIsDisabled. The scales are then
        /// reset by hand, and SetType(_type) puts back Wild on a switched cell.
        /// </summary>
        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            ShineAnimation.SetActive(false);

            DOTween.Kill(Image);
            Image.transform.localScale = Vector3.one;
            WinX2.transform.localScale = Vector3.one;
            WinX2.SetActive(false);
            ShowRamcek(false, Color.white);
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
