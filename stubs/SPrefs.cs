// Small working replacement for the SPrefs saved-data asset: its own store in memory, apart from
// PlayerPrefs; DeleteAll wipes its keys only.
using System.Collections.Generic;

public static class SPrefs {
    private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static bool HasKey(string key) => values.ContainsKey(key);

    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

    public static void SetInt(string key, int value) => values[key] = value;

    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

    public static void SetString(string key, string value) => values[key] = value;

    public static void DeleteAll() => values.Clear();
}
