/*
 * Pairs a level number with the experience it needs; both are longs and are stored without checks.
 */
namespace Assets.Main.src.app.definitions
{
    public class LevelExpDefinition
    {
        public long Level;
        public long ExperienceNeeded;

        public LevelExpDefinition(long level, long experienceNeeded)
        {
            this.Level = level;
            this.ExperienceNeeded = experienceNeeded;
        }
    }
}
