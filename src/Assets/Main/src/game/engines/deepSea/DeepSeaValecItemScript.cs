/*
 * Drives one symbol cell on a deep-sea reel. SetType picks the cell's sprite by symbol id,
 * SetIsStatic draws it above or below moving cells, and Animate plays the win effect. Animate
 * builds a kept-alive DOTween sequence targeted at Image. At time zero that sequence brightens the
 * sprite, shows the Ramcek frame in the line color with the liquid effect and big flare, starts
 * bubbles and plays a sound; it then pulses Image. StopAnimation undoes all of this, killing the
 * sequence through its Image target, and reapplies the stored _type so the cell returns to its
 * plain look.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using DG.Tweening;
using System;
using UnityEngine;

namespace Assets.Main.src.game.engines.deepSea
{
    [Serializable]
    public class DeepSeaValecItemScript : MonoBehaviour, IValecItemScript
    {
        public Sprite Symbol1Sprite;
        public Sprite Symbol2Sprite;
        public Sprite Symbol3Sprite;
        public Sprite Symbol4Sprite;
        public Sprite Symbol5Sprite;
        public Sprite Symbol6Sprite;
        public Sprite Symbol7Sprite;
        public Sprite Symbol8Sprite;
        public Sprite Symbol9Sprite;
        public Sprite SymbolScatter;

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;

        private Sequence _tweenSequence;

        public GameObject ShineAnimation;

        public GameObject WinX3;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        public ParticleSystem ParticlesBubble;

        public _2dxFX_Liquid _liquid;

        /// <summary>
        /// Last id passed to SetType; StopAnimation reuses it to restore the sprite.
        /// </summary>
        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }

        private void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }

        // Use this for initialization
        private void Start()
        {
            ShineAnimation.SetActive(false);
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // A higher sorting order draws on top within the same sorting layer, so static cells
            // (7) cover spinning ones (5).
            ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
        }

        public void SetParams(params object[] initParams)
        {

        }

        public void SetType(int type, params object[] initParams)
        {
            _type = type;

            // Every type change switches the liquid effect off; only ShowRamcek(true, ...) turns
            // it back on.
            _liquid.enabled = false;

            switch (type)
            {
                case DeepSeaSymbols.Symbol1:
                    ImageRenderer.sprite = Symbol1Sprite;
                    break;
                case DeepSeaSymbols.Symbol2:
                    ImageRenderer.sprite = Symbol2Sprite;
                    break;
                case DeepSeaSymbols.Symbol3:
                    ImageRenderer.sprite = Symbol3Sprite;
                    break;
                case DeepSeaSymbols.Symbol4:
                    ImageRenderer.sprite = Symbol4Sprite;
                    break;
                case DeepSeaSymbols.Symbol5:
                    ImageRenderer.sprite = Symbol5Sprite;
                    break;
                case DeepSeaSymbols.Symbol6:
                    ImageRenderer.sprite = Symbol6Sprite;
                    break;
                case DeepSeaSymbols.Symbol7:
                    ImageRenderer.sprite = Symbol7Sprite;
                    break;
                case DeepSeaSymbols.Symbol8:
                    ImageRenderer.sprite = Symbol8Sprite;
                    break;
                case DeepSeaSymbols.Symbol9:
                    ImageRenderer.sprite = Symbol9Sprite;
                    break;
                case DeepSeaSymbols.Scatter:
                    ImageRenderer.sprite = SymbolScatter;
                    break;
                default:
                    // Ids outside 1 to 10, such as 0 (Empty), leave the cell with no sprite.
                    ImageRenderer.sprite = null;
                    break;
            }
        }

        private void ShowRamcek(bool show, Color lineColor)
        {
            Ramcek.SetActive(show);
            if (show)
            {
                _liquid.enabled = true;

                AnimateBigFlare();

                // The frame starts 15% larger and shrinks to normal size over 0.5 s. Meanwhile it
                // fades from transparent white to the line's color at full alpha over 1 s.
                Ramcek.transform.localScale = new Vector3(1.15f, 1.15f, 1.0f);
                Ramcek.transform.DOScale(1f, 0.5f);

                Ramcek.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                Ramcek.GetComponent<SpriteRenderer>().DOColor(new Color(lineColor.r, lineColor.g, lineColor.b, 1.0f), 1.0f);
            }
            else
            {
                _liquid.enabled = false;
                // Only BigFlare is hidden here; StopAnimation hides CornerFlare, WinX3 and the
                // particles itself.
                BigFlare.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Restarts the flare sheet from frame 0 before showing it, so each win replays it from the
        /// start.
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

        public void Animate(int type, int itemOrder, int itemsCount, Color lineColor, int lineOrder, int lineNumber, bool isFeatureSpin)
        {
            _tweenSequence = DOTween.Sequence();
            // Targeting Image lets StopAnimation stop the whole sequence with DOTween.Kill(Image).
            // Auto-kill is off, so the sequence survives its completion until that kill.
            _tweenSequence.target = Image;
            _tweenSequence.SetAutoKill(false);

            float lTime = 0.0f;

            // All four callbacks share time 0, so they all fire together when the sequence starts.
            _tweenSequence.InsertCallback(lTime, () =>
            {
                SetIsDisabled(false);
            });

            _tweenSequence.InsertCallback(lTime, () =>
            {
                ShowRamcek(true, lineColor);
            });

            _tweenSequence.InsertCallback(lTime, () =>
            {
                ShowParticles(true);
            });

            _tweenSequence.InsertCallback(lTime, () =>
            {
                PrehrajZvuk(type, itemOrder, itemsCount);
            });

            // The pulse lasts 0.5 s in total: two yoyo loops of 0.25 s each, toward scale 1 and
            // back to the starting scale.
            var lScaleTime = 8.0f / 16.0f;
            var lScale = new Vector3(1.0f, 1.0f, 1.0f);
            var lLoops = 2;

            // On feature spins WinX3 is hidden first and shown at 1.5 s, and the pulse is pushed
            // back to start at 1.5 s as well.
            if (isFeatureSpin)
            {
                WinX3.SetActive(false);
                lTime = lTime + 1.5f;
                _tweenSequence.InsertCallback(lTime, () =>
                {
                    WinX3.SetActive(true);
                });
            }

            _tweenSequence.Insert(lTime, Image.transform.DOScale(lScale, lScaleTime / lLoops).SetLoops(lLoops, LoopType.Yoyo));

            lTime = lTime + lScaleTime;

            _tweenSequence.OnComplete(SequenceComplete);
        }

        private void SequenceComplete()
        {
        }

        private void ShowParticles(bool show)
        {
            ParticlesBubble.gameObject.SetActive(show);
            if (show)
            {
                ParticlesBubble.Play();
                ParticlesBubble.Play();
            }
        }

        private void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            // Only the last item of the line plays a sound. For example, a 3-item win sounds once,
            // from itemOrder 2. Ids without a case, such as 0, stay silent.
            if (itemOrder == itemsCount - 1)
            {
                switch (type)
                {
                    case DeepSeaSymbols.Symbol1:
                    case DeepSeaSymbols.Symbol2:
                    case DeepSeaSymbols.Symbol3:
                    case DeepSeaSymbols.Symbol4:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersQJ109);
                        break;
                    case DeepSeaSymbols.Symbol5:
                    case DeepSeaSymbols.Symbol6:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersAK);
                        break;
                    case DeepSeaSymbols.Symbol7:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersOrol);
                        break;
                    case DeepSeaSymbols.Symbol8:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersVlk);
                        break;
                    case DeepSeaSymbols.Symbol9:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersBizon);
                        break;
                    case DeepSeaSymbols.Scatter:
                        SoundManager.PlaySFX(SoundModel.Instance.SlotHunter.HuntersChata);
                        break;
                }
            }
        }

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
            CornerFlare.gameObject.SetActive(false);

            ShineAnimation.SetActive(false);

            // Kills the Animate sequence and any other tween targeting Image, then resets the
            // scale that a pulse may have left mid-loop.
            DOTween.Kill(Image);
            Image.transform.localScale = Vector3.one;

            ShowRamcek(false, Color.white);

            WinX3.SetActive(false);
            ShowParticles(false);

            // Reapplying the stored type restores the sprite for that id.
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
