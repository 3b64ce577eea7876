/*
 * Drives the main game screen: the ready-state menu, the in-game status display, the settings
 * panel, the hit effect and the new-user guide hints. InitView looks up every widget by child name
 * and attaches the button handlers. OnActive and OnDisActive add and remove the same five event
 * handlers. Open chooses between guide mode and the normal layout. In normal mode it also checks
 * whether the sign-in window should open. OnGameStateChange then shows or hides widget groups
 * according to the current GameManager state. The guide methods step the index through the level's
 * player path, moving the light button and finger tween to each point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Tween;
using System;

/// <summary>
/// 游戏界面的UI
/// </summary>
public class MainUI : UIBase
{
    /// <summary>
    /// Index 0 is the "on" icon and index 1 the "off" icon; they are always set as opposites of
    /// SoundManager.IsVibrate.
    /// </summary>
    private GameObject[] objVibration = new GameObject[2];

    /// <summary>
    /// Same on/off layout as objVibration, driven by SoundManager.IsSound.
    /// </summary>
    private GameObject[] objSound = new GameObject[2];

    private Button btnSetting;

    /// <summary>
    /// Showing the panel only activates it; hiding it plays this scale tween backwards and
    /// deactivates the panel in the completion callback.
    /// </summary>
    private TweenScale groupSetting;

    private Button btnSound;  //音效开关

    private Button btnVibration;  //震动开关

    private Button btnStartGame; //开始

    private Text lblGoldValue;

    private Transform groupGold;

    private Button btnAddGold;

    private Button btnTask;

    private Button btnSelectActor;

    private Text lblLevel;

    private Button btnSign;

    private Button btnPause;

    private GameObject enemyTotal;

    private Text lblEnemyTotal;

    private GameObject picTaskPrompt;

    private GameObject hitEffect;

    /// <summary>
    /// Filled from the children of the BEhit node in InitView; each hit shows exactly one randomly
    /// chosen child.
    /// </summary>
    private GameObject[] hitEffectPool; //子弹撞击效果节点

    private GameObject picReadMask;//准备遮罩

    private GameObject picGameMask;//开始游戏遮罩

    /// <summary>
    /// Its delay plus duration decides how long the hit effect stays visible before
    /// YieldCloseHitTween hides it.
    /// </summary>
    private TweenBase hitTween; //显示后延时关闭

    private GameObject Logo;

    /// <summary>
    /// Three key slots; the first N are shown, where N is the player's Key item count.
    /// </summary>
    private Image[] picKeyItem = new Image[3];

    /// <summary>
    /// Used as the reference rect when RefreshFinger converts a world path point into local UI
    /// coordinates.
    /// </summary>
    public RectTransform rt;

    #region Guide
    private Button btnGuideLight;

    private TweenPosition twnFinger;
    #endregion

    private GameObject Gameing;

    private GameObject guide;

    private GameObject rewardLevelPrompt;

    private GameObject groupKey; //道具

    /// <summary>
    /// Holds the requested state. It turns false as soon as the close tween starts, so while that
    /// tween plays it can differ from groupSetting's active flag.
    /// </summary>
    private bool settingActive;

    protected override void InitView()
    {
        base.InitView();
        rt = transform.GetComponent<RectTransform>();
        // Each lookup is by child name, and handlers are attached once here; later visibility is
        // handled by Open and OnGameStateChange.
        btnSetting = GetChildElement<Button>("btnSetting").SetBtnFunc(OnBtnSettingClick);

        btnStartGame = GetChildElement<Button>("btnStartGame").SetBtnFunc(OnBtnStartGameClick);


        // GroupSetting is searched under the settings button, and the sound and vibration buttons
        // are then searched inside it.
        groupSetting = btnSetting.transform.FindObj<TweenScale>("GroupSetting");
        btnSound = groupSetting.transform.FindObj<Button>("btnSound").SetBtnFunc(OnBtnSoundClick);
        btnVibration = groupSetting.transform.FindObj<Button>("btnVibration").SetBtnFunc(OnBtnVibrationClick);
        objVibration[0] = GetChildElement<Transform>("picVibrationOn").gameObject;
        objVibration[1] = GetChildElement<Transform>("picVibrationOff").gameObject;

        objSound[0] = GetChildElement<Transform>("picSoundOn").gameObject;
        objSound[1] = GetChildElement<Transform>("picSoundOff").gameObject;

        groupGold = GetChildElement<Transform>("GroupGold");
        lblGoldValue = GetChildElement<Text>("lblGoldValue");
        btnAddGold = GetChildElement<Button>("btnAdd").SetBtnFunc(OnBtnAddGoldClick);

        btnSelectActor = GetChildElement<Button>("btnSelectActor").SetBtnFunc(OnBtnSelectActorClick);
        btnTask = GetChildElement<Button>("btnTask").SetBtnFunc(OnBtnTaskClick);
        lblLevel = GetChildElement<Text>("lblLevel");

        btnSign = GetChildElement<Button>("btnSign").SetBtnFunc(OnBtnSignClick);
        btnPause = GetChildElement<Button>("btnPause").SetBtnFunc(OnBtnPauseClick);

        enemyTotal = GetChildElement<Transform>("EnemyTotal").gameObject;
        lblEnemyTotal = GetChildElement<Text>("lblEnemyTotal");

        picTaskPrompt = GetChildElement<Transform>("picTaskPrompt").gameObject;

        hitEffect = GetChildElement<Transform>("BEhit").gameObject;
        // The pool is sized from the child count at this moment, so children added later are not
        // part of the random choice.
        hitEffectPool = new GameObject[hitEffect.transform.childCount];
        hitTween = hitEffect.GetComponent<TweenBase>();

        for (int i = 0; i < hitEffect.transform.childCount; i++)
        {
            hitEffectPool[i] = hitEffect.transform.GetChild(i).gameObject;
        }

        picReadMask = GetChildElement<Transform>("picBeforestart").gameObject;
        picGameMask = GetChildElement<Transform>("picMask").gameObject;

        Logo = GetChildElement<Transform>("Logo").gameObject;

        btnPause.gameObject.SetActive(false);

        #region Guide
        btnGuideLight = GetChildElement<Button>("btnLight").SetBtnFunc(OnBtnLightClick);
        twnFinger = GetChildElement<TweenPosition>("picFinger");
        #endregion

        Gameing = GetChildElement<Transform>("Gameing").gameObject;
        guide = GetChildElement<Transform>("Guide").gameObject;
        rewardLevelPrompt = GetChildElement<Transform>("RewardLevelPropmt").gameObject;

        groupKey = GetChildElement<Transform>("GroupKey").gameObject;
        for (int i = 0; i < picKeyItem.Length; i++)
        {
            // Each slot is the child "Image" under "Key1", "Key2" and "Key3" inside GroupKey.
            picKeyItem[i] = groupKey.transform.Find("Key" + (i + 1)).FindObj<Image>("Image");
        }
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Every Add here has a matching Remove in OnDisActive; a handler added without its Remove
        // would stay subscribed after the view deactivates.
        EventManager.Add("OnGameStateChange", OnGameStateChange);
        EventManager.Add("ITEM_NUM_CHANGE", OnItemNumChange);
        EventManager.Add("OnTaskStateChange", OnTaskStateChange);
        EventManager.Add("OnReceivedTaskReward", OnReceivedTaskReward);
        EventManager.Add("OnEnemyDie", RefreshKillEnemy);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnGameStateChange", OnGameStateChange);
        EventManager.Remove("ITEM_NUM_CHANGE", OnItemNumChange);
        EventManager.Remove("OnTaskStateChange", OnTaskStateChange);
        EventManager.Remove("OnReceivedTaskReward", OnReceivedTaskReward);
        EventManager.Remove("OnEnemyDie", RefreshKillEnemy);
    }

    protected override void Open()
    {
        base.Open();
        // In guide mode only the Guide root is visible, and the early return below skips all
        // normal-mode setup, including the sign-in check.
        guide.SetActive(SingletonMono<GameManager>.Instance.IsNewUserGuide);
        Gameing.SetActive(!SingletonMono<GameManager>.Instance.IsNewUserGuide);

        if (SingletonMono<GameManager>.Instance.IsNewUserGuide)
        {
            // The finger and light button stay hidden until YieldOpenGuide places them 0.5 seconds
            // later.
            TaskManager.CreateTask(YieldOpenGuide());
            twnFinger.gameObject.SetActive(false);
            btnGuideLight.gameObject.SetActive(false);
            return;
        }

        hitEffect.SetActive(false);
        // Both calls are made directly rather than through events: a null payload builds the state
        // layout, and passing ItemType.Gold fills the gold label.
        OnGameStateChange(null);
        OnItemNumChange(ItemType.Gold);

        CheckTaskComplete();
        // The sign-in popup is considered only when some day is still unsigned. A cached server
        // time is used if it has already been downloaded; otherwise a request is made.
        if (!DataModuleManger.GetDataModule<SignInDataModule>().IsAllSignIn())
        {//没有全部签到完
            if (GameTool.IsServerTimeDownload)
            {
                ServerTimeCallBack(true, GameTool.ServerTime);
            }
            else
            {
                GameTool.GetServetTime(ServerTimeCallBack);
            }
        }
    }

    private void ServerTimeCallBack(bool isServer, DateTime time)
    {
        // The window opens only with a real server time, when today is not yet signed and the game
        // is still in Ready. If the callback arrives after play has started, nothing opens.
        if (isServer)
        {
            if (!DataModuleManger.GetDataModule<SignInDataModule>().IsSignInToDay(time))
            {//今天还没签到
                if (SingletonMono<GameManager>.Instance.GameState == GameState.Ready)
                {//可以打开签到
                    UIManager.getInstance.Open<SignInUI>();
                }
            }
        }
    }

    private IEnumerator YieldOpenGuide()
    {
        yield return new WaitForSeconds(0.5f);
        RefreshFinger();
    }

    #region 游戏事件

    /// <summary>
    /// 游戏状态修改
    /// </summary>
    /// <param name="o"></param>
    private void OnGameStateChange(object o)
    {
        // Only Ready and Gameing are told apart. Any other state hides both widget groups and
        // still takes the RefreshGameReadyUI branch, because isGaming is false.
        bool isReady = SingletonMono<GameManager>.Instance.GameState == GameState.Ready;
        bool isGaming = SingletonMono<GameManager>.Instance.GameState == GameState.Gameing;

        Logo.SetActive(false);
        btnStartGame.gameObject.SetActive(isReady);
        btnSelectActor.gameObject.SetActive(isReady);
        btnSetting.gameObject.SetActive(isReady);
        btnSign.gameObject.SetActive(isReady);
        groupGold.gameObject.SetActive(isReady);
        btnTask.gameObject.SetActive(isReady);

        picGameMask.SetActive(isGaming);
        picReadMask.SetActive(isReady);

        groupKey.SetActive(isGaming);

        enemyTotal.gameObject.SetActive(isGaming);

        if (isGaming)
        {
            RefreshGamingUI();
        }
        else
        {
            RefreshGameReadyUI();
        }
    }

    private void RefreshGameReadyUI()
    {
        // Every "X" in the localized text is replaced by the current level, e.g. level 7 puts "7"
        // where the X was.
        lblLevel.text = GameTool.ToLangeuage(1004).Replace("X", SingleBase<PlayerInfo>.getInstance.CurrLevel.ToString());
    }

    private void RefreshGamingUI()
    {
        RefreshKillEnemy(null);

        // This only ever turns the prompt on; the method never hides it.
        if (SingletonMono<MapControl>.Instance.CurrLevelItem.DataTemp.DataTemp.IsRewardLevel == 1)
            rewardLevelPrompt.SetActive(true);

        for (int i = 0; i < picKeyItem.Length; i++)
        {
            // Slot i is shown when i is below the key count, e.g. 2 keys shows slots 0 and 1 and
            // hides slot 2; any count of 3 or more shows all three.
            picKeyItem[i].gameObject.SetActive(i < SingleBase<PlayerInfo>.getInstance.GetItemCount(ItemType.Key));
        }
    }

    private void RefreshKillEnemy(object v)
    {
        // Shows TriggerCount over EnemyTotal, e.g. "3/10". It is also the OnEnemyDie handler, so
        // the counter updates on each kill.
        lblEnemyTotal.text = SingletonMono<MapControl>.Instance.CurrLevelItem.TriggerCount.ToString() + "/" + SingletonMono<MapControl>.Instance.CurrLevelItem.EnemyTotal.ToString();
    }

    public bool SettingActive
    {
        get
        {
            return settingActive;
        }
        private set
        {
            // The setter acts only when the request differs from the panel's active flag. For
            // example, clicking during the close tween asks for true while the panel is still
            // active, so nothing happens and settingActive stays false.
            if (value && !groupSetting.gameObject.activeSelf)
            {
                settingActive = true;
                groupSetting.gameObject.SetActive(true);
                // The icons are re-synced from SoundManager each time the panel opens, so changes
                // made elsewhere are picked up.
                objVibration[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsVibrate);
                objVibration[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsVibrate);
                objSound[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsSound);
                objSound[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsSound);
            }
            else if (!value && groupSetting.gameObject.activeSelf)
            {
                settingActive = false;
                groupSetting.PlayBackwards(() =>
                {
                    groupSetting.gameObject.SetActive(false);
                });
            }
        }
    }

    #endregion

    #region 按钮事件

    private void OnBtnSettingClick()
    {
        SettingActive = !SettingActive;
    }

    private void OnBtnSoundClick()
    {
        // The flag is flipped first, and both icons are then set from the new value.
        SingleBase<SoundManager>.getInstance.IsSound = !SingleBase<SoundManager>.getInstance.IsSound;
        objSound[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsSound);
        objSound[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsSound);
    }

    private void OnBtnVibrationClick()
    {
        SingleBase<SoundManager>.getInstance.IsVibrate = !SingleBase<SoundManager>.getInstance.IsVibrate;
        objVibration[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsVibrate);
        objVibration[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsVibrate);
    }

    private void OnBtnStartGameClick()
    {
        SingletonMono<GameManager>.Instance.ChangeState(GameState.Gameing);
    }

    private void OnBtnSelectActorClick()
    {
        SingleBase<UIManager>.getInstance.Open<SkinUI>();
    }

    private void OnBtnAddGoldClick()
    {
    }

    private void OnBtnTaskClick()
    {
        UIManager.getInstance.Open<TaskUI>();
    }

    private void OnBtnSignClick()
    {
        UIManager.getInstance.Open<SignInUI>();
    }

    private void OnBtnPauseClick()
    {
    }

    #endregion

    private void OnItemNumChange(object v)
    {
        // The payload must be a boxed ItemType. Item types other than Gold and Key change nothing
        // here.
        ItemType type = (ItemType)v;
        switch (type)
        {
            case ItemType.Gold:
                lblGoldValue.text = GameTool.GoldToString(SingleBase<PlayerInfo>.getInstance.GetItemCount(ItemType.Gold));
                break;
            case ItemType.Key:
                for (int i = 0; i < picKeyItem.Length; i++)
                {
                    picKeyItem[i].gameObject.SetActive(i < SingleBase<PlayerInfo>.getInstance.GetItemCount(ItemType.Key));
                }
                break;
        }
    }

    private void OnTaskStateChange(object v)
    {
        CheckTaskComplete();
    }

    private void OnReceivedTaskReward(object v)
    {
        CheckTaskComplete();
    }

    private void CheckTaskComplete()
    {
        // The prompt shows if any task in the player's DicTaskID is Complete; the loop stops at
        // the first one it finds, and an empty dictionary leaves the prompt hidden.
        bool isComplete = false;
        foreach (var pair in SingleBase<PlayerInfo>.getInstance.DicTaskID)
        {
            TaskDataItem item = PlayerInfo.TaskDataModule.GetData(pair.Key);
            if (item.TaskState == TaskState.Complete)
            {
                isComplete = true;
                break;
            }
        }
        picTaskPrompt.SetActive(isComplete);
    }

    /// <summary>
    /// Handle of the pending hide coroutine; it is null when no hide is scheduled.
    /// </summary>
    private TaskManager.TaskState yieldCloseHitTween;

    public void ShowHitEffect()
    {
        // Stopping the previous hide restarts the timer, so rapid hits keep the effect visible for
        // the full time after the last hit.
        if (yieldCloseHitTween != null)
        {
            yieldCloseHitTween.Stop();
        }
        hitEffect.SetActive(true);
        // The integer Random.Range excludes its upper bound, so index is a valid pool slot and
        // exactly one child is active.
        int index = UnityEngine.Random.Range(0, hitEffectPool.Length);
        for (int i = 0; i < hitEffectPool.Length; i++)
        {
            hitEffectPool[i].SetActive(i == index);
        }
        yieldCloseHitTween = TaskManager.CreateTask(YieldCloseHitTween());
    }

    private IEnumerator YieldCloseHitTween()
    {
        // With delay 0.1 and duration 0.4, for example, the effect hides 0.5 seconds after the
        // last hit.
        yield return new WaitForSeconds(hitTween.delay + hitTween.duration);
        hitEffect.SetActive(false);
        yieldCloseHitTween = null;
    }

    public void ShowGoldAnimation(double gold, Vector3 from = default(Vector3), Vector3 to = default(Vector3), bool ui = true)
    {
        // When ui is true, the caller's positions are ignored and the animation runs from the view
        // origin to the gold group. The gold amount is truncated to an int.
        if (ui)
        {
            from = Vector3.zero;
            to = groupGold.localPosition;
        }
        UICurrencyCollect.Get((int)gold, from, to, transform);
    }

    #region Guide

    private void OnBtnLightClick()
    {
        // The hints are hidden while the level item moves along the guide; GuideMoveComplete
        // advances the index and shows them again.
        btnGuideLight.gameObject.SetActive(false);
        twnFinger.gameObject.SetActive(false);
        SingletonMono<MapControl>.Instance.CurrLevelItem.GuideMove(GuideMoveComplete);
    }

    private void GuideMoveComplete()
    {
        SingletonMono<GameManager>.Instance.GuideIndex++;
        RefreshFinger();
    }

    private void RefreshFinger()
    {
        // Once the index reaches the path length, the hints are not shown again, so after the last
        // path point the guide stays hidden.
        if (SingletonMono<GameManager>.Instance.GuideIndex >= SingletonMono<MapControl>.Instance.CurrLevelItem.listPlayerPath.Count)
            return;

        btnGuideLight.transform.localPosition = GameTool.WorldToUI(SingletonMono<MapControl>.Instance.CurrLevelItem.listPlayerPath[SingletonMono<GameManager>.Instance.GuideIndex], rt);

        RectTransform trans = twnFinger.GetComponent<RectTransform>();

        // The finger sits to the right of and below the light. For example, a light at (0,0) that
        // is 100 wide with a 60x80 finger gives posX 0+50+30=80 and posY 0-50-40-20=-110. The
        // light's width is also used for the vertical offset.
        float posX = btnGuideLight.transform.localPosition.x + btnGuideLight.image.rectTransform.sizeDelta.x * 0.5f + trans.sizeDelta.x * 0.5f;
        float posY = btnGuideLight.transform.localPosition.y - btnGuideLight.image.rectTransform.sizeDelta.x * 0.5f - trans.sizeDelta.y * 0.5f - 20;

        twnFinger.from = new Vector3(posX, posY, 0);
        twnFinger.to = new Vector3(posX + 50, posY - 50, 0);
        // Resetting before PlayForward makes the tween restart from the new from position instead
        // of continuing from where it was.
        twnFinger.OnReset();
        twnFinger.PlayForward();

        twnFinger.gameObject.SetActive(true);
        btnGuideLight.gameObject.SetActive(true);
    }

    #endregion
}
