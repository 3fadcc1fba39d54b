/*
 * Shows a star rating by turning a row of star objects on and off.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.popup;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class StarBuildingInfo : MonoBehaviour, IInspectable
    {
        public int starsss;

        public GameObject[] Stars;

        public void SetStar(int stars)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                // Turns on the first `stars` entries, e.g. stars 2 with 5 objects turns on indices
                // 0 and 1; zero or a negative value turns all of them off.
                if (stars > i)
                {
                    Stars[i].SetActive(true);
                }
                else
                {
                    Stars[i].SetActive(false);
                }
            }
        }
        /// <summary>
        /// Applies starsss from the inspector.
        /// </summary>
        [ShowAsButton]
        public void Sta()
        {
            SetStar(starsss);
        }
    }
}
