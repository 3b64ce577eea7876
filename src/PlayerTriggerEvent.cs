/*
 * On entering a trigger tagged Key, grants one key, clears the map's key flag and removes the
 * level's key item.
 */
using UnityEngine;

public class PlayerTriggerEvent : MonoBase
{

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        if (other.CompareTag("Key"))
        {

            PlayerInfo.getInstance.SendReward(ItemType.Key, 1);
            MapControl.SetHasKeyItem(false);

            MapControl.Instance.CurrLevelItem.DesKeyItem();
        }
    }

}
