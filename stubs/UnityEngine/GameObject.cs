// Stand-in for the engine's scene objects (UnityEngine.GameObject): components, activation, tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube
    }

    public sealed class GameObject : Object
    {
        [NonSerialized]
        internal readonly List<Component> components = new List<Component>();
        [NonSerialized]
        internal bool inScene;
        private Transform ownTransform;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false, true)
        {
        }

        // inScene false makes a prefab template: not in the scene, gets no messages.
        internal GameObject(string name, bool rect, bool inScene)
        {
            this.name = name;
            activeSelf = true;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            if (inScene)
            {
                Engine.AddToScene(this);
            }
        }

        // A prefab template node: not in the scene, gets no messages; Instantiate makes live copies of it.
        internal static GameObject CreateTemplate(string name, bool rect) => new GameObject(name, rect, false);

        public Transform transform => ownTransform;

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = value;
            if (inScene && was != activeInHierarchy)
            {
                Engine.ActivationChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ownTransform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (inScene)
            {
                Engine.Added(c);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, false);
            return list.ToArray();
        }

        // This object and its descendants, skipping inactive ones.
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, true);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        private void Collect<T>(List<T> list, bool children)
        {
            if (children && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            if (children)
            {
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(list, true);
                }
            }
        }

        // Calls the named method on every MonoBehaviour of this active object.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour m && !m.destroyed)
                    {
                        received |= Engine.Call(m, methodName, value == null ? Array.Empty<object>() : new[] { value }, false);
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Finds an active scene object by name (a path "a/b" looks for b under a).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/', 2);
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == parts[0] && go.activeInHierarchy && !go.destroyed)
                {
                    if (parts.Length == 1)
                    {
                        return go;
                    }
                    Transform t = go.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            // This stub's cube gets only a BoxCollider besides its Transform, whereas Unity's also
            // gets a MeshFilter and a MeshRenderer.
            go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
