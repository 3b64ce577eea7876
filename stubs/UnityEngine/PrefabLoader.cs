// Stands in for the engine's prefab assets: reads the plain-text *.prefab format into template GameObjects.
// Lines: `node <root>[/<child>...] [option=value ...]` (options rect=1 active=0 tag pos rot scale size), then
// `comp <node path> <Type> [field=value ...]`; `#` starts a comment line; double quotes keep spaces in a value.
// Values: true/false, enum names, numbers, comma-separated floats (vectors, colours, Euler angles), lists [a;b;...],
// {field:value,...} objects, @<node path> (that node, its Transform or its component), else a path under Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal class PrefabLoader
    {
        private static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        private readonly string file;
        private int line;
        private GameObject root;
        private readonly Dictionary<string, GameObject> nodes = new Dictionary<string, GameObject>();

        private PrefabLoader(string file)
        {
            this.file = file;
        }

        /// <summary>The template built from the file, parsed once; null when the file does not exist.</summary>
        internal static GameObject Load(string file)
        {
            if (cache.TryGetValue(file, out GameObject prefab))
            {
                return prefab;
            }
            if (!File.Exists(file))
            {
                return null;
            }
            return cache[file] = new PrefabLoader(file).Read();
        }

        private GameObject Read()
        {
            var pending = new List<(object target, List<KeyValuePair<string, string>> values, int line)>();
            string[] lines = File.ReadAllLines(file);
            try
            {
                for (line = 1; line <= lines.Length; line++)
                {
                    if (lines[line - 1].TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    List<string> tokens = Tokenize(lines[line - 1]);
                    if (tokens.Count == 0)
                    {
                        continue;
                    }
                    if (tokens[0] == "node" && tokens.Count >= 2)
                    {
                        AddNode(tokens[1], Options(tokens.Skip(2)));
                    }
                    else if (tokens[0] == "comp" && tokens.Count >= 3)
                    {
                        GameObject node = Node(tokens[1]);
                        pending.Add((node.AddComponent(FindType(tokens[2])), Options(tokens.Skip(3)), line));
                    }
                    else
                    {
                        throw new Exception("expected 'node <path> [option=value ...]' or 'comp <path> <Type> [field=value ...]'");
                    }
                }
                if (root == null)
                {
                    throw new Exception("no node line");
                }
                foreach (var item in pending)
                {
                    line = item.line;
                    foreach (KeyValuePair<string, string> value in item.values)
                    {
                        SetMember(item.target, value.Key, value.Value);
                    }
                }
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                throw new InvalidDataException(file + ":" + line + ": " + inner.Message, inner);
            }
            return root;
        }

        /// <summary>Splits at spaces outside double quotes; the quotes themselves are dropped.</summary>
        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            var token = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if ((c == ' ' || c == '\t') && !quoted)
                {
                    if (any)
                    {
                        tokens.Add(token.ToString());
                    }
                    token.Clear();
                    any = false;
                }
                else
                {
                    token.Append(c);
                    any = true;
                }
            }
            if (quoted)
            {
                throw new Exception("unclosed quote");
            }
            if (any)
            {
                tokens.Add(token.ToString());
            }
            return tokens;
        }

        private static List<KeyValuePair<string, string>> Options(IEnumerable<string> tokens)
        {
            var options = new List<KeyValuePair<string, string>>();
            foreach (string token in tokens)
            {
                int equals = token.IndexOf('=');
                if (equals <= 0)
                {
                    throw new Exception("expected name=value, got '" + token + "'");
                }
                options.Add(new KeyValuePair<string, string>(token.Substring(0, equals), token.Substring(equals + 1)));
            }
            return options;
        }

        private void AddNode(string path, List<KeyValuePair<string, string>> options)
        {
            int slash = path.LastIndexOf('/');
            if (nodes.ContainsKey(path))
            {
                throw new Exception("node '" + path + "' is already defined");
            }
            if ((root == null) != (slash < 0) || (root != null && !path.StartsWith(root.name + "/")))
            {
                throw new Exception(root == null ? "the first node must be the root (a path without '/')" : "node paths start with the root '" + root.name + "/'");
            }
            bool rect = options.Any(o => o.Key == "rect" && o.Value == "1");
            GameObject node = GameObject.CreateTemplate(path.Substring(slash + 1), rect);
            if (root == null)
            {
                root = node;
            }
            else
            {
                node.transform.SetParent(Node(path.Substring(0, slash)).transform, false);
            }
            nodes[path] = node;
            foreach (KeyValuePair<string, string> option in options)
            {
                string value = option.Value;
                switch (option.Key)
                {
                    case "rect":
                        break;
                    case "active":
                        node.SetActive(value != "0");
                        break;
                    case "tag":
                        node.tag = value;
                        break;
                    case "pos":
                        node.transform.localPosition = (Vector3)Convert(value, typeof(Vector3));
                        break;
                    case "rot":
                        node.transform.localRotation = (Quaternion)Convert(value, typeof(Quaternion));
                        break;
                    case "scale":
                        node.transform.localScale = (Vector3)Convert(value, typeof(Vector3));
                        break;
                    case "size":
                        RectOf(node).sizeDelta = (Vector2)Convert(value, typeof(Vector2));
                        break;
                    default:
                        throw new Exception("unknown node option '" + option.Key + "'");
                }
            }
        }

        private static RectTransform RectOf(GameObject node)
        {
            RectTransform rect = node.transform as RectTransform;
            if (rect == null)
            {
                throw new Exception("size needs rect=1");
            }
            return rect;
        }

        private GameObject Node(string path)
        {
            if (!nodes.TryGetValue(path, out GameObject node))
            {
                throw new Exception("no node '" + path + "' (a node line must come first)");
            }
            return node;
        }

        /// <summary>A Component type by full name or by short name in any loaded assembly.</summary>
        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            var matches = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                matches.AddRange(all.Where(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)));
            }
            Type exact = matches.FirstOrDefault(t => t.FullName == name);
            if (exact == null && matches.Count != 1)
            {
                throw new Exception(matches.Count == 0 ? "no component type '" + name + "'" : "component type '" + name + "' is ambiguous; use the full name");
            }
            return types[name] = exact ?? matches[0];
        }

        /// <summary>Sets a public or [SerializeField] field, or a public property, declared in the type or a base.</summary>
        private void SetMember(object target, string name, string value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Members);
                // Unity does not serialize readonly or [NonSerialized] fields, so its prefabs
                // never set them; this check accepts any public instance field, those included.
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                {
                    field.SetValue(target, Convert(value, field.FieldType));
                    return;
                }
                // Unity prefab data holds serialized fields only; here a property with a public
                // setter is also set, which runs its setter code while the template is being
                // built.
                PropertyInfo property = type.GetProperty(name, Members);
                if (property != null && property.GetSetMethod() != null)
                {
                    property.SetValue(target, Convert(value, property.PropertyType));
                    return;
                }
            }
            throw new Exception(target.GetType().Name + " has no settable field or property '" + name + "'");
        }

        private object Convert(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(bool))
            {
                if (value != "true" && value != "false")
                {
                    throw new Exception("expected true or false, got '" + value + "'");
                }
                return value == "true";
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type.IsPrimitive)
            {
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Quaternion))
            {
                return Quaternion.Euler((Vector3)Convert(value, typeof(Vector3)));
            }
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                return ConvertList(value, type, element);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return value.StartsWith("@") ? Reference(value.Substring(1), type) : Asset(value, type);
            }
            if (value.StartsWith("{"))
            {
                return ConvertNested(value, type);
            }
            if (type.IsValueType)
            {
                return ConvertFloats(value, type);
            }
            throw new Exception("cannot set a " + type.Name + " from '" + value + "'");
        }

        private object ConvertList(string value, Type type, Type element)
        {
            if (!value.StartsWith("[") || !value.EndsWith("]"))
            {
                throw new Exception("a list value is [a;b;...], got '" + value + "'");
            }
            List<string> items = SplitTop(value.Substring(1, value.Length - 2), ';');
            IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
            {
                object item = Convert(items[i], element);
                if (type.IsArray)
                {
                    list[i] = item;
                }
                else
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>{field:value,...}</summary>
        private object ConvertNested(string value, Type type)
        {
            if (!value.EndsWith("}"))
            {
                throw new Exception("a nested value is {field:value,...}, got '" + value + "'");
            }
            object target = Activator.CreateInstance(type);
            foreach (string part in SplitTop(value.Substring(1, value.Length - 2), ','))
            {
                int colon = part.IndexOf(':');
                if (colon <= 0)
                {
                    throw new Exception("expected field:value, got '" + part + "'");
                }
                SetMember(target, part.Substring(0, colon), part.Substring(colon + 1));
            }
            return target;
        }

        /// <summary>Vectors and colours: a constructor taking that many floats (optional trailing ones keep their defaults).</summary>
        private static object ConvertFloats(string value, Type type)
        {
            float[] numbers = value.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                if (parameters.Length >= numbers.Length && parameters.All(p => p.ParameterType == typeof(float))
                    && parameters.Skip(numbers.Length).All(p => p.HasDefaultValue))
                {
                    return constructor.Invoke(parameters.Select((p, i) => i < numbers.Length ? numbers[i] : p.DefaultValue).ToArray());
                }
            }
            throw new Exception("cannot make a " + type.Name + " from " + numbers.Length + " numbers");
        }

        /// <summary>@path: the node's GameObject, its Transform, or a component on it.</summary>
        private object Reference(string value, Type type)
        {
            GameObject node = Node(value);
            object result = type == typeof(GameObject) || type == typeof(Object) ? node
                : typeof(Transform).IsAssignableFrom(type) ? node.transform : node.GetComponent(type);
            if (result == null || !type.IsInstanceOfType(result))
            {
                throw new Exception("node '" + node.name + "' has no " + type.Name);
            }
            return result;
        }

        private static object Asset(string value, Type type)
        {
            Object asset = Resources.Load(value, type);
            if (asset == null)
            {
                throw new Exception("no " + type.Name + " '" + value + "' under Resources");
            }
            return asset;
        }

        /// <summary>Splits at the separator outside [] and {}; an empty text gives no parts.</summary>
        private static List<string> SplitTop(string text, char separator)
        {
            var parts = new List<string>();
            if (text.Length == 0)
            {
                return parts;
            }
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                depth += c == '[' || c == '{' ? 1 : c == ']' || c == '}' ? -1 : 0;
                if (c == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts;
        }
    }
}
