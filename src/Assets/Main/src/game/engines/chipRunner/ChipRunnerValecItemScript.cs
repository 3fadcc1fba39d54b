/*
 * A reel cell that shows one of nine symbol sprites by type id, draws in front of the moving cells
 * while static, and plays flare sprite sheets and a delayed win pulse. StopAnimation undoes
 * whatever Animate and the flares switched on. ChipRunnerWinLineVo groups a winning line with the
 * cells it covers.
 */
using System.Collections.Generic;
using Assets.Main.src.app.components;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.chipRunner
{
    /// <summary>
    /// One reel cell of Chip Runner: symbols 1 to 7, and the two chips 8 and 9 that start the wheel
    /// from the first line.
    /// </summary>
    public class ChipRunnerValecItemScript : MonoBehaviour, IValecItemScript
    {
        /// <summary>
        /// Indexed by type minus one: type 1 uses element 0 and type 9 uses element 8.
        /// </summary>
        public Sprite[] SymbolSprites = new Sprite[9];

        public SpriteRenderer ImageRenderer;
        public GameObject Image;
        public GameObject Ramcek;

        public SpriteSheet BigFlare;
        public SpriteSheet CornerFlare;

        private Sequence _tweenSequence;

        public int _type { get; set; }
        public bool _isStatic { get; set; }
        public GameObject Item { get; set; }

        private void Awake()
        {
            Item = gameObject;
            _isStatic = false;
        }

        public void SetIsStatic(bool isStatic)
        {
            _isStatic = isStatic;
            // The higher sorting order puts a static cell's symbol above cells drawn at 5.
            ImageRenderer.sortingOrder = _isStatic ? 7 : 5;
        }

        public void SetParams(params object[] initParams)
        {
        }

        /// <summary>
        /// Types outside 1 to 9 leave the cell blank.
        /// </summary>
        public void SetType(int type, params object[] initParams)
        {
            _type = type;
            // The range follows the array length, so types 0 or 10 give a null sprite rather than
            // an index error.
            ImageRenderer.sprite = type >= 1 && type <= SymbolSprites.Length ? SymbolSprites[type - 1] : null;
        }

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
        /// The cells of a line light up 0.2 s apart and pulse once.
        /// </summary>
        public void Animate(int type, int itemOrder, int itemsCount)
        {
            _tweenSequence = DOTween.Sequence();
            // The sequence targets Image so that DOTween.Kill(Image) in StopAnimation can stop it.
            _tweenSequence.target = Image;

            // Cell 3 of a line starts at 0.6 s; its pulse grows for 0.3 s and shrinks back for 0.3
            // s, ending at 1.2 s.
            float delay = itemOrder * 0.2f;
            _tweenSequence.InsertCallback(delay, () => SetIsDisabled(false));
            _tweenSequence.InsertCallback(delay, () => Ramcek.SetActive(true));
            _tweenSequence.Insert(delay, Image.transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.3f).SetLoops(2, LoopType.Yoyo));
        }

        public void StopAnimation()
        {
            BigFlare.gameObject.SetActive(false);
            CornerFlare.gameObject.SetActive(false);
            DOTween.Kill(Image);
            // A kill can land mid-pulse, which would leave the image enlarged without this reset.
            Image.transform.localScale = Vector3.one;
            Ramcek.SetActive(false);
            SetType(_type);
        }

        public void SetIsDisabled(bool isDisabled)
        {
            // The colour fades over 0.1 s rather than switching at once.
            ImageRenderer.DOColor(isDisabled ? ColorDef.COLOR_DISABLED : ColorDef.COLOR_WHITE, 0.1f);
        }
    }

    public class ChipRunnerWinLineVo
    {
        public int _lineNumber;
        public int _symbolType;
        public float _betWinMultiplier;
        public List<ChipRunnerValecItemScript> _items = new List<ChipRunnerValecItemScript>();
    }
}
