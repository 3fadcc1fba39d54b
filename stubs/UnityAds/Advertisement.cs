// Stand-in for Unity Ads (UnityEngine.Advertisements): only what the game calls. Placements are ready once initialised; a shown ad reports Finished on a later frame. Showing and closing go to the log.
using System;
using Firebase;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("[UnityAds] Initialize " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[UnityAds] Show " + placementId);
            StubFrames.Later(() =>
            {
                Debug.Log("[UnityAds] closed " + placementId + ": " + result);
                showOptions?.resultCallback?.Invoke(result);
            });
        }
    }
}
