/*
 * Wraps one level row and parses its Enemy column into a map from enemy type number to how many
 * enemies of that type the level holds.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;

public class LevelDataItem : DataItemBase
{
    private Level_Item dataTemp;

    public Level_Item DataTemp
    {
        get { return dataTemp; }
    }

    /// <summary>
    /// key 敌人类型 value 敌人数量
    /// </summary>
    public Dictionary<int, int> DicEnemy
    {
        get { return dicEnemy; }
    }

    Dictionary<int, int> dicEnemy = new Dictionary<int, int>();
    public LevelDataItem(Level_Item dataTemp)
    {
        this.dataTemp = dataTemp;
        // The format is "type,count;type,count", e.g. "1,5;2,3" gives {1: 5, 2: 3}. Empty segments
        // are skipped, and a repeated type keeps its last count.
        string[] entries = dataTemp.Enemy.Split(';');
        foreach (var item in entries)
        {
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }

            string[] parts = item.Split(',');
            int enemyType = int.Parse(parts[0]);
            int count = int.Parse(parts[1]);
            dicEnemy[enemyType] = count;
        }
    }
}
