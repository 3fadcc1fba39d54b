/*
 * Copies SortLayer into the attached Renderer's sortingOrder at Start and again every frame, in
 * edit mode as well. Without a Renderer nothing happens.
 */
using UnityEngine;

namespace Assets.Main.src.app.screens.components
{
    [ExecuteInEditMode]
    public class MeshOrder : MonoBehaviour
    {
        public int SortLayer;

	    void Start () 
        {
            Renderer renderer = gameObject.GetComponent<Renderer>();

            if (renderer != null)
            {
                renderer.sortingOrder = SortLayer;
            }
	    }
        void Update()
        {
            Renderer renderer = gameObject.GetComponent<Renderer>();

            if (renderer != null)
            {
                renderer.sortingOrder = SortLayer;
            }
        }

    }
}
