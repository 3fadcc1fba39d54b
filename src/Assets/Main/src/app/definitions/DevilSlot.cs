using Assets.External_Assets.Utils;

using System.Collections.Generic;

namespace Assets.Main.src.app.definitions
{
    public class DevilSlot
    {
        public int DEVIL_ONBOARDING_WINS = 2;// count win for devil slot onboarding
        public int DEVIL_BALANCE_WINS_NUMBER = 3; // count off win for level up during devil slot session
        public int DEVIL_SLOT_DEVIL_HP_MAX = 9;//number of wins

        public float DEVIL_KOEF_Z_BETU_DO_JACKPOTU = 0.02f;//jackpot contribution per spin (bet multipliers)

        /// <summary>
        /// A value above 1 makes collection non-linear.
        /// </summary>
        public float DEVIL_KOEF_NELINEARNEHO_ZBIERANIA = 1.5f;//set feature timeline (counter starts with zero, which means that FG inci by le after EXPECTED_WINS spins)

        public float DEVIL_KOEF_Z_BANKROTU_DO_JACKPOTU = 0.25f;//set jackpot in bankrot as counter spins per every min bankrot bet .. cause only at the end of each this sequence can bankrot occur .. for jackpot reward 

        public float DEVIL_RTP_ROZDIEL = 0.22f;//rtp nema zacinana ist od 1 (nizsia hodnota dava nizsie sance na bankrot)

        public float DEVIL_ROZPTYL_BANKROTU = 1.8f; // rtp rozptyl bankrotu

        /// <summary>
        /// definuje aky maly bankrot moze byt (minimalne bude zadavany efektivny bet,ktory je zaroven aj multiplikovany standardnym  economy   betMultiplier ) .. pri random bankrote sa pouziju neskor probability na zaklade ktorych se vygeneruje multiplikator
        /// </summary>
        public float DEVIL_MIN_BANKROT_BET_MULTIPLIER = 1.0f;

        /// <summary>
        /// definuje aky velky bankrot moze byt .. kedze DEVIL_MIN_BANKROT_BET_MULTIPLIER je nastaveny na 1 tak vo vysledku hovorme o procente
        /// </summary>
        public float DEVIL_MAX_BANKROT_BET_MULTIPLIER = 100.0f;

        /// <summary>
        /// 25.0025 times the minimum bet.
        /// </summary>
        public float DEVIL_JACKPOT_START_CREDIT_MINBET_MULTIPLICATOR = 25 + 0.0025f;

        /// <summary>
        /// The feature game spin indices must be in ascending order.
        /// </summary>
        public List<int> DEVIL_FEATURE_GAME_SPIN_INDEX_LIST = new List<int> { 5, 15, 30 };

        //existuju 2 ponuky pri pade ze dosiahnem bankrot
        //1 ponuka a to ponuka odblokovania feature game 

        //offer odblokovania feature game (je zaradom 2tej veci ktora ponuka) 
        public float DEVIL_OFFER_DEFAULT_MULTIPLIER = 1; // 1x to co by sme normalne dostali ak by nasledovala feature game
        /// <summary>
        /// The weights sum to 1.0. Most of the weight gives 1.1 to 1.4, and 20x has a 1% chance.
        /// </summary>
        public ProbabilityItem<float>[] DEVIL_OFFER_RANDOM_MULTIPLIER = {
            new ProbabilityItem<float>(0.20f, 1.1f), new ProbabilityItem<float>(0.20f, 1.2f), new ProbabilityItem<float>(0.30f, 1.3f),
            new ProbabilityItem<float>(0.16f, 1.4f), new ProbabilityItem<float>(0.03f, 2), new ProbabilityItem<float>(0.03f, 3),
            new ProbabilityItem<float>(0.03f, 4),new ProbabilityItem<float>(0.03f, 5),new ProbabilityItem<float>(0.01f, 10),
            new ProbabilityItem<float>(0.01f, 20)
        };

        public DevilSlot()
        {
        }

        public virtual DevilSlot Init()
        {
            return this;
        }
    }
}
