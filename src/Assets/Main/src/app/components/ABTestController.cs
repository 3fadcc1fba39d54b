/*
 * Provides A/B test hooks where InitTesting does nothing and both queries always return false, so
 * no test counts as active or removable.
 */
using Assets.Main.src.app.model;


namespace Assets.Main.src.app.components
{
    public static class ABTestController
    {
        public static void InitTesting()
        {

        }


        public static bool TryToRemove(ABTestVO test)
        {
            return false;
        }

        public static bool IsTestActive(ABTestVO testId)
        {
            return false;
        }

    }
}
