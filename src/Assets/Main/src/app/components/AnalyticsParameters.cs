/*
 * Defines the parameter-key strings attached to analytics events, so every caller spells each key
 * the same way. Several constant names differ from their key text, for example ParameterLevel
 * sends "player_level" and ParameterTotalSpin sends "player_total_spins". The keys from
 * ParameterSessionGameIndex to ParameterGlobalPaymentCount all carry an "_NR_" prefix, which is
 * part of the key and must be kept. ParameterLiveOpsTimeLeft's key names its value in hours, so
 * callers should send hours.
 */
namespace Assets.Main.src.app.components
{
		public class AnalyticsParameters
		{
			public const string ParameterPlayerLevelProgress = "player_level_progress";

			public const string ParameterLevel = "player_level";

			public const string ParameterPlayerCredits = "player_credits";

			public const string ParameterButtonName = "button_name";

			public const string ParameterPlayerSession = "player_session";
		
			public const string ParameterPlayerMinBet = "player_min_bet";
		
			public const string ParameterPlayerMaxBet = "player_max_bet";

			public const string ParameterScreenId = "screen_id";

			public const string ParameterPlayerCurrentBet = "player_current_bet";

			public const string ParameterTotalSpin = "player_total_spins";

			public const string ParameterExceptionMessage = "exception_message";

			public const string ParameterPurchaseTier = "purchase_tier";

			public const string ParameterSessionDuration = "session_duration";

			public const string ParameterTimeToFreeCoins = "time_to_free_coins";

			public const string ParameterAppVersion = "app_version";

			public const string ParameterSessionGameIndex = "_NR_session_game_index";

			public const string ParameterSinceFirstSession = "_NR_day_since_first_session";

			public const string ParameterRetentionDelay = "_NR_retention_delay";

			public const string ParameterPlayerActivity = "_NR_player_activity";

			public const string ParameterPlayerActivityWeek = "_NR_player_activity_week";

			public const string ParameterRTPHistory = "_NR_RTP_history";

			public const string ParameterGlobalPaymentCount = "_NR_global_payment_count";

			public const string ParameterGroupTest = "group_test";

			public const string ParameterLiveOpsActive = "live_ops_active";

			public const string ParameterLiveOpsTimeLeft = "live_ops_time_left_hours";
		}
}
