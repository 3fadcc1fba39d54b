/*
 * Drives the free-spin counter panel: SetSpins animates the number over 0.4 s, Show slides the
 * panel up from y = -800 only on the first call after Hide, and any later Show just snaps it to
 * the origin.
 */
using Assets.External_Assets.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.sizzlingJackpot
{
    public class SizzlingJackpotFreeSpinScript : MonoBehaviour
    {
        public Text Text;
        private bool _isShowed;

        void Awake()
        {

        }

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

            // _isShowed is cleared only by Hide, so a repeated Show skips the slide-in.
            if (_isShowed)
            {
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                return;
            }

            _isShowed = true;
            gameObject.transform.localPosition = new Vector3(0, -800, 0);
            gameObject.transform.DOLocalMoveY(0, 0.5f);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _isShowed = false;
        }
    }
}
