/*
 * Defines the event-name strings passed to analytics calls, kept as constants so each event is
 * spelled one way everywhere.
 */
namespace Assets.Main.src.app.components
{
		public class AnalyticsEvents
		{
			public const string EventLevelUp = "level_up";

			public const string EventRealPayment = "real_payment";
	
			public const string EventPurchaseFailed = "purchase_failed";

			public const string EventButtonClick = "button_click";

			public const string EventScreenOpen = "screen_open";

			public const string EventException = "exception";
		}
}
