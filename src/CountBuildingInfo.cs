/*
 * Read-only view over the per-definition building counts built by CityHelper.GetCountInfo, plus a
 * stored total. It keeps the dictionary it was given, not a copy.
 */
using System.Collections.Generic;

public class CountBuildingInfo
{
    private Dictionary<string, int> m_Counts;
    private int m_TotalBuildings;

    public CountBuildingInfo(int totalBuildings, Dictionary<string, int> countInfo)
    {
        m_TotalBuildings = totalBuildings;
        m_Counts = countInfo;
    }

    public int TotalBuilings()
    {
        return m_TotalBuildings;
    }

    /// <summary>
    /// Returns 0 for a definition id that never appeared, instead of throwing.
    /// </summary>
    public int Count(string buildingDefinitionId)
    {
        if (!m_Counts.ContainsKey(buildingDefinitionId))
        {
            return 0;
        }
        return m_Counts[buildingDefinitionId];
    }
}
