/*
 * Free-spin counter panel that animates its number and slides in from below when shown.
 */
using Assets.External_Assets.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.huntersV2
{
    public class HuntersV2FreeSpinScript : MonoBehaviour
    {
        public Text Text;

        void Start()
        {
        }

        void Update()
        {
        }

        public void SetSpins(int spins)
        {
            Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // From() makes the object start at y = -800 and move back to its current y over 0.5 s.
            gameObject.transform.DOMoveY(-800f, 0.5f).From();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
