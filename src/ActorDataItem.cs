/*
 * Wraps one actor table row with its saved lock and equip flags and the attribute bonuses parsed
 * from the row. Both flag setters write through to PlayerPrefsTools under per-ID keys, so every
 * assignment is saved at once. Setting the lock flag to false also raises OnSkinUnLock with the
 * actor ID.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class ActorDataItem : DataItemBase
{
    private Actor_Item dataTemp;
    private bool isLock;
    private bool isEquip;
    public Actor_Item DataTemp
    {
        get { return dataTemp; }
    }

    /// <summary>
    /// 是否锁定 true锁定 false解锁 需要看广告
    /// </summary>
    public bool IsLock
    {
        get => isLock;
        set {
            isLock = value;
            PlayerPrefsTools.SetData("Actor_Lock_" + dataTemp.ID, value);
            // Raised on every assignment of false, not only on a change from locked to unlocked.
            if (!isLock)
            {
                EventManager.Call(EventNames.OnSkinUnLock, dataTemp.ID);
            }
        }
    }

    public Dictionary<AttributeAddition, float> DicAttributeAddition = new Dictionary<AttributeAddition, float>();

    public bool IsEquip
    {
        get => isEquip;
        set
        {
            isEquip = value;
            PlayerPrefsTools.SetData("Actor_Eauip_" + dataTemp.ID, value);
        }
    }

    public ActorDataItem(Actor_Item dataTemp)
    {
        this.dataTemp = dataTemp;

        // Writes the field directly rather than the setter, so loading neither re-saves the flag
        // nor raises the event. An actor with no saved value starts locked.
        isLock = PlayerPrefsTools.GetData<bool>("Actor_Lock_" + dataTemp.ID, true);
        // Actor 1 is forced unlocked and equipped the first time it loads locked. Going through
        // the setters saves both flags and raises OnSkinUnLock during construction.
        if (dataTemp.ID == 1 && IsLock)
        {
            IsLock = false;
            IsEquip = true;
        }
        // Reads back the saved equip flag; for actor 1 on first load this returns the true just
        // saved above.
        isEquip =  PlayerPrefsTools.GetData<bool>("Actor_Eauip_" + dataTemp.ID, false);
        string attributeText = dataTemp.AttributeAddition;
        if (!string.IsNullOrEmpty(attributeText))
        {
            // The format is "type,value;type,value", e.g. "1,0.5;3,2" gives {1: 0.5, 3: 2}. Empty
            // segments, such as after a trailing ';', are skipped, a repeated type keeps its last
            // value, and a segment without a comma throws.
            string[] segments = attributeText.Split(';');
            foreach (var item in segments)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    string[] parts = item.Split(',');
                    AttributeAddition type = (AttributeAddition)int.Parse(parts[0]);
                    // InvariantCulture makes "0.5" parse with a dot decimal separator whatever the
                    // device locale.
                    float value =  float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                    DicAttributeAddition[type] = value;
                }
            }
        }
    }
    
}
