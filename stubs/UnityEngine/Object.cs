// Stand-in for the engine's base object (UnityEngine.Object): name, Destroy, Instantiate (deep copy of a GameObject tree), and the "destroyed equals null" comparison.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        private static bool IsNull(Object o) => o is null || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().Name + ")";

        // Destroys at the end of the current frame (at once outside a frame).
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, false);
        }

        // There is one scene that is never unloaded, so every object already survives.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A shallow copy: arrays, lists and other reference fields stay shared with the
                // original, whereas Unity's Instantiate gives the clone its own copy of serialized
                // data.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            Engine.AddToScene(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, false);
            map[source] = copy;
            copy.activeSelf = source.activeSelf;
            copy.tag = source.tag;
            foreach (Component c in source.components)
            {
                Component d;
                if (c is Transform)
                {
                    d = copy.transform;
                    CopyFields(c, d, c.GetType(), map);
                }
                else
                {
                    d = (Component)Activator.CreateInstance(c.GetType(), true);
                    d.gameObject = copy;
                    copy.components.Add(d);
                }
                map[c] = d;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Copies what the engine would serialize: in the game's types public and [SerializeField] fields, in the
        // stand-ins every field not marked [NonSerialized]. References into the copied tree are re-pointed.
        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out object value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool CopyValue(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null field of a [Serializable] class type stays null here; Unity without
            // [SerializeReference] gives the clone a new default instance instead.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                if (map.TryGetValue(o, out object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    CopyValue(array.GetValue(i), null, map, out object e);
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value)
                {
                    CopyValue(item, null, map, out object e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            // The copy takes the value's runtime type; Unity without [SerializeReference]
            // serializes by the field's declared type, so a derived instance there would come back
            // as the base type.
            if (vt.IsDefined(typeof(SerializableAttribute)) && !(value is Delegate) && !(value is IEnumerable))
            {
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(value, copy, vt, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
