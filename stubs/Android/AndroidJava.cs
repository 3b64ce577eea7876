// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject and the Android activity behind them (ads and analytics), and a java.util.HashMap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;
        private readonly Dictionary<string, string> map = new Dictionary<string, string>();

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "java.util.HashMap.put":
                    map[args[0].ToString()] = args[1]?.ToString();
                    return default;
                case "activity.unityIsEnabledAd":
                    return (T)(object)true;
                case "activity.unityShowAd":
                    // The ad counts as watched: the activity answers "position|0" to the named object's method next frame.
                    Console.WriteLine("[ad] " + args[0]);
                    Engine.SendMessageNextFrame((string)args[1], (string)args[2], args[0] + "|0");
                    return default;
                case "activity.unityLogEventMap":
                    return (T)(object)new AndroidJavaObject("java.util.HashMap");
                case "activity.unityLogEvent":
                case "activity.UMengLogEvent":
                    Console.WriteLine("[event] " + methodName + " " + string.Join(" ", args));
                    return default;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}";
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity")
            {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return (T)(object)new AndroidJavaObject("activity");
        }
    }
}
