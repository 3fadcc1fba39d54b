/*
 * Builds and serves the in-memory catalogue of slot games. Init replaces the static
 * DefinitionsList with a fresh set of SlotsDefinition entries and sorts it by _Ordering, and the
 * lookup methods then read that list. The lookups copy the list before filtering, so callers never
 * change the stored list itself, though they share the entry objects. Init must run before any
 * lookup: until then the list is empty, GetDefinition returns null and the level queries return
 * empty lists.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase;
using Assets.Main.src.app.screens.jackpot;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.defSlots
{
    public static class SlotsFactory
    {
        /// <summary>
        /// These slot ids are stored in _SlotId and matched by GetDefinition with ordinal string
        /// equality. Init adds no entry for SlotDefDefault, SlotDefBooksOld, SlotDefSizzlingClassic
        /// or SlotDefSpace, so looking them up returns null.
        /// </summary>
        public const string SlotDefDefault = "default";
        public const string SlotDefMultiplay = "SlotDefMultiplay";
        public const string SlotDefBooksOld = "SlotDefBooksOld";
        public const string SlotDefSizzling = "SlotDefSizzling";
        public const string SlotDefSizzlingClassic = "SlotDefSizzlingClassic";
        public const string SlotDefChipRunner = "SlotDefChipRunner";
        public const string SlotDefLucky = "SlotDefLucky";
        public const string SlotDefJokerPlus2 = "SlotDefJokerPlus2";
        public const string SlotDefJokerStrong = "SlotDefJokerStrong";
        public const string SlotDefTigers = "SlotDefTigers";
        public const string SlotDefHunters = "SlotDefHunters";
        public const string SlotDefHuntersV2 = "SlotDefHuntersV2";
        public const string SlotDefSpace = "SlotDefSpace";
        public const string SlotDefMegaJoker = "SlotDefMegaJoker";
        public const string SlotDefSizzlingJackpot = "SlotDefSizzlingJackpot";
        public const string SlotDefJewellery = "SlotDefJewellery";
        public const string SlotDefGoldRoyal = "SlotDefGoldRoyal";
        public const string SlotDefDeepSea = "SlotDefDeepSea";
        public const string SlotDefDevil = "SlotDefDevil";
        public const string SlotDefAngel = "SlotDefAngel";
        public const string SlotDefSocial = "SlotDefSocial";
        /// <summary>
        /// The values of this id and the next do not equal their constant names, so lookups must
        /// use the constants, not text copied from the names.
        /// </summary>
        public const string SlotDefRoulette = "SlotRoulette";
        public const string SlotDefRouletteLiveOps = "SlotRouletteLiveOps";
        
        /// <summary>
        /// Prefix for icon resource paths; for example, URL_ICONS + "RouletteIcon" gives
        /// "Atlas/slotGamesIcon/RouletteIcon". Each entry passes the same path for its locked and
        /// unlocked icon.
        /// </summary>
        private const string URL_ICONS = "Atlas/slotGamesIcon/";
        
        /// <summary>
        /// Shared description text; every entry below passes this same value.
        /// </summary>
        private const string DESCRIPTION_SLOT = "Slot";

        /// <summary>
        /// Rebuilds the catalogue from scratch on each call. The list is replaced, not appended to,
        /// so calling Init twice leaves 19 entries, not 38.
        /// </summary>
        public static void Init(int testGroup)
        {
            DefinitionsList = new List<SlotsDefinition>();
            
            // The positional arguments map in turn to slotId, levelPrefabId, payTablePrefabId,
            // price, icon, unlocked icon, title, description, levelNeed, size, ordering,
            // currencyId and category. Every entry here uses price 0, size 2x4, ordering 0,
            // currency id 1 and the default canPromo true. Roulette needs level 1.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefRoulette, 
                "Levels/Roulette", 
                "Paytables/PayTableRoulette", 
                0, 
                URL_ICONS+"RouletteIcon",
                URL_ICONS+"RouletteIcon",
                "Roulette", 
                DESCRIPTION_SLOT, 
                1, 
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // Needs level 6, so GetUnlockedSlotsByLevel(6) returns only this entry. Its icon path
            // uses the SizzlingClassicIcon name, although its id is SlotDefSizzling.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefSizzling, 
                "Levels/Sizzling", 
                "Paytables/PayTableSizzling", 
                0, 
                URL_ICONS+"SizzlingClassicIcon",
                URL_ICONS+"SizzlingClassicIcon",
                "SIZZLING", 
                DESCRIPTION_SLOT, 
                6,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // Reuses the Roulette level prefab with its own paytable and icon. It needs level 12
            // and is the only entry at that level.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefRouletteLiveOps, 
                "Levels/Roulette", 
                "Paytables/PayTableRouletteLiveOps", 
                0, 
                URL_ICONS+"RouletteIconLiveOps",
                URL_ICONS+"RouletteIconLiveOps",
                "Roulette", 
                DESCRIPTION_SLOT, 
                12, 
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // The other levels of Prefabs, unlocked from level 1; the live-ops slots are shown by the live-ops tile.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefChipRunner, 
                "Levels/ChipRunner", 
                "Paytables/PayTableChipRunner", 
                0, 
                URL_ICONS+"ChipRunnerIcon",
                URL_ICONS+"ChipRunnerIcon",
                "ChipRunner", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // The resource paths here use the Multiplay81 name, so the id and the paths do not
            // share a stem; only the id is used for lookups.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefMultiplay, 
                "Levels/Multiplay81", 
                "Paytables/PayTableMultiplay81", 
                0, 
                URL_ICONS+"Multiplay81Icon",
                URL_ICONS+"Multiplay81Icon",
                "Multiplay81", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // The level path is Lucky but the paytable is PayTableLuckyLuck. Each path is passed
            // as its own argument, so neither is derived from the other.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefLucky, 
                "Levels/Lucky", 
                "Paytables/PayTableLuckyLuck", 
                0, 
                URL_ICONS+"LuckyIcon",
                URL_ICONS+"LuckyIcon",
                "Lucky", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefJokerPlus2, 
                "Levels/JokerPlus2", 
                "Paytables/PayTableJokerPlus2", 
                0, 
                URL_ICONS+"JokerPlus2Icon",
                URL_ICONS+"JokerPlus2Icon",
                "JokerPlus2", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefJokerStrong, 
                "Levels/JokerStrong", 
                "Paytables/PayTableJokerStrong", 
                0, 
                URL_ICONS+"JokerStrongIcon",
                URL_ICONS+"JokerStrongIcon",
                "JokerStrong", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefTigers, 
                "Levels/Tigers", 
                "Paytables/PayTableTigers", 
                0, 
                URL_ICONS+"TigersIcon",
                URL_ICONS+"TigersIcon",
                "Tigers", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefHunters, 
                "Levels/Hunters", 
                "Paytables/PayTableHunters", 
                0, 
                URL_ICONS+"HuntersIcon",
                URL_ICONS+"HuntersIcon",
                "Hunters", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefHuntersV2, 
                "Levels/HuntersV2", 
                "Paytables/PayTableHuntersV2", 
                0, 
                URL_ICONS+"HuntersV2Icon",
                URL_ICONS+"HuntersV2Icon",
                "HuntersV2", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefMegaJoker, 
                "Levels/MegaJoker", 
                "Paytables/PayTableMegaJoker", 
                0, 
                URL_ICONS+"MegaJokerIcon",
                URL_ICONS+"MegaJokerIcon",
                "MegaJoker", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // The only entry given a JackpotDefinition. It is passed by name to skip the optional
            // canPromo, and its three keys come from JackpotManazer; every other entry keeps
            // _JackpotDefinitionId null.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefSizzlingJackpot, 
                "Levels/SizzlingJackpot", 
                "Paytables/PayTableSizzlingJackpot", 
                0, 
                URL_ICONS+"SizzlingJackpotIcon",
                URL_ICONS+"SizzlingJackpotIcon",
                "SizzlingJackpot", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic,
                jackpotDefinition: new JackpotDefinition { _MinorJackpot = JackpotManazer.JACKPOT_MINOR, _MajorJackpot = JackpotManazer.JACKPOT_MAJOR, _GrantJackpot = JackpotManazer.JACKPOT_GRAND }
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefJewellery, 
                "Levels/Jewellery", 
                "Paytables/PayTableJewellery", 
                0, 
                URL_ICONS+"JewelleryIcon",
                URL_ICONS+"JewelleryIcon",
                "Jewellery", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefGoldRoyal, 
                "Levels/GoldRoyal", 
                "Paytables/PayTableGoldRoyal", 
                0, 
                URL_ICONS+"GoldRoyalIcon",
                URL_ICONS+"GoldRoyalIcon",
                "GoldRoyal", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefDeepSea, 
                "Levels/DeepSea", 
                "Paytables/PayTableDeepSea", 
                0, 
                URL_ICONS+"DeepSeaIcon",
                URL_ICONS+"DeepSeaIcon",
                "DeepSea", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.Classic
            ));
            
            // Devil, Angel and Social are the three entries in ESlotCategory.LiveOps, and all the
            // others are Classic. Both kinds share one list, and no method in this class filters
            // by category.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefDevil, 
                "Levels/Devil", 
                "Paytables/PayTableDevil", 
                0, 
                URL_ICONS+"DevilIcon",
                URL_ICONS+"DevilIcon",
                "Devil slot", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.LiveOps
            ));
            
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefAngel, 
                "Levels/Angel", 
                "Paytables/PayTableAngel", 
                0, 
                URL_ICONS+"AngelIcon",
                URL_ICONS+"AngelIcon",
                "Heaven slot", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.LiveOps
            ));
            
            // The title and the id differ here; GetDefinition matches on _SlotId only, never on
            // _Tittle.
            DefinitionsList.Add(new SlotsDefinition
            (
                SlotDefSocial, 
                "Levels/Social", 
                "Paytables/PayTableSocial", 
                0, 
                URL_ICONS+"SocialIcon",
                URL_ICONS+"SocialIcon",
                "Diamond League", 
                DESCRIPTION_SLOT, 
                1,
                SlotsDefinition.SIZE_2x4,0,1,ESlotCategory.LiveOps
            ));
            
            // OrderBy is a stable sort. Every entry has _Ordering 0, so insertion order is kept:
            // Roulette, Sizzling, RouletteLiveOps, then the other levels in the order of Prefabs.
            DefinitionsList = DefinitionsList.OrderBy(x => x._Ordering).ToList();
        }

        //Return vsetky definitions
        public static List<SlotsDefinition> GetDefinitions()
        {
            // Returns a new list holding the same entries. Callers can add, remove or reorder
            // items without touching DefinitionsList, but changing a field on an entry changes the
            // stored definition.
            return DefinitionsList.ToList();
        }

        //Return level definition podla stringId
        public static SlotsDefinition GetDefinition(string slotId)
        {
            // Returns the first entry whose _SlotId equals slotId, or null when none does,
            // including before Init and for a null id.
            return DefinitionsList.Find(x => x._SlotId == slotId);
        }

        //Vrati list odomknutych (i rozkupenych) leveloch
        public static List<SlotsDefinition> GetUnlockedSlotsByLevel(int playerLevel)
        {
            // Works on a copy, so RemoveAll does not shrink the stored list.
            var list = GetDefinitions();
            // Keeps only entries whose _LevelNeed equals playerLevel exactly and that allow promo,
            // so the result lists what opens at that level, not everything opened so far. With
            // Init's data, level 1 gives 17 entries, level 6 gives only Sizzling, level 12 gives
            // only RouletteLiveOps, and level 2 gives an empty list.
            list.RemoveAll(x => x._LevelNeed != playerLevel || !x._CanPromo);
            return list;
        }

        public static List<SlotsDefinition> GetUnlockSlotByLevelAndSlot(string slotdId, int playerLevel)
        {
            // Starts from the level result. The slot id only decides whether that list or an empty
            // one is returned; the list is not narrowed to that slot.
            var list = GetUnlockedSlotsByLevel(playerLevel);

            // slotdId must match a registered definition: Find returns null otherwise, and reading
            // _CanPromo on null throws NullReferenceException.
            var slotsDef = DefinitionsList.Find(x => x._SlotId == slotdId);
            
            // A slot that disallows promo yields an empty list whatever the level. Every entry
            // built by Init keeps canPromo true, so with that data this branch is not taken.
            if (!slotsDef._CanPromo)
            {
                return new List<SlotsDefinition>();
            }

            return list;
        }
        

        /// <summary>
        /// Shared catalogue state. It starts empty and Init replaces it wholesale, which is why
        /// lookups before Init find nothing.
        /// </summary>
        private static List<SlotsDefinition> DefinitionsList = new List<SlotsDefinition>();

        /// <summary>
        /// Returns SlotDefDefault for any levelPrefabId. Init adds no entry with that id, so
        /// passing the result to GetDefinition yields null.
        /// </summary>
        public static string GetSlotDefinitionIdByLevelPrefabId(string levelPrefabId)
        {
            return SlotDefDefault;    
        }
    }
}
