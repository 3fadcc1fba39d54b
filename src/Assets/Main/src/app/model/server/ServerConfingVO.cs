/*
 * Describes the app config the server supplies: ad source lists for interstitial, rewarded and
 * banner ads, ad timing settings, cross-promotion entries and update-prompt fields.
 * GetDefaultConfig builds a full built-in instance, which ServerModel installs before it tries any
 * server JSON. For a deserialized config, the field initializers give empty lists and a
 * CrossPromoMinSessionsAfterReward of 10, while ServerAdsConfig and the string fields stay null
 * when the JSON leaves them out.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model.server
{
    [Serializable]
    public class ServerConfingVO
    {
        public int Version;

        /// <summary>
        /// Initialized so that a JSON without this key gives an empty list rather than null, and
        /// the same holds for the other list fields.
        /// </summary>
        public List<AdSettingVO> AdsInterstitial = new List<AdSettingVO>();
        
        public List<AdSettingVO> AdsRewarded = new List<AdSettingVO>();
        
        public List<AdSettingVO> AdsBanner = new List<AdSettingVO>();
                
        /// <summary>
        /// Has no initializer, unlike the list fields, so it is null when the JSON has no such
        /// object.
        /// </summary>
        public ServerAdsConfigVO ServerAdsConfig;
        
        public bool CrossPromoEnabled;
        
        public List<ServerCrossPromoItemVO> CrossPromoItems = new List<ServerCrossPromoItemVO>();

        public int CrossPromoMinSessionsAfterReward = 10;

        public bool JokerFriendFreeActivation;

        public long UpdateRequiredVersion;

        public string UpdateUrlPicture;

        public long UpdateReward;

        /// <summary>
        /// Builds a new object on every call, so a caller can change the result without affecting
        /// later defaults. Some values differ from the ServerAdsConfigVO initializers:
        /// InterestialPlayerLevelEnabled is 2 here against 10, InterestialDelay is 80 against 90,
        /// and BannerSessionEnabled is 0 against 1. BannerDelayFromStart works out to 20.
        /// </summary>
        public static ServerConfingVO GetDefaultConfig()
        {
            return new ServerConfingVO
            {
                Version = 12,
                JokerFriendFreeActivation = false,
                ServerAdsConfig = new ServerAdsConfigVO
                {
                    InterestialPlayerLevelEnabled = 2,
                    InterestialDelay = 80,
                    InterestialExitGame = 40,
                    InterestialBackButton = 50,
                    BannerSessionEnabled = 0,
                    BannerDelayFromStart = 0.2f*100,
                },
                AdsInterstitial = new List<AdSettingVO>()
                {
                    new AdSettingVO
                    {
                        // The interstitial priorities start at 0 and rise by one in list order,
                        // from 0 to 4 across five entries.
                        Id = "adcolony",
                        Priority = 0,
                    },
                    new AdSettingVO
                    {
                        Id = "unity",
                        Priority = 1,
                    },
                    new AdSettingVO
                    {
                        Id = "admobFloor",
                        Priority = 2,
                    },
                    new AdSettingVO
                    {
                        Id = "applovin",
                        Priority = 3,
                    },
                    new AdSettingVO
                    {
                        Id = "admob",
                        Priority = 4,
                    }
                },
                AdsRewarded = new List<AdSettingVO>()
                {
                    new AdSettingVO
                   	{
                   		// The rewarded list has four entries with priorities 0 to 3. It lacks one
                   		// of the interstitial ids and gives another id a different priority than
                   		// in the interstitial list.
                   		Id = "adcolony",
                   		Priority = 0,
                   	},
                	new AdSettingVO
                	{
                		Id = "unity",
                		Priority = 1,
                	},
                   	new AdSettingVO
			     	{
			     		Id = "admob",
			     		Priority = 2,
			        },
			     	new AdSettingVO
			     	{
			     		Id = "applovin",
			    		Priority = 3,
			     	}
                },
                AdsBanner = new List<AdSettingVO>()
                {
                    new AdSettingVO
                    {
                        // The banner list has two entries, with priorities 0 and 1.
                        Id = "admobSmart",
                        Priority = 0,
                    },
                	new AdSettingVO
                	{
                		Id = "admobClassic",
                		Priority = 1,
                	}
                },
                CrossPromoEnabled = false,
                CrossPromoMinSessionsAfterReward = 10,
                CrossPromoItems = new List<ServerCrossPromoItemVO>
                {
                    new ServerCrossPromoItemVO
                    {
                        // Each default promo item has reward 10, at most 10 impressions,
                        // StartFromSession 0, an empty custom link and an empty country list.
                        // Promo priorities run from 1 to 3, while the ad lists start at 0.
                        // CrossPromoEnabled is false in this default.
                        Priority = 1,
                        PackageName = "slots.slot.machine.casino",
                        Reward = 10,
                        UrlPicture = "http://www.promo-cdn.example/slotsV4/crossPromoToSlotsV4.png",
                        MaxImpressions = 10,
                        UrlCustomLink = string.Empty,
                        StartFromSession = 0,
                        AllowedCountries = new List<string>(),
                    },

                    new ServerCrossPromoItemVO
                    {
                        Priority = 2,
                        PackageName = "slot.machines.casino.slots.city",
                        Reward = 10,
                        UrlPicture = "http://www.promo-cdn.example/slotsCity/crossPromoToCity.png",
                        MaxImpressions = 10,
                        UrlCustomLink = string.Empty,
                        StartFromSession = 0,
                        AllowedCountries = new List<string>(),
                    },

                    new ServerCrossPromoItemVO
                    {
                        Priority = 3,
                        PackageName = "slot.machines.casino.slots",
                        Reward = 10,
                        UrlPicture = "http://www.promo-cdn.example/slotsv2/crossPromoToSlotsV2.png",
                        MaxImpressions = 10,
                        UrlCustomLink = string.Empty,
                        StartFromSession = 0,
                        AllowedCountries = new List<string>(),
                    },
                    
                }
            };
        }
    }
}
