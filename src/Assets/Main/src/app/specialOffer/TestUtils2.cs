/*
 * Adds a single inspector button labelled Show that calls Rotate, whose body is empty, so pressing
 * it has no effect.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.tutorial;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.specialOffer
{
    public class TestUtils2 : MonoBehaviour, IInspectable
    {
        [ShowAsButton("Show")]
        public void Rotate()
        {
            
        }
    }
}
