/*
 * Runs simulated slot tournaments against generated AI players as a scene singleton: Awake builds
 * config tables, reloads saved tournaments from LocalStorage and hooks TimeManager expiry signals.
 * Each frame HandleTimer counts a stopwatch tick; on each tick it refreshes the selection menu or,
 * while RUNNING, advances the current tournament on a BackgroundWorker and redraws the table.
 * Background updates share the tournaments dictionary and are gated by the workInProgress flag
 * claimed through TryClaimWork. A timer expiry marks a tournament FINISHED, and CheckForFinished
 * then moves it through CLAIMING to CLAIMED, after which it is rebuilt and restarted.
 */
namespace Assets.Main.src.game.engines.Social {
    using Assets.External_Assets.Utils;
    using Assets.External_Assets.Utils.extensions;
    using Assets.External_Assets.Utils.storage;
    using Assets.External_Assets.Utils.time;
    using Assets.External_Assets.Utils.time.timeManager;
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.model.user;
    using Assets.Main.src.app.screens;
    using Assets.Main.src.app.screens.levelScreen;
    using Assets.Main.src.app.screens.startScreen;
    using Assets.Main.src.app.screens.winPopup;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using UnityEngine;
    using Debug = UnityEngine.Debug;
    using static SocialDefinitions;

    public class SocialManager : MonoBehaviour {

        /// <summary>
        /// Set by the first Init call only; Instance() hands this back, and every later Awake,
        /// including the re-run from ResetTournament, leaves it unchanged.
        /// </summary>
        private static SocialManager instance = null;
        private SocialGUI SocialGui;

        /// <summary>
        /// Manager-wide mode that decides what Update, HandleTimer and OnAfterTimerExpired do;
        /// SwitchState copies the old value into lastState before overwriting it.
        /// </summary>
        private ETournamentsState state = ETournamentsState.IDLE;
        private ETournamentsState lastState = ETournamentsState.IDLE;

        /// <summary>
        /// Real player's index among connected players after the last finished background update;
        /// ResetTournament sets it to -1 so GetPreviousIndex falls back to the live index.
        /// </summary>
        private int lastindex = 0;
        private bool debugTable = false;

        /// <summary>
        /// Only read through GetJackpotPercentPerPlayer.
        /// </summary>
        private float jackpotPercentPerPlayer = 0.017f;

        private ETournamentType currentTournament = ETournamentType.JUNIOR;

        /// <summary>
        /// Maps a 0-based finishing index to the share of the prize pool it wins; an index with no
        /// key wins nothing, and the entry count is also the cut-off used by
        /// RemoveInactiveTournaments.
        /// </summary>
        private Dictionary<int, float> JackpotWinTables = new Dictionary<int, float>();

        /// <summary>
        /// First row of the debug table drawn in OnGUI, moved in steps of 2 by its buttons.
        /// </summary>
        private int startIndex = 0;
        /// <summary>
        /// Measures the current tick; HandleTimer compares its elapsed milliseconds against
        /// timerLength and restarts it when a tick fires.
        /// </summary>
        private Stopwatch intTimer = new Stopwatch();

        // Getting Local stats
        private float playerLevel = 0f;

        // Init Tournaments
        private Dictionary<ETournamentType, TournamentData> tournaments = new Dictionary<ETournamentType, TournamentData>();
        /// <summary>
        /// Key is a minimum player level; GetActiveTournaments returns the list of the last key in
        /// enumeration order that the level reaches.
        /// </summary>
        private Dictionary<int, List<ETournamentType>> tournamentsPerLevel = new Dictionary<int, List<ETournamentType>>();
        /// <summary>
        /// Allowed bet values per tournament type; GetMinBet and GetMaxBet read the extremes from
        /// it.
        /// </summary>
        private Dictionary<ETournamentType, List<long>> tournamentsBets = new Dictionary<ETournamentType, List<long>>();
        /// <summary>
        /// Which tournament, by dictionary enumeration order, RedrawMenu advances on its next call;
        /// it wraps to 0 after the last entry.
        /// </summary>
        private int curRedrawIndex = 0;
        /// <summary>
        /// Set while a background UpdateTournament is pending; TryClaimWork sets it under workLock
        /// and each worker's completion clears it.
        /// </summary>
        private bool workInProgress = false;
        /// <summary>
        /// Makes the read-and-set of workInProgress in TryClaimWork one step across threads.
        /// </summary>
        private readonly object workLock = new object();

        /// <summary>
        /// Indexed by the integer value of ETournamentType in GetBadge, so the list order must
        /// follow the enum.
        /// </summary>
        [SerializeField] private List<Sprite> Badges;

        /// <summary>
        /// Seconds between ticks of HandleTimer; 2.30 is the same length that UpdateTournament and
        /// the step conversions use as one simulation step, while the selection menu switches it to
        /// 1 second.
        /// </summary>
        private float timerLength = 2.30f;

        public Dictionary<EAiTypes, ProbabilityItem<float>[]> GloabalAi = new Dictionary<EAiTypes, ProbabilityItem<float>[]>();
        /// <summary>
        /// GeneratePlayers casts each position 0..Count-1 to EPlayerGroup, so the keys must cover
        /// those enum values without gaps.
        /// </summary>
        public Dictionary<EPlayerGroup, List<PlayerSettingsVo>> PlayerGroups = new Dictionary<EPlayerGroup, List<PlayerSettingsVo>>();

        /// <summary>
        /// While true, Update skips the in-game timer redraw and ResetTournament may reset even a
        /// RUNNING tournament.
        /// </summary>
        public bool TestInProgress = false;
        public SocialManagerTests TestComponent;

        /// <summary>
        /// Order matters here: Init reads playerLevel before GetActiveTournaments uses it, the
        /// level table must exist before the current type is picked, and tournaments must be loaded
        /// and configured before SetupTimersCallbacks walks them. ResetTournament calls this method
        /// again to rebuild everything from storage.
        /// </summary>
        private void Awake() {
            Init();

            Assets.Main.src.app.config.SocialConfig.InitOnBoargingValues();
            GloabalAi = SocialDefinitions.InitAis(GloabalAi);
            PlayerGroups = Assets.Main.src.app.config.SocialConfig.InitPlayerGroups(PlayerGroups);
            JackpotWinTables = SocialDefinitions.InitJackpotTable(JackpotWinTables);
            tournamentsBets = Assets.Main.src.app.config.SocialConfig.InitTournamentsBets(tournamentsBets);
            tournamentsPerLevel = Assets.Main.src.app.config.SocialConfig.InitTournamentLvlFilter(tournamentsPerLevel);

            // Needs at least one active tournament for the player's level, because First throws on
            // the empty list GetActiveTournaments returns when the level is below every key.
            SetCurrentTournamentType(GetActiveTournaments().First());

            SwitchState(ETournamentsState.IDLE);

            // Load replaces the in-memory dictionary with the saved one, so anything not saved
            // before a re-run of Awake is lost.
            Load();

            // The loaded dictionary is handed to the config, and its result becomes the working
            // set that timers and menus use.
            tournaments = Assets.Main.src.app.config.SocialConfig.InitTournaments(tournaments);

            // Setup Events for timers
            SetupTimersCallbacks();

            // Start up redraw timer
            TryInvoke(false, 2.30f);
        }

        public static SocialManager Instance() {
            return instance;
        }

        /// <summary>
        /// Picks a value x from 0 to 0.99 in steps of 0.01 with weight proportional to 1/a^x, so
        /// low values are favoured; with the default a of 80, x = 0 is about 77 times as likely as
        /// x = 0.99.
        /// </summary>
        public static float GetRegistrationCurve(float a = -1f) {
            if (a < 0f) {
                a = 80;
            }
            float sum = 0f;
            float cumulative = 0f;
            float roll = Random.value;
            // First pass adds up all weights so the second pass can divide each one into a share
            // of 1.
            for (float x = 0f; x < 1f; x += 0.01f) {
                sum += 1f / Mathf.Pow(a, x);
            }
            for (float x = 0f; x < 1f; x += 0.01f) {
                float weight = 1f / Mathf.Pow(a, x) / sum;
                // Walks the cumulative distribution: the first bin whose share covers what is left
                // of the roll wins, e.g. a roll below the first share returns 0.
                if (roll - cumulative <= weight) {
                    return x;
                }
                cumulative += weight;
            }
            // Reached only if rounding leaves the roll above the summed shares; the raw roll is
            // returned instead.
            return roll;
        }

        public static float GetExpirationCurve(float a = -1f) {
            if (a < 0f) {
                a = 80;
            }
            return 1f;
        }

        /// <summary>
        /// Runs its body only while no instance exists, so listeners and the test component are
        /// added once even though Awake can run again.
        /// </summary>
        private void Init() {
            if (instance == null) {
                //Singleton
                playerLevel = ProfileHelper.GetPlayerLevel();
                instance = this;
                ScreenHolder.Instance.SIGNAL_SCREEN_CHANGED.AddListener(OnScreenChanged);
                // Reuses a SocialManagerTests component on the same object or adds one if there is
                // none.
                TestComponent = gameObject.GetComponent<SocialManagerTests>();
                if (TestComponent == null) {
                    TestComponent = gameObject.AddComponent<SocialManagerTests>();
                }

                LiveOpsController.NewEventSignal.AddListener(OnLiveOpsChanged);
            }
        }

        /// <summary>
        /// HandleTimer runs before the early return, so ticks, menu redraws and finish checks keep
        /// going while IDLE or during tests.
        /// </summary>
        private void Update() {
            HandleTimer();
            if (TestInProgress || IsIdle()) {
                return;
            }

            if (IsRunning()) {
                var timerId = GetCurrentTimerId();
                // An empty string is passed when there is no timer for the current tournament or
                // it has expired.
                if (timerId == null || TimeManager.Instance.IsExpired(timerId)) {
                    Gui().RedrawTimer(string.Empty);
                } else {
                    Gui().RedrawTimer(timerId);
                }
            }
        }

        /// <summary>
        /// A tournament left in the FINISHED mode is reset before the stopwatch is stopped; since
        /// the reset re-runs Awake, the stop call comes last so the tick stays off.
        /// </summary>
        private void OnDestroy() {
            if (IsFinished()) {
                ResetTournament();
            }
            TryInvoke(true);
        }

        /// <summary>
        /// Shows the selection popup and rebuilds its list from the first three tournaments in
        /// dictionary order; ElementAt throws if fewer than three exist.
        /// </summary>
        private void InitTournamentsGUI() {
            ScreenHolder.Instance.ShowScreen<SocialSelectionPopupView>();
            var _openedPopups = ScreenHolder.Instance._openedPopups;
            if (_openedPopups.Exists(p => p.IsScreen<SocialSelectionPopupView>())) {
                var screen = _openedPopups.Find(p => p.IsScreen<SocialSelectionPopupView>()).Screen.GetComponent<SocialSelectionPopupView>();

                // Clears items from an earlier opening so entries are not duplicated.
                foreach (Transform child in screen.TournamentListTransform) {
                    Destroy(child.gameObject);
                }

                for (int i = 0; i < 3; i++) {
                    KeyValuePair<ETournamentType, TournamentData> tuple = tournaments.ElementAt(i);
                    GameObject go = Instantiate(screen.TournamentItemGO, screen.TournamentListTransform);
                    go.SetActive(true);
                    TournamentItemScript data = go.GetComponent<TournamentItemScript>();
                    // Marks a tournament FINISHED when its timer has stopped and it was not yet
                    // claimed, so the menu and CheckForFinished see the right state.
                    FixNonFinished(tuple.Key);

                    data.Setup(this, tuple.Key);
                }

                // The menu ticks every second; the stopwatch is only restarted if it was stopped,
                // and RedrawMenu fills the labels at once instead of waiting for that tick.
                TryInvoke(false, 1.0f);
                RedrawMenu();
            }
        }

        /// <summary>
        /// Returns the share of the tournament's full length that still fits before the live event
        /// ends, keeping a 30-second margin. With a 3600 s tournament and 2400 s left it returns
        /// 0.667, or a random value below that when randomize is set; with 1500 s left the ratio is
        /// 0.467, under 0.5, so 0 is returned and no restart happens. When the whole length fits,
        /// it returns 1, or a random share.
        /// </summary>
        private float GetStartTimeLength(ETournamentType tournamentType, bool randomize = false) {
            var utcNow = TimeManager.Instance.GetCurrentTime();
            var end = LiveOpsController.Instance.End.AddSeconds(-30.0d);

            var tDelta = (float)(end - utcNow).TotalSeconds;
            var tLength = tournaments[tournamentType].timerLength;

            if (tLength > tDelta) {
                var tRatio = tDelta / tLength;

                if (tRatio < 0.5f) {
                    return 0;
                }

                if (randomize) {
                    return Random.Range(0f, tRatio);
                } else {
                    return tRatio;
                }
            }
            if (randomize) {
                return Random.Range(0f, 1f);
            }
            return 1f;
        }

        /// <summary>
        /// Only a RUNNING manager restores the 2.30-second in-game tick.
        /// </summary>
        private void InitTiming() {
            if (!IsRunning()) {
                return;
            }
            // Start timers
            TryInvoke(false, 2.30f);
        }

        /// <summary>
        /// Nudges every AI player's difficulty by a factor of 1.025, 1 or 0.975 to steer the real
        /// player toward the tournament's target position. When the real player ranks above the
        /// target, every player below them except the one at the target gets 1.025; when below it,
        /// every player above them gets 0.975; everyone else gets 1. For example, target 3 and
        /// player 1: index 2 and 4 rise, index 0 and 3 stay.
        /// </summary>
        public void UpdatePlayersInTournament(ETournamentType tournamentType, float simulatedTime = -1, int pIndex = -1) {
            int pIndex2 = 0;
            PlayerData player;

            float targetDelta = 0.025f;

            for (int i = 0; i < tournaments[tournamentType].players.Count; i++) {
                player = tournaments[tournamentType].players[i];
                // Every player, skipped or not and including the real one, records its last value
                // before any change.
                player.UpdateLastValue();

                // With a simulated time given, only players whose start-to-active window contains
                // that time are moved; the default of -1 moves everyone.
                if (simulatedTime >= 0f && (player.GetActiveTime() <= simulatedTime || player.GetStartTime() >= simulatedTime)) {
                    continue;
                }

                // When no index is passed, the real player's position is looked up again in the
                // full list for each player.
                pIndex2 = pIndex >= 0 ? pIndex : GetPlayerIndex(tournamentType);
                var targetPos = tournaments[tournamentType].GetTargetPos();
                if (i != pIndex2) {
                    if (pIndex2 != targetPos) {
                        if (i >= targetPos) {
                            if (i > pIndex2) {
                                if (targetPos > pIndex2 && i > targetPos) {
                                    player.ShiftDifficulty(1f + targetDelta * 1);
                                } else {
                                    player.ShiftDifficulty(1f + targetDelta * 0);
                                }
                            } else {
                                player.ShiftDifficulty(1f + targetDelta * -1);
                            }
                        } else {
                            if (i > pIndex2) {
                                player.ShiftDifficulty(1f + targetDelta * 1);
                            } else {
                                if (targetPos < pIndex2 && i < targetPos) {
                                    player.ShiftDifficulty(1f + targetDelta * -1);
                                } else {
                                    player.ShiftDifficulty(1f + targetDelta * 0);
                                }
                            }
                        }
                    } else {
                        player.ShiftDifficulty(1f + targetDelta * 0);
                    }
                    player.UpdateMe();
                }
            }
        }

        /// <summary>
        /// Seconds left on the tournament's timer, or 0 when the timer does not exist or is not
        /// running.
        /// </summary>
        private float GetRemainingTime(ETournamentType tournemntType) {
            var timerId = GetTargetTimerId(tournemntType);
            if (TimeManager.Instance.IsExist(timerId) && TimeManager.Instance.IsRunning(timerId)) {
                return TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(timerId);
            } else {
                return 0f;
            }
        }

        /// <summary>
        /// Refreshes each item of the open selection popup from its tournament's data, then starts
        /// a background update for just one tournament per call, cycling through them. With three
        /// tournaments, successive calls update tournaments 0, 1, 2, then 0 again.
        /// </summary>
        private void RedrawMenu() {
            var _openedPopups = ScreenHolder.Instance._openedPopups;
            if (_openedPopups.Exists(p => p.IsScreen<SocialSelectionPopupView>())) {
                var screen = _openedPopups.Find(p => p.IsScreen<SocialSelectionPopupView>()).Screen.GetComponent<SocialSelectionPopupView>();

                foreach (Transform child in screen.TournamentListTransform) {
                    var data = child.GetComponent<TournamentItemScript>();
                    var tournament = data.GetMyType();
                    // Items whose tournament was removed from the dictionary keep their old
                    // labels.
                    if (!tournaments.ContainsKey(tournament)) {
                        continue;
                    }

                    var details = tournaments[tournament];

                    var remainedRaw = GetRemainingTime(tournament);
                    var remained = remainedRaw > 0 ? remainedRaw.FormatSimple() : "FINISHED!";
                    // Shown rank is 1-based among connected players, or -1 when the user has no
                    // points there.
                    var myIndex = HasUserPlayedTournament(tournament) ? GetPlayerIndex(tournament, true) + 1 : -1;
                    var textMin = $"Min Bet {GetMinBet(tournament).FormatCurrency()}\nMax Bet {GetMaxBet(tournament).FormatCurrency()}";
                    var remainLength = Mathf.Max(0f, remainedRaw);
                    var jackpot = remainedRaw > 0f ? details.GetJackpot(0) : 0; // Silent update helps prevent jump scare after reload

                    var joinedPlayers = GetConnectedPlayers(tournament).Count;

                    data.UpdateLabels(details.GetName(), remained, jackpot, myIndex, joinedPlayers, textMin);

                    //Redraw time finished after tab was closed or player was offline
                    details.SetRemainingTime(remainLength);
                }
                using (var bw = new BackgroundWorker()) {
                    bw.DoWork += delegate (object _, DoWorkEventArgs args) {
                        workInProgress = true;
                        try {
                            // The tournament is picked by position in the dictionary's value list,
                            // using the rotating curRedrawIndex.
                            UpdateTournament(tournaments.Values.ToList()[curRedrawIndex].GetEType(), true);
                        } catch (System.Exception exception) {
                            System.Console.WriteLine(exception);
                        }
                    };
                    bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args) {
                        workInProgress = false;
                        if (args.Error != null) {  // if an exception occurred during DoWork,
                            Debug.LogError(args.Error.ToString());
                        }
                        SaveCurrentToHistory();
                    };

                    // If another background update holds the work flag, this call's update is
                    // skipped; the index below still advances.
                    if (TryClaimWork()) {
                        bw.RunWorkerAsync();
                    }
                }
                curRedrawIndex = curRedrawIndex >= tournaments.Count - 1 ? 0 : curRedrawIndex + 1;
            }
        }

        /// <summary>
        /// Appends a finishing position to the per-type history in the user profile, keeping at
        /// most ten positions and ten difficulty values by dropping the oldest first. Each call
        /// also removes the first remaining onboarding position. When no history exists for the
        /// type, an empty record is added and the method calls itself once, which then takes the
        /// first branch.
        /// </summary>
        public void SaveFinalPosition(ETournamentType tournamentType, float finalPosition) {
            var data = UserModel.Instance.UserProfileVo.SocialHistory;
            if (data.Exists(t => t.TournamentType == tournamentType)) {
                var inst = data.Find(t => t.TournamentType == tournamentType);

                var targetLast = inst.LastPositionsHistory;
                var targetDifficulty = inst.DifficultyHistory;
                var targetOnboarding = inst.OnBoardingPositions;

                // Consumes one queued onboarding position per finished tournament; nothing happens
                // once the list is empty.
                if (targetOnboarding.Count > 0) {
                    targetOnboarding.RemoveAt(0);
                }

                if (targetLast.Count >= 10) {
                    targetLast.RemoveAt(0);
                }
                if (targetDifficulty.Count >= 10) {
                    targetDifficulty.RemoveAt(0);
                }

                targetLast.Add(finalPosition);
                // The difficulty is read from the live tournament, so the tournament type must
                // still exist in the dictionary.
                targetDifficulty.Add(tournaments[tournamentType].GetDifficulty());
            } else {
                data.Add(new TournamentHistoryDataVO {
                    TournamentType = tournamentType,
                    LastPositionsHistory = new List<float>(),
                    OnBoardingPositions = new List<float>(),
                    DifficultyHistory = new List<float>()
                });

                SaveFinalPosition(tournamentType, finalPosition);
            }
        }

        /// <summary>
        /// Replaces any pending notification with the fixed id by one for the first tournament in
        /// enumeration order where the user has points, then stops; any exception is only logged.
        /// </summary>
        private void UpdateNotifications()
        {
            try {
                NotificationWrapper.CancelNotification(1000016);
                foreach (KeyValuePair<ETournamentType, TournamentData> tuple in GetTournaments()) {
                    ETournamentType type = tuple.Key;
                    TournamentData detail = tuple.Value;
                    if (!detail.IsNullOrDestroyed() && HasUserPlayedTournament(type)) {
                        // With 125.2 seconds left this schedules the notification 130 seconds
                        // ahead.
                        int timer = Mathf.CeilToInt(detail.GetRemainingTime()) + 4; // + 4 sec threshold for payout animation to complete
                        NotificationWrapper.Notification(
                            timer,
                            "NORDEDOR Slots",
                            "Tournament finished!",
                            1000016
                        );
                        return;
                    }
                }
            } catch (System.Exception exc) {
                Debug.Log($"UpdateNotifications: {exc}");
            }
        }

        /// <summary>
        /// A positive newTimer changes the tick length; the first argument chooses between starting
        /// and stopping the stopwatch.
        /// </summary>
        private void TryInvoke(bool stopInvoke = false, float newTimer = -1) {
            if (newTimer > 0) {
                timerLength = newTimer;
            }
            if (!stopInvoke) {
                // A stopwatch that is already running keeps its elapsed time, so a changed length
                // applies to the tick in progress.
                if (!intTimer.IsRunning) {
                    // Start Stopwatch
                    intTimer.Reset();
                    intTimer.Start();
                }
            } else {
                // Stop stopwatch, erase timers
                intTimer.Reset();
                intTimer.Stop();
            }
        }

        /// <summary>
        /// No jackpot is shown while the selection menu is open.
        /// </summary>
        private long GetJackpot(int roundTo = 0) {
            if (IsSelecting()) {
                return 0;
            }
            return GetCurrentTournament().GetJackpot(roundTo);
        }

        private float SimpleEaseOut(float x) {
            x = Mathf.Clamp(x, 0f, 1f);
            return x * (2f - x);
        }

        /// <summary>
        /// Players whose start time, as a share of the tournament length, has already passed; order
        /// follows the current player list. With 450 of 600 seconds left the share is 0.25, so a
        /// player starting at 0.3 is not connected yet.
        /// </summary>
        private List<PlayerData> GetConnectedPlayers(ETournamentType tournamentType) {
            var simulatedTime = GetRemainingTimeNormalized(tournamentType);
            return tournaments[tournamentType].players.Where(p => p.GetStartTime() <= simulatedTime).ToList();
        }

        /// <summary>
        /// Returns -1 when the real player is not in the list.
        /// </summary>
        private int GetPlayerIndex(ETournamentType tournamentType, bool onlyConnected = false) {
            if (!onlyConnected) {
                return tournaments[tournamentType].players.FindIndex(p => p.IsRealPlayer());
            }
            return GetConnectedPlayers(tournamentType).FindIndex(p => p.IsRealPlayer());
        }

        /// <summary>
        /// Falls back to the live index when lastindex was cleared to -1.
        /// </summary>
        private int GetPreviousIndex() {
            return lastindex >= 0 ? lastindex : GetPlayerIndex(true);
        }

        private void SaveCurrentToHistory() {
            lastindex = GetPlayerIndex(true);
        }

        /// <summary>
        /// The whole tournaments dictionary is stored under one key, which Load reads back.
        /// </summary>
        private void Save() {
            LocalStorage.Save(tournaments, "SocialSlotState");
        }

        /// <summary>
        /// Saves on both gaining and losing focus.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus) {
            Save();
        }

        /// <summary>
        /// A missing save yields an empty dictionary instead of null.
        /// </summary>
        private void Load() {
            tournaments = LocalStorage.Load<Dictionary<ETournamentType, TournamentData>>("SocialSlotState");

            if (tournaments.IsNullOrDestroyed()) {
                tournaments = new Dictionary<ETournamentType, TournamentData>();
            }
        }

        /// <summary>
        /// Debug overlay shown only in debug mode while RUNNING: a toggle, a table of up to 30
        /// players sorted by points starting at startIndex, paging buttons and two finish
        /// shortcuts.
        /// </summary>
        private void OnGUI() {
            if (GameModel.Instance.IsNullOrDestroyed() || !GameModel.Instance.IsDebugMode()) {
                return;
            }
            if (!IsRunning()) {
                return;
            }

            List<PlayerData> usePlayers = GetCurrentTournament().players;
            GUIStyle myButtonStyle9 = new GUIStyle();
            myButtonStyle9.normal.background = Texture2D.whiteTexture;
            myButtonStyle9.normal.textColor = Color.black;
            myButtonStyle9.fontSize = 12;
            myButtonStyle9.fontStyle = UnityEngine.FontStyle.Bold;
            debugTable = GUI.Toggle(new Rect(Screen.width - 255, 0, 128, 32), debugTable, "DebugTable");
            if (debugTable) {
                GUILayout.Label($"Prize pool: ${GetJackpot()} | TargetPos: {GetCurrentTournament().GetTargetPos()} | TotalPlayers: {GetCurrentTournament().GetTotalPlayers()} | Time left: {GetCurrentTournament().GetRemainingTime()}", myButtonStyle9);

                GUILayout.BeginVertical(myButtonStyle9);

                var sorted = usePlayers.OrderByDescending(p => p.GetPoints()).ToList();
                // The loop stops at the end of the sorted list, so a startIndex pushed past it
                // just shows no rows.
                for (int i = startIndex; i < startIndex + 30; i++) {
                    if (i >= sorted.Count) {
                        break;
                    }

                    PlayerData player = sorted[i];
                    GUILayout.Label(
                        $"[{sorted.IndexOf(player),-2}] Step: {player.GetStep(),-3} | {player.AiType(),-8} | Difficulty:{player.GetDifficulty(),-4} | Points:{player.GetPoints(),-8} | Bet:{player.GetCurrentBet(),-8} | BetTotal:{player.GetTotalBet()}",
                        myButtonStyle9
                    );
                }

                GUILayout.EndVertical();

                if (GUI.Button(new Rect(600, 32, 48, 48), "+")) {
                    startIndex += 2;
                }

                if (GUI.Button(new Rect(700, 32, 48, 48), "-")) {
                    startIndex = startIndex > 0 ? startIndex - 2 : 0;
                }

                if (GUI.Button(new Rect(600, 128, 255, 48), "FinishRandom")) {
                    FinishCurrentRandom();
                }

                if (GUI.Button(new Rect(600, 164, 255, 48), "FinishWin")) {
                    FinishAndWinCurrent();
                }
            }
        }

        /// <summary>
        /// A tournament whose timer is already running is left untouched; otherwise its timer is
        /// set up for the given share of its length.
        /// </summary>
        private void StartUpTournament(ETournamentType tournament, float isRunningFor) {
            if (TimeManager.Instance.IsRunning(GetTargetTimerId(tournament))) {
                return;
            }
            tournaments[tournament].SetupTimer(isRunningFor);
        }

        /// <summary>
        /// Reverses GetTargetTimerId, e.g. "SocialJackpotTimer2" gives type 2; an id with any other
        /// text left after removing the prefix makes Convert throw.
        /// </summary>
        private ETournamentType GetTypeFromTimerId(string id) {
            return (ETournamentType)System.Convert.ToInt32(id.Replace("SocialJackpotTimer", string.Empty));
        }

        /// <summary>
        /// Drops the stored tournament, lets the config rebuild the dictionary and saves the result
        /// at once.
        /// </summary>
        private void RenewTournamentData(ETournamentType tournament) {
            if (tournaments.ContainsKey(tournament)) {
                tournaments.Remove(tournament);
            }
            tournaments = Assets.Main.src.app.config.SocialConfig.InitTournaments(tournaments);
            Save();
        }

        /// <summary>
        /// Looked up lazily from the social level engine and cached; returns null while the social
        /// level is not on screen and nothing was cached yet.
        /// </summary>
        public SocialGUI Gui() {
            if (SocialGui == null && IsSocialScreenActive()) {
                var social = (LevelEngine.Instance as SocialEngine);
                SocialGui = social.GetComponent<SocialGUI>();
            }
            return SocialGui;
        }

        /// <summary>
        /// The social level counts as shown only outside IDLE and when the loaded level prefab id
        /// equals the social level path.
        /// </summary>
        private bool IsSocialScreenActive() {
            if (IsIdle()) {
                return false;
            }
            if (LevelScreenView.Instance != null && LevelScreenView.Instance._CurrentSlotsDefinition != null) {
                return LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId == "Levels/Social";
            }
            return false;
        }

        private void PostSort() {
            // Reorders the current tournament by total points, highest first.
            GetCurrentTournament().players = GetCurrentTournament().players.OrderByDescending(p => p.GetPoints()).ToList();
            if (TestInProgress) {
                return;
            }
        }

        /// <summary>
        /// Scans all level thresholds and keeps the list of the last one the player reaches in
        /// enumeration order; the stored list itself is returned, not a copy.
        /// </summary>
        public List<ETournamentType> GetActiveTournaments() {
            var result = new List<ETournamentType>();

            foreach (var _s in tournamentsPerLevel) {
                if (playerLevel >= _s.Key) {
                    result = _s.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes tournaments the level no longer allows when the real player sits past the prize
        /// cut-off. With ten prize entries, a player at index 11 removes the tournament and one at
        /// index 10 keeps it; a list without a real player gives index -1 and is kept.
        /// </summary>
        public void RemoveInactiveTournaments() {
            var active = GetActiveTournaments();
            var toRemove = new List<ETournamentType>();

            foreach (var _a in active) {
                if (!tournaments.ContainsKey(_a)) {
                    toRemove.Add(_a);
                }
            }

            // Removals are gathered first because changing a dictionary while enumerating it
            // throws.
            foreach (var _t in tournaments) {
                var list = _t.Value.players;
                if (!active.Contains(_t.Key)) {
                    if (list.IndexOf(list.Find(p => p.IsRealPlayer())) > JackpotWinTables.Count && !toRemove.Contains(_t.Key)) {
                        toRemove.Add(_t.Key);
                    }
                }
            }

            foreach (var _r in toRemove) {
                tournaments.Remove(_r);
            }
        }

        /// <summary>
        /// Returns the elapsed share of the tournament, not the remaining one: 150 of 600 seconds
        /// left gives 0.75, and a missing or stopped timer gives 1.
        /// </summary>
        private float GetRemainingTimeNormalized(ETournamentType tournamentType) {
            var data = tournaments[tournamentType];
            var targetDelta = data.timerLength - GetRemainingTime(tournamentType);

            return Mathf.Clamp(targetDelta / data.timerLength, 0f, 1f);
        }

        private int GetTotalPlayers(ETournamentType tournamentType) {
            return tournaments[tournamentType].players.Count;
        }

        /// <summary>
        /// Expects the list to contain the real player; true once they have any points in this
        /// tournament.
        /// </summary>
        private bool HasUserPlayedTournament(ETournamentType tournamentType) {
            return tournaments[tournamentType].players.Find(p => p.IsRealPlayer()).GetPointsInTournament(tournamentType) > 0;
        }

        /// <summary>
        /// Handles an expired tournament: outside this tournament's play the result is settled
        /// here, otherwise the game waits for spins to end before showing the result.
        /// </summary>
        private void OnAfterTimerExpired(ETournamentType tournamentType) {
            bool close = true;
            {
                var tournament = tournaments[tournamentType];

                // The condition holds while IDLE, while SELECTING, or while another tournament is
                // current; only a player still inside this tournament takes the else branch.
                if (!IsIdle() && GetCurrentTournamentType() != tournamentType || IsIdle() || (IsSelecting() == close)) {
                    var playerIndex = tournament.players.FindIndex(p => p.IsRealPlayer());
                    // A win shows the popup; a tournament without a win is marked CLAIMED straight
                    // away.
                    bool playerWon = tournament.players[playerIndex].GetJackpotWin() > 0;
                    if (playerWon) {
                        ScreenHolder.Instance.ShowScreen<SocialWinPopupView>((popup) => {
                            popup.SetParams(playerIndex, tournament, close);
                        });
                    } else {
                        tournament.SwitchCurrentState(ETournamentState.CLAIMED);
                    }
                } else {
                    // The level screen must be active for the GUI refresh, autospin stop and
                    // delayed result; the WAITING switch happens either way.
                    LevelScreenView _lsv = LevelScreenView.Instance;
                    if (_lsv.gameObject.activeSelf) {
                        LevelEngine _levelEngine = _lsv.CurrentLevelEngine;

                        Gui().RedrawJackpot(GetJackpot());
                        Gui().RedrawTimer(string.Empty);
                        _levelEngine.StopAutoSpin(false);
                        CallBackManager.Instance.AddCallBack(2.30f, () => {
                            PostTimeExpired();
                        }); // Want player to spin everything
                    }
                    SwitchState(ETournamentsState.WAITING);
                }
            }
        }

        /// <summary>
        /// Runs each tick and settles at most one claimed tournament per pass, while FINISHED ones
        /// are started toward claiming until a popup is in the way.
        /// </summary>
        private void CheckForFinished() {
            foreach (KeyValuePair<ETournamentType, TournamentData> tuple in tournaments) {
                ETournamentState state = tuple.Value.GetCurrentState();
                if (state == ETournamentState.FINISHED) {
                    // Stops scanning while any popup is open, counting the selection popup itself
                    // when SELECTING, so claim results are not stacked on other screens.
                    if (ScreenHolder.Instance.IsNullOrDestroyed() || ScreenHolder.Instance._openedPopups.Count > 1 && IsSelecting() || ScreenHolder.Instance._openedPopups.Count > 0 && !IsSelecting()) {
                        break;
                    }

                    tuple.Value.SwitchCurrentState(ETournamentState.CLAIMING);

                    // Continue of expiration
                    OnAfterTimerExpired(tuple.Key);
                } else if (state == ETournamentState.CLAIMED) {
                    // Check if all tournaments were finished
                    bool allFinished = true;
                    foreach (KeyValuePair<ETournamentType, TournamentData> inner in tournaments) {
                        if (inner.Value.GetCurrentState() == ETournamentState.RUNNING) {
                            allFinished = false;
                            break;
                        }
                    }

                    ResetIfFinishedAndClaimed(tuple.Key, allFinished);
                    // The reset may rebuild the dictionary, so enumeration must end here rather
                    // than continue over a changed collection.
                    break;
                }
            }
        }

        /// <summary>
        /// A stopped timer on a tournament that is not CLAIMED means it ended while nothing was
        /// watching, so it is marked FINISHED.
        /// </summary>
        private void FixNonFinished(ETournamentType tournamentType)
    {
            ETournamentState state = tournaments[tournamentType].GetCurrentState();
            if (!TimeManager.Instance.IsRunning(GetTargetTimerId(tournamentType)) && state != ETournamentState.CLAIMED) {
                tournaments[tournamentType].SwitchCurrentState(ETournamentState.FINISHED);
            }
        }

        /// <summary>
        /// Returns true and sets the flag only if no update holds it.
        /// </summary>
        private bool TryClaimWork() {
            lock (workLock) {
                if (workInProgress) {
                    return false;
                }
                workInProgress = true;
                return true;
            }
        }

        #region TIMERS_EVENTS
        /// <summary>
        /// Catches up an expired tournament on a background thread, then records the result and
        /// marks it FINISHED. Unlike tick updates, this never skips: it keeps retrying the work
        /// flag.
        /// </summary>
        private void OnTimerExpired(TimerInfoVO expiredTimer) {
            using (var bw = new BackgroundWorker()) {
                ETournamentType tournamentType = GetTypeFromTimerId(expiredTimer._Id);
                bw.DoWork += delegate (object _, DoWorkEventArgs args) {
                    while (!TryClaimWork()) {
                        // Waits 30 ms plus 70 ms times a random value between tries to claim the
                        // flag.
                        Thread.Sleep((int)(30 + Randomizer.GetRandomValue() * 70));
                    }

                    workInProgress = true;

                    try {
                        UpdateTournament(tournamentType, true);
                    } catch (System.Exception exception) {
                        System.Console.WriteLine(exception);
                    }

                    Thread.Sleep(2);
                };
                bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args) {
                    if (args.Error != null) {  // if an exception occurred during DoWork,
                        Debug.LogError(args.Error.ToString());
                    }

                    // Only a tournament the user scored in is stored in history and sent to
                    // analytics.
                    if (HasUserPlayedTournament(tournamentType)) {
                        int realPlayer = tournaments[tournamentType].players.FindIndex(p => p.IsRealPlayer());
                        int total = tournaments[tournamentType].GetTotalPlayers();
                        // Stores a normalized position: index 4 of 50 players is saved as 0.08.
                        SaveFinalPosition(tournamentType, realPlayer / (float)total);
                        TrackFinished(tournamentType);
                    }

                    tournaments[tournamentType].SwitchCurrentState(ETournamentState.FINISHED);
                    workInProgress = false;
                };
                bw.RunWorkerAsync();
            }
        }
        #endregion

        #region TIMERS_LOOP
        /// <summary>
        /// Fires a tick once more than timerLength seconds have passed, e.g. after 2300 ms for
        /// 2.30. The stopwatch restarts first, so slow tick work does not delay the next tick, and
        /// a stopped stopwatch never fires.
        /// </summary>
        private void HandleTimer() {
            float tickLength = timerLength * 1000f;
            long pastTime = intTimer.ElapsedMilliseconds;
            if (pastTime > tickLength) {
                intTimer.Reset();
                intTimer.Start();

                if (IsSelecting()) {
                    RedrawMenu();
                } else if (IsRunning()) {
                    //Update remaining time For Game GUI
                    if (TimeManager.Instance.IsExist(GetCurrentTimerId())) {
                        // Copies the live timer into the tournament data, which the background
                        // update uses to compute how far to simulate.
                        GetCurrentTournament().SetRemainingTime(GetRemainingTime(GetCurrentTournamentType()));
                    }

                    using (var bw = new BackgroundWorker()) {
                        // The tournament type is captured now and passed as the worker argument,
                        // so a later switch of the current tournament does not redirect this
                        // update.
                        ETournamentType curTourn = GetCurrentTournamentType();
                        bw.DoWork += delegate (object _, DoWorkEventArgs args) {
                            workInProgress = true;
                            try {
                                UpdateTournament((ETournamentType)args.Argument, true);
                            } catch (System.Exception exception) {
                                System.Console.WriteLine(exception);
                            }
                        };
                        bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args) {
                            workInProgress = false;
                            if (args.Error != null) {  // if an exception occurred during DoWork,
                                Debug.LogError(args.Error.ToString());
                            }
                            // Completion records the index before redrawing, so the table gets
                            // both the new and the previous rank.
                            SaveCurrentToHistory();

                            if (Gui().IsNullOrDestroyed()) {
                                return;
                            }

                            // Update UI Tables
                            Gui().RedrawTableMain(GetConnectedPlayers(GetCurrentTournamentType()), GetPlayerIndex(true), GetPreviousIndex());
                            Gui().RedrawJackpot(GetJackpot());
                        };
                        if (TryClaimWork()) {
                            bw.RunWorkerAsync(curTourn);
                        }
                    }
                }

                // Runs on every tick whatever the state, including IDLE.
                CheckForFinished();

                return;
            }
        }
        #endregion

        #region EVENT_CALLS
        /// <summary>
        /// Retries every 2.30 seconds until the level screen is active and the engine's current win
        /// is zero, then sorts the players, shows the result popup and switches to FINISHED.
        /// </summary>
        private void PostTimeExpired() {
            var engine = LevelScreenView.Instance.CurrentLevelEngine;
            if (LevelScreenView.Instance.gameObject.activeSelf && engine.CurrentWin == 0) {
                GetCurrentTournament().players = GetCurrentTournament().players.OrderByDescending(p => p.GetPoints()).ToList();
                ScreenHolder.Instance.ShowScreen<SocialWinPopupView>((popup) => {
                    popup.SetParams(GetPlayerIndex(), GetCurrentTournament(), false);
                });
                SwitchState(ETournamentsState.FINISHED);
            } else {
                CallBackManager.Instance.AddCallBack(2.30f, PostTimeExpired);
            }
        }

        /// <summary>
        /// A new live event starts the per-event tournament count at zero.
        /// </summary>
        private void OnLiveOpsChanged() {
            UserModel.Instance.UserProfileVo.TournamentsPlayedPerLiveOps = 0;
        }

        /// <summary>
        /// Leaving for the main menu or the city builder drops to IDLE; every screen change saves
        /// state.
        /// </summary>
        private void OnScreenChanged(ScreenItem screenId) {
            if (screenId.IsScreen<MainMenuScreenView>() || screenId.IsScreen<CityBuilderScreenView>()) {
                Instance().SwitchState(ETournamentsState.IDLE);
            }
            Save();
        }
        #endregion

        /// <summary>
        /// Sends the finished tournament's figures to analytics; the reported position is the real
        /// player's 0-based index in the full list.
        /// </summary>
        public void TrackFinished(ETournamentType tournamentType) {
            var tournament = tournaments[tournamentType];
            var player = tournaments[tournamentType].players.Find(p => p.IsRealPlayer());

            AnalyticsWrapper.TrackSocialFinished(new SocialDefinitions.TournamentTrackingData() {
                tournamentName = tournament.GetName(),
                prizePool = tournament.GetJackpot(),
                prizeWin = GetJackpotForPlayer(tournament, player),
                spins = tournament.spinsCount,
                targetPosition = tournament.GetTargetPos(),
                realPosition = GetPlayerIndex(tournamentType),
                playersCount = tournament.GetTotalPlayers(),
                tournamentLength = Mathf.RoundToInt(tournament.timerLength),
                joinTime = tournament.joined,
                leaveTime = tournament.left,
                finishedActive = UserModel.Instance.UserProfileVo.TournamentsPlayedPerLiveOps
            });
        }

        /// <summary>
        /// Restarts a claimed tournament with fresh data unless its timer still runs or the live
        /// event has too little time left, as reported by GetStartTimeLength returning 0.
        /// </summary>
        public void ResetIfFinishedAndClaimed(ETournamentType tournamentType, bool randomizeLength) {
            if (TimeManager.Instance.IsRunning(GetTargetTimerId(tournamentType))) {
                return;
            }

            var timerLength = GetStartTimeLength(tournamentType, randomizeLength);
            if (timerLength == 0) {
                return;
            }

            //Drop Tournament to Default
            RenewTournamentData(tournamentType);

            //Start tournament with custom timer length
            StartUpTournament(tournamentType, timerLength);
        }

        /// <summary>
        /// Skips when a background update is already pending or the type is unknown; exceptions
        /// from the update arrive in the completion handler's Error.
        /// </summary>
        public void ForceUpdateTournament(ETournamentType tournamentType) {
            if (workInProgress || !tournaments.ContainsKey(tournamentType)) {
                return;
            }
            using (var bw = new BackgroundWorker()) {
                bw.DoWork += delegate (object _, DoWorkEventArgs args) {
                    workInProgress = true;
                    UpdateTournament(tournamentType, true);
                };
                bw.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args) {
                    workInProgress = false;
                    if (args.Error != null) {  // if an exception occurred during DoWork,
                        Debug.LogError(args.Error.ToString());
                    }
                    SaveCurrentToHistory();
                };

                if (TryClaimWork()) {
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Advances a tournament's simulation by as many 2.30-second steps as real time allows,
        /// taking the highest player step as already done. With 600 s length and 500 s left, 100 s
        /// have passed, giving 43 steps; from step 40 it runs steps 40, 41 and 42, sorting after
        /// each. A zero or negative count runs nothing.
        /// </summary>
        public void UpdateTournament(ETournamentType tournamentType, bool isBackground) {
            if (!tournaments.ContainsKey(tournamentType)) {
                return;
            }

            var curStep = tournaments[tournamentType].players.Max(p => p.GetStep());
            float simulationTime = 0f;
            // Background runs use the remaining time stored in the tournament data; foreground
            // runs read the live timer.
            if (isBackground) {
                //Silence remaining update
                simulationTime = tournaments[tournamentType].timerLength - tournaments[tournamentType].GetRemainingTime();
            } else {
                //Partial update in foreground
                simulationTime = GetRemainingTimeNormalized(tournamentType) * tournaments[tournamentType].timerLength;
                SaveCurrentToHistory();
            }

            var steps = Mathf.FloorToInt(simulationTime / 2.30f) - curStep;

            for (int i = curStep; i < curStep + steps; i++) {
                UpdatePlayersInTournament(tournamentType, StepsToFloatNormalized(tournamentType, i));

                // Sort players based on current bets
                tournaments[tournamentType].players = tournaments[tournamentType].players.OrderByDescending(p => p.GetPointsInTournament(tournamentType)).ToList();
            }

            // The first update that finds the user with points while RUNNING stores the join
            // moment as seconds remaining and counts one more tournament for this live event; -1
            // marks not joined.
            if (IsRunning() && tournaments[tournamentType].joined == -1 && HasUserPlayedTournament(tournamentType)) {
                tournaments[tournamentType].joined = Mathf.RoundToInt(tournaments[tournamentType].GetRemainingTime());
                UserModel.Instance.UserProfileVo.TournamentsPlayedPerLiveOps++;
            }
        }

        /// <summary>
        /// Without a player the whole pool is returned; with one, the pool is scaled by the share
        /// for their index and truncated, e.g. 100000 with a share of 0.25 gives 25000, and an
        /// index without a share gives 0.
        /// </summary>
        public long GetJackpotForPlayer(TournamentData tournament, PlayerData player = null) {
            var prize = tournament.GetJackpot();
            if (player != null) {
                var index = tournament.players.IndexOf(player);
                float coef = JackpotWinTables.Keys.Contains(index) ? JackpotWinTables[index] : 0f;
                prize = (long)(prize * coef);
            }
            return prize;
        }

        /// <summary>
        /// Builds totalPlayers entries: one per SOLID template, a COMPETITION share scaled by
        /// difficulty, half the rest as AFK, the remainder as VATA, and the real player last. With
        /// 50 players, 5 SOLID templates and difficulty 0.4: 44 left gives 18 COMPETITION, 13 AFK
        /// and 13 VATA, plus the real player.
        /// </summary>
        public List<PlayerData> GeneratePlayers(float difficulty, int totalPlayers, long bet) {
            difficulty = Mathf.Clamp(difficulty, 0f, 1f);
            var total = PlayerGroups.Count;

            List<PlayerData> output = new List<PlayerData>();
            int[] count = new int[total];

            // The enum values are used as array indices, so the groups must be numbered 0 to
            // Count-1.
            count[(int)EPlayerGroup.SOLID] = PlayerGroups[EPlayerGroup.SOLID].Count;
            count[(int)EPlayerGroup.COMPETITION] = Mathf.RoundToInt((totalPlayers - 1 - count[(int)EPlayerGroup.SOLID]) * difficulty);
            count[(int)EPlayerGroup.AFK] = Mathf.RoundToInt((totalPlayers - 1 - count[(int)EPlayerGroup.SOLID] - count[(int)EPlayerGroup.COMPETITION]) / 2f);
            count[(int)EPlayerGroup.VATA] = totalPlayers - 1 - count[(int)EPlayerGroup.SOLID] - count[(int)EPlayerGroup.COMPETITION] - count[(int)EPlayerGroup.AFK];

            for (int g = 0; g < total; g++) {
                int listIndex = 0;
                var targetGroup = PlayerGroups[(EPlayerGroup)g];

                for (int i = 0; i < count[g]; i++) {
                    var item = targetGroup[listIndex];
                    output.Add(new PlayerData(
                        score: 0,
                        difficulty: item.InitDifficulty,
                        currentBet: (long)(bet * item.BetCoef),
                        aiType: item.AiType,
                        startTime: item.StartTime,
                        endTime: item.EndTime
                    ));
                    // Templates are reused in a cycle when a group needs more players than it has
                    // templates.
                    listIndex = listIndex < targetGroup.Count - 1 ? listIndex + 1 : 0;
                }
            }

            // The real player starts with no difficulty, a fixed bet and a window spanning the
            // whole tournament.
            output.Add(
                new PlayerData(
                    score: 0,
                    difficulty: 0f,
                    currentBet: 10000L,
                    aiType: EAiTypes.PLAYER,
                    startTime: 0f,
                    endTime: 1f,
                    realPlayer: true
                )
            );

            return output;
        }

        /// <summary>
        /// Converts an elapsed share into a step number: with 600 s length there are 260 whole
        /// steps, so 0.5 gives step 130.
        /// </summary>
        public int FloatToStepsNormalized(ETournamentType tournamentType, float length) {
            int step = 0;
            var tournament = tournaments[tournamentType];
            int totalSteps = Mathf.FloorToInt(tournament.timerLength / 2.30f);
            step = Mathf.FloorToInt(totalSteps * length);
            return step;
        }

        /// <summary>
        /// Inverse of the conversion above without rounding: step 130 of a 600 s tournament gives
        /// 0.498.
        /// </summary>
        public float StepsToFloatNormalized(ETournamentType tournamentType, float steps) {
            var tournament = tournaments[tournamentType];
            return steps * 2.30f / tournament.timerLength;
        }

        public ETournamentType GetCurrentTournamentType() {
            return currentTournament;
        }

        public float GetJackpotPercentPerPlayer() {
            return jackpotPercentPerPlayer;
        }

        public void SetCurrentTournamentType(ETournamentType type) {
            currentTournament = type;
        }

        public int GetPlayerIndex(bool onlyConnected = false) {
            return GetPlayerIndex(GetCurrentTournamentType(), onlyConnected);
        }

        public Dictionary<ETournamentType, TournamentData> GetTournaments() {
            return tournaments;
        }

        /// <summary>
        /// The previous state is stored even when it is the same; entering SELECTING builds the
        /// menu and entering IDLE refreshes the notification.
        /// </summary>
        public void SwitchState(ETournamentsState newState) {
            lastState = state;
            state = newState;

            if (state == ETournamentsState.SELECTING) {
                InitTournamentsGUI();
            } else if (state == ETournamentsState.IDLE) {
                UpdateNotifications();
            }
        }

        /// <summary>
        /// The type must have an entry; Min and Max below also throw on an empty list.
        /// </summary>
        public List<long> GetBetList(ETournamentType tournemnt) {
            return tournamentsBets[tournemnt];
        }

        public long GetMaxBet(ETournamentType tournemnt) {
            return tournamentsBets[tournemnt].Max();
        }

        public long GetMinBet(ETournamentType tournemnt) {
            return tournamentsBets[tournemnt].Min();
        }

        /// <summary>
        /// Adds the expiry handler once per timer id, so repeated Awake calls do not stack
        /// handlers. A timer reported as expired is created again with 2.30 seconds, which leads
        /// back to OnTimerExpired for it.
        /// </summary>
        public void SetupTimersCallbacks() {
            foreach (KeyValuePair<ETournamentType, TournamentData> var in tournaments) {
                var timerId = GetTargetTimerId(var.Key);
                if (TimeManager.Instance.SignalExpiredCount(timerId) == 0) {
                    TimeManager.Instance.AddSignalExpired(timerId, (timerVo) => OnTimerExpired(timerVo));
                }

                if (TimeManager.Instance.IsExpired(timerId)) {
                    TimeManager.Instance.CreateTimer(timerId, 2.30f);
                }
            }
        }

        /// <summary>
        /// Id format must match GetTypeFromTimerId, which strips the same prefix.
        /// </summary>
        public string GetCurrentTimerId() {
            return "SocialJackpotTimer" + (int)GetCurrentTournamentType();
        }

        public string GetTargetTimerId(ETournamentType target) {
            return "SocialJackpotTimer" + (int)target;
        }

        public Sprite GetBadge(ETournamentType tournamentType) {
            return Badges[(int)tournamentType];
        }

        /// <summary>
        /// Only a tournament with a running timer can be entered. The graphics switch before the
        /// current type changes, and RUNNING must be set before InitTiming, which returns early
        /// otherwise.
        /// </summary>
        public void ActivateTournament(ETournamentType tournament) {
            if (!TimeManager.Instance.IsRunning(GetTargetTimerId(tournament))) {
                return;
            }

            Gui().SwitchSocialGraphics(tournament);
            currentTournament = tournament;
            SwitchState(ETournamentsState.RUNNING);
            InitTiming();

            (LevelEngine.Instance as SocialEngine).OnTournamentActivated(tournament);

            ScreenHolder.Instance.ClosePopup<SocialSelectionPopupView>();
        }

        /// <summary>
        /// Works only while not RUNNING unless a test is in progress; the current tournament's
        /// remaining time is zeroed unless skipCurrent is set, and Awake re-runs to reload state.
        /// </summary>
        public void ResetTournament(bool skipCurrent = false) {
            if (TestInProgress || !IsRunning()) {
                if (!skipCurrent) {
                    GetCurrentTournament().SetRemainingTime(0);
                }
                lastindex = -1;
                Awake();
            }
        }

        /// <summary>
        /// Adds the win to the real player of the current tournament; the list must contain them.
        /// </summary>
        public void AddPlayerValue(long win) {
            List<PlayerData> usePlayers = GetCurrentTournament().players;
            var data = usePlayers.Find(p => p.IsRealPlayer());
            data.AddValue(win);
        }

        public void AddPlayerBet(long bet) {
            List<PlayerData> usePlayers = GetCurrentTournament().players;
            var data = usePlayers.Find(p => p.IsRealPlayer());
            data.AddBet(bet);
        }

        public TournamentData GetCurrentTournament() {
            return tournaments[GetCurrentTournamentType()];
        }

        public ETournamentsState LastState() {
            return lastState;
        }

        public bool IsIdle() {
            return state == ETournamentsState.IDLE;
        }

        public bool IsSelecting() {
            return state == ETournamentsState.SELECTING;
        }

        public bool IsFinished() {
            return state == ETournamentsState.FINISHED;
        }

        public bool IsWaiting() {
            return state == ETournamentsState.WAITING;
        }

        public bool IsRunning() {
            return state == ETournamentsState.RUNNING;
        }
        #region TESTS

        /// <summary>
        /// Debug shortcut: restarts the current timer at 32 seconds and sets the real player's
        /// value to a random fraction of the first-listed player's value.
        /// </summary>
        public void FinishCurrentRandom() {
            if (IsRunning()) {
                var current = GetCurrentTournament();
                var timerId = GetTargetTimerId(current.GetEType());
                var player = current.players.First(p => p.IsRealPlayer());
                var orig = current.players.First().GetValue();
                TimeManager.Instance.CreateTimer(timerId, 32f);
                player.SetValue((long)(UnityEngine.Random.value * orig));
            }
        }

        /// <summary>
        /// Debug shortcut: restarts the timer at 64 seconds and puts the real player at 120% of the
        /// first-listed player, e.g. 50000 becomes 60000.
        /// </summary>
        public void FinishAndWinCurrent() {
            if (IsRunning()) {
                var current = GetCurrentTournament();
                var timerId = GetTargetTimerId(current.GetEType());
                var player = current.players.First(p => p.IsRealPlayer());
                var orig = current.players.First().GetValue();
                TimeManager.Instance.CreateTimer(timerId, 64f);
                player.SetValue((long)(orig * 1.2f));
            }
        }

        #endregion
        #region SUPPORT

        /// <summary>
        /// Template for one AI player in a group; GeneratePlayers copies its fields into each
        /// PlayerData and scales the base bet by BetCoef.
        /// </summary>
        public class PlayerSettingsVo {
            public float InitDifficulty = 0.5f;
            public EAiTypes AiType = EAiTypes.NORMAL;
            public float StartTime = -1f;
            public float EndTime = 1f;
            public float BetCoef = 1f;

            /// <summary>
            /// Both time arguments default to -1, which replaces the field initializers whenever
            /// they are omitted.
            /// </summary>
            public PlayerSettingsVo(float difficulty, float betMult, EAiTypes type, float sTime = -1f, float eTime = -1f) {
                InitDifficulty = difficulty;
                AiType = type;
                BetCoef = betMult;
                StartTime = sTime;
                EndTime = eTime;
            }
        }
        #endregion
    }
}
