using Assets.Main.src.app;

namespace Assets.Main.src.game.engines.tigers
{
    /// <summary>
    /// The Tigers prototype path, and the line numbers of the win lines that follow no pay line
    /// (pay lines count from 0).
    /// </summary>
    public static class SlotPaths
    {
        public const string TIGERS = Prefabs.LevelTigers;

        public const int BONUS_PATH_NUMBER = -1;
        public const int TIGER_EYE_PATH_NUMBER = -2;
        public const int WIN_ALL_LINES_PATH_NUMBER = -3;

        /// <summary>
        /// Symbol type of the summed line, which is no symbol.
        /// </summary>
        public const int PATH_ALL_LINES = 0;
    }
}
