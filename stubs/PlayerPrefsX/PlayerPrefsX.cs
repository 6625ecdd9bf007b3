// Stand-in for the PlayerPrefsX helper: int, float and string arrays kept in PlayerPrefs under their
// key. A missing key gives the default size filled with the default value.
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    private static T[] Get<T>(string key, T defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        return JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key));
    }

    private static void Set<T>(string key, T[] array)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(array));
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        return Get(key, defaultValue, defaultSize);
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        return Get(key, defaultValue, defaultSize);
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return Get(key, defaultValue, defaultSize);
    }

    public static void SetIntArray(string key, int[] array)
    {
        Set(key, array);
    }

    public static void SetFloatArray(string key, float[] array)
    {
        Set(key, array);
    }

    public static void SetStringArray(string key, string[] array)
    {
        Set(key, array);
    }
}
