/*
 * Switches raycast targeting on or off in one step for every UI Image, legacy Text and TextMeshPro
 * text under this object, using the value in _RaycastTargetValue.
 */
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.utils
{
    public class RaycastHelper : MonoBehaviour, IInspectable
    {
        public bool _RaycastTargetValue = true;

        /// <summary>
        /// Sets raycastTarget on each of them to _RaycastTargetValue; only the inspector button
        /// calls it here.
        /// </summary>
        [ShowAsButton("", "Raycast Action")]
        public void SetRaycastTargets()
        {
            // Passing true includes inactive children, so hidden parts of the hierarchy are set
            // too and keep the value when later shown.
            var components = GetComponentsInChildren<Image>(true);
            foreach (var component in components)
            {
                component.raycastTarget = _RaycastTargetValue;
            }

            var components2 = GetComponentsInChildren<Text>(true);
            foreach (var component in components2)
            {
                component.raycastTarget = _RaycastTargetValue;
            }

            var components3 = GetComponentsInChildren<TextMeshProUGUI>(true);
            foreach (var component in components3)
            {
                component.raycastTarget = _RaycastTargetValue;
            }
        }
    }
}
