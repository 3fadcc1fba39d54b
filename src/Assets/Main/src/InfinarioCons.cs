/*
 * Holds one shared string constant whose value matches its own name.
 */
namespace Assets.Main.src
{
    public class InfinarioCons
    {
        public const string first_run = "first_run";
    }
}
