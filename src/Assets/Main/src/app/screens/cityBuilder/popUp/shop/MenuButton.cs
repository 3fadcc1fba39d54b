/*
 * Toggles a top menu button between its selected and normal visuals. It resizes its own width to
 * match the visual shown and asks the parent AlignFormater to lay out the row again; a newly
 * selected button also pops in.
 */
using Assets.Main.src.app.utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.popUp.shop {
	public class MenuButton : MonoBehaviour {
        public GameObject _Notification;
        public GameObject _Selected;
        public GameObject _Normal;
        public Button _Button;

        public bool m_Selected;

        /// <summary>
        /// Acts only on a change of state; m_Selected starts false, so a first call with false
        /// changes nothing visible.
        /// </summary>
        public void SetSelected(bool selected){
            if(m_Selected != selected) {
                RectTransform transform = this.transform.GetComponent<RectTransform>();
                _Selected.SetActive(selected);
                _Normal.SetActive(!selected);

                if(selected) {
                    transform.sizeDelta = new Vector2(_Selected.GetComponent<RectTransform>().sizeDelta.x, transform.sizeDelta.y);
                } else {
                    transform.sizeDelta = new Vector2(_Normal.GetComponent<RectTransform>().sizeDelta.x, transform.sizeDelta.y);
                }

                // Requires an AlignFormater on the parent; the position is read after it runs, so
                // the animation ends at the newly laid-out spot.
                transform.parent.GetComponent<AlignFormater>().RefreshPosition();

                if(selected) {
                    Vector3 pos = this.transform.localPosition;

                    // Selection starts at 0.8 scale and 10 units lower, then tweens back over 0.3
                    // seconds.
                    this.transform.localScale = Vector3.one*0.8f;
                    this.transform.DOScale(Vector3.one, 0.3f);

                    this.transform.localPosition = new Vector3(pos.x, pos.y - 10, pos.z);
                    this.transform.DOLocalMove(new Vector3(pos.x, pos.y, pos.z), 0.3f);

                }
            }
            m_Selected = selected;
        }

        public void ShowNotification(bool notification){
        }
	}
}
