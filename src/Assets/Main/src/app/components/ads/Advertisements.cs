/*
 * Interstitial and RewardedVideo each put one ad unit per provider into an AdsPriority, along with
 * the server config's AdsInterstitial or AdsRewarded setting. Each loads the units at once and
 * registers AdsPriority.Load with CallBackManager.AddUpdate, so they keep reloading.
 * Interstitial.Show turns away users who own products, are at or below a level, or are in the
 * tutorial. It then picks a delay by placement zone and gates the show with
 * Randomizer.SanceInTime. RewardedVideo limits successful shows per game session and sends every
 * unit's result through one stored callback. Each class's ShowDebug adds buttons that force a
 * provider or query readiness.
 */
using UnityEngine;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model.server;
using System.Collections.Generic;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.definitions;
namespace Assets.Main.src.app.components.ads
{

	public class Interstitial
	{
		/// <summary>
		/// Provider keys given to each ad unit and used by ShowByProvider to pick one;
		/// RewardedVideo copies these values.
		/// </summary>
		public static string APPLOVIN = "applovin";
		public static string ADMOB_FLOOR = "admobFloor";
		public static string ADMOB = "admob";
		public static string UNITY = "unity";
		public static string ADCOLONY = "adcolony";

		private AdsPriority m_AdsPriority;
		/// <summary>
		/// Two keys for Randomizer.SanceInTime: UNIQ_TIME_ID gates the interstitial delay,
		/// UNIQ_TIME_TRACK_ID gates the benchmark analytics event.
		/// </summary>
		private const string UNIQ_TIME_ID = "sanceInTimeId";
		private const string UNIQ_TIME_TRACK_ID = "sanceInTimeTrackId";

		public Interstitial ()
		{



			// One unit per provider key; AdsPriority gets this list together with the server's
			// AdsInterstitial setting.
			var l=new List<AdUnit>();
			l.Add(new AdMobInterest("ADMOB_INTERSTITIAL_FLOOR_UNIT_ID",ADMOB_FLOOR));
			l.Add(new AdMobInterest("ADMOB_INTERSTITIAL_UNIT_ID",ADMOB));
			l.Add(new AdUnityInterest("video",UNITY));
			l.Add(new AdColonyInterest("ADCOLONY_INTERSTITIAL_ZONE_ID",ADCOLONY));
			l.Add(new AdApplovinInterest(APPLOVIN));
			m_AdsPriority=new AdsPriority(l,ServerModel.Instance.CurrentServerConfig.AdsInterstitial);

			// Loads now, then registers Load with CallBackManager.AddUpdate using 15 as its
			// interval argument so units keep refilling.
			m_AdsPriority.Load();
			CallBackManager.Instance.AddUpdate (m_AdsPriority.Load,15);
		}
		/// <summary>
		/// Each button forces one provider through ShowByProvider and reports the bool by log and
		/// Android toast; "Interest" uses the normal Show and "Ready Interest" reports IsReady.
		/// </summary>
		public void ShowDebug(){

			

			GuiButtonManager.AddButton("AdMob I", () => {

				   var resault=m_AdsPriority.ShowByProvider(ADMOB_FLOOR);
				Log.Debug("Admob",resault);
				AndroidNativeFunctions.ShowToast("Admob "+resault);
			});

			GuiButtonManager.AddButton("AdMob 2 I", () => {

				var resault=m_AdsPriority.ShowByProvider(ADMOB);
				Log.Debug("Admob",resault);
				AndroidNativeFunctions.ShowToast("Admob 2 "+resault);
			});

			GuiButtonManager.AddButton("AdColony I", () => {

				var resault=m_AdsPriority.ShowByProvider(ADCOLONY);
				Log.Debug("AdColony",resault);
				AndroidNativeFunctions.ShowToast("AdColony "+resault);

			});

			GuiButtonManager.AddButton("Applovin I", () => {
				
				var resault=m_AdsPriority.ShowByProvider(APPLOVIN);
				Log.Debug("Applovin",resault);
				AndroidNativeFunctions.ShowToast("Applovin "+resault);
				
			});

			GuiButtonManager.AddButton("UnityAds I", () => {
				
				var resault=m_AdsPriority.ShowByProvider(UNITY);
				Log.Debug("UnityAds",resault);
				AndroidNativeFunctions.ShowToast("UnityAds "+resault);

				
			});
			GuiButtonManager.AddButton("Interest", () => {

				var resault=m_AdsPriority.Show();
				Log.Debug("Interest",resault);
				AndroidNativeFunctions.ShowToast("Interest "+resault);


			});
			GuiButtonManager.AddButton("Ready Interest", () => {
				var resault=m_AdsPriority.IsReady();
				Log.Debug("Ready",resault);
				AndroidNativeFunctions.ShowToast("Ready "+resault);

			});



		}
		public bool IsReady(){
			return m_AdsPriority.IsReady();
		}
		public bool Show(string placementZone)
		{
			// The benchmark event is gated only by its own 60-interval key and runs before the
			// eligibility check, so it can fire for users who never see an ad.
			if(Randomizer.SanceInTime (UNIQ_TIME_TRACK_ID, 60, 1f, false))
			{
				AnalyticsWrapper.TrackAdBenchmarkEvent(placementZone);

			}
			
			
			
			// Eligibility: any owned product, a player level at or below
			// InterestialPlayerLevelEnabled, or a ready tutorial blocks the ad; with that setting
			// at 5, a level 5 player gets none and a level 6 player passes.
			if(UserModel.Instance.UserProfileVo.ProductsOwnedList.Count > 0 || UserModel.Instance.UserProfileVo.PlayerLevel <= ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.InterestialPlayerLevelEnabled || TutorialManager.IsTutorialReady())
			{
				return false;
			}
			
			// InterestialDelay is the default; the exit-game and back-button zones take their own
			// config values, and the test zone uses 5.
			var dly=ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.InterestialDelay;
			
			if(placementZone=="POSITION_LEVEL_UP" || placementZone=="POSITION_MEGA_WIN" || placementZone=="POSITION_BIG_WIN")
			{
				dly=ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.InterestialDelay;
			}
			
			if(placementZone=="POSITION_EXIT_GAME")
			{
				dly=ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.InterestialExitGame;
			}
			
			if(placementZone=="POSITION_BACK_BUTTON")
			{
				dly=ServerModel.Instance.CurrentServerConfig.ServerAdsConfig.InterestialBackButton;
			}
			
			
			
			if(placementZone=="POSITION_INTERESTIAL_TEST")
			{
				dly=5;
			}
			
			// When the gate allows, a failed Show triggers another Load; only a successful show
			// calls SanceInTimeSetExpired on the same key.
			if(Randomizer.SanceInTime (UNIQ_TIME_ID, dly, 1f, true))
			{
				var r=m_AdsPriority.Show();
				if(!r)m_AdsPriority.Load();
				if(r)
				{
					Randomizer.SanceInTimeSetExpired(UNIQ_TIME_ID);

				}
				
			}
			else
			{
				return false;
			}

			return false;
		}
		
	}
	public class RewardedVideo
	{
		
		public static string APPLOVING =Interstitial.APPLOVIN;
		public static string ADMOB =Interstitial.ADMOB;
		public static string UNITY =Interstitial.UNITY;
		public static string ADCOLONY =Interstitial.ADCOLONY;

		/// <summary>
		/// Holds the callback from the most recent Show; every unit's result signal goes to
		/// VideoResault, which forwards it here.
		/// </summary>
		private System.Action<bool> SIGNAL_VIDEO_RESAULT;
		private AdsPriority m_AdsPriority;
		private List<AdUnit> m_priority;
		/// <summary>
		/// Starts at -1 so the first IsReady call fills the session budget, unless GameSession
		/// itself is -1.
		/// </summary>
		private int m_LastGameSession=-1;
		private int m_VideosLeftOnSession;
		
		public RewardedVideo ()
		{
			
			m_priority=new List<AdUnit>();

			m_priority.Add(new AdMobRewarded("ADMOB_REWARDED_UNIT_ID",ADMOB));

			m_priority.Add(new AdUnityRewarded("rewardedVideo",UNITY));

			m_priority.Add(new AdAdcolonyRewarded("ADCOLONY_REWARDED_ZONE_ID",ADCOLONY));

			m_priority.Add(new AdApplovinRewarded(APPLOVING));
			
			// Listeners are attached before the first Load so results from any provider reach
			// VideoResault.
			m_priority.ForEach(x=>{x.SIGNAL_VIDEO_RESAULT.AddListener(VideoResault);});
			
			m_AdsPriority=new  AdsPriority(m_priority,ServerModel.Instance.CurrentServerConfig.AdsRewarded);
			m_AdsPriority.Load();
				
			// Unlike Interstitial, periodic reloading only starts after a 5-unit delayed callback.
			CallBackManager.Instance.AddCallBack(5, () => {
				CallBackManager.Instance.AddUpdate(m_AdsPriority.Load,15);	
				
				
			});
			
		}
		public void ShowDebug(){
			
			
			
			GuiButtonManager.AddButton("AdMob R", () => {
				
				var resault=m_AdsPriority.ShowByProvider(ADMOB);
				Log.Debug("Admob",resault);
				AndroidNativeFunctions.ShowToast("Admob "+resault);
			});
			
			GuiButtonManager.AddButton("Unity R", () => {
				
				var resault=m_AdsPriority.ShowByProvider(UNITY);
				Log.Debug("Unity",resault);
				AndroidNativeFunctions.ShowToast("Unity "+resault);
				
			});
			GuiButtonManager.AddButton("AdColony R", () => {
				
				var resault=m_AdsPriority.ShowByProvider(ADCOLONY);
				Log.Debug("AdColony",resault);
				AndroidNativeFunctions.ShowToast("AdColony "+resault);
				
			});

			GuiButtonManager.AddButton("Rewarded", () => {
				
				var resault=m_AdsPriority.Show();
				Log.Debug("Rewarded",resault);
				AndroidNativeFunctions.ShowToast("Rewarded "+resault);
				
				
			});
			GuiButtonManager.AddButton("Ready Rewarded", () => {
				var resault=m_AdsPriority.IsReady();
				Log.Debug("Ready",resault);
				AndroidNativeFunctions.ShowToast("Ready "+resault);
				
			});
			 
			
			
		}
		private void Finis(bool obj)
		{
			
		}

		/// <summary>
		/// Refuses while ENABLED_VIDEO_DOUBLE_REWARD is at or above the player level, then resets
		/// the budget whenever GameSession changes.
		/// </summary>
		public bool IsReady(){

			if(AllDefinitions.Advertisements.ENABLED_VIDEO_DOUBLE_REWARD >= ProfileHelper.GetPlayerLevel()){
				return false;
			}

			var gameSession = UserModel.Instance.UserProfileVo.PlayerRideVO.Stats.GameSession;
			if (m_LastGameSession != gameSession) {
				m_VideosLeftOnSession = AllDefinitions.Advertisements.MAX_VIDEO_REWARD_GAME_SESSION;
				m_LastGameSession = gameSession;
				
			} 

			// With MAX_VIDEO_REWARD_GAME_SESSION at 3, three successful Shows in one session make
			// this return false until GameSession changes.
			if (m_VideosLeftOnSession <= 0) {
				return false;					
			} 

			return m_AdsPriority.IsReady();
		}
		/// <summary>
		/// Show does not consult IsReady; the per-session budget is only checked there. Position
		/// and multiplier are used only for analytics on success.
		/// </summary>
		public bool Show(System.Action<bool> callback,string position,float multiplier)
		{
			SIGNAL_VIDEO_RESAULT=callback;

			var success = m_AdsPriority.Show();
			if (success) {
				m_VideosLeftOnSession --;

				AnalyticsWrapper.VideoRewarded (position,multiplier);
			}
		

			return success;
		}
		
		private void VideoResault(bool resault)
		{
			SIGNAL_VIDEO_RESAULT(resault);
			
		}
		/// <summary>
		/// Passes the raw event string to each unit whose exact runtime type is AdApplovinRewarded;
		/// subclasses would not match this type comparison.
		/// </summary>
		public void _OnVideoResultAdApplovin(string ev)
		{
			
			var t=typeof(AdApplovinRewarded);
			
			for(int i=0;i<m_priority.Count;i++)
			{
				var u=m_priority[i];
				if(t==u.GetType())
				{
					var u2=(AdApplovinRewarded)u;
					u2._OnVideoResultAdApplovin(ev);
				}
			}

			
		}
	}
}
