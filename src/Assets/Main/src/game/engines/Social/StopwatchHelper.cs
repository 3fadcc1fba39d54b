/*
 * Times code sections and logs the elapsed milliseconds together with a call stack captured at
 * start. StartMeasurement registers an entry in the shared list and, for a positive limit, starts
 * a watcher thread that logs an error when the limit is reached and then removes the entry. The
 * Stop methods log and remove registered entries, so after a timeout has removed an entry a later
 * Stop logs nothing. The Simple pair times with a bare Stopwatch that is never registered.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Main.src.game.engines.Social
{
    /// <summary>
    /// Debug timing helper; measurements are kept in a static list shared across threads under a
    /// lock on that list.
    /// </summary>
    public static class StopwatchHelper
    {
        /// <summary>
        /// Measurements started but not yet stopped or timed out; every access locks on this list.
        /// </summary>
        private static List<StopWatchData> stopWatches = new List<StopWatchData>();

        public class StopWatchData
        {
            public Stopwatch StopWatch;
            public long TimeLimit; //timelimit in ms
            public string OutputMessage;
            public bool IsError;
            public Thread MyThread;
            public bool IsRunning;
            public StackTrace CallStack;
        }
        /// <summary>
        /// With the default limit of -1 the watcher thread returns immediately, and the entry stays
        /// registered until a Stop method removes it.
        /// </summary>
        public static StopWatchData StartMeasurement(string outputMessage, long timeLimitMs = -1, bool isError = false)
        {
            StopWatchData newStopWatchData = new StopWatchData();

            newStopWatchData.StopWatch = new Stopwatch();
            newStopWatchData.TimeLimit = timeLimitMs;
            newStopWatchData.OutputMessage = outputMessage;
            newStopWatchData.IsError = isError;

            newStopWatchData.IsRunning = true;

            newStopWatchData.StopWatch.Reset();
            newStopWatchData.StopWatch.Start();

            newStopWatchData.MyThread = new Thread(() =>
            {
                if (newStopWatchData.TimeLimit > 0)
                {
                    while (true)
                    {
                        // Once the elapsed time reaches the limit, logs a timeout error and marks
                        // the entry stopped so the check below removes it.
                        if (newStopWatchData.StopWatch.ElapsedMilliseconds >= newStopWatchData.TimeLimit)
                        {
                            string debugMessage = string.Format("[TIMEOUT (" + newStopWatchData.StopWatch.ElapsedMilliseconds + "ms)] ");
                            debugMessage += newStopWatchData.OutputMessage;
                            debugMessage += "\n[CALLSTACK] " + newStopWatchData.CallStack;
                            Debug.LogError(debugMessage);

                            newStopWatchData.IsRunning = false;
                        }

                        // Also exits when a Stop method clears IsRunning, ending the thread for
                        // measurements stopped before their limit.
                        if (!newStopWatchData.IsRunning)
                        {
                            lock (stopWatches) stopWatches.Remove(newStopWatchData);
                            break;
                        }
                    }

                }
            });
            newStopWatchData.MyThread.Start();

            // Captures the stack of the StartMeasurement call, which the log lines print.
            newStopWatchData.CallStack = new StackTrace();
            lock (stopWatches) stopWatches.Add(newStopWatchData);
            return newStopWatchData;
        }

        public static Stopwatch StartMeasurementSimple()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            return stopWatch;
        }

        public static void StopMeasurementSimple(Stopwatch targetStopwatch, string message)
        {
            targetStopwatch.Stop();
            Debug.Log("[FINISHED (" + targetStopwatch.ElapsedMilliseconds + "ms)] " + message);
        }


        /// <summary>
        /// Replaces each registered entry's stack with the stack of this call.
        /// </summary>
        public static void ForceUpdateCallStacks()
        {
            lock (stopWatches)
            foreach (StopWatchData stopWatch in stopWatches)
            {
                stopWatch.CallStack = new StackTrace();
            }
        }

        /// <summary>
        /// An entry that is no longer registered, because it was stopped or timed out, is ignored.
        /// </summary>
        public static void StopMeasurement(StopWatchData targetStopwatch)
        {
            lock (stopWatches)
            if (stopWatches.Contains(targetStopwatch))
            {
                StopWatchData myStopWatchData = stopWatches.First(s => s == targetStopwatch);

                string debugMessage = string.Format("[FINISHED (" + myStopWatchData.StopWatch.ElapsedMilliseconds + "ms)] ");
                debugMessage += myStopWatchData.OutputMessage;
                debugMessage += "\n[CALLSTACK] " + myStopWatchData.CallStack;

                myStopWatchData.IsRunning = false;

                if (myStopWatchData.IsError)
                {
                    Debug.LogError(debugMessage);
                }
                else
                {
                    Debug.Log(debugMessage);
                }

                stopWatches.Remove(myStopWatchData);
            }
        }

        /// <summary>
        /// Stops the most recently registered entry that is still in the list.
        /// </summary>
        public static void StopLastMeasurement()
        {
            lock (stopWatches)
            if (stopWatches.Count > 0)
            {
                StopWatchData myStopWatchData = stopWatches.Last();

                string debugMessage = string.Format("[FINISHED (" + myStopWatchData.StopWatch.ElapsedMilliseconds + "ms)] ");
                debugMessage += myStopWatchData.OutputMessage;
                debugMessage += "\n[CALLSTACK] " + myStopWatchData.CallStack;

                myStopWatchData.IsRunning = false;

                if (myStopWatchData.IsError)
                {
                    Debug.LogError(debugMessage);
                }
                else
                {
                    Debug.Log(debugMessage);
                }

                stopWatches.Remove(myStopWatchData);
            }
        }


        public static void StopAllMeasurements()
        {
            lock (stopWatches)
            foreach (StopWatchData myStopWatchData in stopWatches.ToList())
            {

                myStopWatchData.IsRunning = false;

                string debugMessage = string.Format("[FINISHED (" + myStopWatchData.StopWatch.ElapsedMilliseconds + "ms)] ");
                debugMessage += myStopWatchData.OutputMessage;
                debugMessage += "\n[CALLSTACK] " + myStopWatchData.CallStack;

                myStopWatchData.IsRunning = false;

                if (myStopWatchData.IsError)
                {
                    Debug.LogError(debugMessage);
                }
                else
                {
                    Debug.Log(debugMessage);
                }

                stopWatches.Remove(myStopWatchData);
            }
        }

    }
}
