/*
 * Label holder for one wheel slice; AJackpotPopUpView writes the slice's prize text into it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.kolesoStastia
{
    public class JackpotItemOnWheel : MonoBehaviour
    {
        public Text _InfoText;
        private void Awake()
        {
        }
    }
}
