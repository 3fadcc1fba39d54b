using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app.config;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete.quest.system;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// The single-zero table: the wheel order, the numbers each outside bet covers, and the saved
    /// quest progress of each roulette slot. The outside-bet lists are shared instances; the table
    /// generator gives them to its bet places, and a place is recognised by reference.
    /// </summary>
    public static class RouletteDefinitions
    {
        public static readonly List<int> rouletteNumbers = new List<int>
        {
            0, 32, 15, 19, 4, 21, 2, 25, 17, 34, 6, 27, 13, 36, 11, 30, 8, 23, 10,
            5, 24, 16, 33, 1, 20, 14, 31, 9, 22, 18, 29, 7, 28, 12, 35, 3, 26
        };

        public static readonly List<int> red = new List<int> { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
        public static readonly List<int> black = Enumerable.Range(1, 36).Except(red).ToList();
        public static readonly List<int> even = Enumerable.Range(1, 36).Where(x => x % 2 == 0).ToList();
        public static readonly List<int> odd = Enumerable.Range(1, 36).Where(x => x % 2 == 1).ToList();
        public static readonly List<int> first18 = Enumerable.Range(1, 18).ToList();
        public static readonly List<int> second18 = Enumerable.Range(19, 18).ToList();
        public static readonly List<int> first12 = Enumerable.Range(1, 12).ToList();
        public static readonly List<int> second12 = Enumerable.Range(13, 12).ToList();
        public static readonly List<int> third12 = Enumerable.Range(25, 12).ToList();

        /// <summary>
        /// The columns, from the one that starts at 1.
        /// </summary>
        public static readonly List<int> firstLine = Enumerable.Range(0, 12).Select(x => x * 3 + 1).ToList();
        public static readonly List<int> secondLine = Enumerable.Range(0, 12).Select(x => x * 3 + 2).ToList();
        public static readonly List<int> thirdLine = Enumerable.Range(0, 12).Select(x => x * 3 + 3).ToList();

        public static bool IsBlack(int number)
        {
            return black.Contains(number);
        }

        /// <summary>
        /// The saved quests of the slot, or a fresh set when none are saved.
        /// </summary>
        public static RouletteQuestSystemData GetQuestSystemData(string slotId)
        {
            return LocalStorage.Load<RouletteQuestSystemData>(GetQuestsSaveId(slotId)) ?? GetSystemNewData(slotId);
        }

        public static RouletteQuestSystemData GetSystemNewData()
        {
            return GetSystemNewData(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId);
        }

        /// <summary>
        /// Saves the quests of the slot that is open.
        /// </summary>
        public static void SaveQuests(RouletteQuestSystemData data)
        {
            LocalStorage.Save(data, GetQuestsSaveId(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId));
        }

        public static void Clear(string slotId)
        {
            LocalStorage.Clear(GetQuestsSaveId(slotId));
        }

        private static RouletteQuestSystemData GetSystemNewData(string slotId)
        {
            return new RouletteQuestSystemData
            {
                quests = RouletteConfig.GetQuestsDefinition(slotId),
                rewards = RouletteConfig.GetRewardDefinition(),
                questsMax = RouletteConfig.GetQuestsToWinDefinition()
            };
        }

        private static string GetQuestsSaveId(string slotId)
        {
            return "RouletteQuests_" + slotId;
        }
    }
}
