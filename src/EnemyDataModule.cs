/*
 * Loads all enemy rows and indexes them twice, by row ID and by EnemyType, so callers can fetch an
 * enemy either way. Both getters return null when nothing matches.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class EnemyDataModule : DataModuleBase
{
    private Dictionary<int, EnemyDataItem> dicData = new Dictionary<int, EnemyDataItem>();

    private Dictionary<EnemyType, EnemyDataItem> dicTypeData = new Dictionary<EnemyType, EnemyDataItem>();
    public EnemyDataModule()
    {
        IList<Enemy_Item> all = DataModuleManger.localModelManager.GetEnemy_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            EnemyDataItem enemy = new EnemyDataItem(all[i]);
            dicData[enemy.DataTemp.ID] = enemy;
            // When several rows share a type, only the last one stays in this index; every row can
            // still be reached by ID.
            dicTypeData[enemy.EnemyType] = enemy;
        }
    }

    public EnemyDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }
    public EnemyDataItem GetData(EnemyType type)
    {
        if (dicTypeData.ContainsKey(type))
        {
            return dicTypeData[type];
        }

        return null;
    }
}
