// Stands in for the engine's Resources (loading by path from the Resources folder) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly string[] textExtensions = { ".txt", ".tree" };
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// GameObject/Component: the template of `path.prefab` (a Component type gives that component on its root).
        /// TextAsset: `path` with a text extension. Other asset types: a blank placeholder named after the last path
        /// segment, one per path and type. Missing prefab or text: null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = PrefabLoader.Load(Path.Combine(root, path + ".prefab"));
                return prefab == null || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(root, path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    }
                }
                return null;
            }
            string key = type.FullName + ":" + path;
            if (!placeholders.TryGetValue(key, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = Path.GetFileName(path);
                placeholders[key] = asset;
            }
            return asset;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] bytes;

        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }
    }
}
