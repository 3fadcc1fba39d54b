/*
 * Shows an offline popup once the internet has stayed unavailable past a grace period, and hides
 * it when the connection returns. The lazily created singleton must be started with Init. After
 * that, Refresh runs from a periodic callback and again on each status change signal. m_Time holds
 * the popup deadline in game time, and 0 means no countdown has started.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens;
using UnityEngine;

namespace Assets.Main.src.app
{
    public class AllwaysOnlineControler
    {
        public static bool IsInicialized;
        static AllwaysOnlineControler m_Instance;
        /// <summary>
        /// Grace period, in seconds of game time, between noticing an outage and showing the popup.
        /// </summary>
        static float SAVE_ZONE_TIME = 10;
        bool m_Showed;
        float m_Time;

        public static AllwaysOnlineControler Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AllwaysOnlineControler();
                }
                return m_Instance;
            }
        }

        public void Init()
        {
            IsInicialized = true;
            InternetChecker.Instance.SignalStatusChanged.AddListener(ChangeInternetStatus);
            CallBackManager.Instance.AddUpdate(Refresh, 2);
            // Starts at 6 rather than 0, so an outage present from launch shows the popup once
            // Time.time passes 6, instead of 10 seconds after it is noticed.
            m_Time = SAVE_ZONE_TIME - 4;
        }

        void ChangeInternetStatus(bool online)
        {
            if (online && m_Showed)
            {
                HidePopUp();
            }

            if (online)
            {
                // Clearing the deadline gives the next outage a fresh grace period.
                m_Time = 0;
            }

            Refresh();
        }

        void ShowPopUp()
        {
            m_Showed = true;
            ScreenHolder.Instance.ShowScreen<AllwaysOnlinePopupView>();
        }

        void HidePopUp()
        {
            m_Showed = false;
            ScreenHolder.Instance.ClosePopup<AllwaysOnlinePopupView>();
            m_Time = 0;
        }

        void Refresh()
        {
            // Nothing is started or shown while the checker's first check is still running.
            if (!InternetChecker.Instance.FirstCheckingInProgress && !m_Showed && !InternetChecker.Instance.IsInternetAvailable)
            {
                if (m_Time == 0)
                {
                    // For example, an outage first seen at t=20 sets the deadline to 30, and the
                    // popup opens on the first Refresh after that if still offline.
                    m_Time = Time.time + SAVE_ZONE_TIME;
                }

                if (Time.time > m_Time)
                {
                    ShowPopUp();
                }
            }

            if (InternetChecker.Instance.IsInternetAvailable && m_Showed)
            {
                HidePopUp();
            }
        }

        public void TryAgain()
        {
            // While this flag is set, Refresh will not open the popup.
            InternetChecker.Instance.FirstCheckingInProgress = true;
        }
    }


}
