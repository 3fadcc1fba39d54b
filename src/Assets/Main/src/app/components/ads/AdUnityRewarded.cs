/*
 * Shows a Unity Ads placement by its stored id and reports a finished view as true on
 * SIGNAL_VIDEO_RESAULT. Load does nothing here, and Show returns false without loading when the
 * placement is not ready.
 */
namespace Assets.Main.src.app.components.ads
{
    using UnityEngine.Advertisements;

    public class AdUnityRewarded : AdUnit
    {
        private string m_AdId; 

        public AdUnityRewarded(string id, string unitType) : base(unitType)
        {
            this.m_AdId = id;
        }

        public override bool IsReady()
        {
            return Advertisement.IsReady(this.m_AdId);
        }

        public override void Load()
        {
        }

        public override bool Show()
        {
            if (this.IsReady())
            {
                var options = new ShowOptions {resultCallback = HandleShowResult};
                Advertisement.Show(this.m_AdId, options);

                return true;
            }

            return false;
        }

        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                // Only a finished view dispatches a result; skipped and failed views dispatch
                // nothing, so listeners never receive false.
                case ShowResult.Finished:
                {
                    this.SIGNAL_VIDEO_RESAULT.Dispatch(true);

                    break;
                }
                case ShowResult.Skipped:
                {
                    break;
                }
                case ShowResult.Failed:
                {
                    break;
                }
            }
        }
    }
}
