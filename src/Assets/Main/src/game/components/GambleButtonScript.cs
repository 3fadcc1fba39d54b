/*
 * Wraps the risk (gamble) button. Clicks go to one stored callback, and each show, hide or
 * interactivity change is announced through OnRiskButtonChangeState before it is applied. The
 * button starts hidden from Awake, and CanBlink switches its material animator.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using strange.extensions.signal.impl;

namespace Assets.Main.src.game.components
{
    public class GambleButtonScript : MonoBehaviour
    {
        [SerializeField] private Button RiskButton;
        [SerializeField] private DynamicMaterialAnimator _animator;
        private Action _onClick;

        public Signal<ButtonState> OnRiskButtonChangeState = new Signal<ButtonState>();

        public enum ButtonState
        {
            Enable,
            Disable,
            Interactable,
            NonInteractable
        }

        private void Awake()
        {
            RiskButton.onClick.AddListener(OnRiskButtonClick);
            // Hidden until SetActiveRiskButton(true) is called.
            gameObject.SetActive(false);
        }

        public void AddListenerOnClick(Action onClick)
        {
            // Replaces any earlier callback, since only one is held.
            _onClick = onClick;
        }

        public void OnRiskButtonClick()
        {
            // Does nothing if no callback has been set.
            _onClick?.Invoke();
        }

        public void SetActiveRiskButton(bool enable = true)
        {
            // The signal fires before the object is toggled.
            OnRiskButtonChangeState.Dispatch(enable ? ButtonState.Enable : ButtonState.Disable);
            gameObject.SetActive(enable);
        }

        public bool CanBlink
        {
            set { _animator.enabled = value; }
        }

        public void SetInteractableRiskButton(bool interactable)
        {
            OnRiskButtonChangeState.Dispatch(interactable ? ButtonState.Interactable : ButtonState.NonInteractable);
            RiskButton.interactable = interactable;
        }
    }
}
