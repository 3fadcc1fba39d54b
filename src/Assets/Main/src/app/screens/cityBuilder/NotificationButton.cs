/*
 * Shows a count badge on a button for positive counts and hides it for zero or negative counts.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.External_Assets.Utils;


namespace Assets.Main.src.app.screens.cityBuilder
{
    public class NotificationButton : MonoBehaviour
    {
        public GameObject _Notification;
        public Text _NotificationText;
        public Button Button;

        public void SetNotifications(int count)
        {
            if (count > 0)
            {
                _NotificationText.text = count.ToString();
                _Notification.SetActive(true);
            }
            else if (_Notification.activeSelf)
                _Notification.SetActive(false);
        }
    }
}
