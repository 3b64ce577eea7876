/*
 * Drives a loading bar that eases toward a reported progress value and fires a callback when a
 * target proportion is reached. OnReset starts a per-frame coroutine through TaskManager, and
 * callers then feed it progress with SetProgress. The coroutine moves the shown value toward that
 * progress, updates the fill and the percentage label, and completes once both reach Proportion.
 * Close stops the coroutine and drops the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneUI : UIBase
{
    private Image picSlider;
    private Text lblSlider;
    private TaskManager.TaskState loadTask;
    private float nowProgress;
    private float allProgress;
    private float Proportion; //归一化进度百分比值
    private Action onCompleteEvent; //加载完成后调用的回调事件
    protected override void InitView()
    {
        base.InitView();

        picSlider = GetChildElement<Image>("picSlider");
        lblSlider = GetChildElement<Text>("lblSlider");
    }

    protected override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <param name="Proportion">归一化百分比</param>
    /// <param name="onCompleteEvent">进度完成后的回调操作</param>
    /// <param name="isReset">加载上首次进入游戏时第一个界面不需要重置</param>
    public void Init(float Proportion, Action onCompleteEvent = null, bool isReset = false)
    {
        // The reset runs before the new values are stored, because OnReset clears Proportion and
        // the callback. Without isReset, no new loading task is started here.
        if (isReset)
            OnReset();

        this.Proportion = Proportion;
        this.onCompleteEvent = onCompleteEvent;
    }

    //重置Slider
    public void OnReset()
    {
        onCompleteEvent = null;
        nowProgress = 0;
        allProgress = 0;
        Proportion = 0;
        // Each reset starts a new coroutine task and keeps only its handle in loadTask.
        loadTask = TaskManager.CreateTask(YieldLoad(), true);
    }

    //设置进度
    public void SetProgress(float p)
    {
        allProgress = p;
    }

    IEnumerator YieldLoad()
    {
        yield return null;

        while (true)
        {

            // The shown value climbs 2 per second and never passes the reported progress, so going
            // from 0 to 1 takes about half a second.
            nowProgress += Time.deltaTime * 2f;
            if (nowProgress > allProgress)
            {
                nowProgress = allProgress;
            }

            RefreshProgress(nowProgress);

            // Completion needs both the reported progress to reach Proportion and the displayed
            // bar to catch up. The callback is taken before it runs, so it runs once per Init.
            if (allProgress >= Proportion && nowProgress >= allProgress)
            {
                nowProgress = Proportion;
                if (onCompleteEvent != null)
                {
                    Action complete = onCompleteEvent;
                    onCompleteEvent = null;
                    complete();
                }
            }

            yield return null;
        }
    }

    void RefreshProgress(float progress)
    {
        picSlider.fillAmount = progress;
        // The percentage is truncated, so a progress of 0.456 shows 45%.
        lblSlider.text = string.Format("{0}({1}%)", GameTool.ToLangeuage(1046), (int)(progress * 100));
    }

    protected override void Close()
    {
        base.Close();
        onCompleteEvent = null;
        // loadTask is null if OnReset never ran.
        if (loadTask != null)
        {
            loadTask.Stop();
        }
    }
}
