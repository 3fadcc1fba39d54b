/*
 * Draws a path as a chain of straight segments, one child LineRenderer per segment. Start collects
 * the child renderers and gives each two points at sorting order 5. DrawLines then enables, colors
 * and positions every renderer from _path, and SetVisible shows or hides them all together.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Main.src.game
{
    public class HighlightLine : MonoBehaviour
    {
        public List<Vector3> _path;
        public LineRenderer[] LineRenderers;

        private void Start()
        {
            LineRenderers = GetComponentsInChildren<LineRenderer>();
            foreach (var lineRenderer in LineRenderers)
            {
                lineRenderer.positionCount = 2;
                lineRenderer.sortingLayerID = 0;
                lineRenderer.sortingOrder = 5;
            }
        }

        public void DrawLines(Color color, int sortingOrder = 6)
        {
            for (int i = 0; i < LineRenderers.Length; i++)
            {
                var lineRenderer = LineRenderers[i];
                lineRenderer.enabled = true;
            
                lineRenderer.startColor = color;
                lineRenderer.endColor = color;

                lineRenderer.sortingOrder = sortingOrder;
                // Segment i joins path points i and i+1, so _path needs one more point than there
                // are renderers. For example, 3 renderers read _path[0] to _path[3], and a shorter
                // path throws on the last segment.
                lineRenderer.SetPosition(0, _path[i]);
                lineRenderer.SetPosition(1, _path[i+1]);
            }
        }

        public void SetVisible(bool on)
        {
            foreach (var lineRenderer in LineRenderers)
            {
                lineRenderer.enabled = on;
            }
        }
    }
}
