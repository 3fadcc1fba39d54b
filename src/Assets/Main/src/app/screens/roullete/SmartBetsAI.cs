/*
 * Places a random set of player bets on the roulette table. AddSmartBetsAI first resets each
 * SmartBet's rolled count. It then picks inside bets by how many connections a bet place has and
 * adds each of five outside choices with a coin flip. Every chosen place is staked through
 * BetOperations with a chip close to 5% of the soft currency balance divided by the number of
 * bets. SmartBet holds a min/max range per bet type and rolls how many bets of that type to take,
 * caching the roll until reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.model;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    public class SmartBetsAI
    {

        /// <summary>
        /// Share of the soft currency balance spread over one round of smart bets.
        /// </summary>
        private const float percents = 0.05f;
        List<BetPlace> betPlaces;
        ChipsConfig chipsConfig;
        BetOperations betOperations;
        SmartBet[] smartBets;

        public SmartBetsAI(BetOperations betOperations,ChipsConfig chipsConfig)
        {
            this.betOperations = betOperations;
            this.chipsConfig = chipsConfig;
            betPlaces = betOperations.betPlaces;
            // NumberExact takes 1 or 2 places and the two-, three-, four- and six-number types 0
            // or 1 each. Opposites and Tripes have 0–0 ranges and are not read by AddSmartBetsAI,
            // which uses coin flips for them; NumberFive has no entry.
            smartBets = new SmartBet[] {
                new SmartBet(Type.NumberExact,1,2),
                new SmartBet(Type.NumberTwo,0,1),
                new SmartBet(Type.NumberThree,0,1),
                new SmartBet(Type.NumberFour,0,1),
                new SmartBet(Type.NumberSix,0,1),
                new SmartBet(Type.Opposites,0,0),
                new SmartBet(Type.Tripes,0,0),

            };

          
        }

        public void AddSmartBetsAI()
        {
            List<BetPlace> betsToTake = new List<BetPlace>();

            // Must run first, otherwise GetNumberOfBets returns the counts cached from the
            // previous call.
            ResetSmartBets();
            // Connection counts 1, 2, 3, 4 and 6 select places covering that many numbers.
            betsToTake.AddRange(GetNumbers(1, GetNumberOfBets(Type.NumberExact)));
            betsToTake.AddRange(GetNumbers(2, GetNumberOfBets(Type.NumberTwo)));
            betsToTake.AddRange(GetNumbers(3, GetNumberOfBets(Type.NumberThree)));
            betsToTake.AddRange(GetNumbers(4, GetNumberOfBets(Type.NumberFour)));
            betsToTake.AddRange(GetNumbers(6, GetNumberOfBets(Type.NumberSix)));

            // Each of the five outside choices below is added independently, about half the time.
            if (UnityEngine.Random.value > 0.5f)
                betsToTake.Add(GetOpposite(RouletteDefinitions.even, RouletteDefinitions.odd));

            if(UnityEngine.Random.value > 0.5f)
                 betsToTake.Add(GetOpposite(RouletteDefinitions.first18, RouletteDefinitions.second18));

            if (UnityEngine.Random.value > 0.5f)
                betsToTake.Add(GetOpposite(RouletteDefinitions.red, RouletteDefinitions.black));

            if (UnityEngine.Random.value > 0.5f)
                betsToTake.Add(GetTriples(RouletteDefinitions.firstLine, RouletteDefinitions.secondLine, RouletteDefinitions.thirdLine));

            if (UnityEngine.Random.value > 0.5f)
                betsToTake.Add(GetTriples(RouletteDefinitions.first12, RouletteDefinitions.second12, RouletteDefinitions.third12));

            // All places get the same stake, computed from the final count, and a place picked
            // twice gets two AddPlayerBet calls. The count is at least 1 because NumberExact
            // always yields 1 or 2 places, so GetRandomBet never divides by zero.
            foreach (var bet in betsToTake)
            {
                betOperations.AddPlayerBet(bet, GetRandomBet(betsToTake.Count));
            }

            betOperations.PlayChipsMovingSound(betsToTake.Count);
        }

        private void ResetSmartBets()
        {
            foreach (var item in smartBets)
            {
                item.ResetSmartBet();
            }
        }

        /// <summary>
        /// Draws with replacement from the places whose connections count equals connectionsCount,
        /// so the same place can appear more than once.
        /// </summary>
        private List<BetPlace> GetNumbers(int connectionsCount, int times)
        {
            List<BetPlace> betPlaces = new List<BetPlace>();
            // The local betPlaces shadows the field, hence the explicit this.
            BetPlace[] numbers = this.betPlaces.Where(x => x.connections.Count == connectionsCount).ToArray();

            for (int i = 0; i < times; i++)
            {
                betPlaces.Add(numbers[UnityEngine.Random.Range(0, numbers.Length)]);
            }

            return betPlaces;
        }

        private int GetNumberOfBets(Type type)
        {
            return GetSpecificType(type, smartBets).GetNumberOfBets();
        }

        private SmartBet GetSpecificType(Type type, SmartBet[] smartBets)
        {
            return smartBets.Where(x => x.betType.Equals(type)).FirstOrDefault();
        }

        #region availableBets
        /// <summary>
        /// Returns either side with even odds.
        /// </summary>
        private BetPlace GetOpposite(List<int> one, List<int> second)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                return GetBetPlaceFromDefinition(one);
            }
            else
            {
                return GetBetPlaceFromDefinition(second);
            }
        }

        /// <summary>
        /// rand below 0.33 picks one and rand strictly between 0.33 and 0.66 picks second. Anything
        /// else, including exactly 0.33 or 0.66, picks three, so three gets about 34%.
        /// </summary>
        private BetPlace GetTriples(List<int> one, List<int> second, List<int> three)
        {
            float rand = UnityEngine.Random.value;
            if (rand < 0.33f)
            {
                return GetBetPlaceFromDefinition(one);
            }
            else if (rand > 0.33f && rand < 0.66f)
            {
                return GetBetPlaceFromDefinition(second);
            }
            else
            {
                return GetBetPlaceFromDefinition(three);
            }
        }
        #endregion

        #region Bet Size
        private long GetRandomBet(long totalBetsCount)
        {
            return GetNearestBetFromList(chipsConfig.supportedChips, percents, totalBetsCount).value;
        }

        /// <summary>
        /// Example: 10,000 soft currency and 4 chosen places give 10,000 × 0.05 = 500, truncated to
        /// long, then 500 / 4 = 125. Aggregate keeps the chip whose value is closest to 125; on
        /// equal distance the later chip wins because the comparison is strict. supportedChips must
        /// not be empty, as Aggregate throws on an empty sequence.
        /// </summary>
        private ChipData GetNearestBetFromList(List<ChipData> list, float creditPercent, long totalBetsCount)
        {
            long percent  = (long)(ProfileHelper.GetSoftCurrency() * creditPercent) / totalBetsCount;
            return list.Aggregate((x, y) => Math.Abs(x.value - percent) < Math.Abs(y.value - percent) ? x : y);
        }
        #endregion

        /// <summary>
        /// Matches a place's connections with Equals against the definition list; yields null when
        /// nothing matches, and AddSmartBetsAI adds the result as is.
        /// </summary>
        private BetPlace GetBetPlaceFromDefinition(List<int> definition)
        {
            return betPlaces.Where(x => x.connections.Equals(definition)).FirstOrDefault();
        }

        public enum Type
        {
            NumberExact,
            NumberTwo,
            NumberThree,
            NumberFour,
            NumberFive,
            NumberSix,
            Opposites,
            Tripes
        }
    }

    /// <summary>
    /// Per-type range of how many bets to place; the rolled count stays fixed until ResetSmartBet.
    /// </summary>
    public class SmartBet
    {

        public SmartBetsAI.Type betType;

        public int minCount = 1;
        public int maxCount = 2;

        /// <summary>
        /// 0 means not rolled yet.
        /// </summary>
        int numberOfBets = 0;
        public SmartBet(SmartBetsAI.Type betType, int minCount, int maxCount)
        {
            this.betType = betType;
            this.minCount = minCount;
            this.maxCount = maxCount;
        }

        public int GetNumberOfBets()
        {
            if (numberOfBets == 0)
            {
                // Random.Range with ints excludes the upper bound, hence maxCount + 1: (1, 2)
                // yields 1 or 2. A roll of 0 looks like "not rolled", so a later call rolls again.
                numberOfBets = UnityEngine.Random.Range(minCount, maxCount + 1);
            }

            return numberOfBets;
        }

        public void ResetSmartBet()
        {
            numberOfBets = 0;
        }
    }
}
