using System;
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// A level row and its enemy counts.
/// </summary>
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
        // Format "type,count;type,count"; a repeated type keeps the last count.
        string[] temp = dataTemp.Enemy.Split(';');
        foreach (var item in temp)
        {
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }

            string[] s = item.Split(',');
            int enemyType = int.Parse(s[0]);
            int value = int.Parse(s[1]);
            dicEnemy[enemyType] = value;
        }
    }
}
