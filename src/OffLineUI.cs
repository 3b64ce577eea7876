/*
 * Shows the gold earned while offline and pays it out, either once or multiplied after a rewarded
 * video, then closes itself. Refresh must run before a collect button is pressed, because it is
 * the only place rewardGold is set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 离线UI
/// </summary>
public class OffLineUI : UIBase
{
    private Text lblOffLineValue;

    private Button btnCollect;

    private Button btnVideo; //视频按钮

    private Text lblMultiple;//倍数

    private double rewardGold; //礼包奖励

    private int multiple; //倍数

    /// <summary>
    /// 初始化控件
    /// </summary>
    protected override void InitView()
    {
        base.InitView();
        lblOffLineValue = GetChildElement<Text>("lblOffLineValue");

        btnCollect = GetChildElement<Button>("btnCollect").SetBtnFunc(OnBtnCollectClick);
        btnVideo = GetChildElement<Button>("btnVideo").SetBtnFunc(OnBtnVideoClick);

        lblMultiple = GetChildElement<Text>("lblMultiple");
    }

    /// <summary>
    /// 刷新打开
    /// </summary>
    protected override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// 刷新离线界面
    /// </summary>
    public void Refresh(double offlineTime)
    {
        // Only whole minutes count: offlineTime 150 becomes (int)2.5 = 2, times
        // OffLineGoldPerMinute.
        rewardGold = (int)(offlineTime / 60) * GameConfig.OffLineGoldPerMinute;
        lblOffLineValue.text = GameTool.GoldToString(rewardGold);
        lblMultiple.text = "X" + GameConfig.OffLineVideoMultiple;
    }

    #region Onclick

    private void OnBtnCollectClick()
    {
        multiple = 1;
        DoReward();
    }

    private void OnBtnVideoClick()
    {
        // The multiplied reward is paid only inside the video completion callback; if that
        // callback never runs, nothing is paid and the window stays open.
        SDKManager.ShowVideo(ADTrigger.OffLine, () =>
        {
            multiple = GameConfig.OffLineVideoMultiple;
            DoReward();
        });
    }

    private void DoReward()
    {
        // The final amount is rewardGold times multiple, e.g. 1 for a plain collect and
        // OffLineVideoMultiple after a video.
        SingleBase<PlayerInfo>.getInstance.SendReward(ItemType.Gold, rewardGold * multiple, false);
        UIManager.getInstance.Close<OffLineUI>();
    }

    #endregion
}
