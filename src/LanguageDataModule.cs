/*
 * Loads the language text rows and the language config rows into two ID-keyed dictionaries. Text
 * items are looked up by ID, with null for an unknown ID. Configs are only handed out as a whole
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using LocalModels.Bean;
using UnityEngine;

public class LanguageDataModule:DataModuleBase
{
    private Dictionary<int, LanguageDataItem> dicDataItem= new Dictionary<int, LanguageDataItem>();

    private Dictionary<int, LanguageDataConfig> dicDataConfig = new Dictionary<int, LanguageDataConfig>();

    public LanguageDataModule()
    {
        IList<Language_Item> all_item =  DataModuleManger.localModelManager.GetLanguage_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all_item.Count ; i++)
        {
            LanguageDataItem item = new LanguageDataItem(all_item[i]);
            // Text rows are keyed by their lowercase id column and configs below by ID; a repeated
            // key keeps the last row.
            dicDataItem[all_item[i].id] = item;
        }
        
        IList<Language_Config> all_config =  DataModuleManger.localModelManager.GetLanguage_ConfigModelInstance().GetAllElements();
        for (int i = 0; i < all_config.Count ; i++)
        {
            LanguageDataConfig config = new LanguageDataConfig(all_config[i]);
            dicDataConfig[all_config[i].ID] = config;
        }
    }

    public LanguageDataItem GetItemDataById(int id)
    {
        if (dicDataItem.ContainsKey(id))
        {
            return dicDataItem[id];
        }

        return null;
    }

    public List<LanguageDataConfig> GetListConfigData()
    {
        // Builds a new list on every call, in the dictionary's enumeration order, so changes to
        // the list do not reach the module.
        return dicDataConfig.Values.ToList();
    }
    
}
