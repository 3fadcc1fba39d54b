using System.Collections.Generic;
using System.Linq;
using Firebase;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.defSlots
{
    public static class SlotsFactory
    {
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
        public const string SlotDefSpace = "SlotDefSpace";
        public const string SlotDefMegaJoker = "SlotDefMegaJoker";
        public const string SlotDefSizzlingJackpot = "SlotDefSizzlingJackpot";
        public const string SlotDefJewellery = "SlotDefJewellery";
        public const string SlotDefGoldRoyal = "SlotDefGoldRoyal";
        public const string SlotDefDeepSea = "SlotDefDeepSea";
        public const string SlotDefDevil = "SlotDefDevil";
        public const string SlotDefAngel = "SlotDefAngel";
        public const string SlotDefSocial = "SlotDefSocial";
        public const string SlotDefRoulette = "SlotRoulette";
        public const string SlotDefRouletteLiveOps = "SlotRouletteLiveOps";
        
        private const string URL_ICONS = "Atlas/slotGamesIcon/";
        
        private const string DESCRIPTION_SLOT = "Slot";

        /// <summary>
        /// Rebuilds the catalogue from scratch on every call, so calling it twice leaves no
        /// duplicates. The testGroup argument is not read here.
        /// </summary>
        public static void Init(int testGroup)
        {
            DefinitionsList = new List<SlotsDefinition>();
            
            // Roulette entries share the "Levels/Roulette" prefab and differ only in pay table,
            // icon and unlock level (1 and 12).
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
            
            // OrderBy is a stable sort. Every entry has _Ordering 0, so insertion order is kept:
            // Roulette, Sizzling, RouletteLiveOps.
            DefinitionsList = DefinitionsList.OrderBy(x => x._Ordering).ToList();
        }

        //Return vsetky definitions
        public static List<SlotsDefinition> GetDefinitions()
        {
            // Returns a copy, so callers can filter or reorder it without changing the catalogue.
            return DefinitionsList.ToList();
        }

        //Return level definition podla stringId
        public static SlotsDefinition GetDefinition(string slotId)
        {
            // Returns null when no entry has this id.
            return DefinitionsList.Find(x => x._SlotId == slotId);
        }

        //Vrati list odomknutych (i rozkupenych) leveloch
        public static List<SlotsDefinition> GetUnlockedSlotsByLevel(int playerLevel)
        {
            var list = GetDefinitions();
            // Keeps only machines that unlock exactly at this level, not at or below it, and that
            // allow promotion. For example, level 6 returns only Sizzling, and level 7 returns an
            // empty list.
            list.RemoveAll(x => x._LevelNeed != playerLevel || !x._CanPromo);
            return list;
        }

        public static List<SlotsDefinition> GetUnlockSlotByLevelAndSlot(string slotdId, int playerLevel)
        {
            var list = GetUnlockedSlotsByLevel(playerLevel);

            // If the id is unknown, Find returns null and the _CanPromo check throws
            // NullReferenceException.
            var slotsDef = DefinitionsList.Find(x => x._SlotId == slotdId);
            
            // A non-promotable slot suppresses the whole list, not just its own entry.
            if (!slotsDef._CanPromo)
            {
                return new List<SlotsDefinition>();
            }

            return list;
        }
        

        /// <summary>
        /// This initializer gives an empty catalogue until Init runs. Lookups before Init return
        /// null or an empty list.
        /// </summary>
        private static List<SlotsDefinition> DefinitionsList = new List<SlotsDefinition>();

        public static string GetSlotDefinitionIdByLevelPrefabId(string levelPrefabId)
        {
            // Ignores its argument and always returns the "default" id.
            return SlotDefDefault;    
        }
    }
}
