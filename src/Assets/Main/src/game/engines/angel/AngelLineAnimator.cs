/*
 * Plays a two-stage highlight for one of five lines. AnimateLine draws the line renderer between
 * that line's two endpoints and plays the basic animation. When the animation completes,
 * CollectAnimation switches to the second renderer, animates it from the line endpoints to two
 * item positions, hides those items and fades the renderer out. The endpoint table is filled in
 * Start, so AnimateLine must not run before Start.
 */
using System.Collections.Generic;
using Assets.Main.src.app.components;
using Assets.Main.src.app.specialOffer;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelLineAnimator : MonoBehaviour, IInspectable
    {
        public Transform[] _PositionLine1;
        public Transform[] _PositionLine2;
        public Transform[] _PositionLine3;
        public Transform[] _PositionLine4;
        public Transform[] _PositionLine5;
        public AnimationBasic _AnimationBasic;
        public CustomLineRenderer _LineRenderer;
        public CustomLineRenderer _BasicLineRenderer;

        /// <summary>
        /// Indexed by line number 0 to 4; each entry holds at least two endpoint transforms.
        /// </summary>
        private List<Transform[]> m_Transforms = new List<Transform[]>();

        private void Start()
        {
            m_Transforms.Add(_PositionLine1);
            m_Transforms.Add(_PositionLine2);
            m_Transforms.Add(_PositionLine3);
            m_Transforms.Add(_PositionLine4);
            m_Transforms.Add(_PositionLine5);
        }

        public void AnimateLine(int linNumber, Transform[] itemLocalPostion, float waitTime)
        {
            // The second renderer is hidden and its material set back to opaque white, undoing the
            // fade a previous collect animation left on it.
            _BasicLineRenderer.gameObject.SetActive(false);
            _BasicLineRenderer.gameObject.GetComponent<DynamicMaterial>().Init();
            _BasicLineRenderer.gameObject.GetComponent<DynamicMaterial>().Color = Color.white;

            // Kills the pending fade from an earlier call; it is tagged with this component as
            // target.
            DOTween.Kill(this, false);

            _LineRenderer.gameObject.SetActive(true);
            _LineRenderer.SetPositions(m_Transforms[linNumber][0].localPosition, m_Transforms[linNumber][1].localPosition, 0f);
            _AnimationBasic.PlayOnIndex(0, true);
            // AddOnce runs the collect stage a single time when this animation completes.
            _AnimationBasic.SIGNAL_ANIMATION_COMPLETED.AddOnce(() =>
            {
                CollectAnimation(linNumber, itemLocalPostion, waitTime);
            });
        }

        private void CollectAnimation(int linNumber, Transform[] itemLocalPostion, float waitTime)
        {
            _LineRenderer.gameObject.SetActive(false);
            _BasicLineRenderer.gameObject.SetActive(true);
            // The targets add each item's local position to its parent's local position, placing
            // the item in the grandparent's space where the line points live. Only the first two
            // items are used.
            _BasicLineRenderer.SetPositionsAnimation(m_Transforms[linNumber][0].localPosition, m_Transforms[linNumber][1].localPosition, itemLocalPostion[0].localPosition + itemLocalPostion[0].parent.localPosition, itemLocalPostion[1].localPosition + itemLocalPostion[1].parent.localPosition, 1f);
            itemLocalPostion[0].gameObject.SetActive(false);
            itemLocalPostion[1].gameObject.SetActive(false);

            var dm = _BasicLineRenderer.gameObject.GetComponent<DynamicMaterial>();

            // After a 2 second delay the renderer fades to fully transparent over 3 seconds;
            // targeting this lets AnimateLine and OnDestroy kill it.
            DOTween.To(() => dm.Color, x => dm.Color = x, new Color(1f, 1f, 1f, 0), 3f).SetDelay(2f).SetTarget(this);
        }

        private void OnDestroy()
        {
            // Stops the fade so it does not run after this object is destroyed.
            DOTween.Kill(this, false);
        }
    }
}
