using UnityEngine;

namespace Assets.Main.src.app.abs
{
    public static class AnimationHelper
    {
        /// <summary>
        /// Plays the clip with the given name on the object's Animation, if it has one.
        /// </summary>
        public static void PlayAnimation(GameObject gameObject, string animationId)
        {
            Animation animation = gameObject.GetComponent<Animation>();
            if (animation != null)
            {
                animation.Play(animationId);
            }
        }
    }
}
