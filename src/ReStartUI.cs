/*
 * Shows a five-second countdown popup that offers a restart through a rewarded video. When the
 * countdown expires, or when the player quits, it closes and switches the game to End. The task
 * field links these paths: whichever path finishes first clears it, so the others can see the
 * countdown is over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 重新开始弹窗
/// </summary>
public class ReStartUI : UIBase
{
    private Button btnReStart;

    private Button btnQuit;

    private Image picSliderValue;

    /// <summary>
    /// Handle of the countdown coroutine; it is set to null when the countdown expires, or on quit
    /// or restart.
    /// </summary>
    private TaskManager.TaskState task;

    private float closeTime;

    protected override void InitView()
    {
        base.InitView();
        btnReStart = GetChildElement<Button>("btnVideo").SetBtnFunc(OnBtnReStartClick);
        btnQuit = GetChildElement<Button>("btnQuit").SetBtnFunc(OnBtnQuitClick);
        picSliderValue = GetChildElement<Image>("picSliderValue");
    }

    protected override void Open()
    {
        base.Open();
        // Reset on every open so that a reopened popup counts down from zero again.
        closeTime = 0;
        picSliderValue.fillAmount = 0;

        task = TaskManager.CreateTask(YieldClose());

        // Without an enabled ad for ReStartGame, the only ways out are quitting or waiting for the
        // timeout.
        btnReStart.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.ReStartGame));
    }

    private void OnBtnReStartClick()
    {
        SDKManager.ShowVideo(ADTrigger.ReStartGame, Restart);
    }

    WaitForSeconds _waitForSeconds = new WaitForSeconds(1);
    private void Restart()
    {
        // The countdown must stop before closing so that it cannot later close the popup again or
        // end the game after a restart; once it has ended the game, a late video restarts nothing.
        if (task == null)
            return;
        task.Stop();
        task = null;
        SingleBase<PlayerInfo>.getInstance.Restart();
        UIManager.getInstance.Close<ReStartUI>();
    }

    private void OnBtnQuitClick()
    {
        // The countdown is stopped first so it cannot close the popup or end the game a second
        // time.
        task.Stop();
        task = null;
        UIManager.getInstance.Close<ReStartUI>();
        SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
    }

    private IEnumerator YieldClose()
    {
        // The slider fills as closeTime/5, e.g. 0.4 after two seconds. The check runs after each
        // frame's increment, so the loop ends on the first frame at or past five seconds.
        while (closeTime < 5)
        {
            yield return null;
            closeTime += Time.deltaTime;
            picSliderValue.fillAmount = closeTime / 5;

        }
        // Cleared before closing so that a video finishing after the timeout finds no task and
        // skips the restart.
        task = null;
        UIManager.getInstance.Close<ReStartUI>();
        SingletonMono<GameManager>.Instance.ChangeState(GameState.End);
    }
}
