/*
 * Draws highlight lines at run time, with each AddLine call creating a child GameObject with a
 * LineRenderer through all points of the path. All lines share one additive particle material made
 * in Awake, and ClearLines destroys every created line and empties the list.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;
using UnityEngine;

namespace Assets.Main.src.game.components
{
	public class HighlightLine2 : MonoBehaviour
	{
		Material _lineMaterial;
		public List<GameObject> LinesList = new List<GameObject>();
		public float LineMultiplier = 1;

		private void Awake()
		{
			_lineMaterial = new Material(Shader.Find("Particles/Additive"));
		}

		public void AddLine(List<Vector3> path, Color color, int sortingOrder = 6)
		{
			var line = new GameObject("Line", typeof(LineRenderer));

			line.transform.SetParent(transform, false);
			line.transform.position = Vector3.zero;
			line.transform.localScale = Vector3.one;
			LinesList.Add(line);

			var lineRenderer = line.GetComponent<LineRenderer>();
			lineRenderer.widthMultiplier = LineMultiplier;
			var curve = new AnimationCurve();
			// The width is the same along the whole line, 2 × _CanvasScaleY × LineMultiplier. For
			// example, a canvas scale of 0.5 with a multiplier of 1 gives a width of 1.
			var lineSize = 2f * CanvasScalerCustom.Instance._CanvasScaleY;
			curve.AddKey(0, lineSize);
			curve.AddKey(1, lineSize);
			lineRenderer.widthCurve = curve;
			lineRenderer.startColor = color;
			lineRenderer.endColor = color;
			lineRenderer.positionCount = path.Count;
			lineRenderer.SetPositions(path.ToArray());
			lineRenderer.material = _lineMaterial;
			lineRenderer.sortingOrder = sortingOrder;
		}

		public void ClearLines()
		{
			// Walking backwards keeps earlier indices valid while items are removed.
			for (int i = LinesList.Count - 1; i >= 0; i--)
			{
				var lineRenderer = LinesList[i];
				LinesList.Remove(LinesList[i]);
				lineRenderer.DestroySave();
			}
		}
	}
}
