/*
 * Serializable pair of an A/B test id and its chosen variant, both set by the constructor.
 */
using UnityEngine;
using System;

namespace Assets.Main.src.app.model
{
    [Serializable]
    public class ABTestVO
    {
        public string TestId;
        public string TestVariant;

        public ABTestVO(string testId, string testVariant)
        {
            this.TestId = testId;
            this.TestVariant = testVariant;
        }
    }
}
