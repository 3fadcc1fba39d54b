/*
 * Inspector buttons for manual checks: ending a tracked game session, recounting buildings,
 * opening the DevilPlay popup, logging a three-way split of rozklad and drawing a bell-shaped
 * random integer. Test samples CreateRandom 10000 times and logs how often each value came up,
 * showing the distribution that CreateRandom and GetPropability define.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.tutorial;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.specialOffer
{
    public class TestUtils : MonoBehaviour, IInspectable
    {
        public int rozklad = 5;

        [ShowAsButton]
        public void ForceTrackGameSession()
        {
            AnalyticsWrapper.TrackGameSessionEnd();
        }

        [ShowAsButton]
        public void RecountBuildings()
        {
            BuildingFactory.RecountCourcesBuilding();
        }

        [ShowAsButton]
        public void Test()
        {
            // Keys 0 to 29 are seeded with zero so the increment below can use the indexer; they
            // cover the 3 to 18 range CreateRandom builds its items from.
            Dictionary<int, int> couunt = new Dictionary<int, int>();
            for (var i = 0; i < 30; i++)
            {
                couunt[i] = 0;
            }
            
            for (var i = 0; i < 10000; i++)
            {
                var random = CreateRandom();
                couunt[random]++;
            }
            
            foreach (var VARIABLE in couunt)
            {
                if (VARIABLE.Value > 0)
                {
                    Log.Debug(VARIABLE.Key, ":", VARIABLE.Value);
                }
            }

        }

        [ShowAsButton]
        public void DevilPlay()
        {
            ScreenHolder.Instance.ShowScreen<DevilPlayView>(popup =>
            {
                popup.SetParams(false);
            });
        }
        
        
        [ShowAsButton]
        public void RandomSplit()
        {
            Log.DebugAdvanced(Randomizer.Random3Split(rozklad));
        }
        
        [ShowAsButton]
        public int CreateRandom()
        {
            var min = 3;
            var max = 19;

            double somal = 0.0f;
            // The loop stops before max, so the candidates are 3 through 18; summing their weights
            // lets each one be normalised to a probability below.
            for (int i = min; i < max; i++)
            {
                somal += GetPropability(i);
            }
            
            List<ProbabilityItem<int>> arrayOfItem = new List<ProbabilityItem<int>>();
            for (int i = min; i < max; i++)
            {
                arrayOfItem.Add(new ProbabilityItem<int>(GetPropability(i) / somal, i));
            }

            return Randomizer.RandomWithProbability(arrayOfItem.ToArray()).Value;
        }

        public double GetPropability(int x)
        {
            // The weight is 0.95 raised to the squared distance from 10.5, peaking equally at 10
            // and 11: x = 10 gives 0.95^0.25 ≈ 0.987, while x = 3 or 18 gives 0.95^56.25 ≈ 0.056.
            float expo = Mathf.Pow((-1 * x) + 10.5f, 2);
            return Mathf.Pow(0.95f, expo);
        }
    }
}
