/*
 * Scene singleton that spawns line prefabs under a container and tracks them, so ClearStage can
 * destroy them all at once. DrawDimesions turns each Line's left and right X into a horizontal
 * segment at y 0 through AddLine.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;
using Assets.Main.src.app.specialOffer;

public class LineDrawer : MonoBehaviour , IInspectable
{
    public LinePrototype _PredfabLinePrototype;

    public Transform _Container;

    List<LinePrototype> m_LineProtypes; 

    public static LineDrawer Instance;

    void Awake()
    {
        m_LineProtypes = new List<LinePrototype>();
        // Instance is only valid after Awake, and when several exist the last one to awake is
        // kept.
        Instance = this;
    }

    [ShowAsButton]
    public void ClearStage()
    {
        for (int i = 0; i < m_LineProtypes.Count; i++)
        {
            m_LineProtypes[i].gameObject.DestroySave();
        }

        m_LineProtypes.Clear();
    }

    public void DrawDimesions(List<Line> dimensions, Color color)
    {
        for (int i = 0; i < dimensions.Count; i++)
        {
            AddLine(new Vector3(dimensions[i]._LeftX, 0), new Vector3(dimensions[i]._RightX, 0), color);
        }
    }

    public void AddLine(Vector3 start, Vector3 end, Color color)
    {
        LinePrototype line = Instantiate(_PredfabLinePrototype);
        line._Image.color = color;
        // Passing false keeps the prefab's local transform values instead of its world position.
        line.transform.SetParent(_Container, false);
        line._LineRenderer.SetPositions(start, end);
        line._LineRenderer.Refresh();
        m_LineProtypes.Add(line);
    }
}
