using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed values (int, bool, string, double) kept in PlayerPrefs as invariant-culture strings.
/// </summary>
public static class PlayerPrefsTools
{
    public static T GetData<T>(string key, T defValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defValue;
        }
        return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
    }

    public static void SetData<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
    }
}
