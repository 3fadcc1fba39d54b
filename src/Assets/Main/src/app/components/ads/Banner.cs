/*
 * Chooses and shows one bottom banner from a priority-ordered list, built from a single AdMob
 * banner and filtered by the server's AdsBanner settings. CanShowBanner gates display by screen,
 * purchases and a start-up grace period. ShowBanner shows the current unit and, when that fails,
 * moves to the next for the following call. BannerSize gives the largest current banner size for
 * layout.
 */
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.startScreen;
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.app.components.ads
{
    public class Banner
    {
        public static string APPLOVIN = "applovin";
        public static string ADMOB_FLOOR = "admobFloor";
        public static string ADMOB = "admob";
        public static string UNITY = "unity";
        public static string ADCOLONY = "adcolony";

        List<AdUnit> banners;
        int currentIndex;
        float m_InitTime;

        public Banner()
        {
            // On a new instance the list field is still null, so this branch always builds the
            // default list and records the start time used by IsBannerSaveZone.
            if (banners.IsNullOrDestroyed())
            {
                banners = new List<AdUnit>();
                banners.Add(new AdMobBanner("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.Banner));

                m_InitTime = Time.time;
            }

            SetupPriorities();
        }

        void SetupPriorities()
        {
            var priorityBanners = new List<AdUnit>();

            var serverConfig = ServerModel.Instance.CurrentServerConfig.AdsBanner;

            // Without server settings the default list is kept as it is.
            if (serverConfig.IsNullOrDestroyed() || serverConfig.Count == 0)
            {
                return;
            }

            serverConfig = serverConfig.OrderBy(x => x.Priority).ToList();

            for (int index = 0; index < serverConfig.Count; ++index)
            {
                var priority = serverConfig[index];
                // The cast assumes every entry is an AdMobBanner, which holds for the list built
                // in the constructor.
                var banner = banners.Find(b => priority.Id == (b as AdMobBanner).GetUnitID());

                if (!banner.IsNullOrDestroyed())
                {
                    priorityBanners.Add(banner);
                }
            }

            // Settings that name no known id leave the list empty, so CurrentUnit returns null and
            // no banner is shown.
            banners = priorityBanners;
        }

        public int BannerSize()
        {
            // Hidden AdMob banners report 0, so this is 0 unless one is showing.
            var allBanners = banners.OrderByDescending(b => b.Size()).ToList();

            if (allBanners.Count == 0)
            {
                return 0;
            }

            return allBanners.First().Size();
        }

        public void ShowBanner()
        {
            if(!CanShowBanner())
            {
                return;
            }

            var unitId = CurrentUnit();
            if(unitId.IsNullOrDestroyed())
            {
                return;
            }
            if(!unitId.Show())
            {
                ShiftUnit();
            }
        }

        public void HideBanner()
        {
            var unitId = CurrentUnit();
            if (unitId.IsNullOrDestroyed())
            {
                return;
            }

            unitId.Hide();
        }

        public bool CanShowBanner()
        {
            // No banner while the CityBuilderScreenView screen is current.
            if(ScreenHolder.Instance != null && ScreenHolder.Instance._currentScreenItem != null && ScreenHolder.Instance._currentScreenItem.IsScreen<CityBuilderScreenView>())
            {
                return false;
            }

            if(!IsBannerEnabled())
            {
                return false;
            }

            if (IsBannerSaveZone())
            {
                return false;
            }

            return true;
        }

        public bool IsBannerSaveZone()
        {
            // For example, with BannerSessionEnabled 3, a SessionCounter below 3 gets no banner.
            // With BannerDelayFromStart 30 and a Banner built at time 5, none shows before time
            // 35.
            if (UserModel.Instance.UserProfileVo.SessionCounter < ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.BannerSessionEnabled)
            {
                return true;
            }

            if(Time.time < m_InitTime + ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.BannerDelayFromStart)
            {
                return true;
            }

            return false;
        }

        public static bool IsBannerEnabled()
        {
            // Owning any product turns banners off.
            if(UserModel.Instance.UserProfileVo.ProductsOwnedList.Count > 0)
            {
                return false;
            }
            return true;
        }

        AdUnit CurrentUnit()
        {
            if (currentIndex >= banners.Count)
            {
                return null;
            }

            return banners[currentIndex];
        }

        void ShiftUnit()
        { 
            // Wraps to 0 past the last unit; with one unit the index stays 0.
            currentIndex = currentIndex >= banners.Count-1 ? 0 : currentIndex + 1;
        }

    }
}
