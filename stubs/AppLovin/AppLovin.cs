// Stand-in for the AppLovin SDK (global AppLovin class): only what the game calls. Ads load at once; events go by message to the listener GameObject on later frames, as the SDK sends them, and to the log.
using System.Collections.Generic;
using Firebase;
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded;
    static bool rewardedLoaded;

    public static void InitializeSdk()
    {
        Debug.Log("[AppLovin] InitializeSdk");
    }

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static bool HasPreloadedInterstitial()
    {
        return interstitialLoaded;
    }

    public static void PreloadInterstitial()
    {
        interstitialLoaded = true;
        Send("LOADEDINTER");
    }

    public static void ShowInterstitial()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        Send("DISPLAYEDINTER", "HIDDENINTER");
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewardedLoaded;
    }

    public static void LoadRewardedInterstitial()
    {
        rewardedLoaded = true;
        Send("LOADEDREWARDED");
    }

    public static void ShowRewardedInterstitial()
    {
        if (!rewardedLoaded) return;
        rewardedLoaded = false;
        Send("DISPLAYEDREWARDED", "VIDEOBEGAN", "VIDEOSTOPPED", "REWARDAPPROVEDINFO|1|coins", "HIDDENREWARDED");
    }

    public static void TrackEvent(string eventName, IDictionary<string, string> parameters)
    {
        Debug.Log("[AppLovin] TrackEvent " + eventName + " " + string.Join(", ", parameters));
    }

    /// <summary>Each event goes on its own later frame to onAppLovinEventReceived of the listener object's components.</summary>
    static void Send(params string[] events)
    {
        int next = 0;
        System.Action step = null;
        step = () =>
        {
            Debug.Log("[AppLovin] " + events[next]);
            GameObject target = listener == null ? null : GameObject.Find(listener);
            if (target != null)
            {
                foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
                {
                    Messages.Send(component, "onAppLovinEventReceived", events[next]);
                }
            }
            if (++next < events.Length) StubFrames.Later(step);
        };
        StubFrames.Later(step);
    }
}
