using UnityEngine;

/// <summary>
/// The start: shows the loading screen while it loads the data and builds what the scene holds, then
/// brings the game to Ready and opens the offline screen after a minute or more away; hands the
/// application messages on as events and saves the leave time.
/// </summary>
public class GameApp : MonoBehaviour
{
    /// <summary>
    /// Seconds since the start.
    /// </summary>
    public static float GameTime => Time.realtimeSinceStartup;

    void Start()
    {
        // The UI camera stands where one screen pixel is one unit on the UI root's plane, the
        // root's origin at the screen's centre.
        Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        uiCamera.transform.position = new Vector3(0, 0, -Screen.height * 0.5f / Mathf.Tan(uiCamera.fieldOfView * 0.5f * Mathf.Deg2Rad));
        SingleBase<UIManager>.getInstance.SetUICamera(uiCamera);
        SingleBase<UIManager>.getInstance.SetUIRoot(new GameObject("UIRoot").AddComponent<Canvas>().transform);
        LoadSceneUI loadSceneUI = SingleBase<UIManager>.getInstance.Open<LoadSceneUI>();
        loadSceneUI.Init(1, OnLoadComplete, true);

        SingleBase<DataModuleManger>.getInstance.RegisterDataModule();
        SingleBase<PlayerInfo>.getInstance.Init();

        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("MapControl").AddComponent<MapControl>();
        Instantiate(Resources.Load<GameObject>("Prefab/Game/Player"));
        Instantiate(Resources.Load<GameObject>("Prefab/Game/MainCamera"));

        SDKManager.Init();
        loadSceneUI.SetProgress(1);
    }

    void OnLoadComplete()
    {
        SingleBase<UIManager>.getInstance.Close<LoadSceneUI>();
        SingletonMono<GameManager>.Instance.ChangeState(GameState.Ready);

        long offlineTime = GameTool.GetTime() - PlayerPrefsTools.GetData<long>("OffLineTime", GameTool.GetTime());
        if (offlineTime >= 60)
        {
            SingleBase<UIManager>.getInstance.Open<OffLineUI>().Refresh(offlineTime);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        EventManager.Call(EventNames.APPLICATION_FOCUS, focus);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            PlayerPrefsTools.SetData("OffLineTime", GameTool.GetTime());
        }
        EventManager.Call(EventNames.APPLICATION_PAUSE, pause);
    }

    void OnApplicationQuit()
    {
        PlayerPrefsTools.SetData("OffLineTime", GameTool.GetTime());
        EventManager.Call(EventNames.APPLICATION_Quit);
    }
}
