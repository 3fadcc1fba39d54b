/*
 * Adapts one Unity Ads placement to AdUnit: readiness comes straight from Advertisement.IsReady
 * for the stored id, and Show plays it with HandleShowResult as the result callback.
 */
using Assets.Main.src.app.model.server;
using UnityEngine;
using UnityEngine.Advertisements;
using ShowResult = UnityEngine.Advertisements.ShowResult;

namespace Assets.Main.src.app.components.ads
{
    public class AdUnityInterest : AdUnit
    {
        string m_AdId;
        public AdUnityInterest(string id, string unitType) : base(unitType)
        {
            m_AdId = id;
        }

        public override bool IsReady()
        {
            return Advertisement.IsReady(m_AdId);
        }

        /// <summary>
        /// Does nothing, so this unit never requests ads itself, and Show returns false without
        /// loading when not ready.
        /// </summary>
        public override void Load()
        {

        }

        public override bool Show()
        {
            if (IsReady())
            {
                ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(m_AdId, options);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Receives Finished, Skipped or Failed; no branch acts on them and no SIGNAL_VIDEO_RESAULT
        /// is dispatched.
        /// </summary>
        void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
        }

    }
}
