using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.chipRunner
{
    /// <summary>
    /// Marks the first line when it lands two chips: shows itself, pulses for the 5 s that the
    /// engine holds the line, then hides.
    /// </summary>
    public class ChipRunnerLineSelector : MonoBehaviour
    {
        public void ShowAnimation()
        {
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;

            var sequence = DOTween.Sequence();
            sequence.SetId(LevelEngine.TweensId);
            sequence.Insert(0f, transform.DOScale(new Vector3(1.1f, 1.1f, 1f), 0.5f).SetLoops(10, LoopType.Yoyo));
            sequence.InsertCallback(5f, () => gameObject.SetActive(false));
        }
    }
}
