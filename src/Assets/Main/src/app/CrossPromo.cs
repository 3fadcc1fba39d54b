/*
 * Decides whether a cross-promotion for another app can be shown, picks which one, counts its
 * impressions and pays a reward once the promoted app is found installed. CanShowCrossPromo must
 * run first, because it rebuilds m_PossibleItemsFromServer from the server config, and
 * GetActiveLocalPromo and TryToGetNewCrossPromo then read that list. Per-app state lives in the
 * profile's CrossPromoApps records, which are changed in place and persisted with Save.
 * CrossPromoLastEndSession is set when an app reaches its impression cap or is rewarded, and it
 * blocks promos for a configured number of sessions.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.screens;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using UnityEngine;

namespace Assets.Main.src.app
{
    public class CrossPromo
    {
        /// <summary>
        /// Server items still eligible, sorted by ascending Priority so index 0 is the candidate;
        /// null until CanShowCrossPromo has run once.
        /// </summary>
        public List<ServerCrossPromoItemVO> m_PossibleItemsFromServer;

        static CrossPromo m_Instance;

        /// <summary>
        /// Created on first access and shared afterwards.
        /// </summary>
        public static CrossPromo Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new CrossPromo();
                }
                return m_Instance;
            }
        }

        public CrossPromo()
        {
        }

        /// <summary>
        /// Returns true when a record exists or was just created for the top eligible server item;
        /// as a side effect it may append and save a new profile record through
        /// TryToGetNewCrossPromo.
        /// </summary>
        public bool CanShowCrossPromo()
        {
            if (!ServerModel.Instance.CurrentServerConfig.CrossPromoEnabled)
            {
                return false;
            }

            // Cooldown example: with CrossPromoLastEndSession 10 and
            // CrossPromoMinSessionsAfterReward 3, sessions 11 and 12 return false and session 13
            // continues; a value of 0 means no cooldown has started.
            if (((UserModel.Instance.UserProfileVo.CrossPromoLastEndSession != 0) && 
                ((UserModel.Instance.UserProfileVo.CrossPromoLastEndSession + ServerModel.Instance.CurrentServerConfig.CrossPromoMinSessionsAfterReward) > UserModel.Instance.UserProfileVo.SessionCounter)))
            {
                return false;
            }

            // Must come before GetActiveLocalPromo, which filters against the list built here.
            CreatePossibleCrossPromoFromServer();
            CrossPromoAppVO localPromoApp = GetActiveLocalPromo();
            if (localPromoApp == null)
            {
                // No stored record matches the top server item, so one is created and saved for
                // it.
                localPromoApp = TryToGetNewCrossPromo();

            }

            if (localPromoApp != null)
            {
                return true;
            }

            return false;
        }

        private void CreatePossibleCrossPromoFromServer()
        {
            m_PossibleItemsFromServer = ServerModel.Instance.CurrentServerConfig.CrossPromoItems.ToList();
            // Shallow copy: the list can be walked on its own, but UpdateLocalVO still changes the
            // profile's own record objects.
            List<CrossPromoAppVO> profileCrossAppsCopy = UserModel.Instance.UserProfileVo.CrossPromoApps.ToList();

            //ak mam nainstalovanu aplikaciu, ktora sa na serveri uz nachadza (je nastaven) tak ju rovno z listu vyhadzem ako mozny prvok na zobrazenie
            //rovnako vyhadzem prvky, ktore nespadaju pod povolenu krajinu alebo este nedosiahli potrebnu session
            m_PossibleItemsFromServer.RemoveAll(x =>
            {
                // An item is kept only if the system language is allowed, the session counter has
                // reached StartFromSession and the package is not installed; every other item is
                // removed.
                return (IsAllowedCountry(x.AllowedCountries) && x.StartFromSession <= UserModel.Instance.UserProfileVo.SessionCounter) ? AndroidNativeFunctions.isInstalledApp(x.PackageName) == true : true;

            });


            for (int i = profileCrossAppsCopy.Count - 1; i >= 0; i--)
            {
                CrossPromoAppVO localItem = profileCrossAppsCopy[i];
                ServerCrossPromoItemVO itemInserver = m_PossibleItemsFromServer.Find(x =>
                {
                    return x.PackageName == localItem._PackageName;
                });

                // Records not yet rewarded are refreshed from the current server values.
                if(localItem._IsRewarded == false)
                {
                    if (itemInserver != null)
                    {
                        UpdateLocalVO(localItem, itemInserver);
                    }

                }

                if (itemInserver != null)
                {
                    // A rewarded record, or one whose impressions reached the server's
                    // MaxImpressions (for example 5 impressions against a cap of 5), takes its
                    // server item out of the candidates.
                    if(localItem._IsRewarded || localItem._Impressions >= itemInserver.MaxImpressions)
                    {
                        m_PossibleItemsFromServer.Remove(itemInserver);
                    }
                }
            }

            //setridime zoznam serverovych prvkov podla priority
            m_PossibleItemsFromServer = m_PossibleItemsFromServer.OrderBy((x) =>
            {
                // OrderBy is stable, so items with equal Priority keep their server order; the
                // lowest Priority ends up first.
                return x.Priority;
            }).ToList();
        }

        /// <summary>
        /// Returns the stored record for the first entry of m_PossibleItemsFromServer, or null when
        /// that entry has no usable record; records for lower candidates are never returned.
        /// </summary>
        public CrossPromoAppVO GetActiveLocalPromo()
        {

            List<CrossPromoAppVO> possibleLocalItems = UserModel.Instance.UserProfileVo.CrossPromoApps.ToList();
            //odstranujem uz odmenene promo
            possibleLocalItems.RemoveAll(x =>
            {
                return x._IsRewarded;
            });

            //odstranujem duplicitne promo
            for (int i = possibleLocalItems.Count - 1; i >= 0; i--)
            {
                // Walking backwards removes an entry while its package still appears more than
                // once, so only the earliest occurrence survives: [A, B, A] becomes [A, B].
                if(possibleLocalItems.Count(x=>
                {
                    return x._PackageName == possibleLocalItems[i]._PackageName;
                }) > 1)
                {
                    possibleLocalItems.RemoveAt(i);
                }

            }

            // Checks against every configured server item, not only the filtered candidates, so
            // capped records drop out even when their server item was removed for another reason.
            for (int i = ServerModel.Instance.CurrentServerConfig.CrossPromoItems.Count - 1; i >= 0; i--)
            {
                ServerCrossPromoItemVO serverItem = ServerModel.Instance.CurrentServerConfig.CrossPromoItems[i];

                //odstranim client zaznamy, ktore uz presiahli maximalny svoj pocet impresion
                possibleLocalItems.RemoveAll(x =>
                {
                    return (x._Impressions >= serverItem.MaxImpressions) && (serverItem.PackageName == x._PackageName);
                });
            }


            //odstranujem tie lokalne zaznamy, ktore nespadaju pod pointer server zoznamu
            for (int i = possibleLocalItems.Count - 1; i >= 0; i--)
            {
                // Keeps only records whose package is still among the filtered candidates.
                if(m_PossibleItemsFromServer.Any(x=>
                {
                    return x.PackageName == possibleLocalItems[i]._PackageName;
                }) == false)
                {
                    possibleLocalItems.RemoveAt(i);
                }
            }


            //setridime podla priority
            possibleLocalItems = possibleLocalItems.OrderBy(x =>
              {
                  return x._Priority;
              }).ToList();


            if (possibleLocalItems.Count > 0 && m_PossibleItemsFromServer.Count>0)
            {
                CrossPromoAppVO matchingLocalItem = possibleLocalItems.Find(x => x._PackageName == m_PossibleItemsFromServer[0].PackageName);
                if (matchingLocalItem != null)
                {
                    return matchingLocalItem;
                }
            }

            return null;

        }

        private CrossPromoAppVO TryToGetNewCrossPromo()
        {
            //prvok cross promo sa nenasiel v lokalnom zozname preto ideme porovnavat, ci neexistuje nejaky zaznam, ktory je aktualny

            if(m_PossibleItemsFromServer.Count > 0)
            {
                // Creates a record for the highest-priority candidate; null when no candidate
                // passed the filters.
                return CreateCrossPromo(m_PossibleItemsFromServer[0]);
            }

            return null;
        }

        /// <summary>
        /// An empty list admits everyone; otherwise one entry must equal the name of Unity's
        /// Application.systemLanguage value, such as "English", compared case-sensitively.
        /// </summary>
        private bool IsAllowedCountry(List<string> allowedCountries)
        {
            if (allowedCountries.Count == 0)
            {
                return true;
            }

            return allowedCountries.IndexOf(Application.systemLanguage.ToString()) != -1;
        }

        /// <summary>
        /// Starts a record with zero impressions, copies the server fields through UpdateLocalVO,
        /// then appends and saves it so GetActiveLocalPromo finds it on later calls.
        /// </summary>
        private CrossPromoAppVO CreateCrossPromo(ServerCrossPromoItemVO serverCrossPromo)
        {
            CrossPromoAppVO crossPromo = new CrossPromoAppVO();
            
           
            crossPromo._PackageName = serverCrossPromo.PackageName;
            crossPromo._Impressions = 0;
            crossPromo._InstallAccepted = false;
            crossPromo._IsRewarded = false;

            UpdateLocalVO(crossPromo, serverCrossPromo);

            UserModel.Instance.UserProfileVo.CrossPromoApps.Add(crossPromo);
            UserModel.Instance.UserProfileVo.Save();
            return crossPromo;
        }

        /// <summary>
        /// Copies display and priority fields only; impressions and the install and reward flags
        /// are left as they are.
        /// </summary>
        private void UpdateLocalVO(CrossPromoAppVO locaApp, ServerCrossPromoItemVO serverItem)
        {
            locaApp._LastServerReward = serverItem.Reward;
            locaApp._LastServerPictureURL = serverItem.UrlPicture;
            locaApp._UrlCustomLink = serverItem.UrlCustomLink;
            locaApp._AllowedCountries = serverItem.AllowedCountries;
            locaApp._Priority = serverItem.Priority;
        }


        /// <summary>
        /// Call once per shown promo. It looks the item up in the full server config; with a cap of
        /// 3, the third impression sets CrossPromoLastEndSession to the current session and starts
        /// the cooldown.
        /// </summary>
        public void TrackShowCross(CrossPromoAppVO crossPromo)
        {
            crossPromo._Impressions++;
            ServerCrossPromoItemVO serverItem = ServerModel.Instance.CurrentServerConfig.CrossPromoItems.Find(x =>
            {
                return x.PackageName == crossPromo._PackageName;
            });


            if (crossPromo._Impressions >= serverItem.MaxImpressions)
            {
                UserModel.Instance.UserProfileVo.CrossPromoLastEndSession = UserModel.Instance.UserProfileVo.SessionCounter;
            }

            TrackAnalytics(crossPromo, "impresion");
            UserModel.Instance.UserProfileVo.Save();       
        }

        /// <summary>
        /// Forwards the label with the package name and current impression count to
        /// AnalyticsWrapper.TrackCrossPromo.
        /// </summary>
        private void TrackAnalytics(CrossPromoAppVO app, string impresionOrInstalled)
        {
            AnalyticsWrapper.TrackCrossPromo(app._PackageName, impresionOrInstalled, app._Impressions);
        }


        /// <summary>
        /// Pays for an accepted install once the promoted package is installed; returns true only
        /// when it paid.
        /// </summary>
        public bool TryToGetReward()
        {
            CrossPromoAppVO selectedCrossPromo = null;
            List<CrossPromoAppVO> localCrossList = UserModel.Instance.UserProfileVo.CrossPromoApps;

            for (int i = 0; i < localCrossList.Count; i++)
            {
                CrossPromoAppVO crossLocalItem = localCrossList[i];

                // When several records are accepted and unrewarded, the last one in the list is
                // the one checked.
                if (crossLocalItem._InstallAccepted && !crossLocalItem._IsRewarded)
                {
                    selectedCrossPromo = crossLocalItem;
                }
            }



            if (selectedCrossPromo != null)
            {
                string pnGame = selectedCrossPromo._PackageName;

                if (AndroidNativeFunctions.isInstalledApp(pnGame) == true)
                {
                    // Once marked rewarded, the record fails the selection test above, so later
                    // calls do not pay for it again.
                    selectedCrossPromo._IsRewarded = true;
                    TrackAnalytics(selectedCrossPromo, "installed");

                    // Starts the same session cooldown as reaching the impression cap.
                    UserModel.Instance.UserProfileVo.CrossPromoLastEndSession = UserModel.Instance.UserProfileVo.SessionCounter;

                    // The popup is queued through CallBackManager while the currency below is
                    // added directly; both use _LastServerReward times the hourly basic income,
                    // for example 2 × 500 = 1000.
                    CallBackManager.Instance.AddCallBack(0.1f, () =>
                    {
                        ScreenHolder.Instance.ShowScreen<PurchaseRewardPopupView>((popup) =>
                        {
                            popup.SetParams(selectedCrossPromo._LastServerReward * ProfileHelper.GetIncomecHourlyCreditsBasic(), "Installation successful\nEnjoy your free credits!");
                        });

                    }, 0);


                    ProfileHelper.AddSoftCurrency(selectedCrossPromo._LastServerReward * ProfileHelper.GetIncomecHourlyCreditsBasic(), "CROSS_PROMO", false, 0.4f);
                   
                    UserModel.Instance.UserProfileVo.Save();



                    return true;
                }
            }
            return false;
        }

    }
}
