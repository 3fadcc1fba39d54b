/*
 * Groups conditions into one quest that is complete only when all of them are. Init and DeInit
 * switch the active flag and pass the call to every condition. The conditions serialize through
 * both Unity and Json.NET.
 */
namespace Assets.Main.src.app.screens.roullete.quest.system
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using UnityEngine;

    [Serializable]
    public class Quest
    {
        public int Type;
        public bool IsActive;

        [SerializeField]
        [JsonProperty]
        protected List<Condition> conditions;

        /// <summary>
        /// Leaves conditions null for deserialization; only the typed constructor creates the list
        /// that AddCondtion needs.
        /// </summary>
        public Quest()
        {

        }

        public Quest(int type)
        {
            Type = type;
            conditions = new List<Condition>();
        }

        public float Progress
        {
            get
            {
                // Averages condition progress, so 0.5 and 1.0 give 0.75; an empty list gives 0/0,
                // which is NaN.
                return conditions.Sum(x => x.Progress) / conditions.Count;
            }
        }

        public void Init()
        {
            IsActive = true;
            foreach (var condition in conditions)
            {
                condition.Init();
            }
        }

        public void DeInit()
        {
            IsActive = false;
            foreach (var condition in conditions)
            {
                condition.DeInit();
            }
        }

        /// <summary>
        /// All is true on an empty list, so a quest with no conditions counts as complete.
        /// </summary>
        public bool IsCompleted()
        {
            return conditions.All(condition => condition.IsCompleted());
        }

        /// <summary>
        /// Returns the quest itself so conditions can be chained.
        /// </summary>
        public Quest AddCondtion(Condition condtion)
        {
            conditions.Add(condtion);

            return this;
        }
    }
}
