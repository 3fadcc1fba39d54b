/*
 * Switches a sub-menu button between its selected and normal visuals. On becoming selected, it
 * starts at 0.7 scale and 10 units lower, then tweens back over 0.2 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.popUp.shop {
	public class SubmenuButton : MonoBehaviour {
        public GameObject _Notification;
        public GameObject _Selected;
        public GameObject _Normal;
        public Button _Button;

        bool m_Selected;

        public void SetSelected(bool selected) {
            // Only a change of state does anything, while the stored flag is updated on every
            // call.
            if (m_Selected != selected) {
                _Selected.SetActive(selected);
                _Normal.SetActive(!selected);

                if (selected) {
                    this.transform.localScale = Vector3.one * 0.7f;
                    this.transform.DOScale(Vector3.one, 0.2f);

                    this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y - 10, this.transform.localPosition.z);
                    // The vertical tween always ends at local y 0, not at the starting y.
                    this.transform.DOLocalMoveY(0, 0.2f);
                }
            }
            m_Selected = selected;
        }


        public void ShowNotification(bool notification) {
        }
	}
}
