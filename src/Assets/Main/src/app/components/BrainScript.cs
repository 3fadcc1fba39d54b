/*
 * Chooses, before each slot spin, which win prototype the spin should play, and records credits
 * added by payment or for free into the player's ride record. Start reads the player's test group,
 * creates the ride controller and sets whether the newer brain path is used, then builds per-level
 * onboarding entries for big-win, mega-win and feature-game wins. GetWinPrototypeBeforeSpin
 * handles the start of a game session, lets the ride controller act, and then either asks the
 * controller's brain or falls back to the older rules. The older rules pick a brain type from the
 * slot and the loose-brain flag, then may swap in a one-time onboarding win. Start must run before
 * any spin, because m_RideControler is only assigned there, and isLooseBrainActive and the
 * onboarding lists keep their state across calls.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.game.common;
using Assets.Main.src.oldGame.common;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Main.src.app.components
{
	public class BrainScript : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake; if more than one instance wakes, the last one is the one reached
		/// through Instance.
		/// </summary>
		public static BrainScript Instance;
		/// <summary>
		/// True only for test group 2, which routes GetWinPrototypeBeforeSpin through the ride
		/// controller's brain instead of the older rules.
		/// </summary>
		private bool m_NewRide;

		/// <summary>
		/// Keeps the loose-brain decision between calls, so IsRecomendingLooseBrain can switch on
		/// at one credit level and off at a lower one instead of flipping on every spin.
		/// </summary>
		private bool isLooseBrainActive;

		/// <summary>
		/// Null until Start runs, so a spin request before Start would fail on ActionBeforeSpin.
		/// </summary>
		private RideControler m_RideControler;


		private void Awake()
		{
			Instance = this;
			isLooseBrainActive = false;
		
		}

		/// <summary>
		/// Every branch below builds a RideControlerForCity. The final if/else runs for any group
		/// other than 2 and 5 and overwrites what the earlier ifs set.
		/// </summary>
		private void Start()
		{
			int testGroup = UserModel.Instance.UserProfileVo.TestGroup;

			if (testGroup == 0)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}

			if (testGroup == 1)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}

			if (testGroup == 2)
			{
				m_NewRide = true;
				m_RideControler = new RideControlerForCity();
			}

			if (testGroup == 3)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}

			if (testGroup == 4)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}

			// Net result after all the ifs: every group gets a new RideControlerForCity, and
			// m_NewRide is true only for group 2, including for values outside 0 to 5.
			if (testGroup == 5)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}
			else if (testGroup != 2)
			{
				m_NewRide = false;
				m_RideControler = new RideControlerForCity();
			}
			

			// Runs once per Start; the lists are only appended to, so calling it again would add
			// duplicate entries for each level.
			GenerateTutorialWinExperiences();
		}

		private void GenerateTutorialWinExperiences()
		{
			foreach (var level in AllDefinitions.PlayerRideOld.BIGWIN_LEVELS)
			{
				BIGWIN_LEVEL_EXPERIENCE_LIST.Add(GetLevelExperienceList(level));
			}

			foreach (var level in AllDefinitions.PlayerRideOld.MEGAWIN_LEVELS)
			{
				MEGAWIN_LEVEL_EXPERIENCE_LIST.Add(GetLevelExperienceList(level));
			}

			foreach (var level in AllDefinitions.PlayerRideOld.FEATURE_GAME_LEVELS)
			{
				FEATURE_GAME_LEVEL_EXPERIENCE_LIST.Add(GetLevelExperienceList(level));
			}
		}

		/// <summary>
		/// Returns a pair of [level, experience threshold], with the threshold drawn from 0 up to,
		/// but not including, half the experience needed for that level. For example, if 1000 is
		/// needed, the threshold is 0 to 499; if half truncates to 0, Random.Range(0, 0) gives 0.
		/// </summary>
		private List<int> GetLevelExperienceList(int level)
		{
			return new List<int> {level, Random.Range(0, (int) (ProfileHelper.GetExperienceNeedForNextLevel(level) * 0.50f))};
		}

		/// <summary>
		/// The flag switches on once credit reaches the max bet times LOOSE_BRAIN_ON_MULTIPLIER,
		/// and stays on until credit drops below the max bet times LOOSE_BRAIN_OFF_MULTIPLIER. For
		/// example, with a max bet of 1,000 and multipliers of 10 and 5, it turns on at 10,000
		/// credits and stays on down to 5,000. The forced-off cases also clear the stored flag, so
		/// afterwards credit must reach the on threshold again.
		/// </summary>
		public bool IsRecomendingLooseBrain(long bet, string levelPrefabId, int level = -1, long credit = -1)
		{
			
			// -1 is the sentinel for "use the current profile value"; an explicit level or credit
			// overrides it.
			if (level == -1)
			{
				level = ProfileHelper.GetPlayerLevel();
			}

			if (credit == -1)
			{
				credit = ProfileHelper.GetSoftCurrency();
				
			}
			// Both thresholds scale from the max bet for the "default" bet config at this level,
			// despite the variable's name.
			var minimalBet = ProfileHelper.GetMaxBetByPlayerLevel(level, "default");

			// The || isLooseBrainActive term keeps an already active flag on without meeting the
			// on threshold again.
			if (credit >= minimalBet * AllDefinitions.PlayerRideOld.LOOSE_BRAIN_ON_MULTIPLIER || isLooseBrainActive)
			{
				isLooseBrainActive = true;
			}

			// Checked after the on test, so a credit below the off threshold always ends with the
			// flag off.
			if (credit < minimalBet * AllDefinitions.PlayerRideOld.LOOSE_BRAIN_OFF_MULTIPLIER)
			{
				isLooseBrainActive = false;
			}

			// Any remaining spins counted after a purchase keep the flag off.
			if (UserModel.Instance.UserProfileVo.SpinsAfterPurchaseCounter > 0)
			{
				isLooseBrainActive = false;
			}

			if (level <= AllDefinitions.PlayerRideOld.LOOSE_BRAIN_OFF_UNTIL_LEVEL)
			{
				isLooseBrainActive = false;
			}
			
			if (levelPrefabId == "Levels/SizzlingJackpot")
			{
				isLooseBrainActive = false;	
			}

			return isLooseBrainActive;
		}

		/// <summary>
		/// Adds the purchase to both CreditPaymentSum and CreditPayment and bumps both payment
		/// counts, then logs a per-spin credit entry marked as a payment.
		/// </summary>
		public void TrackRealPaymentAddCredit(long creditPurchased)
		{
			var rideVo = UserModel.Instance.UserProfileVo.PlayerRideVO;
			rideVo.CreditPaymentSum += creditPurchased;
			rideVo.CreditPayment += creditPurchased;
			rideVo.PaymentCountGlobal += 1;
			rideVo.PaymentCount += 1;

			AddCreditExtraToRideVo(rideVo, creditPurchased, true);
		}

		/// <summary>
		/// Records the credit with a fractional level of level plus progress rounded to two
		/// decimals, for example level 7 with progress 0.456 gives 7.46. Its index is SpinIndexReal
		/// + 1, which ties the credit to the next spin.
		/// </summary>
		private void AddCreditExtraToRideVo(PlayerRideVO rideVo, long creditPurchased, bool payment)
		{
			float level = ProfileHelper.GetPlayerLevel() +
			              (Mathf.Round(ProfileHelper.GetLevelProgress() * 100f) / 100f);

			int index = rideVo.SpinIndexReal + 1;

			var creditExtra = new CreditExtraVo
			{
				Credit = creditPurchased,
				Index = index,
				Level = level,
				IsPayment = payment
			};
			
			rideVo.CreditExtra.Add(creditExtra);
		}

		/// <summary>
		/// A null rideVo falls back to the current profile's ride record; only the free totals
		/// change, and the payment counters are left alone.
		/// </summary>
		public void TrackFreeAddCredit(long creditPurchased, PlayerRideVO rideVo = null)
		{
			if (rideVo == null)
			{
				rideVo = UserModel.Instance.UserProfileVo.PlayerRideVO;
			}

			rideVo.CreditFreeSum += creditPurchased;
			rideVo.CreditFree += creditPurchased;

			AddCreditExtraToRideVo(rideVo, creditPurchased, false);
		}

		public WinPrototypeVo GetWinPrototypeBeforeSpin(long bet, string levelPrefabId, long
		                                                                                creditBeforeSpin, int playerLevel, PlayerRideVO rideVo = null)
		{
			if (rideVo == null)
			{
				rideVo = UserModel.Instance.UserProfileVo.PlayerRideVO;
			}

			// Read before it is cleared, so ActionBeforeSpin below still sees true on the first
			// spin of a session.
			bool newGameSession = rideVo.Stats.NewGameSession;

			if (newGameSession)
			{
				// The previous game session is reported as ended only if at least one session was
				// counted before.
				if (rideVo.Stats.GameSession >= 1)
				{
					AnalyticsWrapper.TrackGameSessionEnd();
				}
				
				// Cleared so the session-start work runs only on the first spin of each session.
				rideVo.Stats.NewGameSession = false;
				
				RideHelper.UpdatePlayerActivity(rideVo.Stats, TimeManager.Instance.GetTimeStamp());
			}

			// Runs on both paths, so the controller's state advances even when the older rules
			// pick the prototype.
			m_RideControler.ActionBeforeSpin(newGameSession, bet, creditBeforeSpin, playerLevel, rideVo);

			if (m_NewRide)
			{
				//FORCE SAME DEFINITIONS AS OLD RIDE

				if (levelPrefabId == "Levels/SizzlingJackpot" ||
				    levelPrefabId == "Levels/Angel" ||
				    levelPrefabId == "Levels/Devil")
				{
					return GetBrainTypeOldDefinition(bet, levelPrefabId, creditBeforeSpin,
						playerLevel);
				}

				// True when, after this bet is paid, the remaining credit can't cover another bet
				// of the same size; for example, credit 150 and bet 100 leaves 50, which is below
				// 100, so the result is true.
				bool hasCreditBeforeSpin = (creditBeforeSpin - bet) < bet;

				return WinPrototypes.Instance.GetPrototypeByBrainType(m_RideControler.GetBrain(),
					levelPrefabId, hasCreditBeforeSpin);
			}
			return GetBrainTypeOldDefinition(bet, levelPrefabId, creditBeforeSpin, playerLevel);
		}

		/// <summary>
		/// For Sizzling Jackpot, the brain type comes from where the bet sits in the slot's first
		/// bet config: MinBet gives Waiting_Jackpot, MaxBet gives Finishing_Jackpot, and any other
		/// bet gives Finished_Jackpot. If MinBet equals MaxBet, the MinBet branch wins. Every other
		/// slot gets Loosing or NeutralCold, depending on the loose-brain flag, and the starting
		/// value of 1 is always overwritten.
		/// </summary>
		private WinPrototypeVo GetBrainTypeOldDefinition(long bet, string levelPrefabId,
		                                                 long creditBeforeSpin, int playerLevel)
		{
			int brainType = 1;

			if (levelPrefabId == "Levels/SizzlingJackpot")
			{
				if (bet == AllDefinitions.Economy
					           .GetBetsConfigList("SlotDefSizzlingJackpot")[0].MinBet)
				{
					brainType = (int) SlotPlayerState.Waiting_Jackpot;
				}
				else if (bet == AllDefinitions.Economy
					                .GetBetsConfigList("SlotDefSizzlingJackpot")[0].MaxBet)
				{
					brainType = (int) SlotPlayerState.Finishing_Jackpot;
				}
				else
				{
					brainType = (int) SlotPlayerState.Finished_Jackpot;
				}
			}
			else
			{
				if (IsRecomendingLooseBrain(bet, levelPrefabId, playerLevel, creditBeforeSpin))
				{
					brainType = (int) SlotPlayerState.Loosing;
				}
				else
				{
					brainType = (int) SlotPlayerState.NeutralCold;
				}
			}

			Log.Debug("Brain Type Old:", brainType);

			bool hasCreditBeforeSpin = (creditBeforeSpin - bet) < bet;

			WinPrototypeVo prot = WinPrototypes.Instance.GetPrototypeByBrainType(brainType,
				levelPrefabId, hasCreditBeforeSpin);
		
			// An onboarding win, if one is due at this level and experience, replaces the
			// prototype chosen above.
			prot = PredstavenieSlotov(bet,levelPrefabId, prot);

			return prot;
		}

		public RideControler GetRideControler()
		{
			return m_RideControler;
		}

		/// <summary>
		/// Checks big win, then mega win, then feature game, and returns the first one due, so at
		/// most one onboarding win fires per spin and the rest wait for later spins. If none is
		/// due, the given prototype comes back unchanged.
		/// </summary>
		private WinPrototypeVo PredstavenieSlotov(long bet, string levelPrefabId, WinPrototypeVo prot)
		{
			var winPrototypeVo = GetOnBoardingWin(BIGWIN_LEVEL_EXPERIENCE_LIST, levelPrefabId, bet, GetBigWinPrototypeByLevelPrefabId);

			if (winPrototypeVo != null)
				return winPrototypeVo;
			
			winPrototypeVo = GetOnBoardingWin(MEGAWIN_LEVEL_EXPERIENCE_LIST, levelPrefabId, bet, GetMegaWinPrototypeByLevelPrefabId);

			if (winPrototypeVo != null)
				return winPrototypeVo;
			
			winPrototypeVo = GetOnBoardingWin(FEATURE_GAME_LEVEL_EXPERIENCE_LIST, levelPrefabId, bet, GetFeatureGamePrototypeByLevelPrefabId);

			if (winPrototypeVo != null)
				return winPrototypeVo;

			return prot;
		}

		/// <summary>
		/// Each entry is [level, experience threshold], built in Start and removed once its win has
		/// fired.
		/// </summary>
		public List<List<int>> BIGWIN_LEVEL_EXPERIENCE_LIST = new List<List<int>>();
		public List<List<int>> MEGAWIN_LEVEL_EXPERIENCE_LIST = new List<List<int>>();
		public List<List<int>> FEATURE_GAME_LEVEL_EXPERIENCE_LIST = new List<List<int>>();

		/// <summary>
		/// Uses the profile's current level, not the playerLevel passed to
		/// GetWinPrototypeBeforeSpin. An entry fires when current-level experience plus the
		/// experience this bet awards reaches the threshold. For example, threshold 300, experience
		/// 250 and a bet reward of 60 give 310, so it fires.
		/// </summary>
		private WinPrototypeVo GetOnBoardingWin(List<List<int>> levelExperiences, string levelPrefabId, long bet, Func<string, WinPrototypeVo> getPrototype)
		{
			for (int time = 0; time < levelExperiences.Count; time++)
			{
				var var = levelExperiences[time];

				if (var[0] != ProfileHelper.GetPlayerLevel())
					continue;

				var playerExperience = UserModel.Instance.UserProfileVo.ExperienceCurrentLevel +
				                       ProfileHelper.GetRewardExperienceByBet(bet);

				if (playerExperience < var[1])
					continue;

				// Removing the entry makes it fire only once per built list; removing inside the
				// loop is harmless because the method returns right away.
				levelExperiences.Remove(var);
				return getPrototype(levelPrefabId);
			}

			return null;
		}

		/// <summary>
		/// A random loose prototype is fetched first and kept only for slots the switch doesn't
		/// list. Each listed slot picks between two multipliers with about even odds, taking the
		/// first when Random.value &gt; 0.5f; for example, Sizzling gets 10 or 16.
		/// </summary>
		public WinPrototypeVo GetBigWinPrototypeByLevelPrefabId(string levelPrefabId)
		{
			WinPrototypeVo winPrototypeVo = WinPrototypes.Instance.GetRandomLoosePrototype(levelPrefabId);

			switch (levelPrefabId)
			{
				case "Levels/Sizzling":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 16,
						levelPrefabId);
					break;
				case "Levels/ChipRunner":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 12 : 16,
						levelPrefabId);
					break;
				case "Levels/Multiplay81":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 25,
						levelPrefabId);
					break;
				case "Levels/Lucky":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 16,
						levelPrefabId);
					break;
				case "Levels/JokerPlus2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 12 : 18,
						levelPrefabId);
					break;
				case "Levels/JokerStrong":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/Tigers":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/Hunters":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/MegaJoker":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/HuntersV2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/SizzlingJackpot":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/Jewellery":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/GoldRoyal":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 12: 18,
						levelPrefabId);
					break;
				case "Levels/DeepSea":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 15,
						levelPrefabId);
					break;
				case "Levels/Devil":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 12 : 18,
						levelPrefabId);
					break;
				case "Levels/Social":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 10 : 25,
						levelPrefabId);
					break;
			}

			return winPrototypeVo;
		}

		/// <summary>
		/// Same pattern as the big-win selection, with larger pairs such as 20 or 32 for Sizzling
		/// and 20 or 40 for Tigers.
		/// </summary>
		public WinPrototypeVo GetMegaWinPrototypeByLevelPrefabId(string levelPrefabId)
		{
			WinPrototypeVo winPrototypeVo = WinPrototypes.Instance.GetRandomLoosePrototype(levelPrefabId);

			switch (levelPrefabId)
			{
				case "Levels/Sizzling":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 32,
						levelPrefabId);
					break;
				case "Levels/ChipRunner":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 32,
						levelPrefabId);
					break;
				case "Levels/Multiplay81":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/Lucky":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/JokerPlus2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/JokerStrong":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/Tigers":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 40,
						levelPrefabId);
					break;
				case "Levels/Hunters":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/MegaJoker":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/HuntersV2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/SizzlingJackpot":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/Jewellery":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/GoldRoyal":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/DeepSea":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/Devil":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
				case "Levels/Social":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 20 : 30,
						levelPrefabId);
					break;
			}

			return winPrototypeVo;
		}

		/// <summary>
		/// "Levels/Hunters" is not listed here, so it falls back to the loose prototype even though
		/// the big-win and mega-win switches list it. Negative multipliers are passed to
		/// GetRandomByWinMultiplier unchanged.
		/// </summary>
		public WinPrototypeVo GetFeatureGamePrototypeByLevelPrefabId(string levelPrefabId)
		{
			WinPrototypeVo winPrototypeVo = WinPrototypes.Instance.GetRandomLoosePrototype(levelPrefabId);

			switch (levelPrefabId)
			{
				case "Levels/Sizzling":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(100,
						levelPrefabId);
					break;
				case "Levels/ChipRunner":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(-1,
						levelPrefabId);
					break;
				case "Levels/Multiplay81":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(60,
						levelPrefabId);
					break;
				case "Levels/Lucky":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(-1,
						levelPrefabId);
					break;
				
				case "Levels/JokerPlus2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(
						66,
						levelPrefabId);
					break;
				
				
				case "Levels/JokerStrong":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? -1 : -2,
						levelPrefabId);
					break;
				case "Levels/Tigers":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(-2,
						levelPrefabId);
					break;
				case "Levels/MegaJoker":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? 60 : 80,
						levelPrefabId);
					break;
				case "Levels/HuntersV2":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? -20 : -40,
						levelPrefabId);
					break;
				case "Levels/SizzlingJackpot":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(100,
						levelPrefabId);
					break;
				case "Levels/Jewellery":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.value > 0.5f ? -1 : -2,
						levelPrefabId);
					break;
				case "Levels/GoldRoyal":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(
						66,
						levelPrefabId);
					break;
				case "Levels/DeepSea":
					// The integer Random.Range excludes its max, so this gives -3, -2 or -1.
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(UnityEngine.Random.Range(-3,0),
						levelPrefabId);
					break;
				case "Levels/Devil":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(-1,
						levelPrefabId);
					break;
				case "Levels/Social":
					winPrototypeVo = WinPrototypes.Instance.GetRandomByWinMultiplier(60,
						levelPrefabId);
					break;
			}

			return winPrototypeVo;
		}
	}
}
