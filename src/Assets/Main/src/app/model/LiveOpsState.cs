/*
 * Live-ops state moving through None, Seen and Played; None is 0 and therefore the default.
 */
namespace Assets.Main.src.app.model
{
    public enum LiveOpsState
    {
        None,
        Seen,
        Played
    }
}
