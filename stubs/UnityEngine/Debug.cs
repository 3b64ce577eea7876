// Stand-in for the engine's console log (UnityEngine.Debug): lines "[log] msg", "[warning] msg", "[error] msg" on Console.Out.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine("[log] " + message);

        public static void LogWarning(object message) => Console.Out.WriteLine("[warning] " + message);

        public static void LogError(object message) => Console.Out.WriteLine("[error] " + message);

        public static void LogException(Exception exception) => Console.Out.WriteLine("[error] " + exception);
    }
}
