/*
 * Init must run first: it hides the template and destroys the clones from earlier rounds. Each
 * AddLastNumber then clones the template next to it and keeps at most maxNumbers of them.
 * GetNumberColor is public because BestNumberTemplate colours its numbers the same way.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// The latest winning numbers, newest first, each coloured as on the wheel. The panel slides
    /// beside the table while betting and out of the way while the wheel turns.
    /// </summary>
    public class LastNumbers : MonoBehaviour
    {
        public Text numberTemplate;
        public int maxNumbers = 10;

        public Color redColor = Color.red;
        public Color blackColor = Color.black;
        public Color greenColor = Color.green;

        public float leftSideX;
        public float leftSideXWithQuests;
        public float rightSideX;

        private readonly List<Text> numbers = new List<Text>();

        public void Init()
        {
            numberTemplate.gameObject.SetActive(false);
            foreach (var number in numbers)
                Destroy(number.gameObject);
            numbers.Clear();
        }

        public void AddLastNumber(int number)
        {
            var text = Instantiate(numberTemplate, numberTemplate.transform.parent);
            text.text = number.ToString();
            text.color = GetNumberColor(number);
            // Putting each clone just after the template makes the newest come first. For example,
            // adding 5 and then 17 gives the order template, 17, 5.
            text.transform.SetSiblingIndex(numberTemplate.transform.GetSiblingIndex() + 1);
            text.gameObject.SetActive(true);
            // Index 0 is the newest, the same as the sibling order, so the last entry is always
            // the oldest.
            numbers.Insert(0, text);

            // Only one number is added per call, so removing one keeps the count at maxNumbers.
            // With 10, the eleventh number destroys the first one added.
            if (numbers.Count > maxNumbers)
            {
                Destroy(numbers[numbers.Count - 1].gameObject);
                numbers.RemoveAt(numbers.Count - 1);
            }
        }

        public void RotateToLeftSide(bool toLeftSide, float time, bool isQuestSystemActive)
        {
            float x = !toLeftSide ? rightSideX : isQuestSystemActive ? leftSideXWithQuests : leftSideX;
            // The tween carries the RouletteEngine.TweensId id, so DOTween can reach it by that
            // id.
            GetComponent<RectTransform>().DOAnchorPosX(x, time).SetId(RouletteEngine.TweensId);
        }

        public Color GetNumberColor(int number)
        {
            if (number == 0)
                return greenColor;
            // black holds 1 to 36 without the red numbers, so a value outside 0 to 36, such as 37,
            // is not black and gets redColor.
            return RouletteDefinitions.IsBlack(number) ? blackColor : redColor;
        }
    }
}
