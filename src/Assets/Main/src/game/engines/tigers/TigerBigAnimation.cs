/*
 * Plays a one-shot animation by showing its object and restarting it. Clear hides the object, and
 * OnDisable calls it so the animation stays hidden until Animate is next called.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.model.user;
using UnityEngine;
using DG.Tweening;

namespace Assets.Main.src.game.engines.tigers
{
    public class TigerBigAnimation : MonoBehaviour
    {
        public Animation _TargetAnimation;
        public void Animate()
        {
            Clear();
            _TargetAnimation.gameObject.SetActive(true);
            _TargetAnimation.Play();
        }

        private void OnDisable()
        {
            Clear();
        }

        public void Clear()
        {
            _TargetAnimation.gameObject.SetActive(false);
        }
    }
}
