using Assets.Main.src.game.components;

namespace Assets.Main.src.game
{
    /// <summary>
    /// States the engines pass to SpinButtonScript.SetState. A pending win shows the collect look,
    /// whether or not it may also be gambled.
    /// </summary>
    public static class SpinButtonState
    {
        public const int AutoplayNotActive = SpinButtonScript.STATE_SPIN;
        public const int AutoPlayActive = SpinButtonScript.STATE_AUTO_SPIN;
        public const int AutoplayNotActiveCollectG = SpinButtonScript.STATE_COLLECT;
        public const int Collect = SpinButtonScript.STATE_COLLECT;
    }
}
