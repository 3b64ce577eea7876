/*
 * Loads every actor row from the local model tables into ActorDataItem objects, indexed by ID in a
 * dictionary and kept in table order in listData. Queries read each item's persisted IsLock and
 * IsEquip flags. SetEquip rewrites the equip flag of every actor so that only the chosen ID stays
 * equipped, then raises OnSkinEquip.
 */
using System.Collections.Generic;
using LocalModels.Bean;

public class ActorDataModule : DataModuleBase
{
    private Dictionary<int, ActorDataItem> dicData = new Dictionary<int, ActorDataItem>();
    public List<ActorDataItem> listData = new List<ActorDataItem>();

    public ActorDataModule()
    {
        IList<Actor_Item> all = DataModuleManger.localModelManager.GetActor_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            ActorDataItem actor = new ActorDataItem(all[i]);
            // A repeated ID replaces the dictionary entry, but both items stay in listData.
            dicData[actor.DataTemp.ID] = actor;
            listData.Add(actor);
        }
    }

    public ActorDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }

    /// <summary>
    /// 获取所有未解锁的角色
    /// </summary>
    /// <returns></returns>
    public List<ActorDataItem> GetNoLockDataArray()
    {
        // Collects the actors whose IsLock is true, that is, still locked; a new list is built on
        // each call.
        List<ActorDataItem> lockedActors = new List<ActorDataItem>();
        foreach (var item in dicData)
        {
            if (item.Value.IsLock)
            {
                lockedActors.Add(item.Value);
            }
        }

        return lockedActors;
    }

    /// <summary>
    /// 获取当前使用的角色
    /// </summary>
    public ActorDataItem CurrActor
    {
        get
        {
            // Returns the first equipped actor found, or null when none is equipped. SetEquip
            // keeps at most one actor equipped.
            foreach (var item in dicData)
            {
                if (item.Value.IsEquip)
                {
                    return item.Value;
                }
            }

            return null;
        }
    }

    public void SetEquip(int id)
    {
        foreach (var item in dicData)
        {
            // Writes every actor, so with IDs 1..3 and id 2 only actor 2 is saved as equipped. An
            // id that is not present unequips all of them; the event fires in every case.
            item.Value.IsEquip = id == item.Key;
        }
        EventManager.Call(EventNames.OnSkinEquip, id);
    }
}
