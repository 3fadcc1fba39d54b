using System;

namespace Assets.Main.src.app.definitions
{
    /// <summary>
    /// Piggy bank savings for one product and level, read from server config. A product id and
    /// level pair should be unique. Only pairs with different product ids may share a level.
    /// </summary>
    [Serializable]
    // Definition for piggy
    // Example with names from server config JSON:
    // {
    //    "GameProductId" : "SlotDefDevil", <- string, defined Product ID for which this piggy definition should be applied 
    //    "PiggyLevel" : 1 <- int, int level of a piggy for product id, Only ones with different Product ID can have the same piggy level
    //    "StartCredits" : 7000, <- long, define the value of credits that will pupu from the pig upon 0%
    //    "CapCredits" : 9000, <- long, define the value of credits that will pupu from the pig upon 100%
    //    "StartPercent" : 5, <- float, define starting percent a piggy will start to add credits
    //    "CapPercent" : 10, <- float, define maximal percent a piggy can add credits
    //    "TimeToLevelUpAfterCapSecs" : 10 <- int, define time after which a piggy will automatically level itself up after it was full 
    // }
    public class PiggyDefinition
    {
        /// <summary>
        /// A null or empty value here fails IsDefinedCorrectly.
        /// </summary>
        public string GameProductId;
        public int PiggyLevel;

        public long StartCredits;
        /// <summary>
        /// This must be positive and strictly above StartCredits. For example, a start of 7000 with
        /// a cap of 9000 is valid, but 9000 with 9000 is not.
        /// </summary>
        public long CapCredits;

        public float StartPercent;
        public float CapPercent;

        public int TimeToLevelUpAfterCapSecs;

        public PiggyDefinition(string gameProductId, int piggyLevel, long startCredits, long capCredits, float startPercent, float capPercent, int timeToLevelUpAfterCapSecs)
        {
            this.GameProductId = gameProductId;
            this.PiggyLevel = piggyLevel;
            this.StartCredits = startCredits;
            this.CapCredits = capCredits;
            this.StartPercent = startPercent;
            this.CapPercent = capPercent;
            this.TimeToLevelUpAfterCapSecs = timeToLevelUpAfterCapSecs;
        }

        // Helper function for server side api tests
        public bool IsDefinedCorrectly()
        {
            // Only the product id, the level and the credits are checked here. The percent fields
            // and the level-up time can hold any value, including negative ones.
            if (string.IsNullOrEmpty(GameProductId))
            {
                return false;
            }

            // Levels count from 1, so 0 and negative levels are rejected.
            if (PiggyLevel <= 0)
            {
                return false;
            }

            if (CapCredits <= 0 || CapCredits <= StartCredits)
            {
                return false;
            }

            return true;
        }
    }
}
