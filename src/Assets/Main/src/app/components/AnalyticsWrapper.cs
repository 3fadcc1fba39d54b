/*
 * Collects gameplay, purchase and UI analytics and hands them on as named events: to
 * InfinarioTrack, to Firebase Analytics with a shared block of player context, and, for real
 * payments, also to the Facebook and AppLovin SDKs. Spin play is summarised in static counters.
 * ReportSpinStart opens a run and resets the per-run counters once the previous run has been
 * reported. ReportSpinEnd, ReportRisk, ReportLevelUpReward and TrackJackpotWon update the
 * counters, and TrackSpinEnd sends the summary once per run. Most per-run counters have a g_ twin
 * that keeps growing across runs, and the component also times two popup types from their change
 * signal to their close signal.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using Firebase.Analytics;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.game.engines.Social;

namespace Assets.Main.src.app.components
{
    public class AnalyticsWrapper : MonoBehaviour
    {
        public static bool TrackToInfinario = false;

        /// <summary>
        /// Unity calls Start once the component is enabled. From then on, popup change and close
        /// signals on ScreenHolder.Instance reach the two handlers below, so no popup is timed
        /// before this runs.
        /// </summary>
        private void Start () 
        {
            ScreenHolder.Instance.SIGNAL_CLOSE_POPUP.AddListener(OnPopupClosed);
            ScreenHolder.Instance.SIGNAL_POP_UP_CHANGED.AddListener(OnPopupChanged);
        }

        /// <summary>
        /// Path ids of the only popups whose open time is measured; both handlers return at once
        /// for any other screen item. Because it is static readonly, the list is built when the
        /// class is first used, through ScreenHolder.GetPathId for each view type.
        /// </summary>
        private static readonly List<string> AllowedPopups = new List<string>
        {
            ScreenHolder.GetPathId<CityShopPopUpView>(),
            ScreenHolder.GetPathId<CityStatusInfoPopup>(),
        };

        public void InitializeAnalytics()
        {
            TrackSessionStart();
        }

        /// <summary>
        /// Creates a timer under the popup's path id, so OnPopupClosed can later read how long the
        /// same id has been open.
        /// </summary>
        private void OnPopupChanged(ScreenItem screenItem)
        {
            if (!AllowedPopups.Contains(screenItem.GetPathId()))
            {
                return;
            }

            SimpleTimer.CreateTimer(screenItem.GetPathId());
        }

        /// <summary>
        /// Reads the seconds elapsed on the timer stored under this popup's path id, then creates
        /// that timer again. The event is passed on only when the elapsed value is above zero, so a
        /// close that comes less than a whole second after the change sends nothing.
        /// </summary>
        private void OnPopupClosed(ScreenItem screenItem, bool allPopups)
        {
            if (!AllowedPopups.Contains(screenItem.GetPathId()))
            {
                return;
            }

            // The popup's path id is the key shared with OnPopupChanged; both handlers must derive
            // it the same way for the timing to match.
            int timeElapsed  = SimpleTimer.GetSecondsElapsed(screenItem.GetPathId());

            SimpleTimer.CreateTimer(screenItem.GetPathId());

            if (timeElapsed > 0)
            {
                InfinarioTrack("popup_closed", new Dictionary<string, object>{
                    {"screenItem", screenItem},
                    {"duration", timeElapsed}
                });
            }
        }
        static Dictionary<string, object> InfinarioTrack(string eventType, Dictionary<string, object> properties = null, Dictionary<string, object> overrideAllProperties = null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            return parameters;
        }



        private static Dictionary<string, object> GetAnyEventProperies()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            if (MainContextBootstrap.Instance._isProfileInitialized)
            {
                parameters.Add("player_level", ProfileHelper.GetPlayerLevel());

                float playerLevelProgress = ProfileHelper.GetPlayerLevel() + ProfileHelper.GetLevelProgress();
                playerLevelProgress = (float)Math.Round((decimal)playerLevelProgress, 4, MidpointRounding.AwayFromZero);

                parameters.Add("player_level_progress", playerLevelProgress);

                parameters.Add("player_credits", ProfileHelper.GetSoftCurrency());
                parameters.Add("player_session", ProfileHelper.GetPlayerSession());
                parameters.Add("slot_type", slot_type);
                parameters.Add("player_min_bet", ProfileHelper.GetMinBetByPlayerLevel(ProfileHelper.GetPlayerLevel()));
                parameters.Add("player_max_bet", ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel()));
                parameters.Add("player_current_bet", GameModel.Instance._GameState.CurrentSelectedBet);
                parameters.Add("player_total_spins", ProfileHelper.GetTotalSpins());
                parameters.Add("purchase_tier", ProfileHelper.GetCurrentPurchaseTier());
                
                parameters.Add("time_to_free_coins", (int)LuckyWheelButtonScript.GetLuckyTimerFloat());
                parameters.Add("session_duration", (int)(Time.realtimeSinceStartup - m_StartTimeGlobal));
                parameters.Add("app_version", SettingsConstats.APP_VERSION);

                parameters.Add("_NR_session_game_index", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.GameSession);
                parameters.Add("_NR_day_since_first_session", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.DaysSinceFirstSession);                
                parameters.Add("_NR_retention_delay", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.RetentionDelay);
                parameters.Add("_NR_player_activity", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.PlayerActivity);
                parameters.Add("_NR_player_activity_week", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.PlayerActivityLastWeek);
                parameters.Add("_NR_RTP_history", UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.RTPHistory);
                parameters.Add("_NR_global_payment_count", UserModel.Instance.UserProfileVo.PlayerRideVO.PaymentCountGlobal);

                parameters.Add("group_test", UserModel.Instance.UserProfileVo.TestGroup);
                
                parameters.Add("extra_currency_1", UserModel.Instance.UserProfileVo.ExtraCurrency1);
                parameters.Add("extra_currency_1_spent", UserModel.Instance.UserProfileVo.ExtraCurrency1Spent);

                parameters.Add("city_status", ProfileHelper.GetCityStatus()._Status);
                parameters.Add("city_status_progress", ProfileHelper.GetCityStatus()._Progress);
                CityInfo cityInfo = CityHelper.GetCityInfo();
                parameters.Add("total_income", cityInfo.DailySoftCurrencyIncomeTotal);
                parameters.Add("city_buildings", cityInfo.Buildings);
                parameters.Add("city_upgrades", cityInfo.Upgrades);
                parameters.Add("city_decorations", cityInfo.Decorations);



                double liveOps_remaningHours = (LiveOpsController.Instance.End - TimeManager.Instance.GetCurrentTime()).TotalHours;
                parameters.Add("live_ops_active", GameModel.Instance._GameState.LiveOps.SlotID);
                parameters.Add("live_ops_time_left_hours", liveOps_remaningHours);
            }

            return parameters;
        }

        /// <summary>
        /// Adds the player context to the caller's list in place, so a list passed in comes back
        /// longer. When null is passed, a fresh empty list is used instead.
        /// </summary>
        public static void FirebaseTrack(string eventType, List<Parameter> parameters = null)
        {
            if (parameters == null) parameters = new List<Parameter> { };

            // Player context is appended only once the profile is initialized; before that, only
            // the caller's own parameters are sent.
            if (MainContextBootstrap.Instance._isProfileInitialized)
            {
                parameters.Add(new Parameter(FirebaseAnalytics.ParameterLevel, ProfileHelper.GetPlayerLevel()));

                // The whole player level plus the fractional progress gives one number, such as
                // level 12 with progress 0.4567891 becoming 12.4568. The rounding goes through
                // decimal with AwayFromZero, so a midpoint such as 0.00005 rounds up.
                float playerLevelProgress = ProfileHelper.GetPlayerLevel() + ProfileHelper.GetLevelProgress();
                playerLevelProgress = (float)Math.Round((decimal)playerLevelProgress, 4, MidpointRounding.AwayFromZero);

                parameters.Add(new Parameter("player_level_progress", playerLevelProgress));

                parameters.Add(new Parameter("player_credits", ProfileHelper.GetSoftCurrency()));
                parameters.Add(new Parameter("player_session", ProfileHelper.GetPlayerSession()));
                parameters.Add(new Parameter("player_min_bet", ProfileHelper.GetMinBetByPlayerLevel(ProfileHelper.GetPlayerLevel())));
                parameters.Add(new Parameter("player_max_bet", ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel())));
                parameters.Add(new Parameter("player_current_bet", GameModel.Instance._GameState.CurrentSelectedBet));
                parameters.Add(new Parameter("player_total_spins", ProfileHelper.GetTotalSpins()));
                parameters.Add(new Parameter("purchase_tier", ProfileHelper.GetCurrentPurchaseTier()));
                
                parameters.Add(new Parameter("time_to_free_coins", (int)LuckyWheelButtonScript.GetLuckyTimerFloat()));
                // m_StartTimeGlobal is set only by TrackSessionStartVirtual. Until that runs it
                // keeps the static default of 0, so this value counts seconds since the app
                // started, truncated to an int.
                parameters.Add(new Parameter("session_duration", (int)(Time.realtimeSinceStartup - m_StartTimeGlobal)));
                parameters.Add(new Parameter("app_version", SettingsConstats.APP_VERSION));
            }

            // An empty list at this point means neither the caller nor the profile supplied any
            // parameters, so the event is logged by name only.
            if (parameters.Any())
            {
                FirebaseAnalytics.LogEvent(eventType, parameters.ToArray());
            }
            else
            {
                FirebaseAnalytics.LogEvent(eventType);
            }
        }

        public static void TrackFirstRun() 
        { 
            InfinarioTrack("first_run");
        }
        
        public static void TrackSessionLogin()
        {
            InfinarioTrack("session_login", new Dictionary<string, object>
            {
                {"is_anonymous", UserModel.Instance.UserProfileVo.IsAnonymous}
            });
        }

        /// <summary>
        /// Collects the finished game session's ride figures and the spin credit history. The plain
        /// properties go to InfinarioTrack at once. A second, extended event that also carries the
        /// compressed history is scheduled through CallBackManager.
        /// </summary>
        public static void TrackGameSessionEnd()
        {
            PlayerRideVO rideVO = UserModel.Instance.UserProfileVo.PlayerRideVO;

            HistoryCreditInfo historyData = UserSpinCreditHistory.LoadCreditHistory();
            // GetStats needs at least two history entries; with fewer, all three trend values stay
            // 0.
            StatsSpinHistory history = GetStats(historyData.CreditHistory);

            // CreditExtra is serialised to JSON and compressed. The "extra_credit" prefix marks
            // where this part begins once it is appended after the compressed history.
            string toSave = Newtonsoft.Json.JsonConvert.SerializeObject(rideVO.CreditExtra);
            string rideCompressed = "extra_credit" + ZipHelper.Compress(toSave);
            string totalCompressed = historyData.CompressedData + rideCompressed;

            var properties = new Dictionary<string, object>
                {
                    {"_NR_session_game_duration", rideVO.SessionDuration},
                    {"_NR_spin_index", rideVO.SpinIndex},
                    {"_NR_spin_index_real", rideVO.SpinIndexReal},
                    {"_NR_spin_count_teor", rideVO.SpinCountTeor},
                    {"_NR_RTP", rideVO.RTP},
                    {"_NR_RTP_avg", Assets.Main.src.app.components.ride.RideControler.GetAvgRTP(rideVO)},
                    {"_NR_realRTP", rideVO.RealRTP},
                    {"_NR_condition_for_RTP", rideVO.ConditionForRTP},
                    {"_NR_payment_count", rideVO.PaymentCount},
                    {"_NR_credit_payment_sum", rideVO.CreditPaymentSum},
                    {"_NR_credit_free_sum", rideVO.CreditFreeSum},
                    {"_NR_start_credit", rideVO.CreditStart},
                    {"_NR_avg_relative_bet", rideVO.BetRelativeAvg},
                    {"_NR_max_credit", rideVO.CreditMax},
                    {"_NR_stats_difference", history.stats_difference},
                    {"_NR_stats_linear_deviation", history.stats_linear_deviation},
                    {"_NR_stats_linear_standard_deviation", history.stats_linear_standard_deviation},
                    {"_NR_data_length", historyData.CompressedData.Length}
                };

            var trackedData = InfinarioTrack("game_session_end", properties);

            // The deep clone is a separate dictionary, so adding the large _NR_data_ride entry
            // leaves properties untouched.
            trackedData = ObjectExtensions.DeepClone(properties);
            trackedData["_NR_data_ride"] = totalCompressed;


			// The extended event is registered through CallBackManager with 10 as its first
			// argument. Its dictionary goes in as overrideAllProperties rather than as properties.
			CallBackManager.Instance.AddCallBack(10, () => { InfinarioTrack("game_session_end_extended",overrideAllProperties:trackedData); });
        }

        public static void TrackSessionStart()
        {
        }

        /// <summary>
        /// Marks the start of a virtual session. From now on, session_duration in FirebaseTrack is
        /// measured from this point.
        /// </summary>
        public static void TrackSessionStartVirtual()
        {
            m_StartTimeGlobal = Time.realtimeSinceStartup;
            InfinarioTrack("session_start_virtual");
        }

        public static void TrackSessionEnd()
        {
        }

        /// <summary>
        /// Records a jackpot win in the per-run and all-time counters, then passes the jackpot
        /// progress and win details to InfinarioTrack.
        /// </summary>
        public static void TrackJackpotWon(string wheelType, string jackpotId, long winCredits, int freeSpins)
        {
            // The peak balance assumes the win is added to the current soft currency. For example,
            // with a balance of 5000, a win of 2000 and a coins_max of 6000, coins_max becomes
            // 7000.
            if ((ProfileHelper.GetSoftCurrency() + winCredits) > coins_max)
            {
                coins_max = (ProfileHelper.GetSoftCurrency() + winCredits);
            }
            if (coins_max > g_coins_max)
            {
                g_coins_max = coins_max;
            }

            // Only these five exact jackpot ids raise a type counter. Any other id still adds its
            // free spins and coins below but counts under no type.
            if (jackpotId == "JackpotGrand")
            {
                jackpot_grand_won++;
                g_jackpot_grand_won++;
            }
            else if (jackpotId == "JackpotMajor")
            {
                jackpot_major_won++;
                g_jackpot_major_won++;
            }
            else if (jackpotId == "JackpotMinor")
            {
                jackpot_minor_won++;
                g_jackpot_minor_won++;
            }
            else if (jackpotId == "price")
            {
                jackpot_price_won++;
                g_jackpot_price_won++;
            }
            else if (jackpotId == "free_games")
            {
                jackpot_free_spins_won++;
                g_jackpot_free_spins_won++;
            }

            jackpot_free_spins += freeSpins;
            g_jackpot_free_spins += freeSpins;

            jackpot_coins_earned += winCredits;
            g_jackpot_coins_earned += winCredits;

            // Each progress value is the shared jackpot counter divided by a capacity constant for
            // one bet tier. The minor counter is set against three tiers, the major against two
            // and the grand against one.
            float progressMinor1 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
            float progressMinor2 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
            float progressMinor3 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
            
            float progressMajor1 = UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
            float progressMajor2 = UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;

            float progressGrand = UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;

            InfinarioTrack("jackpot_won",
                new Dictionary<string, object>
                {
                    {"minor_min_bet_progress", progressMinor1},
                    {"minor_mid_bet_progress", progressMinor2},
                    {"minor_max_bet_progress", progressMinor3},

                    {"major_mid_bet_progress", progressMajor1},
                    {"major_max_bet_progress", progressMajor2},

                    {"grand_max_bet_progress", progressGrand},

                    {"wheel_type", wheelType},
                    {"jackpot_free_spins", freeSpins},
                    {"jackpot_type", jackpotId},
                    {"jackpot_coins_won", winCredits}
                }
            );
        }

        /// <summary>
        /// Passes the spins played this session and, only when the current slot definition id is
        /// "SlotDefTigers", that slot's jackpot counter. Any other slot sends -1 as
        /// slot_progression.
        /// </summary>
        public static void TrackActionNoCredits()
        {
            InfinarioTrack("action_no_credit",
                new Dictionary<string, object>
                {
                    {"player_session_spins", ProfileHelper.GetTotalSpinsOnSession()},
                    {"slot_progression", LevelScreenView.Instance._CurrentSlotsDefinition._SlotId == "SlotDefTigers" ? UserModel.Instance.UserProfileVo.TigersJackpotCounter : -1 },
                });
        }

        public static void TrackHourlyBonus(int pointer)
        {
            InfinarioTrack("hourly_bonus", new Dictionary<string, object>
            {
                { "pointer", pointer },
            });
        }

        public static void TrackDoubleRewardMax(long reward)
        {
            InfinarioTrack("double_reward_max", new Dictionary<string, object>
            {
                { "reward", reward},
            });
        }

        public static void TrackSpin()
        {
            InfinarioTrack("spin_bonus", new Dictionary<string, object>());
        }

        public static void TrackClearedLocalStorage()
        {
            InfinarioTrack("local_storage_cleared", new Dictionary<string, object>());
        }

        public static void TrackShopBonus()
        {
            InfinarioTrack("shop_bonus", new Dictionary<string, object>());
        }

        /// <summary>
        /// The event name is built from the operation, so operation "sell" gives "building_sell".
        /// The building's definition id is sent under the key "screenItem", and the category enum
        /// is sent as its name.
        /// </summary>
        public static void TrackBuildingOperation(string operation, BuildingVO building, BuildingDefinition def, long reward = 0, long sellPrice = 0)
        {
            InfinarioTrack("building_" + operation, new Dictionary<string, object> 
            { 
                { "screenItem", building.BuildingDefinitionId },
                { "level", building.CurrentBuildingLevel},
                { "currency_1_cost", building.SpentExtraCurrency},
                { "sell_price_currency_1", sellPrice},
                { "reward", reward},
                { "category", def._Category.ToString()},
            });
        }

        public static void TrackBuildingCollect(long reward)
        {
            InfinarioTrack("city_collect", new Dictionary<string, object> { { "reward", reward } });
        }

        public static void TrackGroup(string version)
        {
            // The event name is the literal "group_test_", with the version only in the
            // properties.
            InfinarioTrack("group_test_", new Dictionary<string, object> { { "version", version } });
        }

        public static void TrackTutorialStep(string stepId)
        {
            InfinarioTrack("tutorial_step", new Dictionary<string, object> { { "stepId", stepId } });
        }

        public static void TrackCrossPromo(string packageName, string info, int impression)
        {
            InfinarioTrack("cross_promo", new Dictionary<string, object> 
            { 
                { "packageName",packageName },
                { "info", info },
                { "impression", impression },
            });
        }

        /// <summary>
        /// timeInfo is formatted with "n4" in the current culture: four decimals with group
        /// separators, such as 1234.5 giving "1,234.5000" under an English culture.
        /// </summary>
        public static void TrackPurchaseInicialized(string info, int times, float timeInfo, string extendedInfo = "")
        {
            InfinarioTrack("purchase_script", new Dictionary<string, object>
            {
                { "info", info },
                { "times", times },
                { "time_info", timeInfo.ToString("n4") },
                { "extended_info", extendedInfo },
            });
        }

        public static void VideoRewarded(string wherePressed, float winMultiplier)
        {

            InfinarioTrack("video_rewarded", new Dictionary<string, object> { { "placement", wherePressed }
                                                                            , { "win_multiplier", winMultiplier } });
        }

        public static void TrackUpdateNewVersion(string info)
        {
            InfinarioTrack("update_new_version", new Dictionary<string, object> { { "info", info } });
        }

        /// <summary>
        /// Checks three hard-coded package names on the device. Each one found is reported to both
        /// InfinarioTrack and FirebaseTrack and raises the counter. A last InfinarioTrack call,
        /// made whether or not any package is installed, carries the count from 0 to 3.
        /// </summary>
        public static void TrackNordedorGames()
        {
			int counter = 0;

			if (AndroidNativeFunctions.isInstalledApp("slots.casino.slot.machine") == true)
			{
				InfinarioTrack("nordedor_games", new Dictionary<string, object>
				{
					{"package_name", "slots.casino.slot.machine"},
				});

				FirebaseTrack("nordedor_games", new List<Parameter>
				{
                    new Parameter("package_name", "slots.casino.slot.machine"),
                });

				counter++;
			}

			if (AndroidNativeFunctions.isInstalledApp("slot.machines.casino.slots") == true)
			{
				InfinarioTrack("nordedor_games", new Dictionary<string, object>
				{
					{"package_name", "slot.machines.casino.slots"},
				});

				FirebaseTrack("nordedor_games", new List<Parameter>
				{
                    new Parameter("package_name", "slot.machines.casino.slots"),
                });

				counter++;
			}

			if (AndroidNativeFunctions.isInstalledApp("slot.machines.casino.slots.city") == true)
			{
				InfinarioTrack("nordedor_games", new Dictionary<string, object>
				{
					{"package_name", "slot.machines.casino.slots.city"},
				});

				FirebaseTrack("nordedor_games", new List<Parameter>
				{
                    new Parameter("package_name", "slot.machines.casino.slots.city"),
                });

				counter++;
			}

            InfinarioTrack("nordedor_games", new Dictionary<string, object>
			{
				{"count", counter},
			});
        }

		/// <summary>
		/// Holds the properties of the most recent real payment. TrackOfferConversion merges them
		/// into a "buy" conversion, so the two calls share this field. It stays null until the
		/// first payment in this process.
		/// </summary>
		public static Dictionary<string, object> _LastRealPaymentData = null;

        /// <summary>
        /// Fans one completed purchase out to several sinks. It first stores the payment properties
        /// for later offer conversions. It then logs the purchase with the Facebook and AppLovin
        /// SDKs, passes it to InfinarioTrack, closes the current spin run, and finally logs it to
        /// Firebase with the player context added.
        /// </summary>
        public static void TrackRealPayment(string paymentSystem, string purchaseToken, string purchaseProductId, string gameProductId, string currency, double grossAmount, double baseCost, long coinsBefore)
        {
			_LastRealPaymentData = new Dictionary<string, object>
			{
                {"payment_system", paymentSystem},
                {"purchase_token", purchaseToken},
                {"purchase_product_id", purchaseProductId},
                {"game_product_id", gameProductId},
                {"currency", currency},
                {"grossAmount", grossAmount},
                {"base_cost", baseCost},
                {"player_credits_before", coinsBefore},
            };

            // trigger Facebook purchase event:
			var eventParams = new System.Collections.Generic.Dictionary<string, object>();
			eventParams["mygame_packagename"] = Application.identifier;
			eventParams["game_product"] = gameProductId;
			eventParams["user_group"] = UserModel.Instance.UserProfileVo.TestGroup;
			// The Facebook purchase amount is baseCost cast to float, labelled "EUR", whatever the
			// currency argument says.
			Facebook.Unity.FB.LogPurchase((float)baseCost, "EUR", eventParams);

			var trackEventParams = new System.Collections.Generic.Dictionary<string, string>();
			// InvariantCulture keeps a dot as the decimal separator, so 4.99 is sent as "4.99"
			// even on a device whose locale writes "4,99".
			trackEventParams.Add("amount", baseCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
			trackEventParams.Add("currency", "EUR");
			trackEventParams.Add("receipt_data", purchaseToken);
			// The purchase token is sent as both the receipt data and its signature.
			trackEventParams.Add("receipt_data_signature", purchaseToken);
			AppLovin.TrackEvent("iap", trackEventParams);
			
		   InfinarioTrack("real_payment", _LastRealPaymentData);
            // Ending the spin run here means a purchase reports the current spinning_end summary
            // with end_cause "real_payment". This happens only if the run is still unreported.
            TrackSpinEnd("real_payment");

			FirebaseTrack("real_payment", new List<Parameter>
			{
                new Parameter("payment_system", paymentSystem),
                new Parameter("purchase_token", purchaseToken),
                new Parameter("purchase_product_id", purchaseProductId),
                new Parameter("game_product_id", gameProductId),
                new Parameter("currency", currency),
                new Parameter("grossAmount", grossAmount),
                new Parameter("base_cost", baseCost),
                new Parameter("player_credits_before", coinsBefore),
            });
        }

        /// <summary>
        /// Sends the same failure fields to InfinarioTrack and, with the player context added, to
        /// FirebaseTrack.
        /// </summary>
        public static void TrackPurchaseFailed(string purchaseProductId, string gameProductId, string fauilureReson)
        {
            InfinarioTrack("purchase_failed", new Dictionary<string, object>
			{
                {"purchase_product_id", purchaseProductId},
                {"game_product_id", gameProductId},
                {"failure_reason", fauilureReson},
            });

			FirebaseTrack("purchase_failed", new List<Parameter>
			{
                new Parameter("purchase_product_id", purchaseProductId),
                new Parameter("game_product_id", gameProductId),
                new Parameter("failure_reason", fauilureReson),
            });
        }

        /// <summary>
        /// Firebase gets its predefined level-up event name, while InfinarioTrack gets "level_up".
        /// </summary>
        public static void TrackLevelUp()
        {
			InfinarioTrack("level_up");
			FirebaseTrack(FirebaseAnalytics.EventLevelUp);
        }

        public static void TrackOfferConversion(string popupId, string gameProductId, string type) //type = "show", "buy", "skip"
        {
            var eventParams = new Dictionary<string, object>
            {
                {"popup_id", popupId},
                {"game_product_id", gameProductId},
                {"type", type},
            };
            // Only a "buy" conversion gets the payment fields, taken from whichever real payment
            // was stored last. Merge is an extension method, so how it treats duplicate keys
            // depends on its code.
            if (type == "buy" && _LastRealPaymentData != null)
            {
                eventParams.Merge(_LastRealPaymentData);
            }
		    InfinarioTrack("offer_conversion", eventParams);
        }

        public static void TrackImpression(string popUpId)
        {
            InfinarioTrack("impression", new Dictionary<string, object>{
                {"popup_id", popUpId}
            });
        }

        public static void TrackAdBenchmarkEvent(string placement)
        {
            InfinarioTrack("ad_benchmark_event", new Dictionary<string, object>
            {
                {"placement", placement}
            });
        }

        public static void TrackAngelJackpot(long jackpot_coins_won)
        {
            InfinarioTrack("angel_jackpot", new Dictionary<string, object>
            {
                {"jackpot_coins_won", jackpot_coins_won}
            });
        }

        /// <summary>
        /// Passes the current symbol, the total and the eight symbol flags as separate keys
        /// symbol_1 to symbol_8.
        /// </summary>
        public static void TrackAngelSymbol(string currentSymbol, int total, bool symbol_1, bool symbol_2, bool symbol_3, bool symbol_4, bool symbol_5, bool symbol_6, bool symbol_7, bool symbol_8)
        {
            InfinarioTrack("angle_symbol", new Dictionary<string, object>{
                {"current", currentSymbol},
                {"total", total},
                {"symbol_1", symbol_1},
                {"symbol_2", symbol_2},
                {"symbol_3", symbol_3},
                {"symbol_4", symbol_4},
                {"symbol_5", symbol_5},
                {"symbol_6", symbol_6},
                {"symbol_7", symbol_7},
                {"symbol_8", symbol_8},
            });
        }

        public static void TrackDevilJackpot(long jackpot_coins_won)
        {
            InfinarioTrack("devil_jackpot", new Dictionary<string, object>
            {
                {"jackpot_coins_won", jackpot_coins_won}
            });
        }

        public static void TrackDevilFeatureGame(int devil_wins, int player_wins, string current_winner, int devil_lives_before)
        {
            InfinarioTrack("devil_feature_game", new Dictionary<string, object>{
                {"devil_wins", devil_wins},
                {"player_wins", player_wins},
                {"current_winner", current_winner},
                {"devil_lives_before", devil_lives_before},
            });
        }


        public static void TrackNewCityStatus()
        {
            InfinarioTrack("city_status", new Dictionary<string, object>());
        }

        /// <summary>
        /// Passes one spin's win in credits and its win id to InfinarioTrack.
        /// </summary>
        public static void TrackSpinCompleted(long winCredits, int winId)
        {
            InfinarioTrack("spin_completed", new Dictionary<string, object>
            {
                {"win_credit", winCredits},
                {"win_id", winId}
            });
        }

        /// <summary>
        /// The uid is a fresh value from Infinario.Utils.GenerateCookieId on each call.
        /// </summary>
        public static void TrackTester()
        {
            InfinarioTrack("tester", new Dictionary<string, object>{
                {"uid", Infinario.Utils.GenerateCookieId()},
            });
        }
        public static void TrackLiveOps(LiveOpsAnalayticsType type, string slotID, float progress)
        {
            InfinarioTrack("live_ops", new Dictionary<string, object>{
                {"type", type.ToString()},
                {"progress", progress},
            });
        }

        /// <summary>
        /// Copies each tournament field into a property under its own analytics key, for example
        /// tournamentLength as "duration" and joinTime as "time_left_when_joined".
        /// </summary>
        public static void TrackSocialFinished(SocialDefinitions.TournamentTrackingData data)
        {
            InfinarioTrack("social_slot", new Dictionary<string, object>{
                {"tournament_type", data.tournamentName},
                {"prize_pool", data.prizePool},
                {"prize_won", data.prizeWin},
                {"spins", data.spins},
                {"target_position", data.targetPosition},
                {"real_position", data.realPosition},
                {"players", data.playersCount},
                {"duration", data.tournamentLength},
                {"time_left_when_joined", data.joinTime},
                {"time_left_after_last_spin", data.leaveTime},
                {"finished_active", data.finishedActive},
            });
        }

        public static void TrackEarnVirtualCurrency(string virtualCurrencyName = "credits", long value = 0, string source = "")
        {
        }

        public static void TrackSpendVirtualCurrency(string virtualCurrencyName = "credits", long value = 0, string source = "")
        {
        }

        /// <summary>
        /// Closes the current spin run. The credit history's spin end is recorded on every call,
        /// but the spinning_end summary is sent only while m_reported is 0. Setting it to 1 makes
        /// later calls skip the summary until ReportSpinStart opens a new run.
        /// </summary>
        public static void TrackSpinEnd(string endCause)
        {
            UserSpinCreditHistory.ActionSpinEnd();
            // was_broke is true only for the exact end cause "action_no_credit"; every other
            // cause, such as "real_payment", gives false.
            bool wasBroke = endCause == "action_no_credit";

            if (m_reported == 0)
            {
                m_reported = 1;
                
                float progressMinor1 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET;
                float progressMinor2 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET;
                float progressMinor3 = UserModel.Instance.UserProfileVo.SizzlingJackpotMinorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET;
                
                float progressMajor1 = UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET;
                float progressMajor2 = UserModel.Instance.UserProfileVo.SizzlingJackpotMajorCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET;

                float progressGrand = UserModel.Instance.UserProfileVo.SizzlingJackpotGrandCounter / AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET;


                // Every value here is a per-run counter filled in by the Report methods since the
                // last reset. The g_ totals are not sent.
                InfinarioTrack("spinning_end",
                    new Dictionary<string, object>
                    {
                        {"coins_starting", coins_starting},
                        {"coins_min",coins_min },
                        {"coins_max",coins_max },
                        {"level_up_reward", level_up_reward},

                        {"end_cause", endCause},
                        {"was_broke", wasBroke},
                        {"last_spin", last_spin},
                        {"last_spin_multiplier", last_spin_multiplier},

                        {"spins_won", spins_won},
                        {"spins_count", spins_count},
                        {"spins_lost", spins_lost},

                        {"coins_earned", coins_earned},
                        {"coins_bet", coins_bet},


                        {"wins_low", wins_low},
                        {"wins_fire", wins_fire},
                        {"wins_big", wins_big},
                        {"wins_mega", wins_mega},
                        {"highest_multiplier_reached", highest_multiplier_reached},

                        {"duration", (int)(Time.realtimeSinceStartup - m_StartTime)},
                        {"streak_losing", streak_losing},
                        {"streak_wining", streak_wining},

                        {"streak_losing_longest", streak_losing_longest},
                        {"streak_winning_longest", streak_winning_longest},

                        {"feature_games_count", feature_games_count},

                        {"risks_possible", risks_possible},
                        {"risks_taken", risks_taken},
                        {"risk_level_achieved", risk_level_achieved - 1},
                        {"risk_coins_earned", risk_coins_earned},
                        {"risk_coins_lost", risk_coins_lost},

                        {"spins_autoplay", spins_autoplay},

                        {"jackpot_automat", slot_type == "SlotDefSizzlingJackpot" },
                        {"jackpot_grand_won", jackpot_grand_won},
                        {"jackpot_major_won", jackpot_major_won},
                        {"jackpot_minor_won", jackpot_minor_won},
                        {"jackpot_price_won", jackpot_price_won},
                        {"jackpot_free_spins_won", jackpot_free_spins_won},
                        {"jackpot_free_spins", jackpot_free_spins},
                        {"jackpot_coins_earned", jackpot_coins_earned},

                        {"minor_min_bet_progress", progressMinor1},
                        {"minor_mid_bet_progress", progressMinor2},
                        {"minor_max_bet_progress", progressMinor3},

                        {"major_mid_bet_progress", progressMajor1},
                        {"major_max_bet_progress", progressMajor2},

                        {"grand_max_bet_progress", progressGrand},
                    }
                );
            }
        }

        /// <summary>
        /// The event is skipped when the IsNullOrDestroyed extension reports true for the
        /// dictionary; otherwise the caller's dictionary is passed on as the properties.
        /// </summary>
        public static void TrackFeatureBooks(Dictionary<string, object> data)
        {
            if (data.IsNullOrDestroyed()) return;

            InfinarioTrack("feature_game_books", data);
        }


        /// <summary>
        /// Carries the three trend figures produced by GetStats. Each is a share of the first
        /// history value, scaled by 100 and cut to three decimals.
        /// </summary>
        public class StatsSpinHistory
        {
            public double stats_difference;
            public double stats_linear_deviation;
            public double stats_linear_standard_deviation;
        }

        /// <summary>
        /// Treats the credit history as a straight line from its first to its last value and
        /// measures how far the values sit from that line. For [100, 110, 130] the mean step is
        /// (130-100)/2 = 15 and the line gives 115 and 130 for the later entries. The deltas are -5
        /// and 0, so the mean deviation is -2.5 and the standard deviation is sqrt(25/2) ≈ 3.5355.
        /// </summary>
        public static StatsSpinHistory GetStats(List<long> spinStats){

            double differenceMean = 0;
            double linearDeviation = 0;
            double linearStandardDeviation = 0;

            if(spinStats.Count >= 2)
            {

                double firstVal = spinStats[0];
                double lastVal = spinStats[spinStats.Count - 1];

                // The mean step per entry: the total change divided by the number of gaps, which
                // is Count - 1.
                differenceMean = (double)(lastVal - firstVal)/(spinStats.Count - 1);
                
                double currDifference = 0;

                double sumSqrs = 0;

                 // The loop starts from the second entry, because the first lies on the line by
                 // construction and its delta would be 0.
                 for(int i = 0; i < spinStats.Count - 1; i++)
                 {
                    long val = spinStats[i+1];

                    // The expected value at entry i+1 is firstVal plus i+1 mean steps, so a
                    // positive delta means the balance was above the straight-line trend.
                    double deltaDif = val - (differenceMean*(i+1) + firstVal);

                    currDifference += deltaDif;

                    sumSqrs += Math.Pow(deltaDif,2);                    
                 }

                linearDeviation = (double)currDifference / (spinStats.Count - 1);
                linearStandardDeviation = Math.Sqrt(sumSqrs / (spinStats.Count - 1));
                 
                // Dividing by the first value makes the figures relative to the starting balance.
                // In the example, 15, -2.5 and 3.5355 become 0.15, -0.025 and 0.035355.
                differenceMean = differenceMean / firstVal;
                linearDeviation = linearDeviation / firstVal;
                linearStandardDeviation = linearStandardDeviation / firstVal;

                // Multiplying by 100000, truncating to long and dividing by 1000 gives a
                // percentage cut toward zero at three decimals, so 0.035355 becomes 3535 and then
                // 3.535.
                differenceMean = (long)((double)differenceMean*100000) / 1000f; 
                linearDeviation = (long)((double)linearDeviation*100000) / 1000f; 
                linearStandardDeviation = (long)((double)linearStandardDeviation*100000) / 1000f; 
            }

            StatsSpinHistory history = new StatsSpinHistory{ 
                stats_difference = differenceMean, 
                stats_linear_deviation = linearDeviation, 
                stats_linear_standard_deviation = linearStandardDeviation,
            };

            return history;
        }

        /// <summary>
        /// Level screens get the current slot id appended after a slash, such as "&lt;path
        /// id&gt;/SlotDefTigers", so different slots count as different screens. The name is set as
        /// Firebase's current screen and also sent as a screen_open event.
        /// </summary>
        public static void TrackScreenOpen(ScreenItem screenItem)
        {
            string screenId = screenItem.GetPathId();
            if (screenItem.IsScreen<LevelScreenView>())
            {
                screenId += "/" + LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;
            }

            FirebaseAnalytics.SetCurrentScreen(screenId, null);

            FirebaseTrack("screen_open", new List<Parameter>{ 
                new Parameter("screen_id", screenId), 
            });
        }

        public static void TrackButtonClick(string buttonName)
        {
            FirebaseTrack("button_click", new List<Parameter>{ 
                new Parameter("button_name", buttonName), 
            });
        }

        /// <summary>
        /// The message goes to InfinarioTrack only when tractExponea is true. It is always written
        /// to the Unity error log with the "TSLog e: " prefix and sent to FirebaseTrack.
        /// </summary>
        public static void TrackException(string messsage, bool tractExponea = false)
        {
			if (tractExponea) InfinarioTrack("error", new Dictionary<string, object>{
				{"type", messsage}
			});

            UnityEngine.Debug.LogError("TSLog e: " + messsage);

			FirebaseTrack("exception", new List<Parameter>{ 
                new Parameter("exception_message", messsage), 
            });
        }

        public static void TrackDebug(string messsage)
        {
            UnityEngine.Debug.Log("TSLog w: " + messsage);
        }

        /// <summary>
        /// Call before each spin. The first spin after a reported run, or the very first spin,
        /// resets every per-run counter and restarts the run timer, opening a new run. The balance
        /// after the bet is compared with coins_min, and the bet is added to both the run and
        /// all-time totals.
        /// </summary>
        public static void ReportSpinStart(long currentCoins, long bet, bool autoplay)
        {
            slot_type = LevelScreenView.Instance._CurrentSlotsDefinition._SlotId;

            // g_slots_played keeps each slot id once, in the order first played.
            if (g_slots_played.IndexOf(slot_type) == -1)
            {
                g_slots_played.Add(slot_type);
            }

            // m_reported is -1 before any run, 0 while a run is open and 1 after TrackSpinEnd has
            // sent its summary. Both -1 and 1 therefore start a fresh run.
            if (m_reported == 1 || m_reported == -1)
            {
                m_reported = 0;

                // SLOT STATS RESET
                long playerCurrency = currentCoins;
                coins_starting = playerCurrency;
                coins_min = playerCurrency;
                coins_max = playerCurrency;
                coins_bet = 0;
                coins_earned = 0;
                spins_won = 0;
                spins_lost = 0;
                spins_count = 0;
                level_up_reward = 0;


                wins_low = 0;
                wins_fire = 0;
                wins_big = 0;
                wins_mega = 0;
                highest_multiplier_reached = 0;


                feature_games_count = 0;

                streak_losing = 0;
                streak_wining = 0;
                streak_losing_longest = 0;
                streak_winning_longest = 0;

                spins_autoplay = 0;

                // JACKPOT STATS RESET
                jackpot_grand_won = 0;
                jackpot_major_won = 0;
                jackpot_minor_won = 0;
                jackpot_price_won = 0;
                jackpot_free_spins_won = 0;
                jackpot_free_spins = 0;
                jackpot_coins_earned = 0;


                // RISK TAKING STATS RESET
                risks_possible = 0;
                risks_taken = 0;
                // Reset to 1 rather than 0, to match the field's initial value and the minus one
                // applied in TrackSpinEnd.
                risk_level_achieved = 1;
                risk_coins_earned = 0;
                risk_coins_lost = 0;

                StartTimer();
            }

            // The low point counts the bet as already paid. With 1000 coins and a bet of 50,
            // coins_min can drop to 950.
            if ((currentCoins - bet) < coins_min)
            {
                coins_min = (currentCoins - bet);
            }
            // g_coins_min starts at long.MaxValue, so the first run's low point always replaces
            // it.
            if (coins_min < g_coins_min)
            {
                g_coins_min = coins_min;
            }

            if (autoplay)
            {
                spins_autoplay++;
                g_spins_autoplay++;
            }

            coins_bet += bet;
            g_coins_bet += bet;
        }

        /// <summary>
        /// Adds the reward to both totals, then raises the peak balance if the current soft
        /// currency plus the reward is higher. The same peak logic is used in TrackJackpotWon.
        /// </summary>
        public static void ReportLevelUpReward(long levelUpReward)
        {
            g_level_up_reward += levelUpReward;
            level_up_reward += levelUpReward;
            if ((ProfileHelper.GetSoftCurrency() + levelUpReward) > coins_max)
            {
                coins_max = (ProfileHelper.GetSoftCurrency() + levelUpReward);
            }
            if (coins_max > g_coins_max)
            {
                g_coins_max = coins_max;
            }
        }

        /// <summary>
        /// Call after each spin with the balance and win. Updates the totals, the peak balance, the
        /// multiplier records, the win-size bucket, and the win and loss streaks for the run and
        /// all time.
        /// </summary>
        public static void ReportSpinEnd(long currentCoins, long coinsWin, float totalWinMultiplier, bool featureGame)
        {
            coins_earned += coinsWin;
            g_coins_earned += coinsWin;

            if ((currentCoins + coinsWin) > coins_max)
            {
                coins_max = (currentCoins + coinsWin);
            }

            if (coins_max > g_coins_max)
            {
                g_coins_max = coins_max;
            }

            if (featureGame)
            {
                feature_games_count++;
                g_feature_games_count++;
            }

            last_spin_multiplier = totalWinMultiplier;
            if (highest_multiplier_reached < totalWinMultiplier)
            {
                highest_multiplier_reached = totalWinMultiplier;
            }

            if (highest_multiplier_reached > g_highest_multiplier_reached)
            {
                g_highest_multiplier_reached = highest_multiplier_reached;
            }

            // The multiplier picks a bucket at the Economy thresholds: below the fire minimum is a
            // low win, then fire, big, and from the mega minimum up, mega. A multiplier of 0 or
            // below matches no range and is recorded as "lose".
            if (totalWinMultiplier > 0 && totalWinMultiplier < AllDefinitions.Economy.FIRE_WIN_MULTIPLIER_MIN)
            {
                wins_low++;
                g_wins_low++;
                last_spin = "win";
            }
            else if (totalWinMultiplier >= AllDefinitions.Economy.FIRE_WIN_MULTIPLIER_MIN && totalWinMultiplier < AllDefinitions.Economy.BigWinMultiplierMinAnalytics)
            {
                wins_fire++;
                g_wins_fire++;
                last_spin = "fire";
            }
            else if (totalWinMultiplier >= AllDefinitions.Economy.BigWinMultiplierMinAnalytics && totalWinMultiplier < AllDefinitions.Economy.MegaWinMultiplierMinAnalytics)
            {
                wins_big++;
                g_wins_big++;
                last_spin = "big";
            }
            else if (totalWinMultiplier >= AllDefinitions.Economy.MegaWinMultiplierMinAnalytics)
            {
                wins_mega++;
                g_wins_mega++;
                last_spin = "mega";
            }
            else
            {
                last_spin = "lose";
            }

            // Won and lost spins are counted from coinsWin, not from the multiplier, so the two
            // can disagree if they are inconsistent.
            if (coinsWin > 0)
            {
                spins_won++;
                g_spins_won++;
                // Each winning spin counts as one chance to take a risk round; ReportRisk counts
                // the ones actually taken.
                risks_possible++;
                g_risks_possible++;
                streak_losing = 0;
                // Win, win, lose leaves streak_wining at 0, streak_losing at 1 and
                // streak_winning_longest at 2.
                streak_wining++;
                if (streak_wining > streak_winning_longest)
                {
                    streak_winning_longest = streak_wining;
                }
                if (streak_winning_longest > g_streak_winning_longest)
                {
                    g_streak_winning_longest = streak_winning_longest;
                }
            }
            else
            {
                spins_lost++;
                g_spins_lost++;
                streak_wining = 0;
                streak_losing++;
                if (streak_losing > streak_losing_longest)
                {
                    streak_losing_longest = streak_losing;
                }
                if (streak_losing_longest > g_streak_losing_longest)
                {
                    g_streak_losing_longest = streak_losing_longest;
                }
            }
            spins_count++;
            g_spins_count++;
        }

        /// <summary>
        /// Records one risk round. A winDouble of 0 is a loss of the whole stake doubleCoins.
        /// Otherwise the net gain is winDouble - doubleCoins, so a stake of 100 that returns 200
        /// adds 100.
        /// </summary>
        public static void ReportRisk(long playerCurrency, long doubleCoins, long winDouble, int riskLevelAchieved)
        {
            risks_taken++;
            g_risks_taken++;

            // 0 for lose
            if (winDouble == 0)
            {
                risk_coins_lost += doubleCoins;
                g_risk_coins_lost += doubleCoins;
            }
            // win
            else
            {
                risk_coins_earned += (winDouble - doubleCoins);
                g_risk_coins_earned += (winDouble - doubleCoins);
            }

            // The run's level rises only on a won round, while the all-time level below rises on
            // any reported level, won or lost.
            if (riskLevelAchieved > risk_level_achieved && winDouble != 0)
            {
                risk_level_achieved = riskLevelAchieved;
            }

            if (riskLevelAchieved > g_risk_level_achieved)
            {
                g_risk_level_achieved = riskLevelAchieved;
            }

            // The peak assumes winDouble is added to playerCurrency; with 3000 and a win of 400
            // the candidate peak is 3400.
            if ((playerCurrency + winDouble) > coins_max)
            {
                coins_max = (playerCurrency + winDouble);
            }
            if (coins_max > g_coins_max)
            {
                g_coins_max = coins_max;
            }
        }

        /// <summary>
        /// Sets the start time that TrackSpinEnd subtracts from the current real time to get the
        /// run's duration in whole seconds.
        /// </summary>
        public static void StartTimer()
        {
            m_StartTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Outcome of the latest spin: "win", "fire", "big", "mega" or "lose", with the multiplier
        /// it had.
        /// </summary>
        static string last_spin;
        static float last_spin_multiplier;

        /// <summary>
        /// Per-run spin counters, cleared by ReportSpinStart when a new run opens and sent by
        /// TrackSpinEnd.
        /// </summary>
        static int spins_won;
        static int spins_lost;
        static int spins_count;
        static int wins_low;
        static int wins_fire;
        static int wins_big;
        static int wins_mega;
        static int streak_losing;
        static int streak_wining;
        static int streak_losing_longest;
        static int streak_winning_longest;
        static int spins_autoplay;
        static int feature_games_count;
        static int risks_possible;
        static int risks_taken;
        static long risk_coins_earned;
        static long risk_coins_lost;
        static long level_up_reward;
        /// <summary>
        /// Balance when the run opened. coins_min and coins_max start from it and then track the
        /// lowest balance after a bet and the highest balance after a gain.
        /// </summary>
        static long coins_starting;
        static long coins_min;
        static long coins_max;
        static long coins_earned;
        static long coins_bet;

        /// <summary>
        /// Jackpot counters in pairs: the plain name is reset with each run, while the g_ twin
        /// keeps adding up for the life of the process.
        /// </summary>
        static int jackpot_grand_won;
        static int g_jackpot_grand_won;
        static int jackpot_major_won;
        static int g_jackpot_major_won;
        static int jackpot_minor_won;
        static int g_jackpot_minor_won;
        static int jackpot_price_won;
        static int g_jackpot_price_won;
        static int jackpot_free_spins_won;
        static int g_jackpot_free_spins_won;
        static int jackpot_free_spins;
        static int g_jackpot_free_spins;
        static long jackpot_coins_earned;
        static long g_jackpot_coins_earned;

        static float highest_multiplier_reached;

        /// <summary>
        /// All-time totals. They are never reset by the code above, so they cover every run since
        /// the process started.
        /// </summary>
        static int g_spins_won;
        static int g_spins_lost;
        static int g_spins_count;
        static int g_wins_low;
        static int g_wins_fire;
        static int g_wins_big;
        static int g_wins_mega;
        static int g_streak_losing_longest;
        static int g_streak_winning_longest;
        static int g_spins_autoplay;
        static int g_feature_games_count;
        static int g_risks_possible;
        static int g_risks_taken;
        static long g_level_up_reward;
        static long g_risk_coins_earned;
        static long g_risk_coins_lost;
        static long g_coins_starting;
        static long g_coins_max;
        static long g_coins_earned;
        static long g_coins_bet;
        static float g_highest_multiplier_reached;

        /// <summary>
        /// Starts at 1 so that a run with no won risk round reports a level of 0.
        /// </summary>
        static int risk_level_achieved = 1;

        /// <summary>
        /// Id of the last slot passed to ReportSpinStart; "NotPlayed" until the first spin.
        /// </summary>
        static string slot_type = "NotPlayed";

        static int g_risk_level_achieved = 1;

        /// <summary>
        /// Starts at the largest long so the first recorded low always replaces it.
        /// </summary>
        static long g_coins_min = long.MaxValue;
        static List<string> g_slots_played = new List<string>();

        /// <summary>
        /// Run state: -1 before the first run, 0 while a run is open, 1 once its summary has been
        /// sent.
        /// </summary>
        static int m_reported = -1;
        static float m_StartTime;

        /// <summary>
        /// Set by TrackSessionStartVirtual and read by FirebaseTrack to compute session_duration.
        /// </summary>
        static float m_StartTimeGlobal;
    }
}
