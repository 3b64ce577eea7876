/*
 * Runs a pick-a-box reward screen with nine boxes, three key icons and a banner for the best
 * prize. Open sets the key count to three, copies the round's reward pool from BoxRewardDataModule
 * and closes every box. Clicking a closed box asks the view, through UIManager, to draw a weighted
 * random reward. The draw removes that reward from the pool, records it in listReward and spends a
 * key, and the box then shows what it won. When the keys run out, an ad can refill them up to
 * twice. Close pays out every recorded reward and advances the module's box index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wraps one box under its transform, with a closed face under Normal and a revealed face under
/// Open; the box holds its reward only while it is open.
/// </summary>
public class BoxItem
{
    private bool isOpen = false;

    public Transform transform;
    public Image picIcon;
    public Text lblNum;
    public Button btnClick;

    private GameObject normal;
    private GameObject open;
    /// <summary>
    /// Reward drawn for this box. OnBtnClick sets it before IsOpen becomes true, and closing the
    /// box clears it, so a reused box cannot show an old prize.
    /// </summary>
    private BoxRewardDataTemp dataTemp;

    private Animator animator;

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
        set
        {
            isOpen = value;
            if (!isOpen)
            {
                dataTemp = null;
            }

            // SetState ignores its argument and reads the field, so the field has to be assigned
            // first, as it is above.
            SetState(isOpen);
        }
    }

    public BoxItem(Transform transform)
    {
        this.transform = transform;

        isOpen = false;

        picIcon = GameTool.FindObj<Image>(transform, "Open/picIcon");
        // Only the closed face's background is clickable, and Normal is deactivated once the box
        // opens, so an opened box gets no clicks through it.
        btnClick = GameTool.SetBtnFunc(GameTool.FindObj<Button>(transform, "Normal/picBg"), OnBtnClick);
        lblNum = GameTool.FindObj<Text>(transform, "Open/lblNum");
        normal = GameTool.FindObj<Transform>(transform, "Normal").gameObject;
        open = GameTool.FindObj<Transform>(transform, "Open").gameObject;
    }

    private void SetState(bool isOpen)
    {
        Refresh();
    }

    private void Refresh()
    {
        open.SetActive(isOpen);
        normal.SetActive(!isOpen);
        // The icon and label are filled only when a reward is attached. Gold shows the formatted
        // amount with the gold icon, and Skin shows the actor's icon with an empty label. Any
        // other type leaves the sprite null.
        if (isOpen && dataTemp != null)
        {
            int itemID;
            ItemType type = dataTemp.GetRewardType(out itemID);
            Sprite sp = null;
            switch (type)
            {
                case ItemType.Gold:
                    lblNum.text = GameTool.GoldToString(dataTemp.Num);
                    sp = PlayerInfo.getInstance.GetItemIcon(ItemType.Gold, "");
                    break;
                case ItemType.Skin:
                    // itemID comes from GetRewardType and is looked up as an actor id in
                    // ActorDataModule.
                    ActorDataItem data = DataModuleManger.GetDataModule<ActorDataModule>().GetData(itemID);
                    lblNum.text = "";
                    sp = ResourcesManager.GetSprite(data.DataTemp.Icon, true);
                    break;
            }

            picIcon.sprite = sp;
        }
    }

    public void OnBtnClick()
    {
        if (IsOpen)
        {
            return;
        }

        // The BoxRewardUI view counts the keys, so that view must be registered with UIManager
        // while boxes can be clicked.
        if (UIManager.getInstance.GetView<BoxRewardUI>().KeyNum <= 0)
        {
            return;
        }

        // The reward must be set before IsOpen, because the setter's refresh reads it to fill the
        // icon and label.
        dataTemp = UIManager.getInstance.GetView<BoxRewardUI>().RandomBoxReward();
        IsOpen = true;
    }
}

/// <summary>
/// One key slot; its icon is shown or hidden to display how many keys remain.
/// </summary>
public class KeyItem
{
    public Transform transform;
    public Image picKeyIcon;

    public KeyItem(Transform transform)
    {
        this.transform = transform;

        picKeyIcon = GameTool.FindObj<Image>(transform, "picKeyIcon");
    }

    public void SetActive(bool isActive)
    {
        picKeyIcon.gameObject.SetActive(isActive);
    }
}

public class BoxRewardUI : UIBase
{
    private Image picRewardIcon;
    private Button btnVideo;
    private Button btnNoThanks;
    private GameObject groupKeyItem;
    private Button btnClose;
    private Text lblRewardNum;

    /// <summary>
    /// InitView binds these by name, as BoxItem1 to BoxItem9 and KeyItem1 to KeyItem3.
    /// </summary>
    private BoxItem[] BoxItemArray = new BoxItem[9];
    private KeyItem[] KeyItemArray = new KeyItem[3];

    /// <summary>
    /// Pool of rewards still available this round. A drawn entry leaves the pool, so no prize is
    /// won twice in one round, and listReward collects the wins that Close pays out.
    /// </summary>
    private List<BoxRewardDataTemp> listRewardTemp = new List<BoxRewardDataTemp>();
    /// <summary>
    /// Each key is a fresh int array compared by reference, so every entry is distinct; the array
    /// holds an inclusive weight range.
    /// </summary>
    private Dictionary<int[], BoxRewardDataTemp> dicWeightTable = new Dictionary<int[], BoxRewardDataTemp>();
    private int videoNum;
    /// <summary>
    /// Keys left in the current fill. It starts at 3 and never goes above the three KeyItem slots,
    /// and RefreshKey relies on that to index them.
    /// </summary>
    private double keyNum;

    private List<BoxRewardDataTemp> listReward = new List<BoxRewardDataTemp>();
    private Action callBack;
    private BoxRewardDataItem dataItem;

    protected override void InitView()
    {
        base.InitView();

        for (int i = 0; i < BoxItemArray.Length; i++)
        {
            BoxItemArray[i] = new BoxItem(GetChildElement<Transform>("BoxItem" + (i + 1)));
        }

        for (int i = 0; i < KeyItemArray.Length; i++)
        {
            KeyItemArray[i] = new KeyItem(GetChildElement<Transform>("KeyItem" + (i + 1)));
        }

        picRewardIcon = GetChildElement<Image>("picRewardIcon");
        btnVideo = GameTool.SetBtnFunc(GetChildElement<Button>("btnVideo"), OnBtnVidoeClick);
        btnNoThanks = GameTool.SetBtnFunc(GetChildElement<Button>("lblNoThanks"), OnBtnNoThanksClick);
        groupKeyItem = GetChildElement<Transform>("GroupKey").gameObject;
        btnClose = GameTool.SetBtnFunc(GetChildElement<Button>("btnClose"), OnBtnCloseClick);
        lblRewardNum = GetChildElement<Text>("lblRewardNum");
    }

    public double KeyNum
    {
        get { return keyNum; }
    }

    protected override void Open()
    {
        base.Open();

        videoNum = 0;
        keyNum = 3;

        listReward.Clear();

        dataItem = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetItemData;
        listRewardTemp.Clear();
        // The pool is copied into this view's own list, so drawing rewards removes entries here
        // and not from the data item's list.
        listRewardTemp.AddRange(dataItem.listRewardTemp);

        for (int i = 0; i < BoxItemArray.Length; i++)
        {
            // Closing each box through IsOpen also clears the reward it kept from the previous
            // round.
            BoxItemArray[i].IsOpen = false;
        }

        RefreshBestReward();
        Refresh();
    }

    public void Show(Action action)
    {
        callBack = action;
    }

    private void Refresh()
    {
        RefreshKey();
        // With keys left, only the key row shows. Without keys, the ad button (if ads are enabled
        // for keyOpen) and No Thanks show for the first two times. Once videoNum reaches 2, for
        // example after two ad refills, only Close shows.
        bool hasKey = keyNum > 0;
        groupKeyItem.SetActive(hasKey);
        btnVideo.gameObject.SetActive(!hasKey && SDKManager.IsEnabledAd(ADTrigger.keyOpen));
        btnClose.gameObject.SetActive(!hasKey);
        btnNoThanks.gameObject.SetActive(!hasKey);

        if (!hasKey)
        {
            bool hasVideoLeft = videoNum < 2;
            btnVideo.gameObject.SetActive(hasVideoLeft && SDKManager.IsEnabledAd(ADTrigger.keyOpen));
            btnNoThanks.gameObject.SetActive(hasVideoLeft);
            btnClose.gameObject.SetActive(!hasVideoLeft);
        }
    }

    private void RefreshBestReward()
    {
        // The banner reads BestRewardId from the current item and shows that reward the way a box
        // does: the amount for gold, the actor icon for a skin.
        int id = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetItemData.DataTemp.BestRewardId;
        BoxRewardDataTemp itemTemp = DataModuleManger.GetDataModule<BoxRewardDataModule>().GetTempData(id);
        int itemID;
        ItemType type = itemTemp.GetRewardType(out itemID);
        Sprite sp = null;
        switch (type)
        {
            case ItemType.Gold:
                sp = PlayerInfo.getInstance.GetItemIcon(ItemType.Gold, "");
                lblRewardNum.text = GameTool.GoldToString(itemTemp.Num);
                break;
            case ItemType.Skin:
                sp = ResourcesManager.GetSprite(DataModuleManger.GetDataModule<ActorDataModule>().GetData(itemID).DataTemp.Icon, true);

                lblRewardNum.text = "";
                break;
        }

        picRewardIcon.sprite = sp;
    }

    private void RefreshKey()
    {
        // Refresh Key,Max 3
        for (int i = 0; i < KeyItemArray.Length; i++)
        {
            KeyItemArray[i].SetActive(false);
        }

        // keyNum is a double, so the loop runs once for each whole key below it; with keyNum 2 it
        // shows slots 0 and 1.
        for (int i = 0; i < keyNum; i++)
        {
            KeyItemArray[i].SetActive(true);
        }
    }

    protected override void Close()
    {
        base.Close();

        PlayerInfo.getInstance.Cost(ItemType.Key, keyNum, true);

        //reward
        for (int i = 0; i < listReward.Count; i++)
        {
            int itemID;
            ItemType type = listReward[i].GetRewardType(out itemID);
            // Gold is paid by its Num amount, and a skin by its itemID.
            switch (type)
            {
                case ItemType.Gold:
                    PlayerInfo.getInstance.SendReward(type, listReward[i].Num, false);
                    break;
                case ItemType.Skin:
                    PlayerInfo.getInstance.SendReward(type, itemID, false);
                    break;
            }

            listReward[i].RewardItemID = -1;
        }
        DataModuleManger.GetDataModule<BoxRewardDataModule>().BoxRewardIndex++;

        if (callBack != null)
        {
            // The callback from Show runs once and is then cleared, so a later close without a new
            // Show calls nothing.
            callBack();
            callBack = null;
        }
    }

    private void OnBtnCloseClick()
    {
        UIManager.getInstance.Close<BoxRewardUI>(null);
    }

    private void OnBtnNoThanksClick()
    {
        UIManager.getInstance.Close<BoxRewardUI>(null);
    }

    private void OnBtnVidoeClick()
    {
        SDKManager.ShowVideo(ADTrigger.keyOpen, DoReward);
    }

    private void DoReward()
    {
        // Each ad refill counts toward the two-video limit in Refresh and restores all three keys.
        videoNum++;
        keyNum = 3;
        Refresh();
    }

    public BoxRewardDataTemp RandomBoxReward()
    {
        // Returns null when no keys are left, and also when nothing matches, as with an empty
        // pool.
        if (keyNum <= 0)
        {
            return null;
        }

        dicWeightTable.Clear();

        //random
        int total = 0;
        for (int i = 0; i < listRewardTemp.Count; i++)
        {
            // Left-to-right evaluation reads total before it grows. Weights 5, 3, 2 give ranges
            // 1-5, 6-8 and 9-10, and total ends at 10. A zero weight yields an empty range that
            // can never be chosen.
            dicWeightTable[new int[] { total + 1, total += listRewardTemp[i].Weight }] = listRewardTemp[i];
        }

        // Integer Random.Range excludes its upper bound, so the draw runs from 1 to total. With
        // total 10, a draw of 7 falls in 6-8 and selects the second entry.
        int index = UnityEngine.Random.Range(1, total + 1);
        // The ranges don't overlap, so the dictionary's enumeration order doesn't change which
        // entry is picked.
        foreach (KeyValuePair<int[], BoxRewardDataTemp> item in dicWeightTable)
        {
            if (index >= item.Key[0] && index <= item.Key[1])
            {
                listRewardTemp.Remove(item.Value);
                listReward.Add(item.Value);

                keyNum--;
                RefreshKey();
                Refresh();
                return item.Value;
            }
        }

        return null;
    }
}
