/*
 * Small free-spins counter panel: SetSpins animates the number through TextHelper, Show activates
 * the panel and slides it in, and Hide switches it off at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.External_Assets.Utils;
using DG.Tweening;
using Assets.Main.src.app.components;

namespace Assets.Main.src.game.engines.lucky
{
    public class LuckyFreeSpinScript : MonoBehaviour
    {
        public Text Text;
        public LuckyFreeSpinScript()
        {

        }
        private void Start()
        {

        }
        private void Update()
        {

        }

        public void SetSpins(int spins)
        {

            Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f, 0f);
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
            // From() makes the tween start at world y = -800 and move up to the panel's current
            // position over 0.5 s.
            this.gameObject.transform.DOMoveY(-800, 0.5f).From();
        }
        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }
}
