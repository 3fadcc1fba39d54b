using System;
using System.Diagnostics;
using System.IO;
using GameHost;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The start: a first run reaches the main menu and saves a new profile; a restart loads it.</summary>
    public class StartTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        [Fact]
        public void FirstStartReachesTheMainMenuAndARestartLoadsTheSavedProfile()
        {
            var dir = GameBoot.NewDataDir();
            GameBoot.StartToMainMenu(dir);
            // UserModel saves the profile on its next one-second tick.
            Assert.True(GameBoot.RunUntil(() => PlayerPrefs.HasKey("UserProfileVo"), 3f));
            var profile = JObject.Parse(PlayerPrefs.GetString("UserProfileVo"));
            var userId = (string)profile["UserId"];
            Assert.False(string.IsNullOrEmpty(userId));
            Assert.Equal(1, (int)profile["SessionCounter"]);

            // A restart is a new process on the same folder: an anonymous player below the
            // Facebook skip level gets the login screen and goes on as a guest.
            var output = RunHost(dir, null, "wait 5", "click GuestButton", "wait 10", "screen");
            Assert.Contains("clicked GuestButton", output);
            Assert.Contains("MainMenuScreen(Clone)", output);
            // The game's log line when it makes a new profile.
            Assert.DoesNotContain("vytvaram noveho usera", output);
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(dir, "playerprefs.json")));
            var again = JObject.Parse((string)prefs["UserProfileVo"]);
            Assert.Equal(userId, (string)again["UserId"]);
            Assert.Equal(2, (int)again["SessionCounter"]);
        }

        /// <summary>Runs the host on DATADIR with COMMANDS, its HTTP going through HTTPPROXY when one is given.</summary>
        internal static string RunHost(string dataDir, string httpProxy, params string[] commands)
        {
            var host = typeof(Program).Assembly.Location;
            var start = new ProcessStartInfo("dotnet", "\"" + host + "\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
                UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(host)
            };
            start.Environment["GAME_DATA_DIR"] = dataDir;
            if (httpProxy != null) start.Environment["http_proxy"] = httpProxy;
            using (var process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
                process.StandardInput.Close();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000));
                return output + errors.Result;
            }
        }
    }
}
