using Assets.External_Assets.Utils.extensions;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

namespace Assets.Main.src.game.engines.Social
{
    /// <summary>
    /// Spreads a long loop over several frames: each call runs iterations until the time budget
    /// runs out, then resumes on a later physics step.
    /// </summary>
    public class LoopHelper : MonoBehaviour
    {
        private class LoopData
        {
            /// <summary>
            /// Loop state is kept per id across frames; CurrProgress is the number of iterations
            /// already done.
            /// </summary>
            private int Itterations = 0;
            private float TimeLimitMs = 0;

            private System.Action LoopFunc = null;
            private System.Action OnFinished = null;

            private int CurrProgress = 0;

            public LoopData(System.Action execFunc, int itterations, float timeLimitMs, System.Action onFinished) {
                LoopFunc = execFunc;
                Itterations = itterations;
                TimeLimitMs = timeLimitMs;
                OnFinished = onFinished;
                CurrProgress = 0;
            }

            public bool ProcessLoop() {
                //start measuring frame time
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                //this is working loop - it will fit into current frame if the time limit it follows
                while (CurrProgress < Itterations) {
                    //measure and test, if we are still OK
                    if (stopwatch.ElapsedMilliseconds < TimeLimitMs) {
                        // The check comes before each iteration, so a slow iteration can still
                        // push this frame past the limit.
                        LoopFunc(); //IMPORTANT! - WORKING PART OF LOOP!
                        CurrProgress++;
                    }
                    else {
                        //if not, we will continue this loop given time next frame
                        var id = LoopHelper.instance.loops.First(l => l.Value == this).Key;
                        if (LoopHelper.instance.pending.Add(id))
                            LoopHelper.instance.StartCoroutine(LoopHelper.instance.ProcessNextFrame(
                                id, LoopFunc, Itterations, TimeLimitMs, OnFinished));
                        break;
                    }
                }

                //was finished and we have action, execute
                if (!OnFinished.IsNullOrDestroyed() && CurrProgress == Itterations) {
                    OnFinished();
                }

                // Zero or negative iterations count as finished right away, and TryLoop removes
                // the entry.
                return CurrProgress >= Itterations;
            }

            public int GetCurrentItteration() => CurrProgress;
        }

        private Dictionary<string, LoopData> loops = new Dictionary<string, LoopData>();
        private HashSet<string> pending = new HashSet<string>();
        static private LoopHelper instance = null;



        private void Awake() {
            // Only the first instance becomes the singleton; later ones keep running but are never
            // used.
            if (instance.IsNullOrDestroyed()) {
                instance = this;
            }
        }

        private IEnumerator ProcessNextFrame(string id, System.Action execFunc, int itterations, float timeLimitMs, System.Action onFinished = null) {
            // Waits for the next fixed update, so resumption follows the physics step rather than
            // the rendered frame.
            yield return new WaitForFixedUpdate();
            pending.Remove(id);
            if (loops.ContainsKey(id))
                TryLoop(id, execFunc, itterations, timeLimitMs, onFinished);
        }

        static public LoopHelper Instance() => instance;

        /// <summary>
        /// Performs loop
        /// </summary>
        /// <param name="id">Unique ID of loop</param>
        /// <param name="execFunc">Function that will be executed every itteration of the loop If it gets out of single frame time limit, it will left the rest to execute next frame </param>
        /// <param name="itterations">How long will the loop last</param>
        /// <param name="timeLimitMs">Time limit for loop, if elapsed, will be spread into more frames</param>
        /// <param name="onFinished"></param>
        /// <returns>true, if loop is finished</returns>
        public bool TryLoop(string id, System.Action execFunc, int itterations, float timeLimitMs, System.Action onFinished = null) 
        {
            bool ret = false;
            // A known id keeps its original function, count and limit; arguments given for an
            // existing id are ignored.
            if (!loops.ContainsKey(id))
            {
                //if we are not in dictionary, create and add new
                LoopData dat = new LoopData(execFunc, itterations, timeLimitMs, onFinished);
                loops.Add(id, dat);
            }

            ret = loops[id].ProcessLoop();
            if (ret)
            {
                //remove if loop is over.
                loops.Remove(id);
            }

            return ret;
        }

        ///final loop for later process
        public void FinishLoop(string id)
        {
            if (loops.ContainsKey(id))
            {                
                // Continues the loop one more time slice; like TryLoop, it removes the
                // entry when finished.
                if (loops[id].ProcessLoop())
                    loops.Remove(id);
            }
        }

        //number of itteration
        public int GetNumerator(string id) => loops.ContainsKey(id) ? loops[id].GetCurrentItteration() : int.MinValue;



    }
}
