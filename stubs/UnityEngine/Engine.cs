// Stand-in for the engine's player loop (no engine counterpart by name): the host-facing frame step, scene registry and message dispatch by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<(string obj, string method, string arg)> messages = new List<(string, string, string)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool inStep;

        // Called after Update and the coroutines each frame (tweens and behaviour trees hook here).
        public static event Action AfterUpdate;

        // The scene's root GameObjects.
        public static List<GameObject> RootObjects => objects.Where(o => o.transform.parent == null).ToList();

        // Runs one frame.
        public static void Step(float deltaTime)
        {
            inStep = true;
            Time.Advance(deltaTime);
            var pending = messages.ToArray();
            messages.Clear();
            foreach (var m in pending)
            {
                GameObject.Find(m.obj)?.SendMessage(m.method, m.arg);
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Live(b))
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready())
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);
            AfterUpdate?.Invoke();
            // Physics.CheckTriggers runs here, after Update, coroutines and AfterUpdate; Unity
            // handles trigger messages in its physics step, which comes before Update.
            Physics.CheckTriggers();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Live(b))
                {
                    Call(b, "LateUpdate");
                }
            }
            Input.EndFrame();
            inStep = false;
            foreach (Object o in destroyQueue.ToArray())
            {
                Destroy(o, true);
            }
            destroyQueue.Clear();
        }

        // Destroys every object and clears time, input, pending messages; re-reads PlayerPrefs.
        public static void Reset()
        {
            inStep = false;
            destroyQueue.Clear();
            foreach (GameObject root in RootObjects)
            {
                Destroy(root, true);
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            messages.Clear();
            Time.Clear();
            Input.ClearTouches();
            Input.mousePosition = Vector3.zero;
            Physics.Clear();
            PlayerPrefs.Load();
        }

        // At the start of the next Step: GameObject.Find(objectName)?.SendMessage(method, arg).
        public static void SendMessageNextFrame(string objectName, string method, string arg)
        {
            messages.Add((objectName, method, arg));
        }

        public static void ApplicationFocus(bool focus) => Broadcast("OnApplicationFocus", focus);

        public static void ApplicationQuit() => Broadcast("OnApplicationQuit");

        private static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Live(b))
                {
                    Call(b, method, args);
                }
            }
        }

        private static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        private static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static bool Call(MonoBehaviour target, string method, params object[] args) => Call(target, method, args, true);

        // Calls a message method found by name (public or not, in the class or a base); returns false if there is none.
        internal static bool Call(MonoBehaviour target, string method, object[] args, bool exact)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null && !exact)
            {
                m = FindMethod(target.GetType(), method, 0);
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                // Any message method that returns an IEnumerator is started as a coroutine here,
                // Update and Awake included; Unity allows this for Start and some event messages
                // but not for Update or Awake.
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount);
            }
            methods[(type, name, argCount)] = found;
            return found;
        }

        // Puts a built tree into the scene: registers it, then Awake/OnEnable on what is active.
        internal static void AddToScene(GameObject go)
        {
            Register(go);
            if (go.activeInHierarchy)
            {
                ActivationChanged(go, true);
            }
        }

        private static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            components.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                Register(child.gameObject);
            }
        }

        // A component added to a scene object: Awake and OnEnable at once if the object is active.
        internal static void Added(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour m && c.gameObject.activeInHierarchy)
            {
                Wake(m);
            }
        }

        private static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                Call(m, "OnEnable");
            }
        }

        // The object's activeInHierarchy changed: Awake/OnEnable or OnDisable down the tree (skipping inactive children).
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    if (active)
                    {
                        Wake(m);
                    }
                    else
                    {
                        if (m.enabled && m.awoken)
                        {
                            Call(m, "OnDisable");
                        }
                        m.StopAllCoroutines();
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static void Destroy(Object obj, bool now)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            // Only a Destroy made during Step waits for the end of the frame; called between steps
            // it acts at once, whereas Unity always delays Destroy until after the current Update
            // loop.
            if (inStep && !now)
            {
                if (!destroyQueue.Contains(obj))
                {
                    destroyQueue.Add(obj);
                }
                return;
            }
            if (obj is GameObject go)
            {
                if (go.inScene && go.activeInHierarchy)
                {
                    ActivationChanged(go, false);
                }
                DestroyTree(go);
                go.inScene = false;
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m && c.gameObject.inScene)
                {
                    if (m.enabled && m.awoken && c.gameObject.activeInHierarchy)
                    {
                        Call(m, "OnDisable");
                    }
                    m.StopAllCoroutines();
                    if (m.awoken)
                    {
                        Call(m, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            else if (!(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour m && m.awoken && go.inScene)
                {
                    Call(m, "OnDestroy");
                }
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }
    }
}
