/*
 * Holds tuning values for two slot games as plain fields. AngelSlot follows the pattern of the
 * other definition classes, with a virtual Init returning the instance. BooksOfRa has no Init and
 * is constructed directly.
 */
using Assets.External_Assets.Utils;

namespace Assets.Main.src.app.definitions
{
    public class AngelSlot
    {
        public int ANGEL_SYMBOLS_MAX = 8;
        public float ANGEL_SLOT_MAX_TIME = 8640000.0f;
        public float ANGEL_SLOT_TUTORIAL_SPINS = 200;
        public float ANGEL_SLOT_TUTORIAL_LIMIT_COUNT = 3;
        public float ANGEL_SLOT_KOEF_Z_BETU_DO_JACKPOTU = 0.08f;


        public float ANGEL_BOX_OFFER_RANDOM_MIN_MULTIPLIER = 1.1f;
        public float ANGEL_BOX_OFFER_RANDOM_MAX_MULTIPLIER = 1.4f;

        public AngelSlot()
        {

        }

        /// <summary>
        /// Virtual, so a subclass can change the values; returns this so construction and
        /// assignment fit one expression.
        /// </summary>
        public virtual AngelSlot Init()
        {
            return this;
        }
    }


    public class BooksOfRa
    {
        /// <summary>
        /// Weighted table of twelve multiplier values whose probabilities add up to exactly 1.0.
        /// </summary>
        public ProbabilityItem<float>[] FEATURE_MULTIPLIERS =
        {
            new ProbabilityItem<float>{Probability = 0.12f, Value = 18},
            new ProbabilityItem<float>{Probability = 0.15f, Value = 30},
            new ProbabilityItem<float>{Probability = 0.16f, Value = 40},
            new ProbabilityItem<float>{Probability = 0.18f, Value = 50},
            new ProbabilityItem<float>{Probability = 0.16f, Value = 60},
            new ProbabilityItem<float>{Probability = 0.1f, Value = 80},
            new ProbabilityItem<float>{Probability = 0.058f, Value = 120},
            new ProbabilityItem<float>{Probability = 0.027f, Value = 180},
            new ProbabilityItem<float>{Probability = 0.02f, Value = 300},
            new ProbabilityItem<float>{Probability = 0.0125f, Value = 500},
            new ProbabilityItem<float>{Probability = 0.0075f, Value = 1000},
            new ProbabilityItem<float>{Probability = 0.005f, Value = 2000}
        };

    }
}
