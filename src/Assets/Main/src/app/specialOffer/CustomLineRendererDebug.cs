/*
 * Provides an inspector button that feeds the positions of objects A and B into the
 * CustomLineRenderer on the same object. With LocalPosition it uses their local positions,
 * otherwise their world positions. The duration is 0, so the line snaps to the points at once.
 */
using UnityEngine;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using IInspectable = Assets.Scripts.Core.EditorUtils.EditorAtributes.IInspectable;

namespace Assets.Main.src.app.specialOffer
{
    [RequireComponent(typeof(CustomLineRenderer))]
    public class CustomLineRendererDebug : MonoBehaviour, IInspectable
    {
        public GameObject A;
        public GameObject B;
        public bool LocalPosition;

        [ShowAsButton]
        void Refresh()
        {
            if (LocalPosition)
            {
                GetComponent<CustomLineRenderer>().SetPositions(A.transform.localPosition, B.transform.localPosition);
            }
            else
            {
                GetComponent<CustomLineRenderer>().SetPositions(A.transform.position, B.transform.position);
            }
            GetComponent<CustomLineRenderer>().Refresh();
        }
    }

}
