/*
 * Small panel that shows the free-spin count with an animated number and slides in from below when
 * shown.
 */
using DG.Tweening;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.hunters {
	public class HuntersFreeSpinScript : MonoBehaviour {
		public Text Text;

		// Use this for initialization
		void Start () {
		
		}
	
		// Update is called once per frame
		void Update () {
		
		}

		public void SetSpins(int spins) {
			Text.GetComponent<TextHelper>().SetNumberWithAnimation(spins, 0.4f);
		}
		
		public void Show() {
			gameObject.SetActive(true);
			// From() makes the panel travel from y = -800 to its placed position over 0.5 s.
			gameObject.transform.DOMoveY(-800, 0.5f).From();
		}

		public void Hide() {
			gameObject.SetActive(false);
		}
	}
}
