/*
 * Holds, for each slot level, prerecorded spin outcomes (win and loss prototypes) along with
 * settings, feature game and pay table data, and picks one outcome for each spin. The constructor
 * registers the object as the static Instance and builds a table of win expectation lists keyed by
 * level path. InitWinData must run for a level before any other per-level method, because those
 * methods index SlotsData directly and throw for a level that was never initialised. A spin starts
 * at GetPrototypeByBrainType, which draws a multiplier from the level's expectation table. A
 * non-zero multiplier then goes to GetRandomByWinMultiplier and zero goes to
 * GetRandomLoosePrototype. Level data is read from Resources as binary-serialized assets, at paths
 * that GetSaveName derives from the level id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.user;
using System.Reflection;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.common
{
    public class WinPrototypes : IInspectable
    {
        public List<WinExpectationVo> BooksWinExpectationsList = new List<WinExpectationVo>();


        /// <summary>
        /// Bundle of everything InitWinData loads for one level. After InitWinData, SlotStettings,
        /// FeatureGame, WinPrototypes and LosePrototypes are never null. SymbolPayTables stays null
        /// when the level has no pay table asset, and WinExpectations stays null when the
        /// constructor registered no expectations for that level id.
        /// </summary>
        public class SlotData
        {
            public SlotSettings SlotStettings;

            public FeatureGame FeatureGame;

            /// <summary>
            /// When an asset is missing, InitWinData puts a single placeholder with multiplier 1
            /// and IsWin false into the list. A loaded list is taken as stored, without checks.
            /// </summary>
            public List<WinPrototypeVo> WinPrototypes;
            public List<WinPrototypeVo> LosePrototypes;

            /// <summary>
            /// Same list object as the constructor's table entry for this level, not a copy.
            /// </summary>
            public List<WinExpectationVo> WinExpectations;

            public List<SymbolPayTable> SymbolPayTables;

            public SlotData()
            {
                
            }
        }

        /// <summary>
        /// Project-relative paths under Assets/Resources. The loaders below instead take
        /// Resources-relative paths without extension, as built by GetSaveName.
        /// </summary>
        public const string BooksWinFilePath = "Assets/Resources/BooksWinData.txt";
        public const string BooksLoseFilePath = "Assets/Resources/BooksLoseData.txt";

        /// <summary>
        /// Asset file names inside a level's Resources folder, which GetSaveName prefixes; for
        /// example, level "Levels/Tigers" with WIN_DATA gives "Tigers/WinData".
        /// </summary>
        public const string SLOT_SETTINGS = "SlotSettings";
        public const string FEATURE_GAME = "FeatureGame";
        public const string WIN_DATA = "WinData";
        public const string LOSE_DATA = "LoseData";
        public const string PAY_TABLE = "PayTable";

        public enum WinBrainType
        {
            /// <summary>
            /// Matches the brain type number stored in WinExpectationVo, so this member cast to int
            /// is a value GetPrototypeByBrainType can look up.
            /// </summary>
            FeatureGame = WinExpectationVo.WIN_EXPECTATION_BRAIN_FEATURE_GAME
        }

        /// <summary>
        /// Prototype parameter keys of the regular game's modes.
        /// </summary>
        public static class REGULAR_GAME_MODS
        {
            /// <summary>
            /// Alias of the feature game parameter key that GetRandomByWinMultiplier filters on.
            /// </summary>
            public const int FREE_SPINS = PrototypeConsts.IS_FEATURE_GAME;
        }

        /// <summary>
        /// Overwritten by every constructor call, so it refers to the most recently created
        /// instance.
        /// </summary>
        public static WinPrototypes Instance;

        public List< float> WantedMultiplierBooks;

        /// <summary>
        /// Keyed by full level prefab id such as "Levels/Tigers" and filled only by InitWinData.
        /// The other per-level methods use the indexer, which throws KeyNotFoundException for a
        /// level that was never initialised.
        /// </summary>
        public Dictionary<string, SlotData> SlotsData;

        /// <summary>
        /// Expectation tables keyed by the same level ids as SlotsData. InitWinData copies the
        /// reference into SlotData when the level is present here.
        /// </summary>
        private Dictionary<string, List<WinExpectationVo>> m_WinExcepectations;

        public WinPrototypes()
        {
            Instance = this;

            SlotsData = new Dictionary<string, SlotData>(64);

            // Must run in the constructor, because InitWinData calls ContainsKey on
            // m_WinExcepectations and would fail on a null dictionary.
            PrepareWinExpectations();


        }

        private void PrepareWinExpectations()
        {

            // Every key is a full level prefab id. A level id missing here initialises with null
            // WinExpectations; GetWinMultiplierByBrainType then logs a warning and returns 0,
            // which makes every spin a loss.
            m_WinExcepectations = new Dictionary<string, List<WinExpectationVo>>(64);
            
            m_WinExcepectations["Levels/Sizzling"] = WinExpectationVo.CreateWinExpectationsSizzling();
            m_WinExcepectations["Levels/ChipRunner"] = WinExpectationVo.CreateWinExpectationsChipRunner();
            m_WinExcepectations["Levels/Multiplay81"] = WinExpectationVo.CreateWinExpectationsMultiplay81();
            m_WinExcepectations["Levels/Lucky"] = WinExpectationVo.CreateWinExpectationsLucky();
            m_WinExcepectations["Levels/JokerPlus2"] = WinExpectationVo.CreateWinExpectationsJokerPlus2();
            m_WinExcepectations["Levels/JokerStrong"] = WinExpectationVo.CreateWinExpectationsJokerStrong();
            m_WinExcepectations["Levels/Tigers"] = WinExpectationVo.CreateWinExpectationsTigers();
            m_WinExcepectations["Levels/Hunters"] = WinExpectationVo.CreateWinExpectationsHunters();
            m_WinExcepectations["Levels/MegaJoker"] = WinExpectationVo.CreateWinExpectationsMegaJoker();
            m_WinExcepectations["Levels/HuntersV2"] = WinExpectationVo.CreateWinExpectationsHuntersV2();
            m_WinExcepectations["Levels/SizzlingJackpot"] = WinExpectationVo.CreateWinExpectationsSizzlingJackpot();
            m_WinExcepectations["Levels/Jewellery"] = WinExpectationVo.CreateWinExpectationsJewellery();
            m_WinExcepectations["Levels/GoldRoyal"] = WinExpectationVo.CreateWinExpectationsGoldRoyal();
            m_WinExcepectations["Levels/DeepSea"] = WinExpectationVo.CreateWinExpectationsDeepSea();
            m_WinExcepectations["Levels/Devil"] = WinExpectationVo.CreateWinExpectationsDevil();
            m_WinExcepectations["Levels/Angel"] = WinExpectationVo.CreateWinExpectationsAngel();
            m_WinExcepectations["Levels/Social"] = WinExpectationVo.CreateWinExpectationsSocial();
            m_WinExcepectations["Levels/Roulette"] = WinExpectationVo.CreateWinExpectationsRoulette();
        }
        

        /// <summary>
        /// Loads and caches the data for one level. A second call for the same id returns at once,
        /// so reloading needs the SlotsData entry removed first. Each missing asset gets a default,
        /// so the cached entry is usable even with no data files.
        /// </summary>
        public void InitWinData(string levelId)
        {
            var containsKeySlotsData = SlotsData.ContainsKey(levelId);               // HASH TABLE LOOKUP
            if (containsKeySlotsData)
                return;

            var slotData = new SlotData();

            // LoadData returns null both when the asset is absent and when it holds something
            // other than a list of prototypes, and either case leads to the placeholder.
            var winData = LoadData<List<WinPrototypeVo>>(GetSaveName(levelId, WIN_DATA));
            if (winData == null)
            {
                // The placeholder keeps prototypes[0] valid for the fallbacks in
                // GetRandomByWinMultiplier.
                var winres = new WinPrototypeVo() {BetWinMultiplier = 1f, IsWin = false};

                slotData.WinPrototypes = new List<WinPrototypeVo>(1);
                slotData.WinPrototypes.Add(winres);
            }
            else
            {
                slotData.WinPrototypes = winData;
            }

            var loseData = LoadData<List<WinPrototypeVo>>(GetSaveName(levelId, LOSE_DATA));
            if (loseData == null)
            {
                // Gives GetRandomLoosePrototype at least one entry to draw from when no loss asset
                // exists.
                var loseres = new WinPrototypeVo() { BetWinMultiplier = 1f, IsWin = false };
                slotData.LosePrototypes = new List<WinPrototypeVo>(1);
                slotData.LosePrototypes.Add(loseres);
            }
            else
            {
                slotData.LosePrototypes = loseData;
            }

            var slotSettings = WinPrototypes.LoadData<SlotSettings>(GetSaveName(levelId, SLOT_SETTINGS));

            if (slotSettings != null)
            {
                slotData.SlotStettings = slotSettings;
            }
            else
            {
                // Default settings get the multiplier 1 added to their wanted multipliers, which
                // GetWantedMultipliers then returns.
                slotData.SlotStettings = new SlotSettings();
                slotData.SlotStettings.WantedMulitpliers.Add(1f);
                
            }

            // The ?? operator gives a fresh FeatureGame when the asset is absent or not of that
            // type.
            slotData.FeatureGame = WinPrototypes.LoadData<FeatureGame>(GetSaveName(levelId, FEATURE_GAME)) ??
                                   new FeatureGame();

            // No default here, so SymbolPayTables stays null for a level without a pay table
            // asset.
            var slotPayTable = WinPrototypes.LoadData<List<SymbolPayTable>>(GetSaveName(levelId, PAY_TABLE));
            if (slotPayTable != null)
            {
                
                slotData.SymbolPayTables = slotPayTable;
            }

            if (m_WinExcepectations.ContainsKey(levelId))
            {
                slotData.WinExpectations = m_WinExcepectations[levelId];
            }
                
            // Stored last, so an exception thrown while loading leaves the level uninitialised and
            // a later call tries again.
            SlotsData[levelId] = slotData;
        }

        /// <summary>
        /// Picks a random win prototype whose BetWinMultiplier matches winmultiplier within
        /// Mathf.Approximately, applying per-level rules first. Negative multipliers are requests
        /// for a feature, not payouts: for some levels, -1 and -2 select prototypes flagged by a
        /// feature parameter instead of matching the multiplier. The level branches fall back to
        /// the first win prototype when nothing fits, while the generic path at the end returns
        /// null.
        /// </summary>
        public WinPrototypeVo GetRandomByWinMultiplier(float winmultiplier, string levelPrefabId)
        {
            WinPrototypeVo selected = null;
            // Throws KeyNotFoundException unless InitWinData ran for this level.
            SlotData slotdata = SlotsData[levelPrefabId];
            List<WinPrototypeVo> prototypes = slotdata.WinPrototypes;

            if (levelPrefabId == "Levels/ChipRunner")
            {
                if (Mathf.Approximately(winmultiplier, -1f))                // vyvolava bonusovu hru
                {
                    // The chip-chance trigger must also have a multiplier of 2, so a chip-chance
                    // prototype with any other multiplier is never picked for this level.
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_CHIP_CHANCE) > 0f && Mathf.Approximately(x.BetWinMultiplier, 2f)).ToList();
                    if (list.Count > 0)
                    {
                        // Random.Range with int bounds excludes the upper bound, so the index
                        // covers exactly the entries of the list; for example, 3 matches give 0, 1
                        // or 2.
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s cc nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        // Falls back to the first win prototype, so the spin still shows an
                        // outcome even if its payout differs from winmultiplier. After
                        // SortPrototypesByBetWinMultiplier, that first prototype has the lowest
                        // multiplier.
                        selected = prototypes[0];
                    }
                }
                else
                {
                    // Ordinary wins exclude chip-chance prototypes, so a regular multiplier never
                    // returns a prototype carrying the chip-chance flag.
                    List<WinPrototypeVo> list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier) && (x.GetParameter(PrototypeConsts.IS_CHIP_CHANCE) == 0f)).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }

                return selected;
            }

            if (levelPrefabId == "Levels/Lucky")
            {
                if (Mathf.Approximately(winmultiplier, -1f))                // vyvolava Feature hru
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        // This branch only logs to the Unity console, while the other branches
                        // report through AnalyticsWrapper.
                        Debug.LogError("ERROR nemam f prototyp s feature game nasobicom :" + winmultiplier + " levelId: " + levelPrefabId);
                        selected = prototypes[0];
                    }
                }
                else
                {
                    // Feature prototypes are excluded, so an ordinary multiplier never yields a
                    // feature trigger.
                    List<WinPrototypeVo> list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier)
                                                                    && (x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) == 0f)).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }

                return selected;
            }

            if (levelPrefabId == "Levels/JokerStrong")
            {
                if (Mathf.Approximately(winmultiplier, -1f))                // vyvolava picking
                {
                    // -1 picks from prototypes flagged as the low feature and -2 from those
                    // flagged as the high feature.
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_LOW) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam f prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }
                else if (Mathf.Approximately(winmultiplier, -2f))                // vyvolava branchHunt
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_HIGH) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam f prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }
                else
                {
                    // Both feature flags must be zero, so neither feature can start from an
                    // ordinary win.
                    List<WinPrototypeVo> list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier)
                                                                    && (x.GetParameter(PrototypeConsts.IS_FEATURE_HIGH) == 0f)
                                                                    && (x.GetParameter(PrototypeConsts.IS_FEATURE_LOW) == 0f)).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }

                return selected;
            }

            if (levelPrefabId == "Levels/Tigers")
            {
                if (Mathf.Approximately(winmultiplier, -1f))                // vyvolava NG
                {
                    // Both -1 and -2 draw from the same IS_FEATURE_GAME pool, so they select from
                    // identical candidates.
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam f prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }
                else if (Mathf.Approximately(winmultiplier, -2f))                // vyvolava D bonus
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam f prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }
                else
                {
                    List<WinPrototypeVo> list;

                    // The user profile counter decides the pool: at 0 only tiger-eye prototypes
                    // qualify, otherwise only prototypes without the tiger-eye flag. For example,
                    // counter 0 with multiplier 5 needs a prototype with multiplier 5 and the
                    // tiger-eye flag; if none exists, the fallback below returns the first win
                    // prototype.
                    if (UserModel.Instance.UserProfileVo.TigersEyeNextCounter == 0)
                    {
                        list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier)
                                                                        && (x.GetParameter(PrototypeConsts.IS_TIGER_EYE) > 0f)
                                                                        && (x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) == 0f)).ToList();
                    }
                    else
                    {
                        list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier)
                                                                        && (x.GetParameter(PrototypeConsts.IS_TIGER_EYE) == 0f)
                                                                        && (x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) == 0f)).ToList();
                    }

                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }
                }

                return selected;
            }

            if (levelPrefabId == "Levels/Hunters")
            {
                // Any negative value counts, not just -1. Non-negative multipliers fall through to
                // the generic match at the end of the method.
                if (winmultiplier < 0f)                // vyvolava CCF
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                        if (selected != null)
                        {
                            // The negative multiplier is written onto the picked prototype as
                            // FEATURE_MULTIPLIER. The prototype is the object held in the level's
                            // list, so the value remains on that object for later picks of it.
                            selected.SetParameter(PrototypeConsts.FEATURE_MULTIPLIER, winmultiplier);
                        }
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam feature prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }

                    return selected;
                }
            }

            if (levelPrefabId == "Levels/MegaJoker")
            {
                // Drawn on every MegaJoker call, even when the multiplier is not one of the five
                // feature values.
                float rnd = Random.value;
                // Multipliers 10, 20, 30, 40 and 50 go to a feature prototype only when
                // Random.value exceeds 0.5, which is roughly half the time. For example, 20 with
                // rnd 0.3 skips this block and is matched as an ordinary win below.
                if ((Mathf.Approximately(winmultiplier, 10f) || Mathf.Approximately(winmultiplier, 20f) || Mathf.Approximately(winmultiplier, 30f) ||
                     Mathf.Approximately(winmultiplier, 40f) || Mathf.Approximately(winmultiplier, 50f)) && rnd > 0.5f)
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                        if (selected != null)
                        {
                            // Here FEATURE_MULTIPLIER receives the positive payout multiplier,
                            // whereas the Hunters levels store the negative trigger value.
                            selected.SetParameter(PrototypeConsts.FEATURE_MULTIPLIER, winmultiplier);
                        }
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam f prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }

                    return selected;
                }
            }

            if (levelPrefabId == "Levels/HuntersV2")
            {
                // Same rule as the Hunters branch: any negative value picks a feature prototype
                // and tags it.
                if (winmultiplier < 0f)                // vyvolava CCF
                {
                    List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_FEATURE_GAME) > 0f).ToList();
                    if (list.Count > 0)
                    {
                        selected = list[Random.Range(0, list.Count)];
                        if (selected != null)
                        {
                            selected.SetParameter(PrototypeConsts.FEATURE_MULTIPLIER, winmultiplier);
                        }
                    }

                    if (selected == null)
                    {
                        AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam feature prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
                        selected = prototypes[0];
                    }

                    return selected;
                }
            }

            // Generic match for every level without its own branch, and for values those branches
            // leave unhandled; selected is still null at this point.
            if (selected == null)
            {
                List<WinPrototypeVo> list = prototypes.Where(x => Mathf.Approximately(x.BetWinMultiplier, winmultiplier)).ToList();
                if (list.Count > 0)
                {
                    selected = list[Random.Range(0, list.Count)];
                }
            }

            if (selected == null)
            {
                // No fallback here: after reporting, the method returns null, so callers reaching
                // the generic path must handle a missing prototype.
                AnalyticsWrapper.TrackException(GetType().Name + System.Reflection.MethodBase.GetCurrentMethod().Name + "/ error:nemam prototyp s danym nasobicom :" + winmultiplier + " levelId: " + levelPrefabId, true);
            }

            return selected;
        }

        /// <summary>
        /// Picks a random loss prototype for the level. Tigers applies the tiger-eye counter rule
        /// on every loss. Hunters, HuntersV2, SizzlingJackpot and Jewellery prefer prototypes
        /// flagged NICE_LOOSE, but only on the last spin. Every other case is a uniform draw from
        /// all loss prototypes.
        /// </summary>
        public WinPrototypeVo GetRandomLoosePrototype(string levelPrefabId, bool isLastSpin = false)
        {
            SlotData slotdata = SlotsData[levelPrefabId];
            List<WinPrototypeVo> prototypes = slotdata.LosePrototypes;



            if (levelPrefabId == "Levels/Tigers")
            {
                List<WinPrototypeVo> list;
                // Mirrors the win rule: a counter of 0 asks for a tiger-eye loss, and any other
                // value excludes them.
                if (UserModel.Instance.UserProfileVo.TigersEyeNextCounter == 0)
                {
                    list = prototypes.Where(x => x.GetParameter(PrototypeConsts.IS_TIGER_EYE) > 0f).ToList();
                }
                else
                {
                    list = prototypes.Where(x => (x.GetParameter(PrototypeConsts.IS_TIGER_EYE) == 0f)).ToList();
                }

                // If no loss prototype fits the counter rule, any loss prototype is used instead.
                return list.Count > 0 ? list[Random.Range(0, list.Count)] : prototypes[Random.Range(0, prototypes.Count)];
            }

            if (levelPrefabId == "Levels/Hunters" && isLastSpin == true)
            {
                List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0f).ToList();
                if (list.Any())
                {
                    return list[Random.Range(0, list.Count)];
                }

                // When no NICE_LOOSE prototype exists, the draw widens to all loss prototypes
                // instead of failing.
                return prototypes[Random.Range(0, prototypes.Count)];
            }

            if (levelPrefabId == "Levels/HuntersV2" && isLastSpin == true)
            {
                List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0f).ToList();
                if (list.Any())
                {
                    return list[Random.Range(0, list.Count)];
                }

                return prototypes[Random.Range(0, prototypes.Count)];
            }

            if (levelPrefabId == "Levels/SizzlingJackpot" && isLastSpin == true)
            {
                List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0f).ToList();
                if (list.Any())
                {
                    return list[Random.Range(0, list.Count)];
                }

                return prototypes[Random.Range(0, prototypes.Count)];
            }

            if (levelPrefabId == "Levels/Jewellery" && isLastSpin == true)
            {
                List<WinPrototypeVo> list = prototypes.Where(x => x.GetParameter(PrototypeConsts.NICE_LOOSE) > 0f).ToList();
                if (list.Any())
                {
                    return list[Random.Range(0, list.Count)];
                }

                return prototypes[Random.Range(0, prototypes.Count)];
            }

            // Uniform draw over every loss prototype; isLastSpin has no effect for levels without
            // a branch above.
            return prototypes[Random.Range(0, prototypes.Count)];
        }

        #region WIN_EXPECTATIONS

        /// <summary>
        /// Entry point for one spin: the brain type selects an entry in the level's expectation
        /// table, which yields a multiplier. 0 means a loss; any other value, including the
        /// negative feature triggers, goes to the win picker. isLastSpin matters only on the loss
        /// path.
        /// </summary>
        public WinPrototypeVo GetPrototypeByBrainType(int brainType, string levelId, bool isLastSpin = false)
        {
            float winMultiplier = GetWinMultiplierByBrainType(brainType, levelId);

            if (!Mathf.Approximately(winMultiplier, 0f))
            {
                return GetRandomByWinMultiplier(winMultiplier,levelId);
            }

            return GetRandomLoosePrototype(levelId, isLastSpin);
        }

        /// <summary>
        /// Draws a multiplier from the first expectation entry whose BrainType matches. The loop
        /// treats MultiplierChanceList as cumulative SumCount bounds, and a random integer in [0,
        /// SampleCount) picks the band it falls into. Example: SumCounts 50, 80, 100 with
        /// multipliers 0, 2, 5. rnd 85 matches index 2 (80 ≤ 85 &lt; 100) and returns 5. rnd 30
        /// fails indexes 2 and 1 and returns multiplier 0 from index 0.
        /// </summary>
        private float GetWinMultiplierByBrainType(int brainType, string levelId)
        {
            List<WinExpectationVo> winEspectationsList = null;

            winEspectationsList = SlotsData[levelId].WinExpectations;

            if (winEspectationsList != null)
            {
                foreach (WinExpectationVo winExp in winEspectationsList)
                {

                    if (winExp.BrainType == brainType)
                    {

                        // The upper bound is excluded, so every draw lands in a band only when
                        // SampleCount is no larger than the last SumCount.
                        int rnd = Random.Range(0, winExp.SampleCount);



                        for (int i = winExp.MultiplierChanceList.Count - 1; i >= 0; --i)
                        {
                            // Index 0 has no lower neighbour, so its band is simply rnd below its
                            // SumCount. This check must come before the next one, which reads
                            // index i - 1.
                            if (i == 0 && rnd < winExp.MultiplierChanceList[i].SumCount)
                            {
                                return winExp.MultiplierChanceList[i].Multiplier;
                            }

                            if (rnd < winExp.MultiplierChanceList[i].SumCount && rnd >= winExp.MultiplierChanceList[i - 1].SumCount)
                            {
                                return winExp.MultiplierChanceList[i].Multiplier;
                            }
                        }

                        // An entry with an empty MultiplierChanceList ends here and yields 0,
                        // meaning a loss.
                        return 0f;
                    }
                }
            }

            // Also reached when the level has expectations but none for this brain type. Both
            // cases return 0, which GetPrototypeByBrainType turns into a loss.
            Debug.LogWarning("==== NENI ZADEFINOVANY MOZOG PRE HRU:" + levelId + " "+ brainType );
            return 0f;
        }
        #endregion



        private const int _maxPocetJednehoMultiplieru = 300;

        /// <summary>
        /// Reads the settings asset directly, bypassing the SlotsData cache. Returns null when the
        /// asset is missing, instead of the default that InitWinData supplies.
        /// </summary>
        public static SlotSettings GetSettingsFromFile(string levelId)
        {
            return LoadData<SlotSettings>(GetSaveName(levelId, SLOT_SETTINGS));
        }

        /// <summary>
        /// Needs InitWinData for this level. The returned list is the cached one, so changes to it
        /// affect later reads.
        /// </summary>
        public List<float> GetWantedMultipliers(string levelId)
        {
            return SlotsData[levelId].SlotStettings.WantedMulitpliers;
        }

        #region LOAD_AND_SAVE

        ///<summary>
        ///Loads Deserialized JSON file from Resources path
        ///</summary>
        ///<param name="path">Path to a file at the Resources folder.</param>
        ///<typeparam name="T">Type of class to store loaded data.</typeparam>
        ///<returns>
        ///Deserialized File at given path.
        ///</returns>
        public static T JSONDeserialize<T>(string path) where T : new()
        {
            // Unlike LoadData, this reads JSON text through Newtonsoft with
            // WinPrototypeJsonConverter. It never returns null: a missing asset or a JSON null
            // gives new T().
            TextAsset resourceFile = (TextAsset)Resources.Load(path, typeof(TextAsset));

            
            T resourceData = default(T);

            if (resourceFile != null)
            {
                resourceData = JsonConvert.DeserializeObject<T>(resourceFile.text, new JsonConverter[] { new WinPrototypeJsonConverter() });
            }

            if (resourceData == null)
            {
                resourceData = new T();
            }

            return resourceData;
        }


        /// <summary>
        /// Reads a binary-serialized asset from Resources by a path without extension. Returns null
        /// when the asset is absent, or when the stored object is not a T because the as cast
        /// yields null. A malformed stream makes Deserialize throw instead.
        /// </summary>
        public static T LoadData<T>(string path) where T : class
        {
            TextAsset asset = Resources.Load(path) as TextAsset;

            if (asset == null)
            {
                return null;
            }

            using (Stream stream = new MemoryStream(asset.bytes))
            {
                var serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                var resourceData = serializer.Deserialize(stream) as T;
                stream.Close();
                return resourceData;
            }
        }

        #endregion

        /// <summary>
        /// Sorts each listed level's win prototypes in place by ascending BetWinMultiplier; a null
        /// or empty argument does nothing, and every id must already be initialised. Afterwards
        /// prototypes[0], the fallback of GetRandomByWinMultiplier, has the lowest multiplier.
        /// List.Sort is not stable, so the order among equal multipliers may change.
        /// </summary>
        public void SortPrototypesByBetWinMultiplier(params string[] levelIds)
        {
            if (levelIds != null)
            {
                if (levelIds.Length > 0)
                {
                    foreach (var levelId in levelIds)
                    {
                        SlotsData[levelId].WinPrototypes.Sort(delegate (WinPrototypeVo x, WinPrototypeVo y)
                        {
                            return x.BetWinMultiplier.CompareTo(y.BetWinMultiplier);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the Resources path of a level asset from the part of the level id after its last
        /// '/'. For example, "Levels/Tigers" with "WinData" gives "Tigers/WinData"; an id with no
        /// '/' is used whole.
        /// </summary>
        private static string GetSaveName(string slotPrefabID, string fileName)
        {
            string key = slotPrefabID;
            int num = key.LastIndexOf('/');

            if (num >= 0)
            {
                // num is advanced past the slash before Substring, so the slash is not kept.
                key = key.Substring(num += 1);
            }

            return $"{key}/{fileName}";
        }
    }
}
