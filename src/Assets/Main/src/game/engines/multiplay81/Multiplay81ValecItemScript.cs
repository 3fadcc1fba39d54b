/*
 * Drives one symbol cell of the Multiplay81 slot grid: it shows the sprite for a symbol type, sets
 * its draw order and plays the win presentation. Animate builds a DOTween sequence targeted at
 * MultiplierImage, staggering cells by their order in a winning line. For a multiplier above 1 it
 * swaps a joker cell to the line's symbol and pops up the 2x/4x/8x badge; the last cell of the
 * line plays a line-length sound. StopAnimation kills that sequence through the same target and
 * restores the cell to its stored _type. Multiplay81WinLineVo groups the cells of one winning line
 * with its symbol and multipliers.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.utils;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.game.engines.multiplay81
{
    public class Multiplay81ValecItemScript : MonoBehaviour,IValecItemScript
    {
        /// <summary>
        /// The first eight sprites map to symbol types 1–8 in SetType and NahradJokera; the Multi
        /// sprites are the badges for multipliers 2, 4 and 8.
        /// </summary>
        public Sprite CeresnaSprite;
        public Sprite CitronSprite;
        public Sprite PomarancSprite;
        public Sprite SlivkaSprite;
        public Sprite HroznoSprite;
        public Sprite MelonSprite;
        public Sprite SedmaSprite;
        public Sprite JokerSprite;
        public Sprite Multi2XSprite;
        public Sprite Multi4XSprite;
        public Sprite Multi8XSprite;

        public SpriteRenderer ImageRenderer;
        public SpriteRenderer MultiplierImageRenderer;
        public GameObject Image;
        public GameObject MultiplierImage;
        public GameObject Ramcek;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        /// <summary>
        /// Holds the latest win sequence; StopAnimation kills it through its target MultiplierImage
        /// rather than through this reference.
        /// </summary>
        Sequence _tweenSequence;

        /// <summary>
        /// Symbol type last given to SetType; NahradJokera changes only the sprite, never this
        /// value.
        /// </summary>
        public int _type { get ; set; }

        public bool _isStatic { get; set; }

        public GameObject Item { get ; set; }

        void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }
        void Start()
        {
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // Static cells draw at order 7, above moving cells at 5.
            ImageRenderer.sortingOrder = _isStatic ? 7 : 5;

        }

        public void SetParams(params object[] initParams)
        {
        }

        public void SetType(int type, params object[] initParams)
        {
            _type = type;
            // Types outside 1–8 still store _type but leave the previous sprite showing.
            switch (type)
            {
                case 1:
                    ImageRenderer.sprite = CeresnaSprite;
                    break;
                case 2:
                    ImageRenderer.sprite = CitronSprite;
                    break;
                case 3:
                    ImageRenderer.sprite = PomarancSprite;
                    break;
                case 4:
                    ImageRenderer.sprite = SlivkaSprite;
                    break;
                case 5:
                    ImageRenderer.sprite = HroznoSprite;
                    break;
                case 6:
                    ImageRenderer.sprite = MelonSprite;
                    break;
                case 7:
                    ImageRenderer.sprite = SedmaSprite;
                    break;
                case 8:
                    ImageRenderer.sprite = JokerSprite;
                    break;

            }
        }

        public void AnimateBigFlare()
        {
            // Rewinds the sheet to frame 0 before making it visible.
            BigFlare.GotoAndPlay(0);
            BigFlare.gameObject.SetActive(true);
        }

        public void AnimateCorner()
        {
            CornerFlare.GotoAndPlayRandom();
            CornerFlare.gameObject.SetActive(true);
        }

        public void Animate(int type, int jokerMultiplier,int itemOrder, int itemsCount)
        {
            _tweenSequence = DOTween.Sequence();
            // Targeting MultiplierImage lets StopAnimation's DOTween.Kill(MultiplierImage) stop
            // this sequence together with the nested scale tween.
            _tweenSequence.target = MultiplierImage;

            // Cell k of a line starts at k × 0.2 s; the multiplier phase starts after all cells,
            // at itemsCount × 0.2 + 0.2 s. For 3 cells the cells light at 0, 0.2 and 0.4 s and the
            // phase starts at 0.8 s.
            float time = itemOrder * 0.2f;
            float zobrazMultiplierCas = itemsCount * 0.2f+0.2f;
            _tweenSequence.InsertCallback(time,()=> {
                SetIsDisabled(false);
            });
            _tweenSequence.InsertCallback(time,()=> {
                Ramcek.SetActive(true);
            });
            _tweenSequence.InsertCallback(time,()=> {
                SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.Multiplay81AnimGrid, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
            });
            // With multiplier 2 and 3 cells: sprite swap at 0.8 s, then badge and sound at 0.9 s.
            // A pulse to 1.1 scale starts at 1.1 s and runs 2 × 0.6 s until 2.3 s, and the line
            // sound follows at 2.5 s. Without a multiplier that sound falls at 0.8 s.
            if (jokerMultiplier > 1)
            {

                _tweenSequence.InsertCallback(zobrazMultiplierCas, () => {
                    NahradJokera(type);
                });
                zobrazMultiplierCas = zobrazMultiplierCas + 0.1f;
           
                _tweenSequence.InsertCallback(zobrazMultiplierCas,()=> {
                    ZobrazMultiplier(jokerMultiplier);
                });
                _tweenSequence.InsertCallback(zobrazMultiplierCas,()=> {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayJokerMultipleAnim, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                });

                zobrazMultiplierCas = zobrazMultiplierCas + 0.2f;

                _tweenSequence.Insert(zobrazMultiplierCas, MultiplierImage.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.6f).SetLoops(2, LoopType.Yoyo));
                zobrazMultiplierCas = zobrazMultiplierCas + 1.4f;



            }
            _tweenSequence.InsertCallback(zobrazMultiplierCas, () => {
                PrehrajZvuk(type, itemOrder, itemsCount);
            });


        }

        /// <summary>
        /// Only the last cell of the line plays, so each line sounds once. Only 3- and 4-cell lines
        /// have sounds, grouped by symbol types 1–4, 5–6 and 7; type 8 and other lengths stay
        /// silent.
        /// </summary>
        private void PrehrajZvuk(int type, int itemOrder, int itemsCount)
        {
            if (itemOrder == itemsCount - 1)
            {
                if (itemsCount == 3)
                {
                    if (type == 4 || type == 3 || type == 1 || type == 2)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySlivkyPomaranceCitronCeresna3, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                    else if (type == 6 || type == 5)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayMelonHrozno3, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySedma3, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                }
                else if (itemsCount == 4)
                {
                    if (type == 4 || type == 3 || type == 1 || type == 2)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySlivkyPomaranceCitronCeresna4, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                    else if (type == 6 || type == 5)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplayMelonHrozno4, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                    else if (type == 7)
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotMultiplay.MultiplaySedma4, false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null);
                    }
                }
            }
        }

        /// <summary>
        /// 1 hides the badge, while 2, 4 and 8 show the matching sprite; any other value leaves the
        /// badge as it was.
        /// </summary>
        private void ZobrazMultiplier(int jokerMultiplier)
        {
            switch (jokerMultiplier)
            {
                
                case 1:
                    MultiplierImage.SetActive(false);
                    break;
                case 2:
                    MultiplierImage.SetActive(true);
                    MultiplierImageRenderer.sprite = Multi2XSprite;
                    break;
                case 4:
                    MultiplierImage.SetActive(true);
                    MultiplierImageRenderer.sprite = Multi4XSprite;
                    break;
                case 8:
                    MultiplierImage.SetActive(true);
                    MultiplierImageRenderer.sprite = Multi8XSprite;
                    break;
            }
        }

        /// <summary>
        /// Only a cell whose own _type is 8 takes the sprite of the line's symbol; _type stays 8,
        /// so StopAnimation's SetType brings the 8 sprite back.
        /// </summary>
        private void NahradJokera(int type)
        {
            if (_type == 8)
            {
                switch (type)
                {
                    
                    case 1:
                        ImageRenderer.sprite = CeresnaSprite;
                        break;
                    case 2:
                        ImageRenderer.sprite = CitronSprite;
                        break;
                    case 3:
                        ImageRenderer.sprite = PomarancSprite;
                        break;
                    case 4:
                        ImageRenderer.sprite = SlivkaSprite;
                        break;
                    case 5:
                        ImageRenderer.sprite = HroznoSprite;
                        break;
                    case 6:
                        ImageRenderer.sprite = MelonSprite;
                        break;
                    case 7:
                        ImageRenderer.sprite = SedmaSprite;
                        break;
                    case 8:
                        ImageRenderer.sprite = JokerSprite;
                        break;

                }
            }
        }

        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            // complete = false kills without jumping to the end, so callbacks not yet reached,
            // such as the sounds, do not fire.
            DOTween.Kill(MultiplierImage, false);
            MultiplierImage.SetActive(false);
            // The pulse may be cut mid-way, so the scale is reset explicitly.
            MultiplierImage.transform.localScale = Vector3.one;
            Ramcek.SetActive(false);
            // Restores the sprite that NahradJokera may have replaced.
            SetType(_type);
        }

        /// <summary>
        /// Fades between the two ColorDef colours over 0.1 s; Animate calls it with false to light
        /// the cell.
        /// </summary>
        public void SetIsDisabled(bool isDisabled)
        {
            if (isDisabled)
                ImageRenderer.DOColor(ColorDef.COLOR_DISABLED, 0.1f);
            else
                ImageRenderer.DOColor(ColorDef.COLOR_WHITE, 0.1f);

        }
    }

    /// <summary>
    /// One winning line: its number, symbol type, bet win multiplier and the cells that form it.
    /// _jokerMultiplier defaults to 1.
    /// </summary>
    [Serializable]
    public class Multiplay81WinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public List<Multiplay81ValecItemScript> _items = new List<Multiplay81ValecItemScript>();
        
        public float _jokerMultiplier = 1;

    }

    
}
