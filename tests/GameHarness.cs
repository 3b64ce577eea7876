using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the host does, from clean state, and passes the host's input in.
/// </summary>
public static class Game
{
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// A fresh start: clean statics, PlayerPrefs in a new temporary file, a fixed seed; GameApp on a new
    /// GameObject, stepped until the loading screen has closed (one frame with loaded false). keepPrefs starts again on the same saved values; the time server
    /// answers with timeStatus, and timeReply if given.
    /// </summary>
    public static void Start(bool keepPrefs = false, int level = 1, int seed = 1, int timeStatus = 200, string timeReply = null, bool loaded = true)
    {
        Engine.Reset();
        ResetStatics();
        TimeServer.Reply = timeReply;
        TimeServer.Status = timeStatus;
        Environment.SetEnvironmentVariable("SERVER_TIME_URL", TimeServer.Url);
        if (!keepPrefs)
        {
            PlayerPrefs.SetPath(Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
        }
        if (level > 1)
        {
            // A player past the tutorial, on that level.
            PlayerPrefsTools.SetData("CurrLevel", level);
            PlayerPrefsTools.SetData("NewUserGuide", false);
        }
        UnityEngine.Random.InitState(seed);
        new GameObject("GameApp").AddComponent<GameApp>();
        Step();
        if (loaded)
        {
            StepUntil(() => !IsOpen<LoadSceneUI>());
        }
    }

    /// <summary>
    /// Every static of the game's types (and of the SingleBase/SingletonMono bases they close) back to its
    /// start value: non-readonly fields set to default, then the static constructor run again.
    /// </summary>
    static void ResetStatics()
    {
        var types = new HashSet<Type>();
        foreach (Type type in typeof(GameApp).Assembly.GetTypes())
        {
            for (Type t = type; t != null && t.Assembly == typeof(GameApp).Assembly; t = t.BaseType)
            {
                if (!t.ContainsGenericParameters)
                {
                    types.Add(t);
                }
            }
        }
        foreach (Type t in types)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
            if (t.TypeInitializer != null)
            {
                // Reflection's Invoke does nothing for a type already initialised; a direct call runs it again.
                var rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Steps until the condition holds; false if it never did within the frames.
    /// </summary>
    public static bool StepUntil(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Step();
        }
        return done();
    }

    /// <summary>
    /// Steps frames, a few milliseconds of real time apart, until the condition holds (for HTTP replies).
    /// </summary>
    public static bool WaitUntil(Func<bool> done, int milliseconds = 4000)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < milliseconds)
        {
            Step();
            Thread.Sleep(5);
        }
        return done();
    }

    /// <summary>
    /// The open views under the UI root, lowest sorting order first (as the host lists them).
    /// </summary>
    public static List<UIBase> OpenViews()
    {
        Transform root = SingleBase<UIManager>.getInstance.UIRoot;
        var views = new List<UIBase>();
        for (int i = 0; root != null && i < root.childCount; i++)
        {
            UIBase view = root.GetChild(i).GetComponent<UIBase>();
            if (view != null && view.gameObject.activeInHierarchy)
            {
                views.Add(view);
            }
        }
        return views.OrderBy(v => v.Canvas != null ? v.Canvas.sortingOrder : 0).ToList();
    }

    /// <summary>
    /// Clicks the active button of that name on the topmost open view that has one, then steps a frame.
    /// </summary>
    public static void Click(string name)
    {
        foreach (UIBase view in Enumerable.Reverse(OpenViews()))
        {
            Button button = view.GetComponentsInChildren<Button>().FirstOrDefault(b => b.isActiveAndEnabled && b.gameObject.name == name);
            if (button != null)
            {
                Assert.True(button.interactable, "button " + name + " is not interactable");
                button.onClick.Invoke();
                Step();
                return;
            }
        }
        throw new Exception("no active button " + name);
    }

    /// <summary>
    /// A tap at a screen point (pixels, origin bottom-left): down, then up, a frame each.
    /// </summary>
    public static void Tap(float x, float y)
    {
        Input.SetTouch(TouchPhase.Began, new Vector2(x, y));
        Step();
        Input.SetTouch(TouchPhase.Ended, new Vector2(x, y));
        Step();
    }

    /// <summary>
    /// The non-empty texts of the open view of that type, by node name (the last of a name wins).
    /// </summary>
    public static Dictionary<string, string> Texts<T>() where T : UIBase
    {
        T view = SingleBase<UIManager>.getInstance.GetView<T>();
        Assert.True(view != null && view.gameObject.activeInHierarchy, typeof(T) + " is not open");
        var texts = new Dictionary<string, string>();
        foreach (Text text in view.GetComponentsInChildren<Text>())
        {
            if (text.enabled && text.text != "")
            {
                texts[text.gameObject.name] = text.text;
            }
        }
        return texts;
    }

    public static bool IsOpen<T>() where T : UIBase
    {
        T view = SingleBase<UIManager>.getInstance.GetView<T>();
        return view != null && view.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Whether a node of that name under the view is active in the hierarchy.
    /// </summary>
    public static bool IsActive(Component view, string name)
    {
        return view.GetComponentsInChildren<Transform>().Any(t => t.name == name);
    }

    public static PlayerInfo Player => SingleBase<PlayerInfo>.getInstance;

    public static T Module<T>() where T : DataModuleBase => DataModuleManger.GetDataModule<T>();
}

/// <summary>
/// A local time server on a free port (the game's SERVER_TIME_URL): replies Reply, or "0=" and the Unix
/// milliseconds of now, with the HTTP status Status; Requests counts what it got.
/// </summary>
public static class TimeServer
{
    public static int Requests;
    public static string Reply;
    public static int Status = 200;
    public static readonly string Url;

    static TimeServer()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        var listener = new System.Net.HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                System.Net.HttpListenerContext context = listener.GetContext();
                Interlocked.Increment(ref Requests);
                byte[] body = System.Text.Encoding.ASCII.GetBytes(Reply ?? "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                context.Response.StatusCode = Status;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }
}
