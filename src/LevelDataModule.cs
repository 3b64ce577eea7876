/*
 * Loads every level row into LevelDataItem objects keyed by level ID. GetData returns the level
 * for an ID, or null when the ID is unknown; a repeated ID keeps the last row.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class LevelDataModule : DataModuleBase
{
    private Dictionary<int, LevelDataItem> dicData = new Dictionary<int, LevelDataItem>();
    public LevelDataModule()
    {
        IList<Level_Item> all = DataModuleManger.localModelManager.GetLevel_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            LevelDataItem level = new LevelDataItem(all[i]);
            dicData[level.DataTemp.ID] = level;
        }
    }

    public LevelDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }
}
