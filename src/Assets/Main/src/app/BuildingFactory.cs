/*
 * Builds a static catalogue of city-builder building definitions and keeps live references to the
 * player's saved building records. Other code uses it to look up definitions, find or remove saved
 * entries, price purchases and upgrades, and spawn building and infobox prefabs. Init does its
 * work only on the first call. It fills m_AllList, indexes it by exact definition type and id in
 * m_AllDefinitions, and binds the storage through SetStorage, which drops saved entries whose id
 * has no BuildingDefinition. It then creates a BuildingDefinitionVO for each building definition,
 * runs RecountCourcesBuilding, pins fixed courses for many shop buildings and saves the profile.
 * RecountCourcesBuilding spreads courses over every available purchase and upgrade in proportion
 * to price, writes them back into the shared storage objects, and runs again on each player
 * level-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app
{
    public static class BuildingFactory
    {
        /// <summary>
        /// Resources paths of shared city-builder effect and UI prefabs. Unlike the definition ids
        /// below, these are assignable static fields rather than constants, so an assignment
        /// anywhere in the program changes the path that later readers get.
        /// </summary>
        public static string PrefabUpgradeAnimation = "Prefabs/CityBuilder/UpgradeAnimation";
        public static string PrefabBuildingParticle = "Prefabs/CityBuilder/ParticleBuilding";
        public static string ParticlesBuildingAccept = "Prefabs/CityBuilder/ParticlesBuildingAccept";
        public static string PrefabBuildingConsoleteText = "Prefabs/CityBuilder/ConsoleteText";
        public static string PrefabBuildingCurrencyText = "Prefabs/CityBuilder/CurrencyText";
        public static string PrefabBuildingFireworks = "Prefabs/CityBuilder/Fireworks2";
        public static string PrefabBuildingInGameButtonCoin = "Prefabs/CityBuilder/InGameButtonCoin";
        public static string PrefabBuildingCollectFreeCoins = "Prefabs/CityBuilder/InGameCollectFreeCoins";
        public static string PrefabBuildingInGameReminingTimeInfo = "Prefabs/CityBuilder/InGameReminingTimeInfo";
        public static string PrefabBuildingInGameButtonRecomendPointer = "Prefabs/CityBuilder/InGameButtonRecomendPointer";
        public static string PrefabBuildingInGameButtonUpgrade = "Prefabs/CityBuilder/InGameButtonUpgrade";
        /// <summary>
        /// Definition ids. Each value is the key under which Init files a definition in
        /// m_AllDefinitions, and saved records are matched against it through BuildingDefinitionId.
        /// Changing a value therefore makes SetStorage drop every saved entry stored under the old
        /// id.
        /// </summary>
        public const string BuildingBank = "BuildingBank";
        public const string BuildingChurch = "BuildingChurch";
        public const string BuildingSaloon = "BuildingSaloon";
        public const string BuildingSheriff = "BuildingSheriff";
        /// <summary>
        /// Upgrade-stage ids like this one get only an InComeBuildingDefinition in Init, never a
        /// BuildingDefinition, so GetDefinition&lt;BuildingDefinition&gt; returns null for them and
        /// SetStorage's pruning does not recognise them.
        /// </summary>
        public const string BuildingBankUpg1 = "BuildingBankUpg1";
        public const string BuildingChurchUpg1 = "BuildingChurchUpg1";
        public const string BuildingSaloonUpg1 = "BuildingSaloonUpg1";
        public const string BuildingSheriffUpg1 = "BuildingSheriffUpg1";

        /// <summary>
        /// BuildingStore0 is also the last segment of the Store's destroyed-state prefab path. Like
        /// the Upg ids, it receives an income definition but no BuildingDefinition.
        /// </summary>
        public const string BuildingStore = "BuildingStore";
        public const string BuildingStore0 = "BuildingStore0";
        public const string BuildingWildWest = "BuildingWildWest";
        public const string BuildingGlitterGirls = "BuildingGlitterGirls";
        public const string BuildingShip = "BuildingShip";
        public const string BuildingParisBalloon = "BuildingParisBalloon";
        public const string BuildingRockCafe = "BuildingRockCafe";
        public const string BuildingLVTower = "BuildingLVTower";
        public const string BuildingHauntedMill = "BuildingHauntedMill";
        public const string BuildingCircusHotel = "BuildingCircusHotel";
        public const string BuildingBigEye = "BuildingBigEye";
        public const string BuildingHotelBellagio = "BuildingHotelBellagio";
        public const string BuildingChinaRed = "BuildingChinaRed";
        public const string BuildingChinaYellow = "BuildingChinaYellow";
        public const string BuildingChinaDevil = "BuildingChinaDevil";
        public const string BuildingChinaSand = "BuildingChinaSand";
        public const string BuildingChinaRoundTemple = "BuildingChinaRoundTemple";
        public const string BuildingChinaGoldTemple = "BuildingChinaGoldTemple";
        public const string BuildingChinaLotosTemple = "BuildingChinaLotosTemple";
        public const string BuildingLilaDome = "BuildingLilaDome";
        public const string BuildingCrystalHouse = "BuildingCrystalHouse";
        public const string BuildingYellowGallery = "BuildingYellowGallery";
        public const string BuildingGlassHouse = "BuildingGlassHouse";
        public const string BuildingFuturum = "BuildingFuturum";
        public const string BuildingOyaSuperMarket = "BuildingOyaSuperMarket";
        public const string BuildingBigOneMarket = "BuildingBigOneMarket";
        public const string BuildingStatueOfLiberty = "BuildingStatueOfLiberty";
        public const string BuildingEiffelTower = "BuildingEiffelTower";
        public const string BuildingEmeraldPyramid = "BuildingEmeraldPyramid";
        public const string BuildingSwissReBuilding = "BuildingSwissReBuilding";
        public const string BuildingColoseum = "BuildingColoseum";
        public const string BuildingImperialHotel = "BuildingImperialHotel";
        public const string BuildingBurjAlArab = "BuildingBurjAlArab";

        public const string BuildingBankUpg2 = "BuildingBankUpg2";
        public const string BuildingChurchUpg2 = "BuildingChurchUpg2";
        public const string BuildingSaloonUpg2 = "BuildingSaloonUpg2";
        public const string BuildingSheriffUpg2 = "BuildingSheriffUpg2";

        public const string BuildingStoreUpg1 = "BuildingStoreUpg1";
        public const string BuildingWildWestUpg1 = "BuildingWildWestUpg1";
        public const string BuildingGlitterGirlsUpg1 = "BuildingGlitterGirlsUpg1";
        public const string BuildingShipUpg1 = "BuildingShipUpg1";
        public const string BuildingParisBalloonUpg1 = "BuildingParisBalloonUpg1";
        public const string BuildingRockCafeUpg1 = "BuildingRockCafeUpg1";
        public const string BuildingLVTowerUpg1 = "BuildingLVTowerUpg1";
        public const string BuildingHauntedMillUpg1 = "BuildingHauntedMillUpg1";
        public const string BuildingCircusHotelUpg1 = "BuildingCircusHotelUpg1";
        public const string BuildingBigEyeUpg1 = "BuildingBigEyeUpg1";
        public const string BuildingHotelBellagioUpg1 = "BuildingHotelBellagioUpg1";
        public const string BuildingChinaRedUpg1 = "BuildingChinaRedUpg1";
        public const string BuildingChinaYellowUpg1 = "BuildingChinaYellowUpg1";
        public const string BuildingChinaDevilUpg1 = "BuildingChinaDevilUpg1";
        public const string BuildingChinaSandUpg1 = "BuildingChinaSandUpg1";
        public const string BuildingChinaRoundTempleUpg1 = "BuildingChinaRoundTempleUpg1";
        public const string BuildingChinaGoldTempleUpg1 = "BuildingChinaGoldTempleUpg1";
        public const string BuildingStatueOfLibertyUpg1="BuildingStatueOfLibertyUpg1";
        public const string BuildingEiffelTowerUpg1="BuildingEiffelTowerUpg1";
        public const string BuildingEmeraldPyramidUpg1="BuildingEmeraldPyramidUpg1";


        /// <summary>
        /// Upg3 and Upg4 ids exist only for the Bank. Init gives both of them income definitions,
        /// and the Bank's prefab list is the only one with four entries.
        /// </summary>
        public const string BuildingBankUpg3 = "BuildingBankUpg3";
        public const string BuildingStoreUpg2 = "BuildingStoreUpg2";
        public const string BuildingWildWestUpg2 = "BuildingWildWestUpg2";
        public const string BuildingGlitterGirlsUpg2 = "BuildingGlitterGirlsUpg2";
        public const string BuildingShipUpg2 = "BuildingShipUpg2";
        public const string BuildingParisBalloonUpg2 = "BuildingParisBalloonUpg2";
        public const string BuildingRockCafeUpg2 = "BuildingRockCafeUpg2";
        public const string BuildingLVTowerUpg2 = "BuildingLVTowerUpg2";
        public const string BuildingChinaRedUpg2 = "BuildingChinaRedUpg2";
        public const string BuildingChinaYellowUpg2 = "BuildingChinaYellowUpg2";
        public const string BuildingChinaDevilUpg2 = "BuildingChinaDevilUpg2";
        public const string BuildingChinaSandUpg2 = "BuildingChinaSandUpg2";
        public const string BuildingStatueOfLibertyUpg2="BuildingStatueOfLibertyUpg2";

        public const string BuildingBankUpg4 = "BuildingBankUpg4";
        /// <summary>
        /// Decoration ids. Most of them get a BuildingDefinition on the DECORATION layer in Init.
        /// DecorFireworks instead gets the single FireworksBuildingDefinition, and DecorSmallFence
        /// is not registered in Init at all.
        /// </summary>
        public const string DecorClassicalFountain = "DecorClassicalFountain";
        public const string DecorFireworks = "DecorFireworks";
        public const string DecorHydrant = "DecorHydrant";
        public const string DecorBushInBloom = "DecorBushInBloom";
        public const string DecorGreenBush = "DecorGreenBush";
        public const string DecorCityBench = "DecorCityBench";
        public const string DecorWhiteBench = "DecorWhiteBench";
        public const string DecorGreenBench = "DecorGreenBench";
        public const string DecorModernBench = "DecorModernBench";
        public const string DecorMiniLamp = "DecorMiniLamp";
        public const string DecorPalmTree = "DecorPalmTree";
        public const string DecorGlassFence = "DecorGlassFence";
        public const string DecorMediumFence = "DecorMediumFence";
        public const string DecorDumpster1 = "DecorDumpster1";
        public const string DecorColumn1 = "DecorColumn1";
        public const string DecorColumn2 = "DecorColumn2";
        public const string DecorColumn3 = "DecorColumn3";
        public const string DecorstreetLamp = "DecorStreetLamp";
        public const string DecorstreetLampFloor = "DecorStreetLampFloor";
        public const string DecorDestinationArrows = "DecorDestinationArrows";
        public const string DecorPhoneBooth = "DecorPhoneBooth";
        public const string DecorLeafyTree1 = "DecorLeafyTree1";
        public const string DecorLeafyTree2 = "DecorLeafyTree2";
        public const string DecorBalanceStones = "DecorBalanceStones";
        public const string DecorDumpster2 = "DecorDumpster2";
        public const string DecorTauntPoplar = "DecorTauntPoplar";
        public const string DecorBigStatue = "DecorBigStatue";
        public const string DecorSmallFountain = "DecorSmallFountain";
        public const string DecorSmallFence = "DecorSmallFence";
        public const string DecorBilboard = "DecorBilboard";
        public const string DecorThuja = "DecorThuja";

        /// <summary>
        /// Castle and Airport ids. Init defines both with Category.NoDisplayedAtShop and gives
        /// their base and upgrade ids income definitions.
        /// </summary>
        public const string BuildingAirport = "BuildingAirport";
        public const string BuildingAirportUpg1 = "BuildingAirportUpg1";
        public const string BuildingAirportUpg2 = "BuildingAirportUpg2";
        public const string BuildingCastle = "BuildingCastle";
        public const string BuildingCastleUpg1 = "BuildingCastleUpg1";
        public const string BuildingCastleUpg2 = "BuildingCastleUpg2";


        /// <summary>
        /// Every registered definition in registration order, mixing BuildingDefinition,
        /// InComeBuildingDefinition and FireworksBuildingDefinition objects. The same id can appear
        /// once per type, for example BuildingBank as both a building and an income definition.
        /// GetDefinitions&lt;T&gt; scans this list directly, so before Init it yields empty results
        /// instead of throwing.
        /// </summary>
        static List<ABuildingDefinition> m_AllList = new List<ABuildingDefinition>();
        /// <summary>
        /// Index built from m_AllList, with the outer key a definition's exact runtime type and the
        /// inner key its id. It stays null until Init, and that null check is what limits Init to
        /// one run. HasDefinition and GetDefinition&lt;T&gt; dereference it, so they must not be
        /// called before Init.
        /// </summary>
        static Dictionary<Type, Dictionary<string, ABuildingDefinition>> m_AllDefinitions;
        /// <summary>
        /// Saved records of placed buildings, income buildings, fireworks and per-definition state.
        /// SetStorage replaces these fields with the storage object's own lists, so Add or Remove
        /// through them changes the bound storage. The empty lists created here are used only until
        /// SetStorage runs.
        /// </summary>
        public static List<Assets.Main.src.app.model.BuildingVO> m_BuildingVOs = new List<Assets.Main.src.app.model.BuildingVO>();
        public static List<Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO> m_IncomeVo = new List<Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO>();
        public static List<Assets.Main.src.app.model.FireworksBuildingVO> m_Fireworks = new List<FireworksBuildingVO>();
        public static List<Assets.Main.src.app.screens.cityBuilder.storage.BuildingDefinitionVO> m_BuildingDefinitionVOs = new List<Assets.Main.src.app.screens.cityBuilder.storage.BuildingDefinitionVO>();

        /// <summary>
        /// Maps each InfoboxType to its infobox prefab path. Init fills it with CLASSIC and
        /// FIREWORKS only, and CreateInfoBox reads it.
        /// </summary>
        static Dictionary<BuildingDefinition.InfoboxType, string> m_InfoboxDefinitions;

        /// <summary>
        /// Storage object bound by the last SetStorage call; UpdateBuildingDefinitionVo appends to
        /// its _NewPointerShiftDefinition list.
        /// </summary>
        private static CityBuilderStorageVO m_Storage;

        /// <summary>
        /// Fixed course values keyed as id + "_level:" + level, for example "BuildingBank_level:2".
        /// When RecountCourcesBuilding finds a key, it uses the stored value in place of its
        /// computed course.
        /// </summary>
        private static Dictionary<string, long> m_OverrideCourse = new Dictionary<string, long>();


        /// <summary>
        /// Result of the last RecountCourcesBuilding run: every purchase and upgrade choice, sorted
        /// by currency-1 price ascending, each carrying its final course. It stays null until the
        /// first recount.
        /// </summary>
        public static List<CanSpendInfo> AllAvaibaleSpending; //For analytic

        /// <summary>
        /// Binds the static lists to a loaded storage object, then removes saved entries whose
        /// definition id has no BuildingDefinition. It calls
        /// GetDefinitions&lt;BuildingDefinition&gt;, so m_AllList must already be filled; Init
        /// calls it only after registration for that reason.
        /// </summary>
        public static void SetStorage(CityBuilderStorageVO storageVo)
        {
            m_BuildingVOs = storageVo._BuildingVOs;
            m_IncomeVo = storageVo._IncomeBuildingVOs;
            m_Fireworks = storageVo._FireworksBuildingVOs;
            m_BuildingDefinitionVOs = storageVo._BuildingDefinitionVOs;
            m_Storage = storageVo;


            var defs = GetDefinitions<BuildingDefinition>();
            // Reflection visits every public field of the storage type. A new list field whose
            // element type derives from BuildingIdVO is therefore pruned too, with no change
            // needed here.
            foreach (var field in storageVo.GetType().GetFields())
            {
                // Only non-null IList values whose first generic argument is a strict subclass of
                // BuildingIdVO qualify. A list declared with BuildingIdVO itself as the element
                // type fails IsSubclassOf and is left alone.
                if (field.GetValue(storageVo) is System.Collections.IList && field.GetValue(storageVo).GetType().GetGenericArguments()[0].IsSubclassOf(typeof(BuildingIdVO)))
                {
                    var list = (field.GetValue(storageVo) as System.Collections.IList);
                    // Walking from the end keeps RemoveAt from shifting items that have not been
                    // checked yet. Removing index 3 of 5 only moves index 4, which the loop has
                    // already visited.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        var building = list[i] as BuildingIdVO;
                        if (building != null)
                        {
                            // The match is against BuildingDefinition ids only. Saved entries
                            // carrying an id that exists solely as an income or fireworks
                            // definition, such as BuildingBankUpg1, are removed as well.
                            var def = defs.Find((x) => x._BuildingDefinitionId == building.BuildingDefinitionId);
                            if (def == null)
                            {
                                // The removal acts on the storage's own list object, which the m_*
                                // fields above now reference, so every reader sees the pruned
                                // list.
                                list.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the storage bound by the last SetStorage call, or null if it has never been
        /// called.
        /// </summary>
        public static CityBuilderStorageVO GetStorage()
        {
            return m_Storage;
        }

        /// <summary>
        /// Returns the fixed course stored for this id and level, or -1 when none exists.
        /// RecountCourcesBuilding treats -1 as "no override" and keeps its computed value.
        /// </summary>
        public static long GetOverrideCruse(string buildingId, int level)
        {
            if (m_OverrideCourse.ContainsKey(buildingId + "_level:" + level))
            {
                return m_OverrideCourse[buildingId + "_level:" + level];
            }

            return -1;
        }

        /// <summary>
        /// Stores or replaces the fixed course for one id and level, using the same key format that
        /// GetOverrideCruse reads.
        /// </summary>
        private static void AddOverrideCourse(string buildingId, int level, long course)
        {
            m_OverrideCourse[buildingId + "_level:" + level] = course;
        }

        /// <summary>
        /// Builds the definition catalogue, binds storage and computes courses. All of it sits
        /// under the m_AllDefinitions null check, so only the first call does any work. Later calls
        /// return at once, and a different storageVo passed to them is not bound here.
        /// </summary>
        public static void Init(CityBuilderStorageVO storageVo)
        {
            if (m_AllDefinitions == null)
            {
                {
                    // Both collections are created fresh right before registration, so the
                    // catalogue holds exactly the definitions added below.
                    m_AllDefinitions = new Dictionary<Type, Dictionary<string, ABuildingDefinition>>();
                    m_AllList = new List<ABuildingDefinition>();
                    // Shop building definitions. Each one takes an id, a shop category and a
                    // layer. Then comes a list of ProbabilityItem entries pairing a number with a
                    // prefab path, followed by an icon path, a display name, and an infobox text
                    // with {0} and {1} placeholders. Numeric, flag, infobox-type, destroyed-state
                    // and tuning arguments follow. The Bank is the only building with four prefab
                    // items, and one of four definitions that pass a BuildingDestroyed object.
                    m_AllList.Add(new BuildingDefinition(BuildingBank, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingBankUpg1"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingBankUpg2"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingBankUpg3"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingBankUpg4"),
                        }, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BankIcon",
				"Bank",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15, 100L, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				new BuildingDestroyed("Prefabs/CityBuilder/Buildings/BuildingBank", false, false), true, 1.37, 1));

                    // Church, Saloon and Store follow the Bank's pattern with three prefab items
                    // plus a BuildingDestroyed object. When CreateBuilding is asked for a
                    // destroyed instance, it loads that object's _BuildingDefinitionId as the
                    // prefab path.
                    m_AllList.Add(new BuildingDefinition(BuildingChurch, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChurchUpg1"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingChurchUpg2"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingChurchUpg3"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChurchIcon",
				"Church",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15, 100, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				new BuildingDestroyed("Prefabs/CityBuilder/Buildings/BuildingChurch", false, false), true, 1.238, 1));

                    m_AllList.Add(new BuildingDefinition(BuildingSaloon, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingSaloonUpg1"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingSaloonUpg2"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingSaloonUpg3"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/SaloonIcon",
				"Saloon",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15, 100, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				new BuildingDestroyed("Prefabs/CityBuilder/Buildings/BuildingSaloon", false, false), true, 1.215, 1));

                    // The Store's first prefab item is the plain BuildingStore path rather than an
                    // Upg1 path, and its destroyed object names the BuildingStore0 prefab.
                    m_AllList.Add(new BuildingDefinition(BuildingStore, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingStore"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingStoreUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingStoreUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/StoreIcon",
				"Store",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15, 100, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				new BuildingDestroyed("Prefabs/CityBuilder/Buildings/BuildingStore0", false, false), true, 1.181, 1));

                    // From the Sheriff on, the shop buildings pass null where the first four pass
                    // a destroyed object. RecountCourcesBuilding keeps null-destroyed definitions
                    // in its purchase set and drops the others, and CreateBuilding never swaps
                    // prefabs for these.
                    m_AllList.Add(new BuildingDefinition(BuildingSheriff, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingSheriffUpg1"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingSheriffUpg2"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingSheriffUpg3"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/SheriffIcon",
				"Sheriff",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				16, 1, 15, 90, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.23, 2));

                    // From here on, the first number after the infobox text rises in steps that
                    // two buildings share (16, 20, 26, 32, 40, 50, 70 and so on up to 250), and
                    // the list is ordered by it.
                    m_AllList.Add(new BuildingDefinition(BuildingWildWest, BuildingDefinition.Category.BuildingWestern, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingWildWest"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingWildWestUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingWildWestUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/WildWestIcon",
				"Wild West",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				16, 1, 15, 65, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.26, 3));

                    // Categories mix across the list: Western, Amusement, Chinatown, BestOf and
                    // Futuristic. Only the decoration category is excluded from course recounting.
                    m_AllList.Add(new BuildingDefinition(BuildingShip, BuildingDefinition.Category.BuildingAmusement, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingShip"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingShipUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingShipUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ShipIcon",
				"Swinging Ship",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				20, 1, 15, 36, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.19, 6));

                    m_AllList.Add(new BuildingDefinition(BuildingGlitterGirls,
                    BuildingDefinition.Category.BuildingWestern,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingGlitterGirls"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingGlitterGirlsUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingGlitterGirlsUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/GlitterGirlsIcon",
				"Glitter Girls",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				20, 1, 15, 49, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.25, 5));

                    m_AllList.Add(new BuildingDefinition(BuildingParisBalloon,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingParisBalloon"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingParisBalloonUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingParisBalloonUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ParisBalloonIcon",
				"Paris Balloon",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				26, 1, 15, 40, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.25, 6));

                    // Display names of the Chinatown buildings differ from their ids. This one is
                    // shown as "Garden House", while its id and prefab paths keep the ChinaRed
                    // name.
                    m_AllList.Add(new BuildingDefinition(BuildingChinaRed,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaRed"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingChinaRedUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingChinaRedUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaRedIcon",
				"Garden House",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				26, 1, 15, 24, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.2, 8));

                    m_AllList.Add(new BuildingDefinition(BuildingRockCafe,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingRockCafe"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingRockCafeUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingRockCafeUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/RockCafeIcon",
				"Rock Cafe",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				32, 1, 15, 33, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.253, 7));

                    m_AllList.Add(new BuildingDefinition(BuildingStatueOfLiberty,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingStatueOfLiberty"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingStatueOfLibertyUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingStatueOfLibertyUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/StatueOfLibertyIcon",
				"Statue of Liberty",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				32, 1, 15, 19, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.202, 10));

                    m_AllList.Add(new BuildingDefinition(BuildingLVTower,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingLVTower"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingLVTowerUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingLVTowerUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/LVTowerIcon",
				"LV Tower",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				40, 1, 15, 30, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.25, 8));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaYellow,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaYellow"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingChinaYellowUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingChinaYellowUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaYellowIcon",
				"Pagoda Tower",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				40, 1, 15, 5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.239, 15));

                    // Some buildings have two prefab items, at 1 and 10, instead of three at 1, 5
                    // and 15. In every definition here, the third number after the infobox text
                    // equals the largest number in the prefab list: 15, 10, or 1 for decorations.
                    m_AllList.Add(new BuildingDefinition(BuildingHauntedMill,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingHauntedMill"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingHauntedMillUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/HauntedMillICon",
				"Haunted Mill",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				50, 1, 10, 14, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.303, 11));

                    m_AllList.Add(new BuildingDefinition(BuildingEiffelTower,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingEiffelTower"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingEiffelTowerUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/EifelTowerIcon",
				"Eifell Tower",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				50, 1, 10, 89, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.36, 4));

                    m_AllList.Add(new BuildingDefinition(BuildingCircusHotel,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingCircusHotel"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingCircusHotelUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/CircusHotelIcon",
				"Circus Hotel",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				70, 1, 10, 16, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3766, 10));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaDevil,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaDevil"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingChinaDevilUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingChinaDevilUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaDevilIcon",
				"Forbidden Palace",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				70, 1, 15, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.252, 13));

                    m_AllList.Add(new BuildingDefinition(BuildingBigEye,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingBigEye"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingBigEyeUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BigEyeIcon",
				"Big Eye",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				90, 1, 10, 16, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.304, 12));

                    m_AllList.Add(new BuildingDefinition(BuildingEmeraldPyramid,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingEmeraldPyramid"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingEmeraldPyramidUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/PyramidIcon",
				"Emerald Pyramid",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				90, 1, 10, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.4, 10));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaSand,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaSand"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingChinaSandUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingChinaSandUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaSandIcon",
				"Great Wall Fort",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				110, 1, 15, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.239, 15));

                    // Both prefab items name the same path, so CreateBuilding loads the same
                    // prefab whichever item is selected. The futuristic buildings and most of the
                    // later BestOf and Chinatown entries share this pattern.
                    m_AllList.Add(new BuildingDefinition(BuildingSwissReBuilding,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingSwissReBuilding"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingSwissReBuilding"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/SwissReBuildingIcon",
				"Swiss Re Building",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				110, 1, 10, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.405, 11));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaRoundTemple,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaRoundTemple"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingChinaRoundTempleUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaRoundTempleIcon",
				"Temple of Heaven",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				130, 1, 10, 8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.29, 15));

                    // The futuristic definitions all pass 18 as the final integer, and most of
                    // them pass 1.3045 as the preceding double.
                    m_AllList.Add(new BuildingDefinition(BuildingLilaDome,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingLilaDome"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingLilaDome"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/LilaDomeIcon",
				"Lila Dome",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				130, 1, 10, 3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3045, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingHotelBellagio,
                    BuildingDefinition.Category.BuildingAmusement,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingHotelBellagio"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingHotelBellagioUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/HotelbellagioIcon",
				"Hotel Bellagio",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				150, 1, 10, 13, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.379, 12));

                    m_AllList.Add(new BuildingDefinition(BuildingCrystalHouse,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingCrystalHouse"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingCrystalHouse"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/CrystalHouseIcon",
				"Crystal House",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				150, 1, 10, 4, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.302, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingYellowGallery,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingYellowGallery"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingYellowGallery"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/YellowGaleryIcon",
				"Yellow Gallery",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				170, 1, 10, 4, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3045, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingColoseum,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingColoseum"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingColoseum"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ColoseumIcon",
				"Colosseum",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				170, 1, 10, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3879, 12));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaGoldTemple,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaGoldTemple"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingChinaGoldTempleUpg1"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaGoldTempleIcon",
				"Golden Temple",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				190, 1, 10, 8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.31, 15));

                    m_AllList.Add(new BuildingDefinition(BuildingGlassHouse,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingGlassHouse"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingGlassHouse"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/GlassHouseIcon",
				"Glass House",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				190, 1, 10, 5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3045, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingFuturum,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingFuturum"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingFuturum"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/FuturumIcon",
				"Futurum",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				210, 1, 10, 6, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3045, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingImperialHotel,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingImperialHotel"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingImperialHotel"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/HotelImperialIcon",
				"Imperial Hotel",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				210, 1, 10, 10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.35, 13));

                    m_AllList.Add(new BuildingDefinition(BuildingChinaLotosTemple,
                    BuildingDefinition.Category.BuildingChinatown,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingChinaLotosTemple"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingChinaLotosTemple"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/ChinaLotosTempleIcon",
				"Shaolin Temple",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				230, 1, 10, 8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3465, 15));
                    m_AllList.Add(new BuildingDefinition(BuildingOyaSuperMarket,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingOyaSuperMarket"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingOyaSuperMarket"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/OyaSuperMarketIcon",
				"Oya Supermarket",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				230, 1, 10, 8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.28555, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingBigOneMarket,
                    BuildingDefinition.Category.BuildingFuturistic,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingBigOneMarket"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingBigOneMarket"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BigOneMarketIcon",
				"Big One Market",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				250, 1, 10, 7, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.3045, 18));

                    m_AllList.Add(new BuildingDefinition(BuildingBurjAlArab,
                    BuildingDefinition.Category.BestOf,
				LayerDimension.LayerID.BUILDING,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingBurjAlArab"),
						new ProbabilityItem<string>(10, "Prefabs/CityBuilder/Buildings/BuildingBurjAlArab"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BurjlArabIcon",
				"Burj Al Arab",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				250, 1, 10, 8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, false,
				null, true, 1.351, 14));


                    // Decorations sit on the DECORATION layer in DecorationDefault, with a single
                    // prefab at 1, a null destroyed object, and 1d and 1 as the last two
                    // arguments. The first number is 15 for all of them, and the second is 5 for
                    // most. RecountCourcesBuilding drops this category, so decorations never
                    // receive a computed course.
                    m_AllList.Add(new BuildingDefinition(DecorBushInBloom,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorBushInBloom"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconBushInBloom",
				"Bush",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				1, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorGreenBush,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorGreenBush"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconGreenBush",
				"Green Bush",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				1, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorThuja,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorThuja"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconThuja",
				"Thuja",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
			   15, 5, 1,
			   2, 0, true,
			   BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorLeafyTree2,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorLeafyTree2"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconLeafyTree2",
				"Tree",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorTauntPoplar,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorTauntPoplar"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconTauntPoplar",
				"Taunt Poplar",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorLeafyTree1,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorLeafyTree1"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconLeafyTree1",
				"Tree",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorPalmTree,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorPalmTree"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconPalmTree",
				"Palm Tree",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorWhiteBench,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorWhiteBench"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconWhiteBench",
				"White Bench",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				1, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorCityBench,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorCityBench"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconCityBench",
				"City Bench",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorGreenBench,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorGreenBench"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconGreenBench",
				"Green Bench",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorModernBench,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorModernBench"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconModernBench",
				"Modern Bench",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorstreetLampFloor,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorstreetLampFloor"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconstreetLampFloor",
				"Floor Lamp",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorMiniLamp,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorMiniLamp"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconMiniLamp",
				"Mini Lamp",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorstreetLamp,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorstreetLamp"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconstreetLamp",
				"Street Lamp",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    // The fountains, balance stones, big statue, billboard and phone booth pass 1,
                    // 2 or 3 as the second number, where most other decorations pass 5.
                    m_AllList.Add(new BuildingDefinition(DecorSmallFountain,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorSmallFountain"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconSmallFountain",
				"Fountain",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 3, 1,
				10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorClassicalFountain,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorClassicalFountain"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconClassicalFountain",
				"Fountain",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 1, 1,
				20, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorMediumFence,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorMediumFence"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconMediumFence",
				"Fence",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				2, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorGlassFence,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorGlassFence"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconGlassFence",
				"Glass Fence",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorColumn1,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorColumn1"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconColumn1",
				"City Column",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				1, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorColumn2,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorColumn2"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconColumn2",
				"Port Column",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				2, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorColumn3,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorColumn3"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconColumn3",
				"Castle Column",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorDumpster1,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorDumpster1"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconDumpster1",
				"Dumpster",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				1, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorDumpster2,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorDumpster2"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconDumpster2",
				"Dumpster",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				2, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorBalanceStones,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorBalanceStones"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconBalanceStones",
				"Equilibrium",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 3, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorBigStatue,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorBigStatue"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconBigStatue",
				"Big Statue",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 1, 1,
				20, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));


                    m_AllList.Add(new BuildingDefinition(DecorBilboard,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorBilboard"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconBilboard",
				"Bilboard",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 2, 1,
				10, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));


                    m_AllList.Add(new BuildingDefinition(DecorHydrant,
                   BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorHydrant"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconHydrant",
				"Hydrant",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				3, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorPhoneBooth,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorPhoneBooth"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconPhoneBooth",
				"Phone Booth",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 3, 1,
				8, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    m_AllList.Add(new BuildingDefinition(DecorDestinationArrows,
                    BuildingDefinition.Category.DecorationDefault,
				LayerDimension.LayerID.DECORATION,
				new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/DecorDestinationArrows"),
					},
				"Prefabs/CityBuilder/atlas/Icons/IconDestinationArrows",
				"Arrows",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				15, 5, 1,
				5, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, true, true, null, false, 1d, 1));

                    //------CASTLE
                    m_AllList.Add(new BuildingDefinition(BuildingCastle, BuildingDefinition.Category.NoDisplayedAtShop, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingCastle"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingCastleUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingCastleUpg2"),
						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BankIcon",
				"Castle ",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15,
				66, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, false, false,
				null, true, 1.3, 5));


                    //add airport
                     m_AllList.Add(new BuildingDefinition(BuildingAirport, BuildingDefinition.Category.NoDisplayedAtShop, LayerDimension.LayerID.BUILDING,
					new List<ProbabilityItem<string>>()
					{
						new ProbabilityItem<string>(1, "Prefabs/CityBuilder/Buildings/BuildingAirport"),
						new ProbabilityItem<string>(5, "Prefabs/CityBuilder/Buildings/BuildingAirportUpg1"),
						new ProbabilityItem<string>(15, "Prefabs/CityBuilder/Buildings/BuildingAirportUpg2"),

						}, "Prefabs/CityBuilder/atlas/Icons/BuildingsIcons/BankIcon",
				"Airport",
				"This building is generating <color=#ffff00ff>{1}</color> Credits each <color=#ffff00ff>{0} hours</color>.",
				1, 1, 15,
				110, 0, true,
				BuildingDefinition.InfoboxType.CLASSIC, false, false,
				null, true, 1.21, 10));

                    // Income definitions, one for every non-decoration BuildingDefinition id plus
                    // the upgrade-stage ids and BuildingStore0, which have no BuildingDefinition.
                    // Every entry passes the same four arguments, so they differ only by id.
                    // Because m_AllDefinitions buckets by type, sharing an id with a
                    // BuildingDefinition does not overwrite it.
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBank, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChurch, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSaloon, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSheriff, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBankUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChurchUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSaloonUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSheriffUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStore, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStore0, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingWildWest, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingGlitterGirls, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingShip, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingParisBalloon, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingRockCafe, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingLVTower, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingHauntedMill, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCircusHotel, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBigEye, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingHotelBellagio, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaRed, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaYellow, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaDevil, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaSand, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaRoundTemple, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaGoldTemple, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaLotosTemple, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingLilaDome, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCrystalHouse, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingYellowGallery, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingGlassHouse, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingFuturum, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingOyaSuperMarket, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBigOneMarket, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStatueOfLiberty, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingEiffelTower, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingEmeraldPyramid, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSwissReBuilding, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingColoseum, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingImperialHotel, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBurjAlArab, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBankUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChurchUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSaloonUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingSheriffUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStoreUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingWildWestUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingGlitterGirlsUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingShipUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingParisBalloonUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingRockCafeUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingLVTowerUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingHauntedMillUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCircusHotelUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBigEyeUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingHotelBellagioUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaRedUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaYellowUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaDevilUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaSandUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaRoundTempleUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaGoldTempleUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStatueOfLibertyUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingEiffelTowerUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingEmeraldPyramidUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBankUpg3, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingBankUpg4, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStoreUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingWildWestUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingGlitterGirlsUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingShipUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingParisBalloonUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingRockCafeUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingLVTowerUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaRedUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaYellowUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaDevilUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingChinaSandUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingStatueOfLibertyUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingAirport, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingAirportUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingAirportUpg2, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCastle, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCastleUpg1, 10800f, true, true, 4f));
                    m_AllList.Add(new InComeBuildingDefinition(BuildingCastleUpg2, 10800f, true, true, 4f));

                    // The only fireworks definition, registered under DecorFireworks, which has no
                    // BuildingDefinition of its own.
                    m_AllList.Add(new FireworksBuildingDefinition(DecorFireworks, FireworksBuildingDefinition.TYPE_A, 1, 5));

                    // Only CLASSIC and FIREWORKS get an infobox prefab, and every
                    // BuildingDefinition above passes CLASSIC.
                    m_InfoboxDefinitions = new Dictionary<BuildingDefinition.InfoboxType, string>();
                    m_InfoboxDefinitions[BuildingDefinition.InfoboxType.CLASSIC] = "Prefabs/CityBuilder/InfoBoxes/InfoBoxBuildingClassic";
                    m_InfoboxDefinitions[BuildingDefinition.InfoboxType.FIREWORKS] = "Prefabs/CityBuilder/InfoBoxes/InfoBoxBuildingFireworks";

                    // Registers one controller per definition type with the shared
                    // BuildingDefinitionManazer. Each controller pairs a definition type with the
                    // saved VO type it handles and a float setting.
                    BuildingDefinitionManazer.Instance.Register(new IncomeControler(typeof(InComeBuildingDefinition), typeof(Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO), 0.9f));
                    BuildingDefinitionManazer.Instance.Register(new FireworksControler(typeof(FireworksBuildingDefinition), typeof(FireworksBuildingVO), 0.35f));

                    // Files each definition under its exact runtime type. A repeated id of the
                    // same type replaces the earlier entry, so the last one registered wins.
                    for (var i = 0; i < m_AllList.Count; i++)
                    {
                        ABuildingDefinition definition = m_AllList[i];
                        Type ofStorage = definition.GetType();
                        if (!m_AllDefinitions.ContainsKey(ofStorage))
                        {
                            m_AllDefinitions[ofStorage] = new Dictionary<string, ABuildingDefinition>();
                        }

                        Dictionary<string, ABuildingDefinition> typeStorage = m_AllDefinitions[ofStorage];
                        typeStorage[definition._BuildingDefinitionId] = definition;
                    }

                    // Second pass: definitions whose type derives from InComeBuildingDefinition
                    // without being that type are also filed under InComeBuildingDefinition, so
                    // GetDefinition<InComeBuildingDefinition> finds subclasses too. Exact
                    // InComeBuildingDefinition objects were already filed by the first pass.
                    Type limitType = typeof(InComeBuildingDefinition);
                    for (var i = 0; i < m_AllList.Count; i++)
                    {
                        if (m_AllList[i].GetType().IsSubclassOf(limitType))
                        {
                            if (!m_AllDefinitions.ContainsKey(limitType))
                            {
                                m_AllDefinitions[limitType] = new Dictionary<string, ABuildingDefinition>();
                            }

                            Dictionary<string, ABuildingDefinition> typeStorage = m_AllDefinitions[limitType];
                            typeStorage[m_AllList[i]._BuildingDefinitionId] = m_AllList[i];
                        }
                    }

                    // Storage is bound only after m_AllList is complete, because SetStorage prunes
                    // saved entries against its BuildingDefinitions. The calls below in turn need
                    // the m_BuildingDefinitionVOs list that this binding provides.
                    SetStorage(storageVo);

                    // Each player level-up reruns RecountCourcesBuilding, because the set of
                    // unlocked buildings depends on the player level.
                    ProfileHelper.SIGNAL_LEVEL_UP.AddListener(PlayerLevelLevelUp);

                    // Order matters here. Definition VOs must exist before the recount, which
                    // reads GetBuildingDefinitionVo(...).RecountCourse for every available
                    // building and would throw on a null VO. The overrides below come after the
                    // recount, so their fixed values replace the computed ones.
                    CreateAnUpdateBuildingDefinitionVo();
                    RecountCourcesBuilding();

                    // Fixed unlock courses for shop buildings. Each call also clears RecountCourse
                    // on the definition VO, so later recounts keep the value and add it to the
                    // settled-course sum instead of recomputing it. Because these calls sit in
                    // Init, the values are reapplied on every first Init of a run.
                    OverrideShopCourse(BuildingSheriff, 20);
                    OverrideShopCourse(BuildingWildWest, 20);
                    OverrideShopCourse(BuildingShip, 20);
                    OverrideShopCourse(BuildingGlitterGirls, 20);
                    OverrideShopCourse(BuildingParisBalloon, 20);

                    OverrideShopCourse(BuildingChinaRed, 22);
                    OverrideShopCourse(BuildingRockCafe, 22);
                    OverrideShopCourse(BuildingStatueOfLiberty, 24);
                    OverrideShopCourse(BuildingLVTower, 24);
                    OverrideShopCourse(BuildingChinaYellow, 22);

                    OverrideShopCourse(BuildingHauntedMill, 28);
                    OverrideShopCourse(BuildingEiffelTower, 24);
                    OverrideShopCourse(BuildingCircusHotel, 30);
                    OverrideShopCourse(BuildingChinaDevil, 26);
                    OverrideShopCourse(BuildingBigEye, 40);

                    OverrideShopCourse(BuildingEmeraldPyramid, 26);
                    OverrideShopCourse(BuildingChinaSand, 30);
                    OverrideShopCourse(BuildingSwissReBuilding, 30);
                    OverrideShopCourse(BuildingChinaRoundTemple, 40);
                    OverrideShopCourse(BuildingLilaDome, 40);

                    OverrideShopCourse(BuildingHotelBellagio, 50);
                    OverrideShopCourse(BuildingCrystalHouse, 48);
                    OverrideShopCourse(BuildingYellowGallery, 50);
                    OverrideShopCourse(BuildingColoseum, 44);
                    OverrideShopCourse(BuildingChinaGoldTemple, 50);

                    OverrideShopCourse(BuildingGlassHouse, 60);
                    OverrideShopCourse(BuildingFuturum, 70);
                    OverrideShopCourse(BuildingImperialHotel, 50);
                    OverrideShopCourse(BuildingChinaLotosTemple, 60);
                    OverrideShopCourse(BuildingOyaSuperMarket, 70);

                    OverrideShopCourse(BuildingBigOneMarket, 70);
                    OverrideShopCourse(BuildingBurjAlArab, 60);


                    // Saves the user profile once pruning, new definition VOs, computed courses
                    // and overrides are all in place.
                    UserModel.Instance.UserProfileVo.Save();
                }
            }
        }

        /// <summary>
        /// Sets a fixed unlock course on a building definition's VO and marks it as not needing
        /// recount. An id without a VO is ignored with no error, because the lookup returns null.
        /// </summary>
        private static void OverrideShopCourse(string buildingDefinitionId, long newCourse)
        {
            BuildingDefinitionVO vo = GetBuildingDefinitionVo(buildingDefinitionId);
            if (vo != null)
            {
                vo.UnlockCourse = newCourse;
                vo.RecountCourse = false;
            }
        }

        /// <summary>
        /// Gives a course to each choice the player can spend on, either buying an unlocked
        /// building or upgrading an owned one. Choices that need a recount get courses proportional
        /// to their currency-1 price, aiming for a price-weighted mean course over all choices
        /// equal to CityHelper.GetAverageCourse(). Results go back to
        /// BuildingDefinitionVO.UnlockCourse or BuildingVO.CurrentCourse, and their RecountCourse
        /// flags are cleared.
        /// </summary>
        public static void RecountCourcesBuilding()
        {
            // Per-definition counts of what the player already owns, used both to filter purchases
            // and to compute how many remain.
            CountBuildingInfo infoCount = CityHelper.GetCountInfo();

            // Candidate purchases are BuildingDefinitions unlocked between level 0 and the current
            // player level, with the promo and shop filters off.
            List<BuildingDefinition> availableBuildings = GetUnlockedBuildings(0, ProfileHelper.GetPlayerLevel(),
                false, false);

            // Drops buildings already bought up to their _TimesBuy limit, buildings with a
            // destroyed-state object, and decorations. What remains can still be bought.
            availableBuildings.RemoveAll((x) => infoCount.Count(x._BuildingDefinitionId) >= x._TimesBuy);
            availableBuildings.RemoveAll((x) => x._BuildingDestroyed != null);
            availableBuildings.RemoveAll((x) => x._Category == BuildingDefinition.Category.DecorationDefault);

            // Purchases and upgrades are collected into one list so that both share the same
            // average-course target.
            var allAvaibaleSpending = new List<CanSpendInfo>();

            //Type of available
            availableBuildings.ForEach(delegate(BuildingDefinition definition)
            {
                // Each remaining definition must have a BuildingDefinitionVO.
                // CreateAnUpdateBuildingDefinitionVo guarantees one for every BuildingDefinition,
                // and this code relies on it without a null check.
                BuildingDefinitionVO storageVo = GetBuildingDefinitionVo(definition._BuildingDefinitionId);

                // Price in currency 1 of buying the building. It is the weight for every sum and
                // ratio below.
                var a = definition.GetBuildingPrice().CurrencyGetValue(1);

				// _IsIdDefinition marks a purchase, so its result is later written to the
				// definition VO by id. _CountLeft is the number of purchases remaining, for
				// example a limit of 15 with 4 owned gives 11.
				allAvaibaleSpending.Add(new CanSpendInfo()
				{
					_Id = definition._BuildingDefinitionId,
					_IsIdDefinition = true,
                    _BuildingDefinitionId = definition._BuildingDefinitionId,
					_ExtraCurrency1 = a,
					_BuildingLevel = 1,
					_CountLeft = definition._TimesBuy - infoCount.Count(definition._BuildingDefinitionId),
					_RecountCourse = storageVo.RecountCourse,
					_Course = storageVo.UnlockCourse
				});


            });

            //TYPE OF VO
            List<BuildingVO> allUpgibles =
                m_BuildingVOs.FindAll((x) => x.CurrentBuildingLevel != GetDefinition<BuildingDefinition>(x.BuildingDefinitionId)._MaxLevel);

            // Upgrade candidates are owned buildings below their definition's _MaxLevel that are
            // not destroyed. The filter above dereferences GetDefinition<BuildingDefinition> for
            // each VO, so every stored BuildingVO needs a BuildingDefinition.
            allUpgibles.RemoveAll((x) => x.IsDestoroyed);

            allUpgibles.ForEach(x =>
            {
                var definition = GetDefinition<BuildingDefinition>(x.BuildingDefinitionId);

                // Price in currency 1 of the next upgrade from the building's current level, given
                // its pointer offset.
                var a = definition.GetBuildingUpgradePrice(x.CurrentBuildingLevel, x.CurrentPointerOffset).CurrencyGetValue(1);

				// Upgrades are identified by the VO's UniqId, count as a single choice, and bring
				// in the VO's current course and its own RecountCourse flag.
				allAvaibaleSpending.Add(new CanSpendInfo()
				{
					_Id = x.UniqId,
					_IsIdDefinition = false,
                    _BuildingDefinitionId = x.BuildingDefinitionId,
					_BuildingLevel = x.CurrentBuildingLevel,
					_ExtraCurrency1 = a,
					_CountLeft = 1,
					_RecountCourse = x.RecountCourse || x.IsDestoroyed,
					_Course = x.CurrentCourse
				});
            });

            // Sorting by price ascending means the cheapest choice that needs a recount is reached
            // first and sets the reference course that later choices scale from. OrderBy is
            // stable, so equal prices keep their collection order.
            allAvaibaleSpending = allAvaibaleSpending.OrderBy(x => x._ExtraCurrency1).ToList();
            // Totals rebuilt on every iteration: the sum of all prices, the sum of squared prices
            // of choices still to recount, and the sum of price times course for choices whose
            // course is settled.
            long sumExtraCurrenciesPower = 0;
            long sumExtraCurriencies = 0;
            long sumProductExtraCurrienciesWithCourse = 0;

            // Course of the reference choice for the current pass. A value of -1 means none has
            // been chosen yet, so the next choice needing a recount is solved from the totals.
            long firstCouceFound = -1;

            // Price of the reference choice; later courses are scaled by price divided by this
            // value.
            long firstCurrencyExtraFound = 0;

            // Set when the reference course was raised to the minimum, which requests a restart of
            // the pass.
            bool mustRepeat = false;

            // Upper bound factor for the reference course. With an average course of 40, the
            // reference choice can get at most round(44) = 44.
            double kof = 1.1;

            for (int i = 0; i < allAvaibaleSpending.Count; i++)
            {
                // The sums are recomputed every iteration because earlier iterations settle
                // choices, which moves them from the squared-price sum to the price-times-course
                // sum.
                sumExtraCurrenciesPower = 0;
                sumExtraCurriencies = 0;

                sumProductExtraCurrienciesWithCourse = 0;

                allAvaibaleSpending.ForEach((x) =>
                {
                    sumExtraCurriencies += x._ExtraCurrency1;
                    if (x._RecountCourse)
                    {
                        sumExtraCurrenciesPower += (long)Math.Pow(x._ExtraCurrency1, 2);
                    }
                    else
                    {
                        sumProductExtraCurrienciesWithCourse += (x._ExtraCurrency1*x._Course);
                    }
                });


                // The choice handled in this iteration. Settled choices only feed the sums and are
                // not changed.
                var eConomy = allAvaibaleSpending[i];

                mustRepeat = false;

                if (eConomy._RecountCourse)
                {
					long currentCourseExtraCurr = 0;
					if (firstCouceFound == -1)
					{
						// Solves for k in course = k × price over all unsettled choices, so that
						// (settled price×course sum + k × squared-price sum) / total price equals
						// the average course, then applies k to this choice. Example: average 10,
						// unsettled prices 100 and 200, one settled at price 300 with course 12.
						// Total price is 600, squared sum is 50000, settled product is 3600, k =
						// (6000 − 3600) / 50000 = 0.048, and this course is (long)4.8 = 4.
						currentCourseExtraCurr = (long)(eConomy._ExtraCurrency1 / (double)(sumExtraCurrenciesPower) *
						 (CityHelper.GetAverageCourse() * sumExtraCurriencies - sumProductExtraCurrienciesWithCourse));

						    // Only the reference choice is capped. In the example the cap is
						    // round(11) = 11, so 4 stands.
						    currentCourseExtraCurr = Math.Min(currentCourseExtraCurr, (long)Math.Round(CityHelper.GetAverageCourse()*kof));


					    // Later unsettled choices in this pass scale from this course and price
					    // rather than solving again.
					    firstCouceFound = currentCourseExtraCurr;
					    firstCurrencyExtraFound = eConomy._ExtraCurrency1;

						// A reference course below the economy minimum is raised to it and the
						// pass restarts, so the remaining choices are solved against this newly
						// settled value. This choice's flag is cleared below, so it cannot cause
						// another restart, which limits restarts to the number of choices.
						if (firstCouceFound < AllDefinitions.Economy.MINIMUM_COURSE)
						{
						    currentCourseExtraCurr = AllDefinitions.Economy.MINIMUM_COURSE;
						    firstCouceFound = currentCourseExtraCurr;
						    mustRepeat = true;
						}
					}
					else
					{
						// Proportional to price. Continuing the example, price 200 gives 200 / 100
						// × 4 = 8. These follow-on courses get no cap.
						currentCourseExtraCurr = (long)(eConomy._ExtraCurrency1 / (double)(firstCurrencyExtraFound) *
						                          (firstCouceFound));
					}
					// A stored override for this id and level replaces whatever was computed,
					// including the raised minimum.
					long courseOfOverride = GetOverrideCruse(eConomy._BuildingDefinitionId, eConomy._BuildingLevel);

					if (courseOfOverride != -1)
					{
						currentCourseExtraCurr = courseOfOverride;
					}

				    // Settling the choice here moves it into the price-times-course sum from the
				    // next iteration on.
				    eConomy._Course = currentCourseExtraCurr;

					eConomy._RecountCourse = false;
                    // Purchases write UnlockCourse to the definition VO found by id. Upgrades
                    // write CurrentCourse to the BuildingVO found by UniqId.
                    if (eConomy._IsIdDefinition)
                    {
                        BuildingDefinitionVO definitionVO = GetBuildingDefinitionVo(eConomy._Id);
                        definitionVO.UnlockCourse = currentCourseExtraCurr;
                        definitionVO.RecountCourse = false;
                    }
                    else
				    {
                        BuildingVO buildingVO = GetVO<BuildingVO>(eConomy._Id);
                        buildingVO.CurrentCourse = currentCourseExtraCurr;
                        buildingVO.RecountCourse = false;

                    }
                }

                // Setting i to -1 makes the loop's i++ restart at index 0 with no reference
                // course, so all still-unsettled choices are solved again.
                if (mustRepeat)
                {
                    firstCouceFound = -1;
                    i = -1;
                }
            }

            //analytic
            AllAvaibaleSpending = allAvaibaleSpending;
        }

        /// <summary>
        /// Level-up handler. The level info is not read because the recount asks ProfileHelper for
        /// the player level itself.
        /// </summary>
        private static void PlayerLevelLevelUp(LevelUpVo levelInfo)
        {
            RecountCourcesBuilding();
        }

        /// <summary>
        /// Ensures each BuildingDefinition has a saved BuildingDefinitionVO. Missing ones are added
        /// with course 0 and RecountCourse set to true, so the next recount computes their course.
        /// Existing VOs keep their saved course and flag, and VOs for ids with no definition are
        /// not removed here.
        /// </summary>
        private static void CreateAnUpdateBuildingDefinitionVo()
        {
            List<BuildingDefinition> defs = GetDefinitions<BuildingDefinition>();

            for (var i = 0; i < defs.Count; i++)
            {
                BuildingDefinition def = defs[i];

                BuildingDefinitionVO defVo = m_BuildingDefinitionVOs.Find(x => x.BuildingDefinitionId == def._BuildingDefinitionId);
                if (defVo == null)
                {
                    defVo = new BuildingDefinitionVO()
                    {
                        BuildingDefinitionId = def._BuildingDefinitionId,
                        PointerOffset = GetBuildingDefinitionPointerOffsetFirstTime(def._BuildingDefinitionId),
                        UnlockCourse = 0,
                        RecountCourse = true
                    };
                    m_BuildingDefinitionVOs.Add(defVo);
                }
            }
        }

        /// <summary>
        /// Picks the qualifying income definition with the lowest shop income, where qualifying
        /// means that income times MINIMUM_MULITPLIER_INCOME is below the given daily soft income.
        /// It sets that definition VO's PointerOffset and records its id in the storage's
        /// _NewPointerShiftDefinition list. When nothing qualifies, nothing changes.
        /// </summary>
        private static void UpdateBuildingDefinitionVo(long softCurrencyDailyIncome)
        {
            //soft
            List<InComeBuildingDefinition> incomeBuildings = GetDefinitions<InComeBuildingDefinition>();
            // Keyed by definition id, so each qualifying id appears once even though it is visited
            // once per income definition.
            Dictionary<string, long> map = new Dictionary<string, long>();

            for (var i = 0; i < incomeBuildings.Count; i++)
            {
                var buildingDefinitionId = incomeBuildings[i]._BuildingDefinitionId;
                var incomeInShop = CityHelper.GetIncomeInShop(GetDefinition<BuildingDefinition>(incomeBuildings[i]._BuildingDefinitionId), true);
                // An income of 100 qualifies only when 100 times the multiplier is strictly below
                // softCurrencyDailyIncome; equality does not qualify.
                if (incomeInShop * InComeBuildingDefinition.MINIMUM_MULITPLIER_INCOME < softCurrencyDailyIncome)
                {
                    map[buildingDefinitionId] = incomeInShop;
                }
            }

            var sortIncome = map.ToList();
            // Ascending by shop income, so index 0 is the lowest-income qualifier. List.Sort is
            // not stable, so ties have no defined winner.
            sortIncome.Sort(delegate(KeyValuePair<string, long> pair1, KeyValuePair<string, long> pair2)
            {
                return pair1.Value.CompareTo(pair2.Value);
            });

            if (sortIncome.Count > 0)
            {
                string buildingUnlockeId = sortIncome[0].Key;
                BuildingDefinitionVO defVo = GetBuildingDefinitionVo(buildingUnlockeId);

                defVo.PointerOffset = GetBuildingUpgradedPointerOffset(buildingUnlockeId);
                // The IndexOf check keeps the id from being listed twice across repeated calls.
                if (m_Storage._NewPointerShiftDefinition.IndexOf(buildingUnlockeId) == -1)
                {
                    m_Storage._NewPointerShiftDefinition.Add(buildingUnlockeId);
                }
            }
        }


        /// <summary>
        /// Returns 0 for any id, and UpdateBuildingDefinitionVo stores that as the new
        /// PointerOffset.
        /// </summary>
        private static int GetBuildingUpgradedPointerOffset(string buildingDefinitionId)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 for any id, so every newly created definition VO starts with PointerOffset 0.
        /// </summary>
        private static int GetBuildingDefinitionPointerOffsetFirstTime(string defBuildingDefinitionId)
        {
            return 0;
        }

        /// <summary>
        /// Returns 0 for any id, without reading the PointerOffset saved on the definition VO.
        /// </summary>
        public static int GetBuildingDefinitionPointerOffset(string buildingDefinitionId)
        {
            return 0;
        }

        /// <summary>
        /// True only when the id is filed in the bucket for exactly this type, or for
        /// InComeBuildingDefinition, one of its subclasses. An unregistered type gives false. It
        /// needs Init first, because m_AllDefinitions is null until then.
        /// </summary>
        public static bool HasDefinition(string buildingDefinitionId, Type type)
        {
            if (m_AllDefinitions.ContainsKey(type))
            {
                return m_AllDefinitions[type].ContainsKey(buildingDefinitionId);
            }
            return false;
        }

        /// <summary>
        /// Checks the saved list that matches the VO type for an entry with this UniqId, using a
        /// linear scan. Types other than the three listed give false.
        /// </summary>
        public static bool HasVO(string uniqId, Type type)
        {
            if (type == typeof(Assets.Main.src.app.model.BuildingVO))
            {
                return m_BuildingVOs.Find(x => x.UniqId == uniqId) != null;
            }
            if (type == typeof(FireworksBuildingVO))
            {
                return m_Fireworks.Find(x => x.UniqId == uniqId) != null;
            }
            if (type == typeof(Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO))
            {
                return m_IncomeVo.Find(x => x.UniqId == uniqId) != null;
            }
            return false;
        }

        /// <summary>
        /// Returns the first saved entry with this UniqId from the list that matches T, or
        /// default(T) for any other T. When no entry matches, null goes through Convert.ChangeType
        /// and comes back as null for these class types.
        /// </summary>
        public static T GetVO<T>(string uniqId)
        {
            Type t = (typeof(T));

           if (t == typeof(Assets.Main.src.app.model.BuildingVO))
            {
                Assets.Main.src.app.model.BuildingVO a =
					m_BuildingVOs.Find(x => x.UniqId == uniqId);
                return (T) Convert.ChangeType(a, t);  
            }
            if (t == typeof(FireworksBuildingVO))
            {
                FireworksBuildingVO a = m_Fireworks.Find(x => x.UniqId == uniqId);
                return (T)Convert.ChangeType(a, t);
            }
            if (t == typeof(Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO))
            {
                Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO a = m_IncomeVo.Find(x => x.UniqId == uniqId);
                return (T)Convert.ChangeType(a, t);
            }
            return default(T);
        }

        /// <summary>
        /// Removes the first entry with this UniqId from the list that matches T and reports
        /// whether anything was removed. An unrecognised T or unknown id returns false. The lists
        /// are the storage's own, so the removal reaches saved data.
        /// </summary>
        public static bool RemoveVO<T>(string uniqId)
        {
            Type t = (typeof(T));

            if (t == typeof(Assets.Main.src.app.model.BuildingVO))
            {
                Assets.Main.src.app.model.BuildingVO vo = GetVO<BuildingVO>(uniqId);
                if (vo != null)
                {
                    m_BuildingVOs.Remove(vo);
                    return true;
                }
            }
            else if (t == typeof(FireworksBuildingVO))
            {
                FireworksBuildingVO vo = GetVO<FireworksBuildingVO>(uniqId);
                if (vo != null)
                {
                    m_Fireworks.Remove(vo);
                    return true;
                }
            }
            else if (t == typeof(Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO))
            {
                Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO vo = GetVO<Assets.Main.src.app.screens.cityBuilder.storage.IncomeBuildingVO>(uniqId);
                if (vo != null)
                {
                    m_IncomeVo.Remove(vo);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new list of the definitions whose runtime type is exactly T, in registration
        /// order. Subclasses of T are excluded, unlike the InComeBuildingDefinition bucket in
        /// m_AllDefinitions.
        /// </summary>
        public static List<T> GetDefinitions<T>() where T :ABuildingDefinition
        {

            Type type = typeof(T);
            List<T> buildingDefinitions = new List<T>();
            m_AllList.ForEach(delegate(ABuildingDefinition x)
            {
                if (x.GetType() == type)
                {
                    // The cast through object lets an ABuildingDefinition be returned as the
                    // generic T once the exact type has been checked.
                    buildingDefinitions.Add((T) (object) x);
                }
            });

            return buildingDefinitions;
        }

        /// <summary>
        /// Maps a placed building's UniqId to its definition of type T, searching only
        /// m_BuildingVOs. For an unknown UniqId, Find returns null and reading BuildingDefinitionId
        /// throws NullReferenceException.
        /// </summary>
        public static T GetDefinitionByUniqId<T>(string uniqId) where T :ABuildingDefinition
        {
          string buildingDefinition=m_BuildingVOs.Find(x => x.UniqId == uniqId).BuildingDefinitionId;
          return  GetDefinition<T>(buildingDefinition);
        }

        /// <summary>
        /// Looks the id up in the bucket for exactly T. The InComeBuildingDefinition bucket also
        /// holds its subclasses. It returns null when the bucket or the id is absent.
        /// </summary>
        public static T GetDefinition<T>(string definition) where T : ABuildingDefinition
        {
            Type ofStorage = typeof(T);
            if (m_AllDefinitions.ContainsKey(ofStorage))
            {
                Dictionary<string, ABuildingDefinition> typeStorage =
                    m_AllDefinitions[ofStorage];

                if (typeStorage.ContainsKey(definition))
                {
                    return (T) (object)typeStorage[definition];
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Linear search of the saved definition VOs; returns null when the id has none.
        /// </summary>
        public static BuildingDefinitionVO GetBuildingDefinitionVo(string buildingDefinitionId)
        {
            return m_BuildingDefinitionVOs.Find(x => x.BuildingDefinitionId == buildingDefinitionId);
        }

        /// <summary>
        /// Convenience overload that looks up by the definition's own id.
        /// </summary>
        public static BuildingDefinitionVO GetBuildingDefinitionVo(BuildingDefinition buildingDefinition)
        {
            return GetBuildingDefinitionVo(buildingDefinition._BuildingDefinitionId);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers' edits change the bound storage.
        /// </summary>
        public static List<BuildingVO> GetBuildingVo()
        {
            return m_BuildingVOs;
        }

        /// <summary>
        /// Both level bounds are inclusive, and each filter flag turns its check off when false.
        /// For example, (0, 5, false, true) returns BuildingDefinitions unlocking at levels 0 to 5
        /// that are shown in the shop, whatever their promo status.
        /// </summary>
        public static List<BuildingDefinition> GetUnlockedBuildings(int startLevelInclusive, int endLevelInclusive, bool filterCanPromo,bool filterShowInShop)
        {
            List<BuildingDefinition> buildings = GetDefinitions<BuildingDefinition>();

            buildings = buildings.FindAll(x => x._UnlockOnPlayerLevel >= startLevelInclusive &&
                                               x._UnlockOnPlayerLevel <= endLevelInclusive && (x._CanPromo || !filterCanPromo) &&
                                               (x._ShowInShop||!filterShowInShop));

            return buildings;
        }

        /// <summary>
        /// Instantiates the prefab for a building definition at a given upgrade level and tags it
        /// with its definition data. The id must name a BuildingDefinition; otherwise definition is
        /// null and the next line throws.
        /// </summary>
        public static Building CreateBuilding(string buildingId, int upgrade, bool isDestroyed)
        {
            var definition = GetDefinition<BuildingDefinition>(buildingId);

            // IntervalHelper selects a prefab path from the definition's level-keyed prefab list
            // for this upgrade value.
            string urlPrefab = IntervalHelper.GetBaseValue(upgrade, definition._PrefabsByBuildingLevel);
            // A destroyed request changes the prefab only when the definition has a
            // destroyed-state object; otherwise the normal level prefab is used.
            if (isDestroyed && definition._BuildingDestroyed != null)
            {
				urlPrefab = definition._BuildingDestroyed._BuildingDefinitionId;
            }

			var building = LoadResourcesCache.Instance.LoadAndInit<Building>(urlPrefab);
            
            // The chosen path is stored on the instance, so a destroyed building reports the
            // destroyed prefab's path, not the level prefab.
            building._BuildingPrefabUrl = urlPrefab;
            building._LayerDimenstion = definition._LayerDimensionId;
            building._BuildingDefinitionId = definition._BuildingDefinitionId;

            return building;
        }

        /// <summary>
        /// Instantiates the infobox prefab for the type. A type Init did not map makes the
        /// dictionary indexer throw KeyNotFoundException, and before Init the map is null.
        /// </summary>
        public static AInfoBoxBuilding CreateInfoBox(BuildingDefinition.InfoboxType type)
        {
			return LoadResourcesCache.Instance.LoadAndInit<AInfoBoxBuilding>(m_InfoboxDefinitions[type]);
        }
    }

}
