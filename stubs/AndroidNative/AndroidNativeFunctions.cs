// Stand-in for the Android native functions asset (global AndroidNativeFunctions): only what the game calls. Answers as a device without the asked apps; toasts go to the log, the clipboard is kept.
using UnityEngine;

public static class AndroidNativeFunctions
{
    /// <summary>The text last put on the clipboard.</summary>
    public static string Clipboard { get; private set; }

    public static void ShowToast(string message, bool shortDuration = true)
    {
        Debug.Log("[Toast] " + message);
    }

    public static void SetClipboard(string text)
    {
        Clipboard = text;
        Debug.Log("[Clipboard] " + text);
    }

    public static bool isInstalledApp(string packageName)
    {
        return false;
    }

    /// <summary>No advertising service answers, so the id is empty.</summary>
    public static string AndroidAdvertisementId()
    {
        return string.Empty;
    }
}
