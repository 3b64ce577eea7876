/*
 * Runs the seven-day sign-in window. Open fills the reward slots and disables both collect
 * buttons. Selecting a slot, through the OnSelectSignRewardItem event, enables them when that day
 * can be collected. A collect click records whether a video was chosen, fetches server time behind
 * a loading mask, and pays through the selected data item only when the server reports today as
 * unsigned. After paying, the selection is re-run so the buttons reflect the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SignInUI : UIBase
{
    /// <summary>
    /// Filled from children named "SignRewardItem (1)" through "SignRewardItem (7)"; Open refreshes
    /// them by index from the module's data list.
    /// </summary>
    private SignRewardItem[] signRewardItems = new SignRewardItem[7];

    private Button btnCollect;

    private Button btnBack;

    private GameObject loadingMask;

    private Button btnVideoCollect;

    /// <summary>
    /// Chosen by the button pressed and read later, after the asynchronous server time arrives, by
    /// ServerTimeCallBack and DoReward.
    /// </summary>
    private bool isVideo;

    /// <summary>
    /// Set only by OnSelectSignRewardItem; before any selection it keeps its previous value,
    /// starting at 0.
    /// </summary>
    private int selectItemId;

    private SignInDataItem selectData;

    protected override void InitView()
    {
        base.InitView();
        btnCollect = GetChildElement<Button>("btnCollect").SetBtnFunc(OnBtnCollectClick);
        btnBack = GetChildElement<Button>("btnBack").SetBtnFunc(OnBtnCloseClick<SignInUI>);
        loadingMask = GetChildElement<Transform>("LoadingMask").gameObject;
        btnVideoCollect = GetChildElement<Button>("btnVideoCollect").SetBtnFunc(OnBtnVideoCollectClick);

        for (int i = 0; i < signRewardItems.Length; i++)
        {
            signRewardItems[i] = GetChildElement<SignRewardItem>(string.Format("SignRewardItem ({0})", i + 1));
        }

    }

    protected override void OnActive()
    {
        base.OnActive();
        EventManager.Add("OnSelectSignRewardItem", OnSelectSignRewardItem);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnSelectSignRewardItem", OnSelectSignRewardItem);
    }

    protected override void Open()
    {
        base.Open();
        loadingMask.SetActive(false);
        // Both buttons stay disabled until a slot is selected, because only OnSelectSignRewardItem
        // turns them back on.
        btnCollect.interactable = false;
        btnVideoCollect.interactable = false;

        btnVideoCollect.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.keyOpen));

        System.Collections.Generic.List<SignInDataItem> list = DataModuleManger.GetDataModule<SignInDataModule>().listData;
        for (int i = 0; i < list.Count; i++)
        {
            signRewardItems[i].Refresh(list[i]);
        }
        isVideo = false;
    }

    #region Onclick

    private void OnBtnCollectClick()
    {
        // Collectability is rechecked at click time instead of relying only on the button's
        // interactable state.
        if (GetInteractable(selectItemId))
        {
            isVideo = false;
            GetServetTime();
        }
    }

    private void OnBtnVideoCollectClick()
    {
        if (GetInteractable(selectItemId))
        {
            isVideo = true;
            GetServetTime();
        }
    }

    #endregion

    private void GetServetTime()
    {
        // The mask covers the window while the time request is pending and is removed first thing
        // in the callback.
        loadingMask.SetActive(true);
        GameTool.GetServetTime(ServerTimeCallBack);
    }

    private void ServerTimeCallBack(bool isServer, DateTime time)
    {
        loadingMask.SetActive(false);
        if (isServer)
        {
            // A fresh server time is required even when one was cached. A non-server result falls
            // through to the same tip shown when today is already signed.
            if (DataModuleManger.GetDataModule<SignInDataModule>().IsSignInToDay(time))
            {//今天已经签到过
                PopupBoxManager.ShowTip(GameTool.ToLangeuage(1001));
            }
            else
            {
                if (isVideo)
                {
                    // On the video path, the reward is granted only inside the video completion
                    // callback.
                    SDKManager.ShowVideo(ADTrigger.SignIn, () =>
                    {
                        DoReward(time);
                    });
                }
                else
                {
                    DoReward(time);
                }
            }
            return;
        }
        PopupBoxManager.ShowTip(GameTool.ToLangeuage(1001));
    }

    private void DoReward(DateTime time)
    {
        // After collecting with the server time and the video flag, the same ID is re-selected so
        // the buttons are re-evaluated; with a cached server time they now turn off.
        selectData.OnCollect(time, isVideo);
        OnSelectSignRewardItem(selectData.DataTemp.ID);
    }

    private void OnSelectSignRewardItem(object v)
    {
        selectItemId = (int)v;
        selectData = DataModuleManger.GetDataModule<SignInDataModule>().GetData(selectItemId);
        // The day must exist and report IsCanCollect; a missing ID disables both buttons.
        bool result = selectData != null && selectData.IsCanCollect;

        if (GameTool.IsServerTimeDownload)
        {
            // When server time is cached, the buttons also stay off if today is already signed.
            bool isCanCollect = result && !DataModuleManger.GetDataModule<SignInDataModule>().IsSignInToDay(GameTool.ServerTime);
            btnCollect.interactable = isCanCollect;
            btnVideoCollect.interactable = isCanCollect;
        }
        else
        {
            btnCollect.interactable = result;
            btnVideoCollect.interactable = result;
        }
    }

    /// <summary>
    /// 按钮是否可点击
    /// </summary>
    /// <param name="dataId"></param>
    /// <returns></returns>
    private bool GetInteractable(int dataId)
    {
        SignInDataItem data = DataModuleManger.GetDataModule<SignInDataModule>().GetData(dataId);
        // A missing data item counts as not collectable rather than throwing.
        if (data == null) return false;
        return data.IsCanCollect;
    }
}
