/*
 * Supplies static roulette tuning: multiplier constants, the quest list for each quest level,
 * reward tiers and a quest count. GetQuestsDefinition scales its coin-based goals by the first
 * entry of the player's current bet list, so bet and win targets grow with that bet while
 * count-based goals stay fixed. Apart from the ShowDebugLog switch nothing here keeps state, and
 * each call builds new arrays.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.roullete.quest.system;
using static Assets.Main.src.app.screens.roullete.quest.system.RouletteConditions;
using UnityEngine;

namespace Assets.Main.src.app.config {
    /// <summary>
    /// Derives from MonoBehaviour, though every member shown is static or const, so callers need no
    /// instance.
    /// </summary>
    public class RouletteConfig : MonoBehaviour {
        public static bool ShowDebugLog = false;
        /// <summary>
        /// Brain50 is the only one of these four above 1.00; LiveOpsDouble and RouletteDouble share
        /// the value 1.2.
        /// </summary>
        public const float Brain50 = 1.04f;
        public const float Brain100 = 1.00f;
        public const float Brain200 = 1.00f;
        public const float Brain400 = 1.00f;
        public const float LiveOpsDouble = 1.2f;
        public const float RouletteDouble = 1.2f;
        /// <summary>
        /// The name argument goes to the bet lookup together with the player's level and soft
        /// currency. The array is rebuilt on every call, so targets follow the current bet list.
        /// </summary>
        public static RouletteQuest[] GetQuestsDefinition( string name ) {
            // Takes index 0 of the bet list; an empty list would make the index throw. For
            // example, betDefault 100 gives level 2 targets of 2500 coins bet and 1000 coins won.
            long betDefault = ProfileHelper.GetAcutalBetListWithoutSuperBet( ProfileHelper.GetPlayerLevel() , ProfileHelper.GetSoftCurrency() , name )[0];
            // Returns 43 quests: levels 1 and 2 have eight each, and levels 3 to 5 add a ninth
            // any-number quest. Within a level the first number counts up from 1, and the second
            // repeats the level.
            return new RouletteQuest[] {
                // lvl 1
                new RouletteQuest( 1 , 1 , "Spin" , " times" ).AddCondition( new SpinCondition( 10 ) ),
                new RouletteQuest( 2 , 1 , "Bet" , " coins" ).AddCondition( new BetCondition(  10 * betDefault ) ),
                new RouletteQuest( 3 , 1 , "Win" , " coins" ).AddCondition( new WinCondition( 5 * betDefault ) ),
                new RouletteQuest( 4 , 1 , "Win Red/Black" , " times" ).AddCondition( new WinColorRouletteTimesCondition( 5 ) ),
                new RouletteQuest( 5 , 1 , "Win Even/Odd" , " times" ).AddCondition( new WinEvenOddRouletteTimesCondition( 5 ) ),
                new RouletteQuest( 6 , 1 , "Win High/Low" , " times" ).AddCondition( new WinHighLowRouletteTimesCondition( 5 ) ),
                new RouletteQuest( 7 , 1 , "Win Column" , " times" ).AddCondition( new WinRowRouletteTimesCondition( 3 ) ),
                new RouletteQuest( 8 , 1 , "Win Dozen" , " times" ).AddCondition( new WinThirdRouletteTimesCondition( 3 ) ),
                // lvl 2
                new RouletteQuest( 1 , 2 , "Spin" , " times" ).AddCondition( new SpinCondition( 20 ) ),
                new RouletteQuest( 2 , 2 , "Bet" , " coins" ).AddCondition( new BetCondition( 25 * betDefault ) ),
                new RouletteQuest( 3 , 2 , "Win" , " coins" ).AddCondition( new WinCondition( 10 * betDefault ) ),
                new RouletteQuest( 4 , 2 , "Win Red/Black" , " times" ).AddCondition( new WinColorRouletteTimesCondition( 10 ) ),
                new RouletteQuest( 5 , 2 , "Win Even/Odd" , " times" ).AddCondition( new WinEvenOddRouletteTimesCondition( 10 ) ),
                new RouletteQuest( 6 , 2 , "Win High/Low" , " times" ).AddCondition( new WinHighLowRouletteTimesCondition( 10 ) ),
                new RouletteQuest( 7 , 2 , "Win Column" , " times" ).AddCondition( new WinRowRouletteTimesCondition( 8 ) ),
                new RouletteQuest( 8 , 2 , "Win Dozen" , " times" ).AddCondition( new WinThirdRouletteTimesCondition( 8 ) ),
                // lvl 3
                new RouletteQuest( 1 , 3 , "Spin" , " times" ).AddCondition( new SpinCondition( 30 ) ),
                new RouletteQuest( 2 , 3 , "Bet" , " coins" ).AddCondition( new BetCondition( 35 * betDefault ) ),
                new RouletteQuest( 3 , 3 , "Win" , " coins" ).AddCondition( new WinCondition( 15 * betDefault ) ),
                new RouletteQuest( 4 , 3 , "Win Red/Black" , " times" ).AddCondition( new WinColorRouletteTimesCondition( 15 ) ),
                new RouletteQuest( 5 , 3 , "Win Even/Odd" , " times" ).AddCondition( new WinEvenOddRouletteTimesCondition( 15 ) ),
                new RouletteQuest( 6 , 3 , "Win High/Low" , " times" ).AddCondition( new WinHighLowRouletteTimesCondition( 15 ) ),
                new RouletteQuest( 7 , 3 , "Win Column" , " times" ).AddCondition( new WinRowRouletteTimesCondition( 10 ) ),
                new RouletteQuest( 8 , 3 , "Win Dozen" , " times" ).AddCondition( new WinThirdRouletteTimesCondition( 10 ) ),
                new RouletteQuest( 9 , 3 , "Win any Number" , " times" ).AddCondition( new WinNumberRouletteTimesCondition( 1 ) ),
                // lvl 4
                new RouletteQuest( 1 , 4 , "Spin" , " times" ).AddCondition( new SpinCondition( 40 ) ),
                new RouletteQuest( 2 , 4 , "Bet" , " coins" ).AddCondition( new BetCondition( 45 * betDefault ) ),
                new RouletteQuest( 3 , 4 , "Win" , " coins" ).AddCondition( new WinCondition( 20 * betDefault ) ),
                new RouletteQuest( 4 , 4 , "Win Red/Black" , " times" ).AddCondition( new WinColorRouletteTimesCondition( 20 ) ),
                new RouletteQuest( 5 , 4 , "Win Even/Odd" , " times" ).AddCondition( new WinEvenOddRouletteTimesCondition( 20 ) ),
                new RouletteQuest( 6 , 4 , "Win High/Low" , " times" ).AddCondition( new WinHighLowRouletteTimesCondition( 20 ) ),
                new RouletteQuest( 7 , 4 , "Win Column" , " times" ).AddCondition( new WinRowRouletteTimesCondition( 15 ) ),
                new RouletteQuest( 8 , 4, "Win Dozen" , " times" ).AddCondition( new WinThirdRouletteTimesCondition( 15 ) ),
                new RouletteQuest( 9 , 4 , "Win any Number" , " times" ).AddCondition( new WinNumberRouletteTimesCondition( 1 ) ),
                // lvl 5
                new RouletteQuest( 1 , 5 , "Spin" , " times" ).AddCondition( new SpinCondition( 50 ) ),
                new RouletteQuest( 2 , 5 , "Bet" , " coins" ).AddCondition( new BetCondition( 60 * betDefault ) ),
                new RouletteQuest( 3 , 5 , "Win" , " coins" ).AddCondition( new WinCondition( 30 * betDefault ) ),
                new RouletteQuest( 4 , 5 , "Win Red/Black" , " times" ).AddCondition( new WinColorRouletteTimesCondition( 30 ) ),
                new RouletteQuest( 5 , 5 , "Win Even/Odd" , " times" ).AddCondition( new WinEvenOddRouletteTimesCondition( 30 ) ),
                new RouletteQuest( 6 , 5 , "Win High/Low" , " times" ).AddCondition( new WinHighLowRouletteTimesCondition( 30 ) ),
                new RouletteQuest( 7 , 5 , "Win Column" , " times" ).AddCondition( new WinRowRouletteTimesCondition( 20 ) ),
                new RouletteQuest( 8 , 5 , "Win Dozen" , " times" ).AddCondition( new WinThirdRouletteTimesCondition( 20 ) ),
                new RouletteQuest( 9 , 5 , "Win any Number" , " times" ).AddCondition( new WinNumberRouletteTimesCondition( 2 ) )
            };
        }
        /// <summary>
        /// Five tiers whose first value rises by 0.20, from 0.20 to 1.00. The second values are
        /// 0.05, then 0.03 three times, then 0.063, and every tier passes false.
        /// </summary>
        public static RouletteQuestSystemReward[] GetRewardDefinition() {
            return new RouletteQuestSystemReward[] 
            {
                // Tier 1
                new RouletteQuestSystemReward( 0.20f , 0.05f , false ),
                // Tier 2
                new RouletteQuestSystemReward( 0.40f , 0.03f , false ),
                // Tier 3
                new RouletteQuestSystemReward( 0.60f , 0.03f , false ),
                // Tier 4
                new RouletteQuestSystemReward( 0.80f , 0.03f , false ),
                // Tier 5
                new RouletteQuestSystemReward( 1.00f , 0.063f , false ),
            };
        }
        /// <summary>
        /// Fixed at 25, which is fewer than the 43 quests GetQuestsDefinition returns.
        /// </summary>
        public static int GetQuestsToWinDefinition() {
            return 25;
        }
    }
}
