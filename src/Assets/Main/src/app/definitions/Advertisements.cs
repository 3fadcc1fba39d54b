/*
 * Holds advertising tuning values as instance fields; Init returns the same object, so
 * AllDefinitions can construct and store it in one expression.
 */
namespace Assets.Main.src.app.definitions {

    public class Advertisements
    {
        public int ENABLED_VIDEO_DOUBLE_REWARD = 1;

        public float MEGA_WIN_DOUBLE = 1.2f;
        public float BIG_WIN_DOUBLE = 1.2f;

        public float LEVEL_UP_DOUBLE = 2f;

        public int MAX_VIDEO_REWARD_GAME_SESSION = 100;

        public Advertisements()
        {
        }

        public virtual Advertisements Init()
        {
            return this;
        }
    }
}
