/*
 * Routes messages to Unity's console by severity, but only while IsOpenLog is true. Otherwise each
 * call is dropped.
 */
using UnityEngine;

public static class DebugTools
{
    public static bool IsOpenLog;
    public static void Log(object text, DebugType type=DebugType.Normal)
    {
        if (IsOpenLog)
        {
            switch (type)
            {
                case DebugType.Normal:
                    Debug.Log(text);
                    break;
                case DebugType.Error:
                    Debug.LogError(text);
                    break;
                case DebugType.Warning:
                    Debug.LogWarning(text);
                    break;
                // The text is wrapped in a new, unthrown System.Exception for LogException.
                case DebugType.Exception:
                    Debug.LogException(new System.Exception(text.ToString()));
                    break;
            }
        }
    }
}
