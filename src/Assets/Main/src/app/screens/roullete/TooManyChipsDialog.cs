using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// The note shown over a bet place that holds no more chips; it hides itself after showTime.
    /// </summary>
    public class TooManyChipsDialog : MonoBehaviour
    {
        public float showTime = 2f;

        public void ShowTooManyChips(BetPlace betPlace)
        {
            DOTween.Kill(this);
            transform.position = betPlace.transform.position;
            gameObject.SetActive(true);

            var sequence = DOTween.Sequence();
            sequence.target = this;
            sequence.InsertCallback(showTime, DisableTooManyChips);
        }

        public void DisableTooManyChips()
        {
            DOTween.Kill(this);
            gameObject.SetActive(false);
        }
    }
}
