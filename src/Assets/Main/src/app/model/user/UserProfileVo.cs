/*
 * Holds one player's saved state as a serializable set of public fields. These cover currencies
 * and amounts spent, level and experience, jackpot and mini-game counters, purchase and offer
 * data, tutorial flags and nested state objects. Field initializers give every new instance its
 * base values, such as 400 of ExtraCurrency1, level 1 and empty lists. FirstTimeSetup then
 * overwrites selected fields with AllDefinitions values and the server clock for a brand-new
 * player. Save only bumps Version.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.specialOffer;
using Assets.Main.src.game.engines.angel;

namespace Assets.Main.src.app.model.user
{
    /// <summary>
    /// All state lives in public fields rather than properties, and the attribute marks the class
    /// for serializers that require it.
    /// </summary>
    [Serializable]
    public class UserProfileVo
    {
        public string UserId;
        public string AdvertisingId;
        /// <summary>
        /// New profiles start anonymous; neither constructor nor FirstTimeSetup changes it.
        /// </summary>
        public bool IsAnonymous = true;
        /// <summary>
        /// Starts at 0 on a new instance and rises by one on each Save call.
        /// </summary>
        public long Version;
        public bool ForceOverrideVersion;
        /// <summary>
        /// Stays 0 until FirstTimeSetup sets it to the onboarding start credit.
        /// </summary>
        public long SoftCurrency;
        public double ExtraCurrency1 = 400; //Player only can win this currency
        public double ExtraCurrency2;  //Stake Coins Player can buy them for real money

        public long SoftCurrencySpent;
        public double ExtraCurrency1Spent;
        public double ExtraCurrency2Spent;

        public int SessionCounter;
        public int CrossPromoLastEndSession;

        public int PlayerLevel = 1; // [READONLY]
        public long ExperienceCurrentLevel;
        public long ExperienceTotal; // [READONLY]
        public int RateUsDialogShowCount;
        public int RateUsDialogRated;
        public int TutorialListaTopStep;

        /// <summary>
        /// Holds default(DateTime) until FirstTimeSetup fills it from InternetChecker's server UTC
        /// time.
        /// </summary>
        public DateTime ApplicationFirstTimeStart;

        public long TigersJackpot;
        public int TigersJackpotCounter;
        public int TigersEyeNextCounter;


        public int PlayerPurchaseTier;
        public int SpinCollected;
        public int WelcomeBonusCollected;
        public int ShopBonusCollected;
        /// <summary>
        /// List fields are created at construction, so a fresh profile has empty, non-null
        /// collections.
        /// </summary>
        public List<BoughtGameProductVO> ProductsOwnedList = new List<BoughtGameProductVO>();
        public List<SpecialOfferVO> SpecialOffers = new List<SpecialOfferVO>();
        public long CreditBestDealMaxAchieved;

        public List<CrossPromoAppVO> CrossPromoApps = new List<CrossPromoAppVO>();
        public List<SlotsStatsVO> SlotsStats = new List<SlotsStatsVO>();
        public TimeManagerVO TimeManagerState = new TimeManagerVO();

        public long CreditsInPiggyBank;
        public PiggyDefinition CurrentPiggydefinition;

        public long ImpressionBuySomethingCounter;
        /// <summary>
        /// FirstTimeSetup sets this together with the default purchase tier.
        /// </summary>
        public long ImpressionsToDecreasePurchaseTier;

        public int SpinsAfterPurchaseCounter;

        /// <summary>
        /// These jackpot counters are floats while bets and wins are longs. FirstTimeSetup seeds
        /// all three from the JackpotSlot start values.
        /// </summary>
        public float SizzlingJackpotMinorCounter;
        public float SizzlingJackpotMajorCounter;
        public float SizzlingJackpotGrandCounter;
        public int SizzlingJackpotFreeSpins;
        public long SizzlingJackpotFreeSpinsBet;
        public long SizzlingJackpotFreeSpinsCurrentWin;
        public List<JackpotVO> Jackpots = new List<JackpotVO>();

        //TotalCollected
        public int SizzlingJackpotMinorTotalCollectedCount;
        public int SizzlingJackpotMajorTotalCollectedCount;
        public int SizzlingJackpotGrandTotalCollectedCount;
        //TotalCollected

        //Distance from total Collected
        public int SizzlingJackpotMinorSpinIndexSiceLastJackpot;
        public int SizzlingJackpotMajorSpinIndexSiceLastJackpot;
        public int SizzlingJackpotGrandSpinIndexSiceLastJackpot;
        //Distance from total Collected

        public long SizzlingJackpotLastBet = -1;

        public int JokerFriendFreeActivations;

        public long DevilJackpot;
        /// <summary>
        /// FirstTimeSetup sets this to DEVIL_SLOT_DEVIL_HP_MAX, so a new player starts at that
        /// maximum.
        /// </summary>
        public int DevilHPCurrent;
        public long DevilTotalBetCoins;
        public long DevilTotalBankrotCoins;
        public bool DevilBankrotMiniGame;
        public long DevilBankrotBet;
        public int DevilMiniGameDevilNumber;
        public int DevilMiniGamePlayerNumber;
        public int DevilBalanceWinNumber;
        public int DevilDevilTotalWins;
        public int DevilPlayerTotalWins;

        public long AngelJackpot;
        public List<AngelLineVo> AngelCollectedLines = new List<AngelLineVo>();
        public List<int> AngelJackpotCollectedSymbols = new List<int>();

        public CityBuilderStorageVO CityBuilderState = new CityBuilderStorageVO();
        public PlayerRideVO PlayerRideVO = new PlayerRideVO();
        public int TournamentsPlayedPerLiveOps;

        public bool TutorialShowRepair;
        public bool TutorialShowRepairSaloon;
        public bool TutorialShowRepairChurch;
        public bool TutorialShowRepairStore;
        public bool TutorialCollectBuildingCoins;
        public bool TutorialBuyBuilding;

        public bool TutorialFirstSpin;

        public bool TutorialSelectColorRoulette;
        public bool TutorialFirstSpinRoulette;

        public int UpdateStartVersion;
        public int ClearLocalProfileCounter;
        public List<TournamentHistoryDataVO> SocialHistory = new List<TournamentHistoryDataVO>();

        /// <summary>
        /// Starts at -1, and UpdateCanBeRewardedVersion at long.MaxValue. FirstTimeSetup changes
        /// neither.
        /// </summary>
        public int TestGroup = -1;
        public long UpdateCanBeRewardedVersion = long.MaxValue;
        public long ApplicationStartupTimeSeconds;


        /// <summary>
        /// Leaves every field at its initializer value, with UserId null.
        /// </summary>
        public UserProfileVo()
        {
        }

        /// <summary>
        /// Gives the same defaults as the parameterless constructor, plus the given UserId.
        /// </summary>
        public UserProfileVo(string userId)
        {
            UserId = userId;
        }


        /// <summary>
        /// Calling this again on an existing profile resets SoftCurrency, purchase tier, jackpot
        /// counters and devil HP to their starting values. Fields it doesn't set keep their
        /// initializers.
        /// </summary>
        public void FirstTimeSetup()
        {
            ApplicationFirstTimeStart = InternetChecker.Instance.ServerTimeUtc;

            SoftCurrency = AllDefinitions.Onboarding.START_CREDIT;

            ImpressionsToDecreasePurchaseTier = AllDefinitions.InAppPurchases.IMPRESSSIONS_PURCHASE_TIER_DECREASE;
            PlayerPurchaseTier = AllDefinitions.InAppPurchases.DEFAULT_PURCHASE_TIER;


            SizzlingJackpotMinorCounter = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_START_VALUE;
            SizzlingJackpotMajorCounter = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_START_VALUE;
            SizzlingJackpotGrandCounter = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_START_VALUE;

            SizzlingJackpotMinorSpinIndexSiceLastJackpot = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MINOR_SPIN_INDEX_START_VALUE;
            SizzlingJackpotMajorSpinIndexSiceLastJackpot = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_MAJOR_SPIN_INDEX_START_VALUE;
            SizzlingJackpotGrandSpinIndexSiceLastJackpot = AllDefinitions.JackpotSlot.SIZZLING_JACKPOT_GRAND_SPIN_INDEX_START_VALUE;

            DevilHPCurrent = AllDefinitions.DevilSlot.DEVIL_SLOT_DEVIL_HP_MAX;
        }

        /// <summary>
        /// Only increments Version, for example from 7 to 8. No I/O happens here.
        /// </summary>
        public void Save()
        {
            Version++;
        }
    }
}
