/*
 * Holds a shown or hidden flag for a panel, flipped by a button. Awake wires the button and calls
 * Refresh, and each click inverts _Showed and calls Refresh again.
 */
using DG.Tweening;
using Assets.Main.src.game.components.simulator;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
        public class HideShowPanel : MonoBehaviour
        {
            public Button _ShowHideButton;
            public GameObject _ShowGraphics;
            public GameObject _HideGraphics;
            public GameObject _Panel;
            public float _ShowedY;
            public float _HideY;
            /// <summary>
            /// The starting state comes from the serialized value.
            /// </summary>
            public bool _Showed;
            public GameObject _OnCompletedHide;

            void Awake()
            {
                _ShowHideButton.onClick.AddListener(Click);
                Refresh();
            }

            void Click()
            {
                // The state always flips, so two clicks return it to where it started.
                _Showed = !_Showed;
                Refresh();
            }

            public void Refresh()
            {
            }
        }
}
