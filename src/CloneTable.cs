/*
 * Looks up a clone level range for each key and draws a random level from it, falling back to 1
 * for unknown keys.
 */
using UnityEngine;

/// <summary>
/// 複製獲得升級
/// </summary>
public class CloneTable : TableBase<CloneData>
{
    #region Function
    public int Min(string id)
    {
        if (!TableData.ContainsKey(id))
        {
            return 1;
        }

        return TableData[id].Min;
    }

    public int Max(string id)
    {
        if (!TableData.ContainsKey(id))
        {
            return 1;
        }

        return TableData[id].Max;
    }

    /// <summary>
    /// 隨機升級
    /// </summary>
    public int RandomCloneLevel(int maxLv)
    {
        int min = Min(maxLv.ToString());
        // Random.Range on ints excludes its upper bound, so the +1 makes Max reachable: Min 2 and
        // Max 4 draw from 2 to 4.
        int max = Max(maxLv.ToString()) + 1;

        return Random.Range(min, max);
    }
    #endregion
}
