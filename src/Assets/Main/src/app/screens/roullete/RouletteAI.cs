/*
 * Picks the winning roulette number for a spin by weighting all 37 numbers against what the
 * current table bets would pay on each. GetWinNumbersSortedFromHighToLowCrossCombination sums
 * every bet place's GetWin for each number, sorts from highest to lowest total payout, shuffles
 * runs of equal totals and caches the list in combinatedBetInfo. GetFinalRouletteNumber turns a
 * brain type or an explicit override into currentWinningCoef. It gives the entry at sorted index i
 * a weight of coef^i and draws one number with those probabilities. The parameterless overload
 * first fetches the brain from BrainScript, using the regulated bet, the soft currency balance and
 * the player level.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.config;
using Assets.Main.src.app.model;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// One roulette number with the summed payout of all current bets if it wins; CompareTo
    /// compares other against this, reversing the usual order, so List.Sort puts the largest
    /// totalCombinatedWin first.
    /// </summary>
    [System.Serializable]
    public class CombinationBetInfoAI : System.IComparable<CombinationBetInfoAI>
    {
        public int number;
        public long totalCombinatedWin;

        public int CompareTo(CombinationBetInfoAI other)
        {
            return other.totalCombinatedWin.CompareTo(totalCombinatedWin);
        }
    }

    [System.Serializable]
    public class RouletteAI
    {
        /// <summary>
        /// Latest sorted list, stored by GetWinNumbersSortedFromHighToLowCrossCombination and
        /// returned unchanged by GetLastWinNumbersSortedFromHighToLowCrossCombination.
        /// </summary>
        [SerializeField] private List<CombinationBetInfoAI> combinatedBetInfo;
        /// <summary>
        /// Base of the exponential weighting; being a field, it keeps the previous spin's value
        /// when a brain type is not in the switch (1 before any spin).
        /// </summary>
        [Header("Informations")]
        [SerializeField] private float currentWinningCoef = 1f;

        public int GetFinalRouletteNumber(float? rouletteBrainOverride = null)
        {
            long regulatedBetForRide = RouletteEngine.Roulette.betOperations.GetRegulatedBetForRide();
            // Runs ahead of reading the brain from the ride controller below.
            BrainScript.Instance.GetWinPrototypeBeforeSpin(regulatedBetForRide, "Levels/Roulette", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());

            return GetFinalRouletteNumber(BrainScript.Instance.GetRideControler().GetBrain(), rouletteBrainOverride);
        }

        public int GetFinalRouletteNumber(int brainType, float? brainOverride = null)
        {
            // An explicit override wins over the brain type and is stored as the coefficient for
            // later spins too.
            if (!brainOverride.HasValue)
            {
                switch (brainType)
                {
                    case 100: currentWinningCoef = 1.000f; break;//COLD_START = 100
                    case 200: currentWinningCoef = 1.000f; break;//NORMAL = 200
                    case 400: currentWinningCoef = 1.000f; break;//HOT_RUN = 400
                    case 50: currentWinningCoef = 1.040f; break;//PRE_SPEND = 50
                }
            }
            else
                currentWinningCoef = brainOverride.Value;

            // Sized 37 to hold numbers 0 to 36, one slot per sorted entry.
            var itemsProbability = new ProbabilityItem<int>[37];
            var sortedWinNumbers = GetWinNumbersSortedFromHighToLowCrossCombination();
            // Sums coef^number rather than coef^index; because the list holds each number 0 to 36
            // exactly once, this equals the sum over indexes, so the probabilities below add up to
            // 1.
            float sumOfPows = 0;
            for (int i = 0; i < sortedWinNumbers.Count; i++)
            {
                float valuePow = Mathf.Pow(currentWinningCoef, sortedWinNumbers[i].number);
                sumOfPows += valuePow;
            }

            for (int i = 0; i < sortedWinNumbers.Count; i++)
            {
                // Index 0 is the number paying the most. With coef 1 every weight is 1 and each
                // number gets 1/37. With 1.04 the sum is about 81.7, so index 0 gets about 0.012
                // and index 36 (lowest payout) about 0.050, roughly 4.1 times as likely.
                float powValue = Mathf.Pow(currentWinningCoef, i);
                float probability = powValue / sumOfPows;
                itemsProbability[i] = new ProbabilityItem<int>()
                {
                    Probability = probability,
                    Value = sortedWinNumbers[i].number
                };
                if (RouletteConfig.ShowDebugLog)
                    Debug.LogError("Number: " + sortedWinNumbers[i].number + " | Max win: " + sortedWinNumbers[i].totalCombinatedWin + " | Probablity: " + probability);
            }

            ProbabilityItem<int> randomValue = Randomizer.RandomWithProbability(itemsProbability);
            if (RouletteConfig.ShowDebugLog)
                Debug.LogError("Choosen number: " + randomValue.Value);

            return randomValue.Value;
        }
     
        public List<CombinationBetInfoAI> GetWinNumbersSortedFromHighToLowCrossCombination()
        {
            var winNumbers = new List<CombinationBetInfoAI>();
            for (int i = 0; i < 37; i++)
            {
                var cbInfo = new CombinationBetInfoAI { number = i };
            
                // Every bet place on the table contributes its GetWin for this number.
                foreach (var betPlace in RouletteEngine.Roulette.betOperations.betPlaces)
                    cbInfo.totalCombinatedWin += betPlace.GetWin(i);

                winNumbers.Add(cbInfo);
            }

            // List.Sort is unstable, so equal totals end up in no defined order; the shuffle then
            // randomises each run of equal totals so position within a tie carries no bias.
            winNumbers.Sort();
            ShuffleSameValuesArray(winNumbers);
            return combinatedBetInfo = winNumbers;
        }

        /// <summary>
        /// Walks the sorted list, tracking where the current run of equal totals began in
        /// lastCheckedIndex; lastValue -1 marks that nothing has been seen yet. When the total
        /// changes at i and the run is longer than one, ShuffleList gets that range. Example totals
        /// 50,10,10,10,0: at i=4 the run began at 1, so ShuffleList(list, 1, 4) is called.
        /// </summary>
        private void ShuffleSameValuesArray(List<CombinationBetInfoAI> sortedListToShoufle)
        {
            long lastValue = -1;
            int lastCheckedIndex = 0;
            for (int i = 0; i < sortedListToShoufle.Count; i++)
            {
                var current = sortedListToShoufle[i];
                
                if (lastValue != -1 && lastValue != current.totalCombinatedWin)
                {
                    if (System.Math.Abs(i - lastCheckedIndex) > 1)
                    {
                        Randomizer.ShuffleList(sortedListToShoufle, lastCheckedIndex, i);
                    }

                    lastCheckedIndex = i;
                }

                lastValue = current.totalCombinatedWin;
            }
        }

        /// <summary>
        /// Returns the cached list without recomputing; it reflects the bets at the time of the
        /// last computation.
        /// </summary>
        public List<CombinationBetInfoAI> GetLastWinNumbersSortedFromHighToLowCrossCombination()
        {
            return combinatedBetInfo;
        }
    }
}
