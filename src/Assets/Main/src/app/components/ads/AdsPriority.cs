/*
 * Orders a set of AdUnits by server priority and drives them as one source. Show tries units from
 * highest priority down and records the one that played in LastInfo. IsReady is true if any unit
 * is ready. Load keeps the top unit loading while rotating extra loads through the rest.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.components.ads;
using Assets.Main.src.app.model.server;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Main.src.app.components.ads
{
    public class LastAdsInfo
    {
        public string AdProvider = "None";
        public int AdPriority = -1;
    }

    public class AdsPriority
    {
        public LastAdsInfo LastInfo = new LastAdsInfo();
        private List<AdUnit> m_AdUnits;
        /// <summary>
        /// Rotating index of the lower-priority unit that Load also tops up; 0 means only the top
        /// unit is loaded.
        /// </summary>
        private int LastIndex = 0;

        public AdsPriority(List<AdUnit> priorityList, List<AdSettingVO> serverConfig)
        {
            m_AdUnits = priorityList.ToList();

            // Lower Priority values come first; OrderBy is stable, so ties keep server order.
            serverConfig = serverConfig.OrderBy(x => x.Priority).ToList();

            m_AdUnits.RemoveAll(x => !serverConfig.Any(y => y.Id == x.GetUnitID()));

            // Rebuilding in config order drops units with no setting: units A, B, C with settings
            // C:1, A:2 give C, A. A repeated setting id adds its unit twice, and for repeated unit
            // ids only the first is used.
            List<AdUnit> sortedUnits = new List<AdUnit>();
            for(int index = 0; index < serverConfig.Count; ++index)
            {
                var id = serverConfig[index].Id;
                var unit = m_AdUnits.Find(x => x.GetUnitID() == id);
                if (unit != null)
                {
                    sortedUnits.Add(unit);
                }
            }

            m_AdUnits = sortedUnits.ToList();
        }

        public void Load()
        {
            if (m_AdUnits.Count == 0)
            {
                return;
            }

            Boolean isLoaded = false;

            // True means the top unit is not ready; when it is ready nothing loads and LastIndex
            // does not move.
            isLoaded = !m_AdUnits[0].IsReady();
            if (isLoaded)
            {
                m_AdUnits[0].Load();
                if (LastIndex != 0)
                {
                    var unit = m_AdUnits[LastIndex];
                    if (!unit.IsReady())
                    {
                        unit.Load();
                    }
                }
                // With three units and the top never ready, successive calls load the top, then
                // the top and unit 1, then the top and unit 2, then wrap.
                LastIndex++;

                if (LastIndex >= m_AdUnits.Count)
                {
                    LastIndex = 0;
                }
            }
            
        }

        public Boolean IsReady()
        {
            for (int i = 0; i < m_AdUnits.Count; ++i)
            {
                var adUnit = m_AdUnits[i];
                if(adUnit.IsReady())
                {
                    return true;
                }
               
            }
            return false;
        }

        public Boolean Show()
        {
            if (m_AdUnits.Count == 0)
            {
                return false;
            }

            for (int i = 0; i < m_AdUnits.Count; ++i)
            {
                var adUnit = m_AdUnits[i];
                if (adUnit.Show())
                {
                    LastInfo.AdProvider = adUnit.GetUnitID();
                    LastInfo.AdPriority = i;
                    return true;
                }
            }

            LastInfo.AdProvider = "None";
            LastInfo.AdPriority = -1;

            return false;
        }

        public bool ShowByProvider(string unityId)
        {
            var ad = m_AdUnits.Find(x => x.GetUnitID() == unityId);

            if (ad != null)
            {
                var success = ad.Show();

                if (!success)
                {
                    ad.Load();
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
