using UnityEngine;

/// <summary>
/// The start: loads the data, builds what the scene holds and brings the game to Ready; hands the
/// application messages on as events.
/// </summary>
public class GameApp : MonoBehaviour
{
    /// <summary>
    /// Seconds since the start.
    /// </summary>
    public static float GameTime => Time.realtimeSinceStartup;

    void Start()
    {
        SingleBase<DataModuleManger>.getInstance.RegisterDataModule();
        SingleBase<PlayerInfo>.getInstance.Init();

        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("MapControl").AddComponent<MapControl>();
        Instantiate(Resources.Load<GameObject>("Prefab/Game/Player"));
        Instantiate(Resources.Load<GameObject>("Prefab/Game/MainCamera"));

        // The UI camera stands where one screen pixel is one unit on the UI root's plane, the
        // root's origin at the screen's centre.
        Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        uiCamera.transform.position = new Vector3(0, 0, -Screen.height * 0.5f / Mathf.Tan(uiCamera.fieldOfView * 0.5f * Mathf.Deg2Rad));
        SingleBase<UIManager>.getInstance.SetUICamera(uiCamera);
        SingleBase<UIManager>.getInstance.SetUIRoot(new GameObject("UIRoot").AddComponent<Canvas>().transform);

        SDKManager.Init();
        SingletonMono<GameManager>.Instance.ChangeState(GameState.Ready);
    }

    void OnApplicationFocus(bool focus)
    {
        EventManager.Call(EventNames.APPLICATION_FOCUS, focus);
    }

    void OnApplicationPause(bool pause)
    {
        EventManager.Call(EventNames.APPLICATION_PAUSE, pause);
    }

    void OnApplicationQuit()
    {
        EventManager.Call(EventNames.APPLICATION_Quit);
    }
}
