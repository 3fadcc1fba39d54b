/*
 * Holds the asset paths of the game's levels, symbol items, paytables, effects, UI pieces, startup
 * objects and tutorial steps as string constants, so each path is written once and callers refer
 * to it by name. Every value is a folder-relative path with forward slashes and no file extension.
 * Because the members are const, C# copies each value into every call site at compile time, so
 * code built separately keeps the old string until it is rebuilt. The compiler cannot check that a
 * path still matches an asset, so moving or renaming an asset means editing the string here.
 */
namespace Assets.Main.src.app
{
    /// <summary>
    /// Being static and holding only constants, the class cannot be instantiated and has no state
    /// to set up or share.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// Eighteen level paths under Levels/, one per game; most of these names reappear with the
        /// same suffix in the ValecItems and Paytables groups below.
        /// </summary>
        public const string LevelSizzling = "Levels/Sizzling";
        public const string LevelChipRunner = "Levels/ChipRunner";
        public const string LevelMultiplay81 = "Levels/Multiplay81";
        public const string LevelLucky = "Levels/Lucky";
        public const string LevelJokerPlus2 = "Levels/JokerPlus2";
        public const string LevelJokerStrong = "Levels/JokerStrong";
        public const string LevelTigers = "Levels/Tigers";
        public const string LevelHunters = "Levels/Hunters";
        public const string LevelHuntersV2 = "Levels/HuntersV2";
        public const string LevelMegaJoker = "Levels/MegaJoker";
        public const string LevelSizzlingJackpot = "Levels/SizzlingJackpot";
        public const string LevelJewellery = "Levels/Jewellery";
        public const string LevelGoldRoyal = "Levels/GoldRoyal";
        public const string LevelDeepSea = "Levels/DeepSea";
        public const string LevelDevil = "Levels/Devil";
        public const string LevelAngel = "Levels/Angel";
        public const string LevelSocial = "Levels/Social";
        /// <summary>
        /// Roulette is the only level here with no matching entry in the ValecItems group, and it
        /// has two paytable entries instead of one.
        /// </summary>
        public const string LevelRoulette = "Levels/Roulette";

        /// <summary>
        /// Seventeen item paths under ValecItems/, each named after its game followed by ValecItem;
        /// the listing order differs from the level group (MegaJoker before HuntersV2), which has
        /// no effect because constants are looked up by name.
        /// </summary>
        public const string SizzlingValecItem = "ValecItems/SizzlingValecItem";
        public const string ChipRunnerValecItem = "ValecItems/ChipRunnerValecItem";
        public const string Multiplay81ValecItem = "ValecItems/Multiplay81ValecItem";
        public const string LuckyValecItem = "ValecItems/LuckyValecItem";
        public const string JokerPlus2ValecItem = "ValecItems/JokerPlus2ValecItem";
        public const string JokerStrongValecItem = "ValecItems/JokerStrongValecItem";
        public const string TigersValecItem = "ValecItems/TigersValecItem";
        public const string HuntersValecItem = "ValecItems/HuntersValecItem";
        public const string MegaJokerValecItem = "ValecItems/MegaJokerValecItem";
        public const string HuntersV2ValecItem = "ValecItems/HuntersV2ValecItem";
        public const string SizzlingJackpotValecItem = "ValecItems/SizzlingJackpotValecItem";
        public const string JewelleryValecItem = "ValecItems/JewelleryValecItem";
        public const string GoldRoyalValecItem = "ValecItems/GoldRoyalValecItem";
        public const string DeepSeaValecItem = "ValecItems/DeepSeaValecItem";
        public const string DevilValecItem = "ValecItems/DevilValecItem";
        public const string AngelValecItem = "ValecItems/AngelValecItem";
        public const string SocialValecItem = "ValecItems/SocialValecItem";

        /// <summary>
        /// Twenty paytable paths under Paytables/, named PayTable plus the game name; two games
        /// have a second table, Sizzling with a Classic variant and Roulette with a LiveOps
        /// variant.
        /// </summary>
        public const string PayTableSizzling = "Paytables/PayTableSizzling";
        public const string PayTableSizzlingClassic = "Paytables/PayTableSizzlingClassic";
        public const string PayTableChipRunner = "Paytables/PayTableChipRunner";
        public const string PayTableMultiplay81 = "Paytables/PayTableMultiplay81";
        /// <summary>
        /// The suffix here is LuckyLuck, not Lucky as in LevelLucky and LuckyValecItem, so a path
        /// built by joining a prefix to the level name would not give this string.
        /// </summary>
        public const string PayTableLuckyLuck = "Paytables/PayTableLuckyLuck";
        public const string PayTableJokerPlus2 = "Paytables/PayTableJokerPlus2";
        public const string PayTableJokerStrong = "Paytables/PayTableJokerStrong";
        public const string PayTableTigers = "Paytables/PayTableTigers";
        public const string PayTableHunters = "Paytables/PayTableHunters";
        public const string PayTableMegaJoker = "Paytables/PayTableMegaJoker";
        public const string PayTableHuntersV2 = "Paytables/PayTableHuntersV2";
        public const string PayTableSizzlingJackpot = "Paytables/PayTableSizzlingJackpot";
        public const string PayTableJewellery = "Paytables/PayTableJewellery";
        public const string PayTableGoldRoyal = "Paytables/PayTableGoldRoyal";
        public const string PayTableDeepSea = "Paytables/PayTableDeepSea";
        public const string PayTableDevil = "Paytables/PayTableDevil";
        public const string PayTableAngel = "Paytables/PayTableAngel";
        public const string PayTableSocial = "Paytables/PayTableSocial";
        public const string PayTableRoulette = "Paytables/PayTableRoulette";
        public const string PayTableRouletteLiveOps = "Paytables/PayTableRouletteLiveOps";

        /// <summary>
        /// Three coin prefabs and three particle effects, all directly under Prefabs/; the coin
        /// variants differ only by suffix (none, Sine, Old).
        /// </summary>
        public const string CoinPoolable = "Prefabs/CoinPoolable";
        public const string CoinPoolableSine = "Prefabs/CoinPoolableSine";
        public const string CoinPoolableOld = "Prefabs/CoinPoolableOld";
        public const string ParticleSpecialOfferActivated = "Prefabs/ParticleSpecialOfferActivated";
        public const string ParticleCoinsFall = "Prefabs/ParticleCoinsFall";
        public const string ParticleStarsSmall = "Prefabs/ParticleStarsSmall";

        /// <summary>
        /// Paths for UI and helper prefabs; all sit directly in Prefabs/ except SocialManager,
        /// which lives one level deeper in Prefabs/Social.
        /// </summary>
        public const string DailyBonusItem = "Prefabs/DailyBonusItem";
        public const string ListaBot = "Prefabs/ListaBot";
        public const string ListaTop = "Prefabs/ListaTop";
        public const string FreeSpinsGlobal = "Prefabs/FreeSpinsGlobal";
        public const string LevelUpUnlockItem = "Prefabs/LevelUpUnlockItem";
        public const string SlotGamesScroller = "Prefabs/SlotGamesScroller";
        public const string SocialManager = "Prefabs/Social/SocialManager";
        public const string OponentsHelper = "Prefabs/OponentsHelper";

        /// <summary>
        /// Objects grouped for game start-up: four paths point into LoadGame/, while
        /// PreloaderContainer, though listed here, points into Prefabs/.
        /// </summary>
        public const string UserModel = "LoadGame/UserModel";
        public const string SoundModel = "LoadGame/SoundModel";
        public const string PreloaderContainer = "Prefabs/PreloaderContainer";
        public const string NotificationManager = "LoadGame/NotificationManager";
        /// <summary>
        /// SoundModelNew is a path separate from SoundModel; the two constants coexist and name
        /// different assets.
        /// </summary>
        public const string SoundModelNew = "LoadGame/SoundModelNew";

        /// <summary>
        /// Twenty-one tutorial step prefabs under Prefabs/Tutorial; the repair steps come as Scene
        /// and Infobox pairs for the church, saloon and store, and as Popup, Scene and Infobox for
        /// the bank.
        /// </summary>
        public const string TutorialFirstCollectBankScene = "Prefabs/Tutorial/TutorialFirstCollectBankScene";
        public const string TutorialBuyBuildingAccept = "Prefabs/Tutorial/TutorialBuyBuildingAccept";
        public const string TutorialBuyBuildingButton = "Prefabs/Tutorial/TutorialBuyBuildingButton";
        public const string TutorialBuyBuildingShop = "Prefabs/Tutorial/TutorialBuyBuildingShop";
        public const string TutorialRepairBankPopup = "Prefabs/Tutorial/TutorialRepairBankPopup";
        public const string TutorialRepairBankScene = "Prefabs/Tutorial/TutorialRepairBankScene";
        public const string TutorialRepairBankInfobox = "Prefabs/Tutorial/TutorialRepairBankInfobox";
        public const string TutorialRepairChurchScene = "Prefabs/Tutorial/TutorialRepairChurchScene";
        public const string TutorialRepairChurchInfobox = "Prefabs/Tutorial/TutorialRepairChurchInfobox";
        public const string TutorialRepairSaloonScene = "Prefabs/Tutorial/TutorialRepairSaloonScene";
        public const string TutorialRepairSaloonInfobox = "Prefabs/Tutorial/TutorialRepairSaloonInfobox";
        public const string TutorialRepairStoreScene = "Prefabs/Tutorial/TutorialRepairStoreScene";
        public const string TutorialRepairStoreInfobox = "Prefabs/Tutorial/TutorialRepairStoreInfobox";
        public const string TutorialGoToCity = "Prefabs/Tutorial/TutorialGoToCity";
        public const string TutorialSpinWheel = "Prefabs/Tutorial/TutorialSpinWheel";
        public const string TutorialFirstSpin = "Prefabs/Tutorial/TutorialFirstSpin";
        public const string TutorialSelectGame = "Prefabs/Tutorial/TutorialSelectGame";
        /// <summary>
        /// TutorialCollectShopBonus and TutorialFirstCollectShopBonus are two distinct strings, as
        /// are TutorialFirstSpin and TutorialFirstSpinRoulette.
        /// </summary>
        public const string TutorialCollectShopBonus = "Prefabs/Tutorial/TutorialCollectShopBonus";
        public const string TutorialFirstCollectShopBonus = "Prefabs/Tutorial/TutorialFirstCollectShopBonus";
        public const string TutorialSelectColorRoulette = "Prefabs/Tutorial/TutorialSelectColorRoulette";
        public const string TutorialFirstSpinRoulette = "Prefabs/Tutorial/TutorialFirstSpinRoulette";
    }
}
