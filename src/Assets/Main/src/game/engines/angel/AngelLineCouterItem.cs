/*
 * Displays one symbol's row of collected lines, with LineList indexed by line number. Colour and
 * alpha tweens show a line as collected, blink a newly collected one, or hide it. Each row also
 * exposes a pair of position transforms for each of its five lines, built on first request.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelLineCouterItem : MonoBehaviour, IInspectable
    {
        public Transform ItemImage;
        public Transform[] _PositionLine1;
        public Transform[] _PositionLine2;
        public Transform[] _PositionLine3;
        public Transform[] _PositionLine4;
        public Transform[] _PositionLine5;
        public List<Image> LineList = new List<Image>();
        private List<Transform[]> m_Transforms = new List<Transform[]>();

        /// <summary>
        /// Kills any tween targeting this image, such as the ones from ClearLine and ClearAll, then
        /// shows the line as opaque white straight away.
        /// </summary>
        public void InitLine(int lineNumber)
        {
            DOTween.Kill(LineList[lineNumber]);
            LineList[lineNumber].color = Color.white;
        }

        [ShowAsButton]
        public void TestCollectLine()
        {
            CollectLine(0, 0);
            ClearLine(2);
        }

        /// <summary>
        /// The line starts transparent; after 3 seconds it blinks with 0.2 second fades repeated 18
        /// times yoyo (nine on-off cycles, about 3.6 seconds), ending at alpha 0, so OnComplete
        /// sets it back to opaque white.
        /// </summary>
        public void CollectLine(int lineNumber, float delayAnimation)
        {
            var sekvence = DOTween.Sequence();

            sekvence.SetTarget(this);

            LineList[lineNumber].color = new Color(1f, 1f, 1f, 0f);

            sekvence.Insert(3f, LineList[lineNumber].DOFade(1f, 0.2f).SetLoops(18, LoopType.Yoyo));
            sekvence.SetDelay(0f).OnComplete(() =>
            {
                LineList[lineNumber].color = Color.white;
            });
        }

        public void ShowCollect()
        {
            for (int i = 0; i < LineList.Count; i++)
            {
                var image = LineList[i];
                image.color = Color.white;
            }
        }

        public void ClearLine(int lineNumber)
        {
            // A zero-duration tween sets the line to white, tagged with the image so InitLine can
            // kill it.
            LineList[lineNumber].DOColor(Color.white, 0f).SetTarget(LineList[lineNumber]);
        }

        public Transform[] GetLinePosition(int lineNumber)
        {
            if (m_Transforms.Count == 0)
            {
                m_Transforms.Add(_PositionLine1);
                m_Transforms.Add(_PositionLine2);
                m_Transforms.Add(_PositionLine3);
                m_Transforms.Add(_PositionLine4);
                m_Transforms.Add(_PositionLine5);
            }
            return m_Transforms[lineNumber];
        }

        [ShowAsButton]
        public void ClearAll()
        {
            // Each image is made transparent through a zero-duration tween tagged with the image,
            // which InitLine's Kill can cancel.
            foreach (var image in LineList)
            {
                image.DOFade(0, 0f).SetTarget(image);
            }
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void OnDestroy()
        {
            // Kills the blink sequences tagged with this component and every tween tagged with a
            // line image.
            DOTween.Kill(this);
            foreach (var v in LineList)
            {
                DOTween.Kill(v);
            }
        }
    }
}
