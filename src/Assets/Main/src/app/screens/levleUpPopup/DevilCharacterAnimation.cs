/*
 * Drives a character's effects by switching child objects on and off: a coin-grab object, a timed
 * hit flash and a final flare. Every public method except HideFinalFlare moves this object to the
 * last sibling so it draws above its siblings. Update hides the hit effects once their timer runs
 * out.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    public class DevilCharacterAnimation : MonoBehaviour, IInspectable
    {
        public GameObject HitAnimation;
        public DynamicMaterialAnimator HitBlickAnimation;
        public GameObject DevilGetCoins;
        public GameObject FinalFlare;
        public GameObject DevilFace;

        /// <summary>
        /// Seconds until the hit effects hide. ShowHitAnimation sets it to 2.3, and Update counts
        /// it down every frame, even when nothing is showing.
        /// </summary>
        private float m_TimeToHide;

        public void ShowDevil()
        {
            DevilGetCoins.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void HideDevil()
        {
            DevilGetCoins.SetActive(false);
            transform.SetAsLastSibling();
        }

        [ShowAsButton]
        public void ShowHitAnimation()
        {
            HitAnimation.SetActive(true);
            HitBlickAnimation.enabled = true;
            m_TimeToHide = 2.3f;
            transform.SetAsLastSibling();
        }

        public void HideFinalFlare()
        {
            FinalFlare.SetActive(false);
        }

        public void ShowFinalAnimation(Action AnimationComepleted)
        {
            FinalFlare.SetActive(true);
            FinalFlare.transform.localScale = Vector3.one;
            // The flare is reset to scale 1 first, then grows to 5 over one second before the
            // callback runs.
            FinalFlare.transform.DOScale(5, 1f).OnComplete(() =>
            {
                AnimationComepleted();
            });

            transform.SetAsLastSibling();
        }

        private void Update()
        {
            m_TimeToHide -= Time.deltaTime;
            if (m_TimeToHide <= 0f && HitBlickAnimation.enabled)
            {
                HitAnimation.SetActive(false);
                HitBlickAnimation.enabled = false;
            }
        }
    }
}
