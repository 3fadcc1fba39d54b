/*
 * Static stopwatches keyed by string that record Time.realtimeSinceStartup at creation. Creating
 * an existing id restarts it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Assets.External_Assets.Utils.time.timeManager
{
    public static class SimpleTimer
    {
        static Dictionary<string, float> currentTimers = new Dictionary<string, float>();

        public static void CreateTimer(string id)
        {
            currentTimers[id] = Time.realtimeSinceStartup;
        }

        public static void DeleteTimer(string id)
        {
            if(currentTimers.ContainsKey(id))
            {
                currentTimers.Remove(id);
            }
        }

        public static int GetSecondsElapsed(string id)
        {
            int tmp = -1;
            if (currentTimers.ContainsKey(id))
            {
                // Rounds up, so 2.1 seconds elapsed reads 3. An unknown id gives -1.
                tmp = Mathf.CeilToInt(Time.realtimeSinceStartup - currentTimers[id]);
            }
            return tmp;
        }
    }
}
