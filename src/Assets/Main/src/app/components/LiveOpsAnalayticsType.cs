/*
 * Four live-ops analytics event kinds, Seen, Started, Played and Finished, numbered 0 to 3.
 */
namespace Assets.Main.src.app.components
{
    public enum LiveOpsAnalayticsType
    {
        Seen,
        Started,
        Played,
        Finished,
    }
}
