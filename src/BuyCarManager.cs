using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the level of a free or ad car from the tables of the highest car owned, and lists the
/// shop's active items.
/// </summary>
public class BuyCarManager
{
    private static BuyCarManager _instance;
    public static BuyCarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyCarManager();
            }
            return _instance;
        }
    }

    private List<itemData> _activeItems;

    /// <summary>
    /// The itemData rows whose active field is "1".
    /// </summary>
    public List<itemData> activeItems
    {
        get
        {
            if (_activeItems == null)
            {
                _activeItems = new List<itemData>();
                foreach (itemData item in Table<itemData>.Rows)
                {
                    if (item.active == "1")
                    {
                        _activeItems.Add(item);
                    }
                }
            }
            return _activeItems;
        }
    }

    /// <summary>
    /// A free car: a weighted level from FreeCarsData, sometimes raised by FreeCarsLevelUpData
    /// (by how far it is below the highest car).
    /// </summary>
    public int GetFreeCarID()
    {
        FreeCarsData row = Table<FreeCarsData>.Find(GameData.Instance.maxCarLevel);
        int level = row == null ? 1 : PickLevel(
            new int[] { row.random_level_01, row.random_level_02, row.random_level_03, row.random_level_04, row.random_level_05 },
            new int[] { row.random_weight_01, row.random_weight_02, row.random_weight_03, row.random_weight_04, row.random_weight_05 });
        FreeCarsLevelUpData levelUp = Table<FreeCarsLevelUpData>.Find(GameData.Instance.maxCarLevel - level);
        if (levelUp != null && Random.Range(0, 100) < levelUp.freelevelup_chance)
        {
            level += levelUp.plus_level;
        }
        return Mathf.Clamp(level, 1, GameData.MaxCount);
    }

    /// <summary>
    /// An ad car: a weighted level from ADCarsData.
    /// </summary>
    public int GetADCarID()
    {
        ADCarsData row = Table<ADCarsData>.Find(GameData.Instance.maxCarLevel);
        int level = row == null ? 1 : PickLevel(
            new int[] { row.random_level_01, row.random_level_02, row.random_level_03, row.random_level_04, row.random_level_05 },
            new int[] { row.random_weight_01, row.random_weight_02, row.random_weight_03, row.random_weight_04, row.random_weight_05 });
        return Mathf.Clamp(level, 1, GameData.MaxCount);
    }

    private static int PickLevel(int[] levels, int[] weights)
    {
        int total = 0;
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] > 0)
                total += weights[i];
        }
        int roll = Random.Range(0, total);
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i] <= 0)
                continue;
            if (roll < weights[i])
                return levels[i];
            roll -= weights[i];
        }
        return 1;
    }
}
