// Stand-in for the Android native functions asset (global AndroidNativeFunctions): only what the game calls. The installed apps are the package names listed in installed_apps.txt at the data folder's root (one a line; no file, no app); toasts go to the log, the clipboard is kept.
using System.IO;
using System.Linq;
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

    /// <summary>Read at each call, as apps are installed while the game runs.</summary>
    public static bool isInstalledApp(string packageName)
    {
        string file = Path.Combine(Application.dataFolder, "installed_apps.txt");
        return File.Exists(file) && File.ReadLines(file).Any(line => line.Trim() == packageName);
    }

    /// <summary>No advertising service answers, so the id is empty.</summary>
    public static string AndroidAdvertisementId()
    {
        return string.Empty;
    }
}
