/*
 * Shows a free-spins counter. The first Show after a Hide slides the object up from y = -800 to 0
 * over 0.5 s, and a repeated Show only snaps it to 0. Hide clears the flag so the slide plays
 * again next time.
 */
using Assets.External_Assets.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.jewellery
{
    public class JewelleryFreeSpinScript : MonoBehaviour
    {
        public Text Text;
        /// <summary>
        /// True between a Show and the next Hide, and it decides whether Show slides in or snaps.
        /// </summary>
        private bool _isShowed;

        void Awake ()
        {
        }

		// Use this for initialization
		void Start () {			
		}

		// Update is called once per frame
		void Update () {			
		}

        public void SetSpins (int spins)
        {
            // TextHelper animates the displayed number to the new count over 0.4 s.
            this.Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f);
        }

        public void Show()
		{			
			gameObject.SetActive(true);
		    if (this._isShowed)
		    {
		        // Snapping to 0 also finishes the layout if an earlier slide was interrupted.
		        gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		        return;
		    }

            this._isShowed = true;
            gameObject.transform.localPosition = new Vector3(0.0f, -800.0f, 0.0f);
            gameObject.transform.DOLocalMoveY(0.0f, 0.5f);
        }

		public void Hide()
		{			
			gameObject.SetActive(false);
		    this._isShowed = false;
        }
    }
}
