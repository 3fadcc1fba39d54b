/*
 * A two-layer fill bar for a building upgrade. InitProgressBar sets both fills to the current
 * value, hides the flare and the lighter layer, and stores the target. AnimateUpgrade then pulses
 * the flare, fills the lighter layer after 0.5 s and the main arrow after 0.8 s, and fires
 * COMPLETED when the main arrow reaches the target.
 */
namespace Assets.Main.src.app.screens.cityBuilder.popUp
{
    using DG.Tweening;
    using strange.extensions.signal.impl;
    using UnityEngine;
    using UnityEngine.UI;

    public class BuildingUpgradeProgress : MonoBehaviour
    {
        /// <summary>
        /// Dispatched once the main arrow's fill tween finishes.
        /// </summary>
        public Signal COMPLETED = new Signal();
        public Image Arrow;
        public Image ArrowLite;
        public GameObject Flare;
        private float m_NextValue;

        public void InitProgressBar(float current, float next)
        {
            this.m_NextValue = next;
            base.transform.localScale = Vector3.one;
            this.Flare.SetActive(false);
            this.ArrowLite.gameObject.SetActive(false);
            // Fill values use Image.fillAmount's 0 to 1 range.
            this.Arrow.fillAmount = current;
            this.ArrowLite.fillAmount = current;
            this.m_NextValue = next;
        }

        public void AnimateUpgrade()
        {
            // Killing without completing stops any earlier tween, so its COMPLETED callback never
            // fires.
            this.Arrow.DOKill(false);
            this.Flare.transform.localScale = Vector3.zero;
            this.Flare.transform.DOKill(true);
            // Two yoyo loops of 0.4 s grow the flare to 2x and back to zero, taking 0.8 s.
            this.Flare.transform.DOScale(new Vector3(2f, 2f, 2f), 0.4f).SetLoops<Tweener>(2, LoopType.Yoyo);
            this.ArrowLite.DOFillAmount(this.m_NextValue, 0.3f).SetDelay<Tweener>(0.5f);
            // The lighter fill ends at 0.8 s and this one at 1.1 s, so the lighter layer leads the
            // main arrow.
            this.Arrow.DOFillAmount(this.m_NextValue, 0.3f).SetDelay<Tweener>(0.8f).OnComplete<Tweener>(delegate {
                this.COMPLETED.Dispatch();
            });
            this.Flare.SetActive(true);
            this.ArrowLite.gameObject.SetActive(true);
        }
    }
}
