/*
 * Turns mouse presses on this object's 2D collider into signals. DOWN and UP are sent on each
 * press and release. CLICK is sent when the release comes within DRAG_TIME of the press and near
 * where it started. HOLD is sent once when the press has lasted HOLD_TIME while the pointer stays
 * near its start. All timing uses unscaled time, and nothing is dispatched while interactable is
 * false.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.utils {

    [RequireComponent(typeof(Collider2D))]
    public class SaveMouseDown : MonoBehaviour {

        private const float DRAG_TIME = 0.7f;

        public bool interactable = true;

        private float HOLD_TIME = 0.25f;
        /// <summary>
        /// Allowed pointer travel in world units, multiplied once in Awake by the canvas X scale.
        /// </summary>
        private float DISTANCE = 20;

        public Signal CLICK = new Signal();
        public Signal DOWN = new Signal();
        public Signal UP = new Signal();
        public Signal HOLD = new Signal();

        private bool m_MouseDown;
        private bool m_CanDispatchHold;
        private float m_StartTime;
        private Vector3 m_StartPosition;


        public void SetHoldTime(float holdTime) {
            HOLD_TIME = holdTime;
        }

        private void OnEnable() {
            // Clears any press left over from before a disable, so no stale HOLD or CLICK follows.
            m_MouseDown = false;
            m_CanDispatchHold = false;
        }

        private void Awake() {
            DISTANCE *= CanvasScalerCustom.Instance._CanvasScaleX;
        }

        private void OnMouseDown()
        {  
            if (!interactable) {
                return;
            }
            DOWN.Dispatch();
            
            m_MouseDown = true;
            m_CanDispatchHold = true;
            m_StartTime = Time.unscaledTime;
            m_StartPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        private void OnMouseUp() {
            if (!interactable) {
                return;
            }
            UP.Dispatch();

            // E.g. a press at 1.0 s and a release at 1.5 s within DISTANCE gives CLICK; a release
            // at 1.8 s still sends UP but no CLICK.
            if (m_MouseDown && Time.unscaledTime - m_StartTime < DRAG_TIME && IsOnSamePosition()) {
                m_MouseDown = false;
                m_CanDispatchHold = false;
                CLICK.Dispatch();
            }
        }

        private void MouseUpDebug() {
            var tapPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Log.Debug("OnMouseUp!", Time.unscaledTime - m_StartTime, Vector2.Distance(m_StartPosition, tapPosition));
        }

        private bool IsOnSamePosition() {
            var tapPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Vector2.Distance(m_StartPosition, tapPosition) > DISTANCE) {
                return false;
            }

            return true;
        }

        void Update() {
            if (!interactable) {
                return;
            }

            // The hold check runs only once per press. The flag is cleared as soon as HOLD_TIME
            // has passed, and HOLD fires only if the pointer is still within DISTANCE.
            if (m_CanDispatchHold && (m_StartTime + HOLD_TIME <= Time.unscaledTime)) {
                m_CanDispatchHold = false;

                if (IsOnSamePosition()) {
                    HOLD.Dispatch();
                }
            }

            // Any left-button release also ends the press here.
            if (m_MouseDown && Input.GetMouseButtonUp(0)) {
                m_MouseDown = false;
                m_CanDispatchHold = false;
            }
        }
    }
}
