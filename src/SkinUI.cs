/*
 * Runs the skin screen. It lists every actor skin, sells a random unlock drawn from
 * GetNoLockDataArray, and offers gold for watching an ad. InitView binds the child widgets and
 * buttons. Open logs an event, refreshes the price label, the random button and the ad reward,
 * rebuilds the list, and shows the ad button only when that ad is enabled. While active, the
 * screen listens for ITEM_NUM_CHANGE so gold changes update the label and button. The price comes
 * from DicRandomSkinCost, keyed by the count of that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SkinUI : UIBase
{
    private Transform content;
    Button btnRandom, btnGetGold;
    Button btnBack;
    Text lblCost,lblAddGold;
    /// <summary>
    /// Result of GetNoLockDataArray at the last refresh. The random button requires it to be
    /// non-empty, and its Count selects the price.
    /// </summary>
    List<ActorDataItem> listNoLock;
    List<SkinItem> listSkinItem = new List<SkinItem>();
    /// <summary>
    /// Gold granted by the next ad reward. It is rolled in OnRefresh and rolled again after each
    /// reward.
    /// </summary>
    double addGoldValue;
    protected override void InitView()
    {
        base.InitView();
        content = this.GetChildElement<Transform>("Content");
        btnRandom = GameTool.SetBtnFunc(this.GetChildElement<Button>("btnRandom"), OnBtnRandomClick);
        btnGetGold = GameTool.SetBtnFunc(this.GetChildElement<Button>("btnGetGold"), OnBtnGetGoldClick);
        btnBack = GameTool.SetBtnFunc(this.GetChildElement<Button>("btnBack"), OnBtnBackClick);
        lblCost = this.GetChildElement<Text>("lblCost");
        lblAddGold = this.GetChildElement<Text>("lblAddGold");
    }


    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("ITEM_NUM_CHANGE", OnItemNumChange);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("ITEM_NUM_CHANGE", OnItemNumChange);
    }

    void OnItemNumChange(object v)
    {
        // The event payload is cast straight to ItemType, so every sender of ITEM_NUM_CHANGE must
        // pass one.
        var type = (ItemType)v;
        if(type == ItemType.Gold)
        {
            lblCost.text = GameTool.GoldToString(PlayerInfo.getInstance.GetItemCount(ItemType.Gold)) +"/"+ GameTool.GoldToString(GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count]);
            btnRandom.interactable = listNoLock.Count > 0 && PlayerInfo.getInstance.GetItemCount(ItemType.Gold) >= GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count];
        }
    }

    protected override void Open()
    {
        base.Open();
        SDKManager.LogEvent("enterskin");
        OnRefresh();
        RefreshList();
        btnGetGold.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.SkinGetGold));
    }
    void RefreshList()
    {
        // Every pooled item is hidden first. The first list.Count items are then shown again and
        // refreshed, and new ones are instantiated only when the pool is short, so the pool never
        // shrinks.
        for (int i=0;i< listSkinItem.Count; i++)
        {
            listSkinItem[i].gameObject.SetActive(false);
        }
        List<ActorDataItem> list = PlayerInfo.ActorDataModule.listData;
        for (int i = 0; i < list.Count; i++)
        {
            if (i >= listSkinItem.Count)
            {
                SkinItem skinItem = GameObject.Instantiate<SkinItem>(ResourcesManager.Load<SkinItem>("SkinItem", "Prefab/UI/Item/"));
                skinItem.transform.SetParent(content);
                GameTool.InitTrans(skinItem.transform);
                skinItem.OnRefreshItem(list[i]);
                listSkinItem.Add(skinItem);
            }
            else
            {
                listSkinItem[i].gameObject.SetActive(true);
                listSkinItem[i].OnRefreshItem(list[i]);
            }
        }
    }
    void OnRefresh()
    {
        listNoLock = PlayerInfo.ActorDataModule.GetNoLockDataArray();
        if (listNoLock.Count>0)
        {
            // A count with no price entry disables the random button and hides the label instead
            // of indexing the dictionary.
            if (GameConfig.DicRandomSkinCost.ContainsKey(listNoLock.Count))
            {
                btnRandom.interactable = PlayerInfo.getInstance.GetItemCount(ItemType.Gold) >= GameConfig.DicRandomSkinCost[listNoLock.Count];
                lblCost.text = GameTool.GoldToString(PlayerInfo.getInstance.GetItemCount(ItemType.Gold)) + "/" + GameTool.GoldToString(GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count]);
                lblCost.gameObject.SetActive(true);
            }
            else
            {
                btnRandom.interactable = false;
                lblCost.gameObject.SetActive(false);
            }
        }
        else
        {
            btnRandom.interactable = false;
            lblCost.gameObject.SetActive(false);
        }
        // Random.Range with ints excludes the upper bound. With bounds 2 and 5 the roll is 2, 3 or
        // 4, so the reward is 100, 150 or 200.
        int gold = Random.Range(GameConfig.SkinVdieoGetGold[0], GameConfig.SkinVdieoGetGold[1]);
        addGoldValue = gold*50;
        lblAddGold.text = GameTool.GoldToString(addGoldValue);
    }
    void OnBtnRandomClick()
    {
        if (listNoLock.Count>0)
        {
            double nowGold = PlayerInfo.getInstance.GetItemCount(ItemType.Gold);
            if (nowGold>= GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count])
            {
                nowGold-= GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count];
                int total = 0;
                List<int> listRandom = new List<int>();
                // Each candidate's ID is added Weight times, so a uniform pick is weighted.
                // Example: weights 3 and 1 give the first skin a 3-in-4 chance.
                for (int i=0;i< listNoLock.Count;i++)
                {
                    total += listNoLock[i].DataTemp.Weight;
                    for (int j = 0; j < listNoLock[i].DataTemp.Weight; j++)
                    {
                        listRandom.Add(listNoLock[i].DataTemp.ID);
                    }
                }
                int index = Random.Range(0, listRandom.Count);
                PlayerInfo.getInstance.SendReward(ItemType.Skin, listRandom[index], true);
                PlayerInfo.getInstance.Cost(ItemType.Gold, nowGold, true);
                PlayerInfo.getInstance.SetTaskProgress(TaskType.SkinNum, 1);
                SDKManager.LogEvent("skinunlock");
                // The list is read again after the reward, so the button state and the price use
                // the new count.
                listNoLock = PlayerInfo.ActorDataModule.GetNoLockDataArray();
                btnRandom.interactable = listNoLock.Count > 0 && PlayerInfo.getInstance.GetItemCount(ItemType.Gold) >= GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count];
                lblCost.text = GameTool.GoldToString(PlayerInfo.getInstance.GetItemCount(ItemType.Gold)) + "/" + GameTool.GoldToString(GameConfig.DicRandomSkinCost[PlayerInfo.ActorDataModule.GetNoLockDataArray().Count]);
            }
        }
    }

    void OnBtnGetGoldClick()
    {
        // DoReward runs only when SDKManager reports a successful ad.
        SDKManager.ShowVideo(ADTrigger.SkinGetGold, DoReward);
    }
    void DoReward()
    {
        PlayerInfo.getInstance.SendReward(ItemType.Gold, addGoldValue, true);
        int gold = Random.Range(GameConfig.SkinVdieoGetGold[0], GameConfig.SkinVdieoGetGold[1]);
        addGoldValue = gold*50;
        lblAddGold.text = GameTool.GoldToString(addGoldValue);
    }

    void OnBtnBackClick()
    {
        UIManager.getInstance.Close<SkinUI>();
    }
}
