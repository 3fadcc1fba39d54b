/*
 * Keeps the bottom ad banner in step with the UI. After a deferred setup, Refresh either shows the
 * banner and writes its height into CanvasScalerCustom._ShiftYBottom, or hides it and writes 0.
 * Refresh then re-applies the scaler. It runs on every screen allocation signal and as a recurring
 * update.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ads;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.startScreen;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Assets.Main.src.app
{
    public class BannerControler 
    {
        /// <summary>
        /// Set only inside Init's delayed callback; until then Refresh returns at once.
        /// </summary>
        private bool m_IsInicialized;
        public BannerControler()
        {
        }

        public void Init()
        {
            // Setup waits for a CallBackManager delay of 1f, so the screen listener, the recurring
            // update with interval 20f and the first Refresh all start together later.
            CallBackManager.Instance.AddCallBack(1f, delegate
            {
                m_IsInicialized = true;

                ScreenHolder.Instance.SIGNAL_SCREEN_ALOCATED.AddListener(HandlerScreenChanged);

                CallBackManager.Instance.AddUpdate(Refresh, 20f);
                Refresh();
            }, 1);
            
        }

        private void HandlerScreenChanged(ScreenItem screenItem)
        {
            Refresh();
        }

        private static BannerControler m_Instance;

        public static BannerControler Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new BannerControler();
                }

                return m_Instance;
            }
        }

                public void Refresh()
        {
            if (!m_IsInicialized)
            {
                return;
            }
            if (AdsHelper.Instance.Banner.CanShowBanner())
            {

                AdsHelper.Instance.Banner.ShowBanner();
                

                // If Show did not make the banner visible, BannerSize is 0 here, so no empty gap
                // is reserved.
                CanvasScalerCustom.Instance._ShiftYBottom = AdsHelper.Instance.Banner.BannerSize();
                CanvasScalerCustom.Instance.Refresh();
            }
            else
            {
                AdsHelper.Instance.Banner.HideBanner();

                CanvasScalerCustom.Instance._ShiftYBottom = 0;

                CanvasScalerCustom.Instance.Refresh();
            }
        }

       
    }
}
