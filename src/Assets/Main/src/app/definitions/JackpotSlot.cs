/*
 * Holds the tuning for a three-tier jackpot (Minor, Major, Grand) and builds the prize wheel for
 * each tier in a regular and a tutorial variant. Each wheel is a list of 24 JackpotWheelDefinition
 * entries, each with an id, a probability, a credit multiplier, a free-spin count and an optional
 * jackpot id. The settings scale with bet: Minor has values for min, mid and max bet, Major for
 * mid and max, and Grand for max only. The start values and spin-index start values are not set by
 * their declarations; Init derives them from the capacities and FGR rates, so it must run before
 * they are read.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Main.src.app.definitions
{
    public class JackpotSlot
    {
        /// <summary>
        /// Each list field is reassigned by its getter on every call and is read nowhere else in
        /// this class, so it only holds the most recently built list.
        /// </summary>
        private List<JackpotWheelDefinition> _JackpotMinorWheelDefinition;
        private List<JackpotWheelDefinition> _JackpotMinorWheelDefinitionTutorial;

        private List<JackpotWheelDefinition> _JackpotMajorWheelDefinition;
        private List<JackpotWheelDefinition> _JackpotMajorWheelDefinitionTutorial;

        private List<JackpotWheelDefinition> _JackpotGrantWheelDefinition;
        private List<JackpotWheelDefinition> _JackpotGrantWheelDefinitionTutorial;

        /// <summary>
        /// Stays zero until Init fills it, along with the Major and Grand start values.
        /// </summary>
        public float SIZZLING_JACKPOT_MINOR_START_VALUE;
        public float SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET = 25;

        public float SIZZLING_JACKPOT_MINOR_CAPACITY_MID_BET = 100;
        public float SIZZLING_JACKPOT_MAJOR_START_VALUE;
        public float SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET = 100;

        public float SIZZLING_JACKPOT_MINOR_CAPACITY_MAX_BET = 300;
        public float SIZZLING_JACKPOT_MAJOR_CAPACITY_MAX_BET = 300;
        public float SIZZLING_JACKPOT_GRAND_START_VALUE;
        public float SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET = 300;

        /// <summary>
        /// Init divides by the min-bet Minor, mid-bet Major and max-bet Grand rates, so those three
        /// must stay nonzero or the division becomes infinite.
        /// </summary>
        public float SIZZLING_JACKPOT_FGR_MIN_BET_MINOR = 0.004f;
        public float SIZZLING_JACKPOT_FGR_MID_BET_MINOR = 0.0029999998f;
        public float SIZZLING_JACKPOT_FGR_MID_BET_MAJOR = 0.002f;
        public float SIZZLING_JACKPOT_FGR_MAX_BET_MINOR = 0.0026666666f;
        public float SIZZLING_JACKPOT_FGR_MAX_BET_MAJOR = 0.002f;
        public float SIZZLING_JACKPOT_FGR_MAX_BET_GRAND = 0.0013333333f;

        public float SIZZLING_JACKPOT_FGR_SHIFT_MINOR = 1.5f;
        public float SIZZLING_JACKPOT_FGR_SHIFT_MAJOR = 1.5f;
        public float SIZZLING_JACKPOT_FGR_SHIFT_GRAND = 1.5f;

        public float SIZZLING_JACKPOT_BETA_NASOBIC_DOLNA_HRANICA_MIN = 0.85f;
        public float SIZZLING_JACKPOT_BETA_NASOBIC_HORNA_HRANICA_MAX = 5f;

        // měřítko, které zajistí tuto velikost čísla u symbolu. Týká se pouze symbolu Minor
        public float SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MIN_BET_SCALE = 2.5f;
        /// <summary>
        /// Minor has a scale for each of the three bet tiers, Major for two and Grand for one,
        /// which are the same tiers that have capacities.
        /// </summary>
        public float SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MID_BET_SCALE = 7.5f;
        public float SIZZLING_JACKPOT_MINOR_SYMBOL_ON_MAX_BET_SCALE = 20.0f;
        // měřítko, které zajistí tuto velikost čísla u symbolu. Týká se pouze symbolu Major
        public float SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MID_BET_SCALE = 5.0f;
        public float SIZZLING_JACKPOT_MAJOR_SYMBOL_ON_MAX_BET_SCALE = 15.0f;
        // měřítko, které zajistí tuto velikost čísla u symbolu. Týká se pouze symbolu Grand
        public float SIZZLING_JACKPOT_GRAND_SYMBOL_ON_MAX_BET_SCALE = 10.0f;

        /// <summary>
        /// All three stay zero until Init derives each one from the reciprocal of one FGR rate.
        /// </summary>
        public int SIZZLING_JACKPOT_MINOR_SPIN_INDEX_START_VALUE;
        public int SIZZLING_JACKPOT_MAJOR_SPIN_INDEX_START_VALUE;
        public int SIZZLING_JACKPOT_GRAND_SPIN_INDEX_START_VALUE;

        /**
         * Return definitions for JackpotMinor.
         */
        public List<JackpotWheelDefinition> GetJackpotMinorDefinitionList()
        {
            // A new list is built and stored on every call, so each caller gets its own instance,
            // and changes to a returned list do not carry over to the next call. All 24 entries
            // weigh 1f/24, which sums to 1. Ids 6 and 18 name JackpotMinor, four entries give only
            // free spins, and the rest give credits.
            _JackpotMinorWheelDefinition = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(2,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(3,  1f/24,  0, 15, null),
                new JackpotWheelDefinition(4,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(5,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(6,  1f/24,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(7,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(8,  1f/24,  50, 0, null),
                new JackpotWheelDefinition(9,  1f/24,  0, 25, null),
                new JackpotWheelDefinition(10,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(11,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(12,  1f/24,  80, 0, null),
                new JackpotWheelDefinition(13,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(14,  1f/24,  60, 0, null),
                new JackpotWheelDefinition(15,  1f/24,  0, 35, null),
                new JackpotWheelDefinition(16,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(17,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(18,  1f/24,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(19,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(20,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(21,  1f/24,  0, 45, null),
                new JackpotWheelDefinition(22,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(23,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(24,  1f/24,  70, 0, null),
            };

            return _JackpotMinorWheelDefinition;
        }

        public List<JackpotWheelDefinition> GetJackpotMinorDefinitionListTutorial()
        {
            // Uses the same ids, credits, free spins and jackpot ids as the regular Minor wheel;
            // only the probabilities differ. Only ids 15 and 21 carry weight, at 0.5 each, so the
            // weights still sum to 1, and both are free-spin entries (35 and 45 spins).
            _JackpotMinorWheelDefinitionTutorial = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  0f,  20, 0, null),
                new JackpotWheelDefinition(2,  0f,  40, 0, null),
                new JackpotWheelDefinition(3,  0f,  0, 15, null),
                new JackpotWheelDefinition(4,  0f,  30, 0, null),
                new JackpotWheelDefinition(5,  0f,  15, 0, null),
                new JackpotWheelDefinition(6,  0f,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(7,  0f,  15, 0, null),
                new JackpotWheelDefinition(8,  0f,  50, 0, null),
                new JackpotWheelDefinition(9,  0f,  0, 25, null),
                new JackpotWheelDefinition(10,  0f,  40, 0, null),
                new JackpotWheelDefinition(11,  0f,  20, 0, null),
                new JackpotWheelDefinition(12,  0f,  80, 0, null),
                new JackpotWheelDefinition(13,  0f,  20, 0, null),
                new JackpotWheelDefinition(14,  0f,  60, 0, null),
                new JackpotWheelDefinition(15,  0.5f,  0, 35, null),
                new JackpotWheelDefinition(16,  0f,  25, 0, null),
                new JackpotWheelDefinition(17,  0f,  15, 0, null),
                new JackpotWheelDefinition(18,  0f,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(19,  0f,  15, 0, null),
                new JackpotWheelDefinition(20,  0f,  25, 0, null),
                new JackpotWheelDefinition(21,  0.5f,  0, 45, null),
                new JackpotWheelDefinition(22,  0f,  30, 0, null),
                new JackpotWheelDefinition(23,  0f,  20, 0, null),
                new JackpotWheelDefinition(24,  0f,  70, 0, null),
            };

            return _JackpotMinorWheelDefinitionTutorial;
        }

        /**
         * Return definitions for JackpotMajor.
         */
        public List<JackpotWheelDefinition> GetJackpotMajorDefinitionList()
        {
            // Uses the same fresh-list-per-call pattern and 1f/24 weighting as the Minor wheel. Id
            // 6 names JackpotMajor, ids 14 and 22 name JackpotMinor, and six entries give only
            // free spins.
            _JackpotMajorWheelDefinition = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(2,  1f/24,  60, 0, null),
                new JackpotWheelDefinition(3,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(4,  1f/24,  0, 25, null),
                new JackpotWheelDefinition(5,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(6,  1f/24,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(7,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(8,  1f/24,  0, 15, null),
                new JackpotWheelDefinition(9,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(10,  1f/24,  80, 0, null),
                new JackpotWheelDefinition(11,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(12,  1f/24,  0, 45, null),
                new JackpotWheelDefinition(13,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(14,  1f/24,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(15,  1f/24,  20, 0, null),
                new JackpotWheelDefinition(16,  1f/24,  0, 65, null),
                new JackpotWheelDefinition(17,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(18,  1f/24,  100, 0, null),
                new JackpotWheelDefinition(19,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(20,  1f/24,  0, 55, null),
                new JackpotWheelDefinition(21,  1f/24,  15, 0, null),
                new JackpotWheelDefinition(22,  1f/24,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(23,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(24,  1f/24,  0, 35, null),
            };

            return _JackpotMajorWheelDefinition;
        }

        public List<JackpotWheelDefinition> GetJackpotMajorDefinitionListTutorial()
        {
            // Matches the regular Major wheel entry for entry except for the weights. Only ids 14
            // and 22, the two JackpotMinor entries, carry weight, at 0.5 each.
            _JackpotMajorWheelDefinitionTutorial = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  0f,  30, 0, null),
                new JackpotWheelDefinition(2,  0f,  60, 0, null),
                new JackpotWheelDefinition(3,  0f,  35, 0, null),
                new JackpotWheelDefinition(4,  0f,  0, 25, null),
                new JackpotWheelDefinition(5,  0f,  15, 0, null),
                new JackpotWheelDefinition(6,  0f,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(7,  0f,  20, 0, null),
                new JackpotWheelDefinition(8,  0f,  0, 15, null),
                new JackpotWheelDefinition(9,  0f,  35, 0, null),
                new JackpotWheelDefinition(10,  0f,  80, 0, null),
                new JackpotWheelDefinition(11,  0f,  25, 0, null),
                new JackpotWheelDefinition(12,  0f,  0, 45, null),
                new JackpotWheelDefinition(13,  0f,  25, 0, null),
                new JackpotWheelDefinition(14,  0.5f,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(15,  0f,  20, 0, null),
                new JackpotWheelDefinition(16,  0f,  0, 65, null),
                new JackpotWheelDefinition(17,  0f,  30, 0, null),
                new JackpotWheelDefinition(18,  0f,  100, 0, null),
                new JackpotWheelDefinition(19,  0f,  25, 0, null),
                new JackpotWheelDefinition(20,  0f,  0, 55, null),
                new JackpotWheelDefinition(21,  0f,  15, 0, null),
                new JackpotWheelDefinition(22,  0.5f,  0, 0, "JackpotMinor"),
                new JackpotWheelDefinition(23,  0f,  25, 0, null),
                new JackpotWheelDefinition(24,  0f,  0, 35, null),
            };

            return _JackpotMajorWheelDefinitionTutorial;
        }

        /**
         * Return definitions for Grant.
         */
        public List<JackpotWheelDefinition> GetJackpotGrantDefinitionList()
        {
            // Also weighs every entry at 1f/24. Ids 8 and 16 name JackpotMajor, id 24 names
            // JackpotGrand, and six entries give only free spins.
            _JackpotGrantWheelDefinition = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(2,  1f/24,  0, 35, null),
                new JackpotWheelDefinition(3,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(4,  1f/24,  80, 0, null),
                new JackpotWheelDefinition(5,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(6,  1f/24,  0, 55, null),
                new JackpotWheelDefinition(7,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(8,  1f/24,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(9,  1f/24,  30, 0, null),
                new JackpotWheelDefinition(10,  1f/24,  0, 75, null),
                new JackpotWheelDefinition(11,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(12,  1f/24,  100, 0, null),
                new JackpotWheelDefinition(13,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(14,  1f/24,  0, 65, null),
                new JackpotWheelDefinition(15,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(16,  1f/24,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(17,  1f/24,  35, 0, null),
                new JackpotWheelDefinition(18,  1f/24,  0, 45, null),
                new JackpotWheelDefinition(19,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(20,  1f/24,  60, 0, null),
                new JackpotWheelDefinition(21,  1f/24,  40, 0, null),
                new JackpotWheelDefinition(22,  1f/24,  0, 25, null),
                new JackpotWheelDefinition(23,  1f/24,  25, 0, null),
                new JackpotWheelDefinition(24,  1f/24,  0, 0, "JackpotGrand"),
            };

            return _JackpotGrantWheelDefinition;
        }

        public List<JackpotWheelDefinition> GetJackpotGrantDefinitionListTutorial()
        {
            // Matches the regular Grant wheel except for the weights. Only ids 7, 9, 15 and 17
            // carry weight, at 0.25 each for a total of 1, and all four are credit entries (35,
            // 30, 25 and 35). The plain 0 literals convert to the same 0f weight that the other
            // tutorial lists write out.
            _JackpotGrantWheelDefinitionTutorial = new List<JackpotWheelDefinition>()
            {
            //     Id                   Prob      Credits  SpinsFree  JackpotId
                new JackpotWheelDefinition(1,  0,  30, 0, null),
                new JackpotWheelDefinition(2,  0,  0, 35, null),
                new JackpotWheelDefinition(3,  0,  40, 0, null),
                new JackpotWheelDefinition(4,  0,  80, 0, null),
                new JackpotWheelDefinition(5,  0,  40, 0, null),
                new JackpotWheelDefinition(6,  0,  0, 55, null),
                new JackpotWheelDefinition(7,  0.25f,  35, 0, null),
                new JackpotWheelDefinition(8,  0,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(9,  0.25f,  30, 0, null),
                new JackpotWheelDefinition(10,  0,  0, 75, null),
                new JackpotWheelDefinition(11,  0,  35, 0, null),
                new JackpotWheelDefinition(12,  0,  100, 0, null),
                new JackpotWheelDefinition(13,  0,  35, 0, null),
                new JackpotWheelDefinition(14,  0,  0, 65, null),
                new JackpotWheelDefinition(15,  0.25f,  25, 0, null),
                new JackpotWheelDefinition(16,  0,  0, 0, "JackpotMajor"),
                new JackpotWheelDefinition(17,  0.25f,  35, 0, null),
                new JackpotWheelDefinition(18,  0,  0, 45, null),
                new JackpotWheelDefinition(19,  0,  40, 0, null),
                new JackpotWheelDefinition(20,  0,  60, 0, null),
                new JackpotWheelDefinition(21,  0,  40, 0, null),
                new JackpotWheelDefinition(22,  0,  0, 25, null),
                new JackpotWheelDefinition(23,  0,  25, 0, null),
                new JackpotWheelDefinition(24,  0,  0, 0, "JackpotGrand"),
            };

            return _JackpotGrantWheelDefinitionTutorial;
        }

        /// <summary>
        /// Virtual, and returns this so the call can be chained after construction. It reads the
        /// fields' current values, so the capacities and rates must be final before it runs, and
        /// calling it again recomputes from whatever they hold at that point.
        /// </summary>
        public virtual JackpotSlot Init()
        {
            // Each tier starts at 70% of the capacity of its lowest bet tier: Minor 25 * 0.7 =
            // 17.5, Major 100 * 0.7 = 70, and Grand 300 * 0.7 = 210, up to float rounding.
            this.SIZZLING_JACKPOT_MINOR_START_VALUE = this.SIZZLING_JACKPOT_MINOR_CAPACITY_MIN_BET * 0.7f;
            this.SIZZLING_JACKPOT_MAJOR_START_VALUE = this.SIZZLING_JACKPOT_MAJOR_CAPACITY_MID_BET * 0.7f;
            this.SIZZLING_JACKPOT_GRAND_START_VALUE = this.SIZZLING_JACKPOT_GRAND_CAPACITY_MAX_BET * 0.7f;

            // Each value is a rate's reciprocal, scaled down and rounded. Minor: 1 / 0.004 = 250,
            // and 250 * 0.85 = 212.5, which rounds to 212 because Mathf.RoundToInt sends an exact
            // half to the even integer. Major: 1 / 0.002 * 0.8 = 400. Grand: 1 / 0.0013333333 ≈
            // 750, and 750 * 0.8 ≈ 600. Minor scales by 0.85, while Major and Grand scale by 0.8.
            this.SIZZLING_JACKPOT_MINOR_SPIN_INDEX_START_VALUE = Mathf.RoundToInt((1.0f/this.SIZZLING_JACKPOT_FGR_MIN_BET_MINOR) * 0.85f);
            this.SIZZLING_JACKPOT_MAJOR_SPIN_INDEX_START_VALUE = Mathf.RoundToInt((1.0f/this.SIZZLING_JACKPOT_FGR_MID_BET_MAJOR) * 0.8f);
            this.SIZZLING_JACKPOT_GRAND_SPIN_INDEX_START_VALUE = Mathf.RoundToInt((1.0f/this.SIZZLING_JACKPOT_FGR_MAX_BET_GRAND) * 0.8f);

            return this;
        }
    }
}
