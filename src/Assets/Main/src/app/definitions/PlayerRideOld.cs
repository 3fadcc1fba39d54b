/*
 * Holds fixed tuning numbers: multipliers and limits for the LOOSE_BRAIN settings, and one-entry
 * level lists for big wins, mega wins and feature games. Init here only returns the same instance.
 */
using System.Collections.Generic;


namespace Assets.Main.src.app.definitions
{
    public class PlayerRideOld
    {
        public int LOOSE_BRAIN_ON_MULTIPLIER = 20;
        public int LOOSE_BRAIN_OFF_MULTIPLIER = 5;
        public int LOOSE_BRAIN_OFF_SPINS_AFTER_PURCHASE = 200;
        public int LOOSE_BRAIN_OFF_UNTIL_LEVEL = 30;

        public List<int> BIGWIN_LEVELS = new List<int>() { 3 };
        public List<int> MEGAWIN_LEVELS = new List<int>() { 5 };
        public List<int> FEATURE_GAME_LEVELS = new List<int>() { 7 };

        public virtual PlayerRideOld Init()
        {
            return this;
        }

    }
}
