// Stand-in for PlayerPrefsX (ArrayPrefs2 community script): bools and arrays through PlayerPrefs, arrays as joined strings.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    // A stored array starts with the separator, so an empty array ("") and an array holding one
    // empty string ("|") stay apart.
    const char Separator = '|';

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }

    public static int[] GetIntArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => int.Parse(s, CultureInfo.InvariantCulture));
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        SetArray(key, Array.ConvertAll(intArray, i => i.ToString(CultureInfo.InvariantCulture)));
    }

    public static float[] GetFloatArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => float.Parse(s, CultureInfo.InvariantCulture));
    }

    public static void SetFloatArray(string key, float[] floatArray)
    {
        SetArray(key, Array.ConvertAll(floatArray, f => f.ToString("R", CultureInfo.InvariantCulture)));
    }

    public static bool[] GetBoolArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => s == "1");
    }

    public static void SetBoolArray(string key, bool[] boolArray)
    {
        SetArray(key, Array.ConvertAll(boolArray, b => b ? "1" : "0"));
    }

    public static string[] GetStringArray(string key)
    {
        return GetArray(key);
    }

    public static void SetStringArray(string key, string[] stringArray)
    {
        SetArray(key, stringArray);
    }

    static string[] GetArray(string key)
    {
        string joined = PlayerPrefs.GetString(key, string.Empty);
        return joined.Length == 0 ? new string[0] : joined.Substring(1).Split(Separator);
    }

    static void SetArray(string key, string[] values)
    {
        // Arrays are saved here as text joined by the separator, not in the base-64 binary form
        // that PlayerPrefsX writes, so values saved by one cannot be read by the other.
        PlayerPrefs.SetString(key, values.Length == 0 ? string.Empty : Separator + string.Join(Separator.ToString(), values));
    }
}
