/*
 * Writes the player's level into the text each time the object is enabled, not on later level
 * changes.
 */
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{

    public class PlayerLevelView : MonoBehaviour
    {
        public Text PlayerLevel;

        private void OnEnable()
        {
            PlayerLevel.text = ProfileHelper.GetPlayerLevel().ToString();
        }
    }
}
