// Stand-in for PlayerPrefsX (the community "ArrayPrefs2" Unity script): bools and int / float / bool arrays kept
// in UnityEngine.PlayerPrefs. A bool is an int 1/0; an array is a comma-separated string (invariant culture).
// A missing array key reads as an empty array.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name)
    {
        return PlayerPrefs.GetInt(name, 0) == 1;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }

    public static bool SetIntArray(string key, int[] intArray)
    {
        return SetArray(key, Array.ConvertAll(intArray, v => v.ToString(CultureInfo.InvariantCulture)));
    }

    public static int[] GetIntArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => int.Parse(s, CultureInfo.InvariantCulture));
    }

    public static bool SetFloatArray(string key, float[] floatArray)
    {
        return SetArray(key, Array.ConvertAll(floatArray, v => v.ToString("R", CultureInfo.InvariantCulture)));
    }

    public static float[] GetFloatArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => float.Parse(s, CultureInfo.InvariantCulture));
    }

    public static bool SetBoolArray(string key, bool[] boolArray)
    {
        return SetArray(key, Array.ConvertAll(boolArray, v => v ? "1" : "0"));
    }

    public static bool[] GetBoolArray(string key)
    {
        return Array.ConvertAll(GetArray(key), s => s == "1");
    }

    private static bool SetArray(string key, string[] items)
    {
        PlayerPrefs.SetString(key, string.Join(",", items));
        return true;
    }

    private static string[] GetArray(string key)
    {
        string text = PlayerPrefs.GetString(key, "");
        return text.Length == 0 ? new string[0] : text.Split(',');
    }
}
