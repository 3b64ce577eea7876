using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the task screen: the task's text, its progress and reward, and a claim button shown
/// once the task is complete.
/// </summary>
public class TaskItem : UIBase
{
    private Text lblDes;
    private Text lblProgress;
    private Text lblReward;
    private Button btnReceive;
    private TaskDataItem data;

    protected override void InitView()
    {
        base.InitView();
        lblDes = GetChildElement<Text>("lblDes");
        lblProgress = GetChildElement<Text>("lblProgress");
        lblReward = GetChildElement<Text>("lblReward");
        btnReceive = GetChildElement<Button>("btnReceive").SetBtnFunc(OnBtnReceiveClick);
    }

    public void RefreshItem(TaskDataItem data)
    {
        this.data = data;
        int progress = Mathf.Min(PlayerInfo.getInstance.DicTaskID[data.DataTemp.ID], data.DataTemp.Total);
        // Des holds a language id; its text has an X for the task's total.
        lblDes.text = int.Parse(data.DataTemp.Des).ToLangeuage().Replace("X", data.DataTemp.Total.ToString());
        lblProgress.text = progress + "/" + data.DataTemp.Total;
        lblReward.text = GameTool.GoldToString(data.RewardValue);
        btnReceive.gameObject.SetActive(data.TaskState == TaskState.Complete);
    }

    private void OnBtnReceiveClick()
    {
        PlayerInfo.getInstance.OnReceivedTaskReward(data.DataTemp.ID);
    }
}
