/*
 * Shows a city button whose label and badge report rewards that are ready to collect, and opens
 * the city builder screen when clicked. The badge is refreshed on enable and then about once per
 * second of real time. Each refresh counts the city reward timer and the lucky wheel, sets the
 * label from the wheel alone, and shows the badge only when the count is above zero.
 */
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.startScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.popup.options
{
    public class CityButton : MonoBehaviour
    {
        public Text _InfoText;
        public Text _NotificationCounterText;
        public Button _CityButton;

        public GameObject _Notification;

        private float m_UpdateTime;

        void Start()
        {
            // Making the button the last sibling draws it above the other children of its parent.
            _CityButton.transform.SetAsLastSibling();

            _CityButton.onClick.AddListener(OpenCityScreen);
        }

        //--------------------------------------------------------------------------
        private void OnEnable()
        {
            RefreshNotifications();
        }

        //--------------------------------------------------------------------------
        private void Update()
        {
            // Unscaled time keeps the one-second refresh running even when Time.timeScale is 0.
            // The timer starts at 0, so the first Update refreshes at once.
            m_UpdateTime -= UnityEngine.Time.unscaledDeltaTime;

            if(m_UpdateTime <= 0)
            {
                m_UpdateTime = 1;

                RefreshNotifications();
            }
        }

        //--------------------------------------------------------------------------
        private void RefreshNotifications()
        {
            // The counter ends at 0, 1 or 2. For example, with both rewards ready the badge reads
            // "2" and the label reads "COLLECT".
            uint counter = 0;

            if(CityHelper.GetCityReadyForRewardTime() <= 0.0)
            {
                counter++;
            }

            if(components.LuckyWheelButtonScript.IsReady())
            {
                counter++;
                _InfoText.text = "COLLECT";
            }
            else
            {
                _InfoText.text = "CITY";
            }

            if(counter > 0)
            {
                _Notification.SetActive(true);
                _NotificationCounterText.text = counter.ToString();
            }
            else
            {
                _Notification.SetActive(false);
            }
        }

        //--------------------------------------------------------------------------
        private void OpenCityScreen()
        {
            ScreenHolder.Instance.ShowScreen<CityBuilderScreenView>(null);
        }
    }
}
